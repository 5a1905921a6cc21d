/*
 * The player-controlled infected person. A left click spawns a sneeze ball at the camera and
 * launches it. This object is then hidden and the ambient and music tracks are switched. The ball
 * later calls ReturnToView, which restores the view, uses up one sneeze and, once none are left,
 * asks MainScript to end the day and pick the next contagion. MainScript hands control between
 * people through Enable.
 */
using System.Collections;
using UnityEngine;

public class ContagiousPerson : MonoBehaviour
{
    public MusicChangeScript ambientswitch, musicswitch;
    private GameObject ch;
    public MainScript main;
    public SneezeCount sneezecount;
    public AudioClip sneezeSound;
    public GameObject crosshair;
    public Camera fpc_camera;
    public UnityStandardAssets.Characters.FirstPerson.FirstPersonController fpc;
    public GameObject sneezeBall;
    public float ballSpeed = 0.05f;
    public float range = 10.0f;
    public bool medicated = false;
    

    /// <summary>
    /// Turns this script, the first-person controller and its camera on or off together, so only
    /// one person can be controlled at a time.
    /// </summary>
    public void Enable(bool enable)
    {
        enabled = enable;
        fpc.enabled = enable;
        fpc_camera.gameObject.SetActive(enable);
    }


    // Use this for initialization
    void Start()
    {
        Collider[] colliders = GetComponents<Collider>();
        if (Fncs.NotNull(colliders, "Contagious-person's colliders"))
        { foreach (Collider c in colliders) { c.enabled = false; } }
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            MouseClicked();
        }

        
        if (Input.GetKeyDown(KeyCode.M))
        {
            fpc.ResetCamera();
        }
    }

    void MouseClicked()
    {
        if (Fncs.NotNull(sneezeBall, "Sneeze Ball"))
        {
            if (Fncs.NotNull(fpc, "FirstPersonController"))
            {
                // Frees the cursor while the ball is in flight. ReturnToView locks it again.
                fpc.m_MouseLook.SetCursorLock(false);
            }



            GameObject g = (GameObject)Instantiate(sneezeBall);
            g.transform.position = fpc_camera.transform.position;
            // The ball gets only the camera's yaw, turned 180 degrees; camera yaw 30 gives ball
            // yaw -150. Because of this, sneeze_ball's "back" force moves it the way the camera
            // faces.
            g.transform.eulerAngles = new Vector3(0, fpc_camera.transform.eulerAngles.y - 180, 0);
            sneeze_ball ss = g.GetComponentInChildren<sneeze_ball>();

            if (Fncs.NotNull(ss, "Sneezeball script") && Fncs.NotNull(fpc_camera, "FirstPersonController's Camera")) 
            {


                // The direction runs from the destination back to this person, with Y forced to
                // 400 and no normalization. Person at origin facing +z with range 10: destination
                // (0,0,10), difference (0,0,-10), above (0,400,-10).
                NEWVector3 above = new NEWVector3(transform.position - destination) {Y = 400};

                if (crosshair != null)
                {
                    // A copy of the crosshair marks the target point. The original stays hidden
                    // until ReturnToView destroys the copy.
                    ch = (GameObject)Instantiate(crosshair);
                    ch.transform.position = destination;
                    crosshair.SetActive(false);
                }


                // Plays the sneeze clip at once, because the wait inside Sneeze is zero.
                StartCoroutine(Sneeze());

                if (ambientswitch != null)
                {
                    ambientswitch.SwitchAudio("Whoosh");
                } 

                if (musicswitch != null)
                {
                    musicswitch.SwitchAudio("Epic");
                }

                // With ballSpeed 0.05, the example direction becomes a start velocity of
                // (0,20,-0.5). The person is hidden only after the ball holds a reference back to
                // it.
                ss.Launch(destination, above.NormalVector3, ballSpeed, this);
                this.gameObject.SetActive(false);
            }
            else {
                // If the ball has no script or the camera is missing, the spawned ball is removed
                // again.
                Destroy(g);
            }
        }
    }

    IEnumerator Sneeze()
    {
        float delay = 0f;
        AudioSource AS = GetComponent<AudioSource>();
        if (AS != null && sneezeSound != null)
        {
            AS.clip = sneezeSound;
            AS.Play();
        }
        yield return new WaitForSeconds(delay);
    }

    /// <summary>
    /// TransformVector applies both rotation and scale. On an object scaled by 2, range 10 puts the
    /// destination 20 units ahead.
    /// </summary>
    Vector3 destination => transform.position + transform.TransformVector(new Vector3(0, 0, range));
    

    public void ReturnToView()
    {
        if (sneezecount != null)
        {
            sneezecount.SubtractCount();
            // With the default of two sneezes, the second return brings the count to 0. That ends
            // the day and hands control to the contagion with the highest Index.
            if (sneezecount.Count < 1)
            {
                main.ReturnToSelection();
            }
        }
        if (ambientswitch != null)
        {
            ambientswitch.SwitchAudio("OfficeBackground");
        }

        if (musicswitch != null)
        {
            musicswitch.SwitchAudio("Spooky");
        }

        // Makes the person visible again after MouseClicked hid it. This happens after any
        // handover, so this object is visible even when control has moved on.
        gameObject.SetActive(true);
        if (ch != null)
        {
            Destroy(ch);
            crosshair.SetActive(true);
        }

        if (Fncs.NotNull(fpc, "FirstPersonController"))
        {
            fpc.m_MouseLook.SetCursorLock(true);
        }
    }
}
