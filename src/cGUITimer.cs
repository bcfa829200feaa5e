/*
 * Counts down a stage time limit on a UI label and stops counting while the player is dead. Open
 * records the start time and shows the mission text. Update subtracts the elapsed time, minus the
 * paused time in pauseDt, from seconds and writes the result as mm:ss. isTimerZero reads the
 * minute and second Update last wrote, and GetTotalSec measures elapsed time from
 * cStageWave.starttime_infinity rather than from starttime.
 */
using UnityEngine;

public class cGUITimer : MonoBehaviour
{
	public static cGUITimer sThis;
	public static Transform sMat;
	#region VAR
	[HideInInspector]
	public int seconds = 90;

	private float starttime;
	private float pauseDt;

	private UILabel time_la;
	private UILabel desc_la;

	public Transform dummy_pos;
	#endregion
	#region MONO
	void Awake()
	{
		sThis = this;

		// The child lookups run only while the static sMat is still unset.
		if( sMat == null ) 
		{
			sMat = Telrolin.FindTransform( transform, new string[]{"ClearCondition"} ); 
			time_la = Telrolin.Find_UILabel( sMat, new string[]{"TimeNum"} );
			desc_la = Telrolin.Find_UILabel( sMat, new string[]{"Label"} );
			dummy_pos = Telrolin.FindTransform( sMat, new string[]{"Position_BossStat"} );
		}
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
		//unity4 3d외부 ui코드 임시로 이렇게 구현.
		sMat.gameObject.SetActive( true );
		sThis.enabled = true;
		starttime = Time.time;
		desc_la.text = cStageWave.sThis.mission_desc;
	}

	public void Close()
	{
		if( sMat == null ) return;
		sMat.gameObject.SetActive( false );
		sThis.enabled = false;
	}

	System.TimeSpan remaind;
	int m_min;
	int m_sec;
	void Update()
	{
		if( !isVisible() ) return;

		// player가 죽었을 때는 pause
		if( Player.sThis && Player.sThis.isDeath() ) {
			UpdatePause();
			return;
		}

		System.TimeSpan yTimespan = new System.TimeSpan( 0, 0, 0, seconds, 0 );
		// With seconds 90, 30.5 s elapsed and 5 s paused, 25.5 s is used, leaving 64.5 s, which
		// shows as "01:04".
		System.TimeSpan vv = new System.TimeSpan( (long)((Time.time-starttime-pauseDt) * System.TimeSpan.TicksPerSecond) );
		remaind = yTimespan - vv;
		m_min = remaind.Minutes;
		m_sec = remaind.Seconds;
		time_la.text = m_min.ToString( "d2" ) + ":" + m_sec.ToString("d2");

	}

	void UpdatePause()
	{
		// Time spent dead accumulates here and is subtracted in Update, so the display holds
		// still.
		pauseDt += Time.deltaTime;
	}

	public bool isTimerZero()
	{
		// True only when the last Update displayed 00:00.
		if( m_min == 0 && m_sec == 0 ) {
			return true;
		}

		return false;
	}
	public float GetTotalSec()
	{
		System.TimeSpan yTimespan = new System.TimeSpan( (long)((Time.time-cStageWave.starttime_infinity-pauseDt) * System.TimeSpan.TicksPerSecond ) );
		return (float)yTimespan.TotalSeconds;
	}
	#endregion
}
