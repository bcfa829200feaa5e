/*
 * On Awake, fills every null slot of cSoundBox.sThis.m_audio_etc with this object's AudioSource,
 * so those slots all share one source. It then sets that source's volume from
 * nui_setting.sSoundStr.
 */
using UnityEngine;

public class SoundComp : MonoBehaviour 
{
	void Awake()
	{
		for(int i=0 ; i<cSoundBox.sThis.m_audio_etc.Length ; i++ )
		{
			if( cSoundBox.sThis.m_audio_etc[i] ==null )
			{
				cSoundBox.sThis.m_audio_etc[i] = transform.audio;
			}
		}
		
		transform.audio.volume = nui_setting.sSoundStr;
	}
}
