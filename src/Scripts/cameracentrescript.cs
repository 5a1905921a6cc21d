using UnityEngine;

public class cameracentrescript : MonoBehaviour
{
    public GameObject CameraTarget;
    public float Camsmooth;
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (CameraTarget != null)
        {
            this.transform.position = (CameraTarget.transform.position);
            // Position snaps each frame and only rotation eases; Camsmooth 0 never turns the
            // camera.
            this.transform.rotation = Quaternion.Slerp(this.transform.rotation, CameraTarget.transform.rotation, Camsmooth * Time.deltaTime);
        }
    }
}
