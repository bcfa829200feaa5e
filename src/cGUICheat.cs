/*
 * Cheat panel built on GuiControl. Opening marks it as a popup and enables the NUI dummy. While it
 * is visible, Update follows resolution changes and holds timeScale at 0, and Close puts timeScale
 * back to 1. Helpers request three gacha items by fixed ids, refresh gold and inventory when a
 * bought item arrives, draw a return button, and clear the monsters before spawning the last wave.
 */
using UnityEngine;
using System.Collections;

public class cGUICheat : GuiControl
{
    void Awake()
    {
        bak_ui_scale = m_ui_scale = Telrolin.GetUI_SizeAuto();
        m_win_bounds = Telrolin.baseWinSize();
    }

    public override void Open()
    {
        isPopup = true;
        Telrolin.NUI_Dummy(true);
        base.Open();
    }
    public override void Close()
    {
        Time.timeScale = 1;
        isPopup = false;
        Telrolin.NUI_Dummy(false);
        base.Close();
    }
    IEnumerator ShowLogWin()
    {
        yield return null;
        cGUI.sThis.m_gui_log.Open();
    }
    void AddWeapon()
    {
        NetworkConnector.SendBuyItemGacha(602010101, "any");
        NetworkConnector.SendBuyItemGacha(602010101, "any");
        NetworkConnector.SendBuyItemGacha(602010101, "any");
    }
    void AddArmor()
    {
        NetworkConnector.SendBuyItemGacha(603010101, "any");
        NetworkConnector.SendBuyItemGacha(603010101, "any");
        NetworkConnector.SendBuyItemGacha(603010101, "any");
    }
    public void RecvBuyItemGacha(NetworkConnector.ItemInfo item)
    {
        cGUILobby.GetThis().ReloadGold();
        NetworkConnector.Inven.Add(item);
        NetworkConnector.TagNewItem(item, null);
        nui_inventory.sThis.Reload_inven();
    }

    void Update()
    {
        if (!m_visible)
        {
            return;
        }

        ResolutionChange(ref bak_win_bounds);

        // Reapplied every visible frame, so anything else that resumes time is overridden on the
        // next Update.
        Time.timeScale = 0;
    }
    void drawReturn()
    {
        Rect r = Telrolin.baseWinSize();
        Telrolin.ComputeMatrix(r, m_ui_scale, 0.5f, 0.5f, 0, 0);

        Rect srcRect = new Rect(0, 0, 100, 100);
        Rect dstRect = Telrolin.GetRectRate(r, srcRect, 0.02f, 0.98f, false);

        if (Telrolin.Button(dstRect, string.Empty, cResourceBox.sThis.btn_brown_style))
        {
            Close();
        }
        // The icon rect is inset 10 units into the button rect, so the icon is drawn over the
        // button.
        Rect dstRect2 = new Rect(dstRect.x + 10, dstRect.y + 10, 70, 70);
        GUI.DrawTexture(dstRect2, cResourceBox.sThis.return_tex);
    }

	/// <summary>
	/// Destroys monsters one per frame until none remain. It then sets the wave counters to the
	/// final wave and starts the NPC_Spawner's SpawningJump with the last wave entry.
	/// </summary>
	IEnumerator spawn_boss()
	{
		yield return new WaitForSeconds (1.0f);

		while ( Telrolin.MonsterCount() > 0 )
		{
			Telrolin.DestroyMonster ();
			yield return null;
		}

		cStageWave.sThis.curWave = cStageWave.sThis.maxWave;
		cStageWave.sThis.KillMonsterCount = cStageWave.sThis.maxWave-1;

		Telrolin.LOOG ("보스등장ㅡㅡㅡㅡㅡㅡㅡㅡㅡㅡㅡㅡ");
		cStageWave.SMON wave = cStageWave.sThis.wave [cStageWave.sThis.maxWave-1];
		StartCoroutine( GameObject.Find("NPC_Spawner").GetComponent<Spawner> ().SpawningJump (wave, 1));
	}
}
