using UnityEngine;

public class childCollision : MonoBehaviour
{

    // Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    void OnCollisionEnter(Collision collision)
    {
        // Passes hits on a child collider to the parent, which must have a Person.
        this.transform.parent.GetComponent<Person>().Collision(collision);
    }
}
