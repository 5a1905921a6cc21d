/*
 * Counts the sneezes left for the current contagion and shows that number in the label. MainScript
 * refills it for each new contagion, and ContagiousPerson subtracts one per finished ball, ending
 * the turn once it drops below 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class SneezeCount : MonoBehaviour 
{

    public Text lblSneezeCount;

    public int MaxSneezeCount = 2;
    private int currentcount;

    public int Count => currentcount;

    // Use this for initialization
    void Start () 
    {
        // Starts full, as ResetCounter does.
        currentcount = MaxSneezeCount;

        if (lblSneezeCount != null)
            lblSneezeCount.text = currentcount.ToString();
	}

    public void ResetCounter()
    {
        currentcount = MaxSneezeCount;
        ResetTexture();
    }

    void ResetTexture()
    {
        if (lblSneezeCount != null)
            lblSneezeCount.text = currentcount.ToString();
    }

    public void SubtractCount()
    {
        // There is no lower limit. After AUTOREMOVECOUNT sets 0, one more subtraction gives -1,
        // which still counts as below 1.
        currentcount--;
        ResetTexture();
    }
    public void AUTOREMOVECOUNT()
    {
        // Zero means the next SubtractCount ends the turn.
        currentcount = 0;
        ResetTexture();
    }
	
}
