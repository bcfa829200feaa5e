/*
 * Runs the end-of-stage sequence. exe_draw starts ConsumeSucked, which reports the consumables
 * used, syncs gold and experience, and then either sends the stage result or opens a PVP or
 * infinity result screen. RecvClearStage stores the treasure id and gold, snapshots the existing
 * item codes and requests the inventory. RecvGetItemList then tags items missing from that
 * snapshot as new and starts MissionResult. MissionResult waits for cStageWave's result, plays the
 * clear or failure effect and then opens cGUIStoryResult. GetItemList must run before
 * RecvGetItemList, because RecvGetItemList reads its snapshot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cStageClear : MonoBehaviour {
    Transform m_Mat;
    /// <summary>
    /// Set in Awake; the static entry points exe_draw and RecvClearStage reach this instance
    /// through it.
    /// </summary>
    static public cStageClear sThis;
    public Transform misionFail_mat;
    public int m_treasureID;
    public int m_getgold;
	
	void Awake(){
        m_Mat = Telrolin.FindTransform(transform, "Eff_StageClear");
        sThis = this;
        misionFail_mat = Telrolin.FindTransform(this.transform, "Eff_Fail");
	}
	
	public void Open_EffStageClear(){
        m_Mat.gameObject.SetActive(true);
        // The effect object is activated first so its Animator can play; the coroutine then
        // follows the animation.
        StartCoroutine(Open_EffStageClear_post());
	}
    IEnumerator Open_EffStageClear_post()
    {
        // Waits one frame after activation before the Animator is queried.
        yield return null;
        Animator ani = m_Mat.GetComponentInChildren<Animator>();
        ani.enabled = true;

        float dt = 0f;
        // Waits until the animator enters the clear state, giving up after about 5 seconds so a
        // state that never plays cannot stall the result screen.
        while (ani.GetCurrentAnimatorStateInfo(0).IsName("Ani_UI_InGame_StageClear") == false)
        {
            if (dt > 5f)
                break;
            dt += Time.deltaTime;
            yield return null;
        }

        dt = 0f;
        // normalizedTime reaches 1 when one pass of the current state finishes. This wait is also
        // capped at about 5 seconds, so the effect lasts at most about 10 seconds before the
        // result opens.
        while (ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
        {
            if (dt > 5f)
                break;
            dt += Time.deltaTime;
            yield return null;
        }

        cGUIStoryResult.sThis.Open();
        m_Mat.gameObject.SetActive(false);
    }

	public void Open_EffMissionFail(){
        misionFail_mat.gameObject.SetActive(true);
        StartCoroutine(Open_EffMissionFail_post());
	}
    IEnumerator Open_EffMissionFail_post()
    {
        yield return null;
        Animator ani = misionFail_mat.GetComponentInChildren<Animator>();
        ani.enabled = true;

        float dt = 0f;
        // Same two capped waits as the clear effect, here for the failure state.
        while (ani.GetCurrentAnimatorStateInfo(0).IsName("Ani_UI_InGame_Failure") == false)
        {
            if (dt > 5f)
                break;
            dt += Time.deltaTime;
            yield return null;
        }

        dt = 0f;
        while (ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
        {
            if (dt > 5f)
                break;
            dt += Time.deltaTime;
            yield return null;
        }

        cGUIStoryResult.sThis.Open();
        misionFail_mat.gameObject.SetActive(false);
    }

    /// <summary>
    /// Polls every frame while the result is -1. A result of 1 plays the clear effect and 0 plays
    /// the failure effect; any other value ends the coroutine with no effect.
    /// </summary>
    public IEnumerator MissionResult()
    {
        while (cStageWave.sThis.MissionResult == -1)
        {
            yield return null;
        }
        
        if (cStageWave.sThis.MissionResult == 1)
        {
            Open_EffStageClear();
        }
        else if (cStageWave.sThis.MissionResult == 0)
        {
            Open_EffMissionFail();
        }
    }

    public static void exe_draw()
    {
        sThis.StartCoroutine(sThis.ConsumeSucked());
    }
    IEnumerator ConsumeSucked()
    {
        int hp = 0;
        ulong hpcode = 0;
        int mp = 0;
        ulong mpcode = 0;
        int spd = 0;
        ulong spdcode = 0;
        // Fills three counts and item codes for the consumables used; a count of zero skips that
        // send.
        cGUIMain.GetUsedConsumeNum(ref hp, ref hpcode, ref mp, ref mpcode, ref spd, ref spdcode);
        if (hp > 0)
        {
            // A false return from SendUseItem is retried every 0.1 seconds until it is accepted.
            // The sends run one after another, so a send that keeps failing delays everything
            // below.
            while (!NetworkConnector.SendUseItem(hpcode, (uint)hp,"ConsumeSucked"))
            {
                yield return new WaitForSeconds(0.1f);
            }
        }
        if (mp > 0)
        {
            while (!NetworkConnector.SendUseItem(mpcode, (uint)mp,"ConsumeSucked"))
            {
                yield return new WaitForSeconds(0.1f);
            }
        }
        if (spd > 0)
        {
            while (!NetworkConnector.SendUseItem(spdcode, (uint)spd,"ConsumeSucked"))
            {
                yield return new WaitForSeconds(0.1f);
            }
        }

        // Passes the current gold, experience and pet experience as both arguments of each pair.
        NetworkConnector.Instance.ReplaceGold(cPlayerBox.sThis.gold, cPlayerBox.sThis.gold, cPlayerBox.sThis.Exp, cPlayerBox.sThis.Exp, NetworkConnector.Instance.GetExpPet(), NetworkConnector.Instance.GetExpPet());

        // PVP is checked first, then the map id, so those cases send no clear or fail message
        // here. Other stages report by MissionResult, and -1 sends nothing.
        if (cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.PVP) 
        {
            nui_PVP_result.Open();
        }
        else if (DarkLord.sThis.m_mapid == 999990) 
        {
            nui_infinity_result.Open();
        }
        else if (cStageWave.sThis.MissionResult == 0) { //실패
            NetworkConnector.Instance.SendFailStage();
        }
        else if (cStageWave.sThis.MissionResult == 1) { //성공
            NetworkConnector.Instance.SendClearStage();
        }

        cGUITimer.sThis.Close();

        // Both mercenary info panels are hidden when found; a missing one is skipped.
        Transform hired = Telrolin.FindTransform(cGUIMain.sThis.m_Mat, "InGame_MercenaryInfo");
        if (hired)
        {
            hired.gameObject.SetActive(false);
        }
        hired = Telrolin.FindTransform(cGUIMain.sThis.m_Mat, "InGame_MercenaryInfo_onlyPet");
        if (hired)
        {
            hired.gameObject.SetActive(false);
        }
    }

    static public void RecvClearStage(int treasureYN, uint treasureID, int getgold)
    {
        sThis.m_treasureID = (int)treasureID;
        sThis.m_getgold = getgold;

        sThis.GetItemList();
    }
    /// <summary>
    /// Codes of the items held before the refresh that were not flagged new; RecvGetItemList
    /// compares the refreshed inventory against this list.
    /// </summary>
    List<ulong> collectOldItemCode;
    void GetItemList()
    {
        collectOldItemCode = new List<ulong>();
        // Items already flagged new are left out of the snapshot, so after the refresh they are
        // tagged new again.
        for (int a = 0; a < NetworkConnector.Inven.Count; a++)
        {
            if (NetworkConnector.Inven[a].isNew)
                continue;

            collectOldItemCode.Add(NetworkConnector.Inven[a].ItemCode);
        }

        StartCoroutine(SendGetItemList_pre());
    }
    IEnumerator SendGetItemList_pre()
    {
        // Retries once per second until SendGetItemList accepts the request.
        while (!NetworkConnector.Instance.SendGetItemList("cStageClear"))
        {
            yield return new WaitForSeconds(1f);
        }
    }
    public void RecvGetItemList()
    {
        //새로운 아이템 체킹.
        for (int a = 0; a < NetworkConnector.Inven.Count; a++)
        {
            bool conti = false;
            // Linear search by ItemCode, so an entry whose code was in the snapshot counts as old.
            // Example: a snapshot of {5, 9} and refreshed codes 5, 9, 12 tag only 12.
            for (int c = 0; c < collectOldItemCode.Count; c++)
            {
                if (collectOldItemCode[c] == NetworkConnector.Inven[a].ItemCode)
                {
                    conti = true;
                    break;
                }
            }
            if (conti == false)
            {
                NetworkConnector.TagNewItem(NetworkConnector.Inven[a],null);
            }
        }
        // Sorts after tagging and only then starts waiting for the mission result.
        cMyEquip.Sort(NetworkConnector.Inven);




        sThis.StartCoroutine(sThis.MissionResult());
    }
}
