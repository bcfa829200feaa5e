/*
 * Shows an integer count, read by reflection from the field named TargetField on Target, as a row
 * of icon sprites, a "+N" overflow label and a label hidden once full. Start only defaults Target
 * to NetworkConnector.Instance; UpdateValue must be called from elsewhere.
 */
using UnityEngine;
using AlsaVik;

public class ChargeProgressBar : xMonoBehaviour {

	public UnityEngine.Component	Target;
	public string				TargetField;
	
	public UISprite[]			Icons;

	public UILabel				OverValue;
	public UILabel				RemainSec;
	
	public float				UpdateCycle = 1.0f;
		
	public ChargeProgressBar()
	{
	}
	
	public void Start()
	{
		if(Target==null) Target = NetworkConnector.Instance;
	}
	
	public void OnEnable()
	{
	}
	
	public void OnDisable()
	{
	}
	
	public void UpdateValue()
	{
		try
		{
			// A missing field or a value that is not an integer throws here, and the empty catch
			// swallows it, leaving the display unchanged.
			int Count = int.Parse( Target.GetType().GetField(TargetField).GetValue(Target).ToString() );
			Log("Count=" + Count);
			
			SetValue( Count );
		}
		catch{}
	}
	
	private void SetValue(int Count)
	{
		if(OverValue!=null)
		{
			// Example: 7 with 5 icons shows "+2"; 5 or fewer hides the label.
			int OverCount = Count - Icons.Length;
			if(OverCount>0)
			{
				OverValue.gameObject.SetActive(true);
				
				OverValue.text = string.Format("+{0}", OverCount.ToString() );				
			}
			else
			{
				OverValue.gameObject.SetActive(false);
			}
		}
		
		// N/Max
		float Per = ((float)Count/(float)Icons.Length);
		if(Per>1.0f) Per = 1.0f;

		if(Icons!=null)
		{
			// Example: 5 icons and Count 3 give Per 0.6 and Cnt 2, so icons 0 to 2 are shown.
			float Cnt = ((float)Icons.Length * Per) -1; 
			
			for(int i=0; i<Icons.Length; i++)
			{
				if(Icons[i]!=null)
				{
					if(i<=Cnt)
						Icons[i].gameObject.SetActive(true);
					else
						Icons[i].gameObject.SetActive(false);
				}	
			}
		}
		
		if(RemainSec!=null)
		{
			RemainSec.gameObject.SetActive( Per<1.0f );
		}
	}
}
