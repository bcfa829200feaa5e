/*
 * Shows the current wave as "n/total" on an in-game label. Set turns a progress count into a wave
 * number using the per-wave counts in cStageWave.sThis.wavecounts.
 */
using UnityEngine;

public class cGUIWaveProgress : MonoBehaviour
{
	public static cGUIWaveProgress sThis;
	public static Transform sMat;
	#region VAR
	private UILabel progress_text;

	public Transform dummy_pos;
	#endregion
	#region MONO
	void Awake()
	{
		sThis = this;
		sMat = Telrolin.FindTransform( transform, new string[]{"InGame_WaveIndicator"} );
		progress_text = Telrolin.Find_UILabel( sMat, new string[]{"Label_WaveNum"} );	

		dummy_pos = Telrolin.FindTransform( sMat, new string[]{"Position_Score"} );
	}

	//이거 하나는 걸어 놓으셈. 새 창 항상 켜있음.
	public static bool isVisible()
	{
		if( sThis == null ) return false;
		if( sMat == null ) return false;
		return sMat.gameObject.gameObject.activeSelf;
	}
	
	public void Open()
	{
		if( sMat ) sMat.gameObject.SetActive( true );
	}
	
	public void Close()
	{
		if( sMat ) sMat.gameObject.SetActive( false );
	}

	public void Set( int progress )
	{
		if( cStageWave.sThis == null ) return;

		int cur_progress = 0;
		int wave_num = 1;
		
		// Sums the counts wave by wave until progress is below the total so far; with counts
		// [5,10,5] and progress 7, the loop stops in the second wave and shows "2/3".
		for( int lp=0;lp<cStageWave.sThis.wavecounts.Count; lp++ )
		{
			cur_progress += cStageWave.sThis.wavecounts[lp];
			if( progress < cur_progress ) break;
			wave_num++;
		}
		// Progress past the last wave, such as 20 in that example, would give 4, so the value is
		// clamped to the wave count.
		wave_num = Mathf.Clamp( wave_num, 1, cStageWave.sThis.wavecounts.Count );
		progress_text.text =  wave_num + "/" + cStageWave.sThis.wavecounts.Count;

	}
	#endregion
}
