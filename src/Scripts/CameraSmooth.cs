using UnityEngine;

public class CameraSmooth : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.W))
        {
            // Turns about the local up axis at 100 degrees per second while W is held.
            this.transform.Rotate(Vector3.up * 100f * Time.deltaTime);
        }
    }
}
