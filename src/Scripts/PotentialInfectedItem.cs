/*
 * Marks an object that, on its first hit by a sneeze ball, adds infectionPotential to the linked
 * Person's chance list. Person.CalculateInfected rolls that chance at the end of the day.
 */
using UnityEngine;

public class PotentialInfectedItem : MonoBehaviour
{
    public Person personToInfect;
    public float points = 50;
    public float infectionPotential = 50;
    private bool alreadyhit = false;
    bool AlreadyHit { get { return alreadyhit; } set { alreadyhit = value; } }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.GameObjectIs(TAG.sneeze_ball))
        {
            // Only the first hit counts. Later sneeze balls add nothing for as long as this object
            // exists.
            if (!alreadyhit)
            {
                AlreadyHit = true;

                if (personToInfect.NotNull("Person to infect"))
                { personToInfect.AddInfectionProbability(infectionPotential); }
            }
        }
    }
}
