/*
 * Keeps one persistent instance that plays indexed clips through a pool of child AudioSources and
 * switches the background music. Only the first instance sets sThis, captures the pool, and finds
 * the source under the child named "music".
 */
using UnityEngine;
using System.Collections.Generic;

public class cSoundBox : MonoBehaviour {
	public static cSoundBox sThis;
	public int debug_play						=	0;
	public List<AudioClip> m_sound;
	public GameObject fallScream_sound;
	public GameObject audioListen;
	public AudioSource[] m_audio				=	null;
	public AudioSource m_music					=	null;
	public AudioClip[] m_music_clip				=	null;
	public AudioSource[] m_audio_etc			=	null;

	void Awake () {
		if(sThis == null){
			sThis = this;					
			DontDestroyOnLoad(gameObject);			

			m_audio = gameObject.GetComponentsInChildren<AudioSource>();	
			Transform musicTr = Telrolin.FindTransform(transform, new string[]{"music"});
			if(musicTr) m_music = musicTr.GetComponent<AudioSource>();
		}
	}
		
	/// <summary>
	/// Uses the first idle source in array order. If every source is busy, the sound is dropped,
	/// and a null clip at that index plays nothing.
	/// </summary>
	public void PlaySound (int index, Vector3 pos, float volume) {
		if(m_sound[index]){
			for(int i=0; i<m_audio.Length; i++){
				if(m_audio[i].isPlaying) continue;					
				m_audio[i].clip = m_sound[index];
				m_audio[i].transform.position = pos;
				m_audio[i].Play();
				break;
			}
		}
	}
	public void PlaySound (int index, Vector3 pos = default(Vector3)) {
		PlaySound(index, pos, 1);
	}
	public void PlaySoundWithVolume(int index, Vector3 pos, float volume) {
		// Skips the pool entirely and scales volume by nui_setting.sSoundStr.
		AudioSource.PlayClipAtPoint(m_sound[index], pos, volume * nui_setting.sSoundStr);
	}	
		
	public void NoMusic () {
		m_music.gameObject.SetActive(false);		
	}	
	public void PlayMusic_Lobby () {
		m_music.gameObject.SetActive(true);
		// The lobby uses clip 0, and in-game music uses clip 1.
		m_music.clip	=	m_music_clip[0];
		m_music.Play();
	}	
	public void PlayMusic_InGame () {
		m_music.gameObject.SetActive(true);
		m_music.clip	=	m_music_clip[1];
		m_music.Play();
	}
}
