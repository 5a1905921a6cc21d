/*
 * Waits delay seconds, then destroys its own GameObject; sneeze_ball yields on this.
 */
using System.Collections;
using UnityEngine;

public class SplatEffect : MonoBehaviour {

    public float delay = 2f; // Default :/

    public IEnumerator Splat()
    {
        yield return new WaitForSeconds(delay);
		Destroy(gameObject);
	}
}
