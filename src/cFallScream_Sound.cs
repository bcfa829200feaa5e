/*
 * Plays cSoundBox clip 15 once with a random pitch from 0.9 to 1.6 at the nui_setting sound
 * volume, and destroys its GameObject once playback has stopped.
 */
using UnityEngine;

public class cFallScream_Sound : MonoBehaviour {

    AudioSource source;

	void Awake () {
	    source = GetComponent<AudioSource>();
	    if (source)
	    {
	        source.clip = cSoundBox.sThis.m_sound[15];
	        source.pitch = Random.Range(0.9f, 1.6f);
	        source.volume = nui_setting.sSoundStr;
            source.Play();
        }
    }
	
	void FixedUpdate () {
        if (null == source)
            return;

        if (!source.isPlaying)
            Destroy(gameObject);
    }
}
