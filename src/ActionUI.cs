/*
 * UI actions that re-enable the xAction on the child named "인벤토리 닫기" and switch Language to the
 * current Localization language.
 */
using UnityEngine;
using AlsaVik;

public class ActionUI : xActionObject {

	public ActionUI()
	{
	}

	// 펫 변경
	public void ChangePet(int Type, string Name)
	{
	}

	// 인벤토리를 닫음
	public void Close_Inventory()
	{
		Transform btn = Telrolin.FindTransform(transform, "인벤토리 닫기");
		btn.GetComponent<xAction>().enabled = true;
	}
	
	// 언어 변경
	public void ChangeLanguage()
	{
		Log(Localization.language);
		
		// The language is logged first; with no Language instance nothing is changed.
		if(Language.Instance==null) return;
		
		Language.Instance.Change(Localization.language);
	}
}
