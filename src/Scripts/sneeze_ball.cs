/*
 * The steerable sneeze projectile. Launch stores the owner, sets the start velocity and enables
 * control. Update turns the ball with the left and right keys and pushes it with W/S until
 * maxSpeed. Fan and vent trigger volumes give it a downward or upward impulse. The first collision
 * after launch hides the ball, plays a random splat clip, runs the splat effect, hands control
 * back to the owner and destroys the ball.
 */
using System.Collections;
using UnityEngine;

public class sneeze_ball : MonoBehaviour
{
    public GameObject splatEffect;
    public Renderer sneezeRenderer;
    public float rotationSpeed = 40f;
    public float forwardsbackwardsspeed = 40f;
    public AudioClip[] splats;

    public KeyCode leftKey = KeyCode.A;
    public KeyCode rightKey = KeyCode.D;

    public float maxSpeed = 20;

    public float fanforce = 10f;
    public float ventforce = 5f;
    private bool move;
    private Rigidbody body;

    private Vector3 originalVelocity;
    private ContagiousPerson cp;
    private Coroutine splat;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Rotate reads these so that only the yaw changes.
    /// </summary>
    float rX => transform.eulerAngles.x;
    float rY => transform.eulerAngles.y;
    float rZ => transform.eulerAngles.z;

    // Update is called once per frame
    void Update()
    {
        if (move)
        {
            // Degrees per second scaled by frame time: 40 at 60 fps is about 0.67 degrees per
            // frame.
            float newAngle = rotationSpeed * Time.deltaTime;

            // When both keys are held, the left key wins.
            if (Input.GetKey(leftKey))
            {
                Rotate(-newAngle);
            }
            else if (Input.GetKey(rightKey))
            {
                Rotate(newAngle);
            }

            if (Input.GetKey(KeyCode.W))
            {
                // Only new force is blocked at maxSpeed. Fan or vent impulses can still carry the
                // speed past it.
                if (body.velocity.magnitude < maxSpeed)
                {
                    // give it backwards force
                    body.AddRelativeForce(Vector3.back * forwardsbackwardsspeed * Time.deltaTime);
                }
            }
            if (Input.GetKey(KeyCode.S))
            {
                if (body.velocity.magnitude < maxSpeed)
                {
                    // Force is applied per frame and scaled by deltaTime, so the push per second
                    // does not depend on frame rate.
                    body.AddRelativeForce(Vector3.forward * forwardsbackwardsspeed * Time.deltaTime);

                }
            }
        }
    }

    void Rotate(float amount)
    {
        transform.eulerAngles = new Vector3(rX, rY + amount, rZ);
    }

    void OnCollisionEnter(Collision collision)
    {

        // cp is set only by Launch, so collisions before launch are ignored. Once splat is set,
        // later collisions are ignored too.
        if (cp != null && splat == null)
        {
            if (sneezeRenderer.NotNull())
            {
                sneezeRenderer.enabled = false;
            }


            splat = StartCoroutine(Splat());
        }
    }

    IEnumerator Splat()
    {
        // Stays 0 when there are no clips or no AudioSource, so the effect follows at once.
        float delay = 0f;
        if (splats != null && splats.Length > 0)
        {
            AudioClip clip = splats.RandomElement();
            AudioSource AS = GetComponent<AudioSource>();
            if (AS != null)
            {
                // The wait matches the chosen clip's length.
                delay = clip.length;
                AS.clip = clip;
                AS.Play();
            }
        }
        yield return new WaitForSeconds(delay);
        if (splatEffect != null)
        {
            SplatEffect spe = splatEffect.GetComponent<SplatEffect>();
            if (spe.NotNull("Splat effect script"))
            {
                // Runs as a nested coroutine. It waits the effect's delay, 2 seconds by default,
                // and destroys the splatEffect object.
                yield return spe.Splat();
            }
        }



        // Control goes back to the person before the ball is destroyed.
        cp.ReturnToView();
        Destroy(gameObject);
    }

    public void Launch(Vector3 destination, Vector3 direction, float desiredSpeed, ContagiousPerson person)
    {

        // The direction is not normalized, so the speed is its length times desiredSpeed:
        // (0,400,-10) times 0.05 gives (0,20,-0.5).
        originalVelocity = direction * desiredSpeed;
        cp = person;

        move = true;

        body = GetComponent<Rigidbody>();
        if (body.NotNull("The rigidbody of the sneeze ball."))
        {
            body.velocity = originalVelocity;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GameObjectIs(TAG.fan))
        {

            // An impulse changes velocity by force divided by mass; with mass 1, each fan entry
            // removes 10 units per second of upward speed.
            body.AddForce(Vector3.down * fanforce, ForceMode.Impulse);
        }

        if (other.gameObject.GameObjectIs(TAG.vent))
        {

            body.AddForce(Vector3.up * ventforce, ForceMode.Impulse);
        }


    }
}
