using System.Collections.Generic;
using UnityEngine;

public class Person : MonoBehaviour
{
    private bool infected;

    private List<float> infectedprobabilities = new List<float>();
    public bool onAntiBiotics;

    public float points = 10;

    private const int range = 100;
    public int Index = 1;
    public ImmuneSystem immuneSystem = ImmuneSystem.Normal;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update() { }

    public void AddInfectionProbability(float percentage)
    {
        infectedprobabilities.Add(percentage);
    }

    public bool CalculateInfected()
    {//pravděpodobnost nakázení
        // Once infected, later calls return true without rolling or adding score.
        if (infected) return true;

        // Each recorded chance is rolled separately; the first success stops the loop and gives 50
        // points.
        foreach (float percentage in infectedprobabilities)
        {//nemoc individukální pro každého člověka
            // A chance of 50 with Normal immunity (20/20 = 1) on antibiotics gives 50 * 1 * 0.5 =
            // 25, which passes 26 of 100 rolls.
            float Probability = percentage * ((int)immuneSystem / (float)ImmuneSystem.Normal) * (1 - Fncs.Binary(onAntiBiotics) * 0.5f);
            if (Fncs.InRange(Probability, range))
            {//tady na pozadí pokud nakází tak se přidají body
                // ++score
                Fncs.POINTS += 50;
                return infected = true;
            }
        }
        return false;
    }

    void OnCollisionEnter(Collision collision)
    {
        Collision(collision);
    }
    public void Collision(Collision collision)
    {
        // A direct hit infects without a roll and adds points rounded to an int.
        if (collision.gameObject.GameObjectIs(TAG.sneeze_ball))
        {
            infected = true;

            // Add to our score
            Fncs.POINTS += points.RoundFloat();
        }
    }

    public void AUTOINFECT()
    {
        infected = true;
    }
}
