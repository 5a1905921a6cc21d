/*
 * Shows the current day and ends the game when the day limit is reached. MainScript.Start supplies
 * the main reference, and EndOfDay calls IncreaseDay.
 */
using UnityEngine;

using UnityEngine.UI;

public class DayCount : MonoBehaviour
{
    public MainScript main;
    public Text lblDay;
    public int maxDays = 28;
    public int day = 1;

    // Use this for initialization
    void Start()
    {
        if (lblDay != null)
        {
            lblDay.text = "Day: " + Fncs.PadNumber(day, 2);
        }
    }
    //důležité pro přidání dnů--důležité funkce
    public void IncreaseDay()
    {
        day++;
        lblDay.text = "Day: " + Fncs.PadNumber(day, 2);
        // Starting from day 1 with maxDays 28, the 27th call reaches 28 and calls GameOver.
        if (day >= maxDays && main != null)
        {
            // End game
            main.GameOver();
        }
    }
}
