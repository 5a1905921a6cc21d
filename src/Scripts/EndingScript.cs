/*
 * Handlers for the ending-screen buttons. Each one plays a shared click sound, waits for that clip
 * to finish and then loads either the game scene or the main menu.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class EndingScript : MonoBehaviour {

    public void ClickReplay()
    {
        StartCoroutine(DelayClickReplay());
    }

    /// <summary>
    /// Needs an object named "ButtonClickingSound" with an AudioSource and an assigned clip.
    /// Without it, this throws before the scene is loaded.
    /// </summary>
    IEnumerator DelayClickReplay()
    {
        // Play click sound
        GameObject.Find("ButtonClickingSound").GetComponent<AudioSource>().Play();
        // Wait for clip length
        yield return new WaitForSeconds(GameObject.Find("ButtonClickingSound").GetComponent<AudioSource>().clip.length);
        // LoadScene only succeeds for scenes included in the build.
        SceneManager.LoadScene("Office Scene");
    }

    public void ClickMainMenu()
    {
        StartCoroutine(DelayClickMainMenu());
    }

    IEnumerator DelayClickMainMenu()
    {
        // Play click sound
        GameObject.Find("ButtonClickingSound").GetComponent<AudioSource>().Play();
        // Wait for clip length
        yield return new WaitForSeconds(GameObject.Find("ButtonClickingSound").GetComponent<AudioSource>().clip.length);
        SceneManager.LoadScene("MainMenu");
    }
}
