/*
 * Builds a name-to-clip lookup from two parallel inspector arrays in Start. SwitchAudio then stops
 * the AudioSource on this object and starts the clip with that name.
 */
using UnityEngine;

public class MusicChangeScript : MonoBehaviour
{
    public AudioClip[] clips;
    public string[] names;

    private AudioSource audiosourcey;
    private System.Collections.Generic.Dictionary<string, AudioClip> dictClips = new System.Collections.Generic.Dictionary<string, AudioClip>();

	// Use this for initialization
	void Start ()
    {
        audiosourcey = GetComponent<AudioSource>();
        // Pairs are matched by position. If the arrays differ in length, no clip is registered and
        // every SwitchAudio call does nothing. A repeated name makes Add throw.
        if (clips.Length == names.Length)
        {
            for (int i = 0; i < clips.Length; i++)
            {
                dictClips.Add(names[i], clips[i]);
            }
        }
    }

    public void SwitchAudio(string name)
    {
        // Unknown names are ignored, and so is the call when there is no AudioSource.
        if (dictClips.ContainsKey(name) && audiosourcey != null)
        {
            audiosourcey.Stop();
            audiosourcey.clip = dictClips[name];
            audiosourcey.Play();
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
