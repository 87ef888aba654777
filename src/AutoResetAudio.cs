/*
 * Rewinds an audio source to time zero whenever this component is disabled. The source comes from
 * the inspector, or else from the first child AudioSource found, even an inactive one.
 */
using UnityEngine;

public class AutoResetAudio : MonoBehaviour {

    public AudioSource audioSrc;

	void Awake ()
    {
        if (audioSrc == null)
        {
            audioSrc = this.GetComponentInChildren<AudioSource>(true);
        }
    }
	
	void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}

    void OnDisable()
    {
        if (this.audioSrc != null)
        {
            this.audioSrc.time = 0;
        }
    }
}
