/*
 * Drives the in-game HUD. After the player objects exist, init finds the health and energy
 * sliders, effect objects, skill slots, auto-play button and other widgets under this transform
 * and caches them in fields. Other game code then pushes values in through SetHealth and
 * SetEnergy, which choose the normal or PVP slider set by game mode. It also starts one-shot
 * effects, whose coroutines show an object and hide it after a fixed delay. Update only runs the
 * PVP countdown, and potion state lives in static copies of inventory entries so GetUsedConsumeNum
 * can report how many were used.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class cGUIMain : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so the most recently woken instance is the one reached through this
    /// field.
    /// </summary>
    public static cGUIMain  sThis;
    public static Camera    s_UICamera;
    public Transform        m_Mat;
    UISlider                m_healthbar;
    UISlider                m_energybar;
    /// <summary>
    /// Soft sliders sit on the same objects as the UISliders above and receive the values; each
    /// stays uninitialized until its max_label is set by the first SetHealth or SetEnergy call.
    /// </summary>
    nui_softslider          m_player_hp_soft;
    nui_softslider          m_player_en_soft;
    UISlider                m_healthbar_PVP;
    UISlider                m_energybar_PVP;
    UISlider                m_healthbar_npc_PVP;
    UISlider                m_energybar_npc_PVP;
    nui_softslider          m_pvp_hp_soft;
    nui_softslider          m_pvp_en_soft;
    nui_softslider          m_pvp_npc_hp_soft;
    nui_softslider          m_pvp_npc_en_soft;

    Transform               Eff_UseSkill;
    Transform               Eff_UseSkill_ani;
    float                   starttime = 0;

    Transform               HpLowWarning;

    public UISprite         dpad_stick;
    public Transform        BattleLv_mat;

    public cPositionSkill[] m_postionSkill;

    Transform               Eff_Critical;
    TweenPosition           Eff_Critical_tween;

    Transform               InGameMessage_ani;

    Transform               Eff_HP_up;
    Transform               Eff_Energy_up;

    Transform               AutoPlay_mat;
    Animator                AutoPlay_ani;

    UILabel                 m_timer_la;
    int                     m_min;
    int                     m_sec;

    UISprite                potion_hp_spr;
    UILabel                 potion_hp_label;
    UISprite                potion_mp_spr;
    UILabel                 potion_mp_label;
    UISprite                potion_spd_spr;
    UILabel                 potion_spd_label;

    /// <summary>
    /// Static copies of the matching inventory entries, filled by init_consume. play_consume
    /// decrements their Cnt while the inventory entries are left as they were, which is the gap
    /// GetUsedConsumeNum measures.
    /// </summary>
    static NetworkConnector.ItemInfo  consume_hp = null;
    static NetworkConnector.ItemInfo  consume_mp = null;
    static NetworkConnector.ItemInfo  consume_spd = null;

    bool                    isCooltime_HP = false;
///////////////////////////////////////////////////////////////////////////////
    ParticleSystem          dpad_Atk_particle = null;
        
    void Awake()
    {
        sThis = this;
        m_Mat = transform;
        // init runs as a coroutine because it has to wait for other singletons before it can look
        // anything up.
        StartCoroutine(init());
    }

    IEnumerator init()
    {
        // Nothing is cached until all three objects exist, because later steps read the player
        // level, the player AI and auto-play state; the other methods therefore depend on init
        // having finished.
        while(cPlayerBox.sThis == null)
            yield return null;
        while(Player.sThis == null)
            yield return null;
        while(Player.sThis.m_PlayerAi == null)
            yield return null;

        
        {
            Transform mat = Telrolin.FindTransform(transform, "InGame_BasicInfo","Hp_bg");
            m_healthbar = mat.GetComponent<UISlider>();
        }
        {
            Transform mat = Telrolin.FindTransform(transform, "InGame_BasicInfo","Mp_bg");
            m_energybar = mat.GetComponent<UISlider>();
        }
        m_player_hp_soft = m_healthbar.GetComponent<nui_softslider>();
        m_player_en_soft = m_energybar.GetComponent<nui_softslider>();

        {
            Transform mat = Telrolin.FindTransform(transform, "PVP_BasicInfo", "Player", "Hp_bg");
            m_healthbar_PVP = mat.GetComponent<UISlider>();
        }
        m_pvp_hp_soft = m_healthbar_PVP.GetComponent<nui_softslider>();
        {
            Transform mat = Telrolin.FindTransform(transform, "PVP_BasicInfo", "Player", "Mp_bg");
            m_energybar_PVP = mat.GetComponent<UISlider>();
        }
        m_pvp_en_soft = m_energybar_PVP.GetComponent<nui_softslider>();

        {
            Transform mat = Telrolin.FindTransform(transform, "PVP_BasicInfo", "Player_another", "Hp_bg");
            m_healthbar_npc_PVP = mat.GetComponent<UISlider>();
        }
        m_pvp_npc_hp_soft = m_healthbar_npc_PVP.GetComponent<nui_softslider>();
        {
            Transform mat = Telrolin.FindTransform(transform, "PVP_BasicInfo", "Player_another", "Mp_bg");
            m_energybar_npc_PVP = mat.GetComponent<UISlider>();
        }
        m_pvp_npc_en_soft = m_energybar_npc_PVP.GetComponent<nui_softslider>();

        {
            Transform level = Telrolin.FindTransform(transform, "Level_Label");
            level.GetComponent<UILabel>().text = string.Empty + cPlayerBox.sThis.level;
        }

        ///////////////////////////////////////
        {
            UISprite face = Telrolin.Find_UISprite(transform, "Image_User");
            Telrolin.Icon_Face(face, NetworkConnector.characterInfo.Hair, NetworkConnector.characterInfo.Face);
        }


        ///////////////////////////////////////
        {
            Transform cam = Telrolin.FindTransform(transform, "Camera");
            s_UICamera = cam.GetComponent<Camera>();
        }
        Eff_UseSkill = Telrolin.FindTransform(transform, "Eff_UseSkill");
        Eff_UseSkill_ani = Telrolin.FindTransform(Eff_UseSkill, "AniRoot");

        Eff_Critical = Telrolin.FindTransform(transform, "Eff_Critical");
        Eff_Critical_tween = Telrolin.FindTransform(Eff_Critical,"textimage").GetComponent<TweenPosition>();
        Eff_Critical_tween.enabled = false;

        Transform InGameMessage = Telrolin.FindTransform(transform, "Message");
        // The Message object is forced active so its children can be found; the Animator is then
        // disabled, and Draw_InGameMessage uses that disabled state to mean no message is showing.
        if(InGameMessage.gameObject.activeSelf == false)
            InGameMessage.gameObject.SetActive(true);
        InGameMessage_ani = Telrolin.FindTransform(InGameMessage, "AniRoot");
        InGameMessage_ani.GetComponent<Animator>().enabled = false;
        Telrolin.Find_UILabel(InGameMessage_ani, "Label").text = string.Empty;
		
		Eff_HP_up       = Telrolin.FindTransform(transform, "Eff_GetHP");
		Eff_Energy_up   = Telrolin.FindTransform(transform, "Eff_GetMP");
        HpLowWarning    = Telrolin.FindTransform(transform, "HpLowWarning");

        ///////////////////////////////////////////
        m_postionSkill = new cPositionSkill[5];

        Transform skillslot = Telrolin.FindTransform(transform, "InGame_SkillSlots");
        // Looks up children PositionSkill1 through PositionSkill5 in order, so slot index i maps
        // to the child named i+1.
        for(int i =0 ; i < 5; i++)
        {
            m_postionSkill[i] = Telrolin.FindTransform(skillslot, "PositionSkill"+(i+1)).GetComponent<cPositionSkill>();
        }
        ///////////////////////////////////////////
        if(nui_setting.isDpad)
        {
            AutoPlay_mat = Telrolin.FindTransform(transform, "Button_Auto_padmode");
            AutoPlay_ani = Telrolin.Find_Animator(AutoPlay_mat, "AniRoot");
        }
        else
        {
            AutoPlay_mat = Telrolin.FindTransform(transform, "Button_Auto");
            AutoPlay_ani = Telrolin.Find_Animator(AutoPlay_mat, "AniRoot");
        }
        ///////////////////////////////////////////
        if(DarkLord.sThis.m_mapid == 999991)
        {
            // On this map both the pad controls and the normal auto button are hidden; everywhere
            // else the layout follows the pad setting.
            Dpad_Active(false);
            Telrolin.FindTransform(transform, "Button_Auto").gameObject.SetActive(false);
        }
        else
        {
            Dpad_Active(nui_setting.isDpad);
        }
        dpad_stick = Telrolin.Find_UISprite(transform, "Direc_Stick");
        dpad_Atk_particle =  Telrolin.FindTransform(transform, "VPad_Atk","Particle System").GetComponent<ParticleSystem>();
        
        ////////////////////////////
        if(DarkLord.sThis.m_mapid == 999992)
        {
            BattleLv_mat = Telrolin.FindTransform(transform, "BattleLv");
            BattleLv_mat.gameObject.SetActive(true);
            
            // The gauge fills in tenths of the zone value; zone 7 gives fillAmount 0.7, and zone
            // 10 also turns on the max-rank effect.
            Telrolin.Find_UISprite(BattleLv_mat, "RankIndicator","RankGauge").fillAmount = (float)nui_dice.s_zone/10f;
            Telrolin.Find_UILabel(BattleLv_mat, "RankIndicator","Label").text = nui_dice.s_zone.ToString();
            if(nui_dice.s_zone == 10)
            {
                Telrolin.FindTransform(BattleLv_mat, "Eff_MaxRank").gameObject.SetActive(true);
            }
            Telrolin.Find_UILabel(BattleLv_mat, "Label_BattleLV").text = 1.ToString();
            float diff = Telrolin.GetDiceDiff();
            Telrolin.FindTransform(BattleLv_mat, "Difficulty").GetComponent<UISlider>().value = diff;
            // Star1..Star3 are shown where the battle-star count exceeds the index; a count of 2
            // shows Star1 and Star2 and hides Star3.
            for(int i =0 ; i < 3; i++)
                Telrolin.FindTransform(BattleLv_mat, "Star"+(i+1)).gameObject.SetActive(nui_dice.s_Plate_BattleStar > i);
        }
        // Runs on every map; on maps where BattleLv_mat is never assigned, the coroutine's null
        // check makes it do nothing.
        StartCoroutine(AutoOff_infoBattleLv());
        
        // When auto-play is not allowed, the button is hidden and the stored flag and type are
        // reset, so the AutoPlayEnable call below always turns auto-play off.
        if(Player.sThis.m_PlayerAi.isPossibleAutoPlay())
        {
            AutoPlayActive(true);
        }
        else
        {
            AutoPlayActive(false);
            DarkLord.isAutoPlay = false;
            DarkLord.AutoPlayType = Player.sThis.m_PlayerAi.AutoPlayType = 0;
        }
        // Brings the AI and the button animator in line with the stored auto-play flag.
        AutoPlayEnable(DarkLord.isAutoPlay);
    }

    IEnumerator AutoOff_infoBattleLv()
    {
        yield return new WaitForSeconds(15f);
        // Checks the reference because BattleLv_mat is only set for one map id.
        if(sThis.BattleLv_mat && sThis.BattleLv_mat.gameObject.activeSelf)
        {
            sThis.BattleLv_mat.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Pad-mode widgets and the normal skill slots and auto button are switched in opposite
    /// directions, so only one layout is visible at a time.
    /// </summary>
    void Dpad_Active(bool isActive)
    {
        Telrolin.FindTransform(transform, "VPad_directional").gameObject.SetActive(isActive);
        Telrolin.FindTransform(transform, "VPad_Atk").gameObject.SetActive(isActive);
        Telrolin.FindTransform(transform, "InGame_SkillSlots_padmode").gameObject.SetActive(isActive);
        Telrolin.FindTransform(transform, "Button_Auto_padmode").gameObject.SetActive(isActive);
        Telrolin.FindTransform(transform, "Button_Auto").gameObject.SetActive(!isActive);
        Telrolin.FindTransform(transform, "InGame_SkillSlots").gameObject.SetActive(!isActive);
    }

    public void SetHealth(cActor act, float val)
    {   
        // In PVP both the player's and the opponent's bars are updated; outside PVP, calls for
        // non-player actors change no slider.
        if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.PVP) 
        {
            if(act.isPlayer())
            {
                // A max_label of 0 marks an uninitialized slider, so the range 0..m_health_max is
                // taken from the first call only.
                if(m_pvp_hp_soft.max_label == 0f)
                {
                    m_pvp_hp_soft.init(0f, act.m_health_max);
                }
                m_pvp_hp_soft.SetVal(val);
            }
            else
            {
                if(m_pvp_npc_hp_soft.max_label == 0f)
                {
                    m_pvp_npc_hp_soft.init(0f, act.m_health_max);
                }
                m_pvp_npc_hp_soft.SetVal(val);
            }
        }
        else
        {
            if(act.isPlayer())
            {
                if(m_player_hp_soft.max_label == 0f)
                {
                    m_player_hp_soft.init(0f, act.m_health_max);
                }
                m_player_hp_soft.SetVal(val);
            }
        }

        if(act.isPlayer())
        {
            // The warning compares the same raw val passed to the slider against 0.3 and is
            // re-evaluated on every player call, so it switches off once val rises again.
            if(val < 0.3f)
            {
                HpLowWarning.gameObject.SetActive(true);       
            }
            else
            {
                HpLowWarning.gameObject.SetActive(false);
            }
        }
    }    
    /// <summary>
    /// Mirrors SetHealth for energy, including the lazy range setup, but with no low-value warning.
    /// </summary>
    public void SetEnergy(cActor act, float val)
    {
        if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.PVP) 
        {
            if(act.isPlayer())
            {
                if(m_pvp_en_soft.max_label == 0f)
                {
                    m_pvp_en_soft.init(0f, act.m_energy_max);
                }
                m_pvp_en_soft.SetVal(val);
            }
            else
            {
                if(m_pvp_npc_en_soft.max_label == 0f)
                {
                    m_pvp_npc_en_soft.init(0f, act.m_energy_max);
                }
                m_pvp_npc_en_soft.SetVal(val);
            }
        }
        else
        {
            if(act.isPlayer())
            {
                if(m_player_en_soft.max_label == 0f)
                {
                    m_player_en_soft.init(0f, act.m_energy_max);
                }
                m_player_en_soft.SetVal(val);
            }
        }
    }

    
    public void OnPress_debug_log()
    {
        cGUI.sThis.m_gui_log.Open();   
    }

    public void DrawEff_UseSkill(Transform parent)
    {
        // Only one skill effect plays at a time; calls that arrive while it is visible are
        // ignored.
        if(Eff_UseSkill.gameObject.activeSelf) return;
        // The effect is moved under the given parent and centered on it.
        Eff_UseSkill.parent = parent;
        Eff_UseSkill.transform.localPosition = Vector3.zero;
        Eff_UseSkill.gameObject.SetActive(true);
        StartCoroutine( DrawEff_UseSkill_post());
    }

    IEnumerator DrawEff_UseSkill_post()
    {
        // Waits one frame after activation before enabling the Animator, then hides the effect
        // after one second.
        yield return null;
        Eff_UseSkill_ani.GetComponent<Animator>().enabled = true;

        yield return new WaitForSeconds(1f);
        Eff_UseSkill.gameObject.SetActive(false);
    }

    public void DrawEff_Critical()
    {
        StartCoroutine(DrawEff_UseCritical_post());
    }
    IEnumerator DrawEff_UseCritical_post()
    {
        Eff_Critical_tween.enabled = true;
        
        yield return null;
    }

    public void Draw_InGameMessage(string msg)
    {
        // While the Animator is enabled, a message is still showing, and new messages are dropped
        // rather than queued.
        if(InGameMessage_ani.GetComponent<Animator>().enabled)
            return;
        StartCoroutine(Draw_InGameMessage_post(msg));
    }
    IEnumerator Draw_InGameMessage_post(string msg)
    {
        InGameMessage_ani.GetComponent<Animator>().enabled = true;
        // Playing from normalized time 0 restarts the clip from its beginning for each message.
        InGameMessage_ani.GetComponent<Animator>().Play("Ani_UI_Ingame_Message",0,0f);

        UILabel label =  Telrolin.Find_UILabel(InGameMessage_ani, "Label");
        label.text = msg;

        yield return new WaitForSeconds(2f);
        InGameMessage_ani.GetComponent<Animator>().enabled = false;
        label.text = string.Empty;
    }

    public void OnPress_SkillSlot(cPositionSkill pSkill)
    {
        // A press does nothing without a slot, without skill info, or while the skill is cooling
        // down.
        if(pSkill == null) return;
        if(pSkill.m_skinfo == null) return;
        if(pSkill.m_skinfo.isCooltime) return;

        
        Telrolin.LOOG("OnPress_SkillSlot");
        cPlayerBox.DrawSkill(Player.sThis, pSkill.m_skinfo);
    }

    
    public void DrawEff_HP_up()
    {
        if(Eff_HP_up == null)
            return;
        // Calls made while the effect is already visible are ignored, so its 2-second display is
        // never cut short or stacked.
        if(Eff_HP_up.gameObject.activeSelf) return;

        StartCoroutine(DrawEff_HP_up_post());
    }

    IEnumerator DrawEff_HP_up_post()
    {
        if(Eff_HP_up == null) yield break;

        Eff_HP_up.gameObject.SetActive(true);

        yield return new WaitForSeconds(2f);
        Eff_HP_up.gameObject.SetActive(false);
    }

    public void DrawEff_Energy_up()
    {
        if(Eff_Energy_up == null)
            return;
        if(Eff_Energy_up.gameObject.activeSelf) return;

        StartCoroutine( DrawEff_Energy_up_post());
    }

    IEnumerator DrawEff_Energy_up_post()
    {
        if(Eff_Energy_up == null) yield break;
        Eff_Energy_up.gameObject.SetActive(true);

        yield return new WaitForSeconds(2f);
        Eff_Energy_up.gameObject.SetActive(false);
    }

    public void Press_AutoPlay()
    {
        // The animator's AutoOn integer records the button state, so the toggle follows what the
        // button shows.
        if(isPressedAutoPlay())
        {
            AutoPlayEnable(false);
        }
        else
        {
            AutoPlayEnable(true);
        }
    }

    public bool isPressedAutoPlay()
    {
        if(AutoPlay_ani.GetInteger("AutoOn") == 1)
            return true;
        return false;
    }

    public void AutoPlayEnable(bool isEnable)
    {
        if(isEnable)
        {
            // Enabling also resets the auto-play type to 0 on both DarkLord and the AI after
            // AutoPlay is called.
            DarkLord.isAutoPlay = true;
            Player.sThis.m_PlayerAi.AutoPlay();
            DarkLord.AutoPlayType = Player.sThis.m_PlayerAi.AutoPlayType = 0;
            AutoPlay_ani.SetInteger("AutoOn", 1);
        }
        else
        {
            DarkLord.isAutoPlay = false;
            Player.sThis.m_PlayerAi.DisableAutoPlay();
            AutoPlay_ani.SetInteger("AutoOn", 0);
        }
    }
    public void AutoPlayActive(bool isAct)
    {
        AutoPlay_mat.gameObject.SetActive(isAct);
    }

    public void DrawGuiPVP_mode()
    {
        Telrolin.LOOG("DrawGuiPVP_mode", cStageWave.sThis.m_gameMode);
        if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.PVP)
        {
            Telrolin.FindTransform(transform, "InGame_BasicInfo").gameObject.SetActive(false);
            Telrolin.FindTransform(transform, "InGame_MercenaryInfo").gameObject.SetActive(false);
            Telrolin.FindTransform(transform, "InGame_MercenaryInfo_onlyPet").gameObject.SetActive(false);
            Telrolin.FindTransform(transform, "PVP_BasicInfo").gameObject.SetActive(true);
        }
    }

    void Update()
    {
        Update_timer_PVP();
    }
    void Update_timer_PVP()
    {
        // Returns early outside PVP, so the label lookup and countdown only ever run in PVP mode.
        if(cStageWave.sThis == null) return;
        if(cStageWave.sThis.m_gameMode != cStageWave.GAMEMODE.PVP) return;

        if(m_timer_la == null)
        {
            m_timer_la = Telrolin.Find_UILabel(transform, "PVP_BasicInfo", "TimePanel", "Time");
        }
        
        // The match lasts 90 seconds; without an NPC player the elapsed time stays zero and the
        // label reads 01:30.
        TimeSpan OriginTimeSpan = new TimeSpan(0, 0, 0, 90, 0);
        TimeSpan currentTimeSpan = TimeSpan.Zero;

        if(cActor.sNpcPlayer)
        {
            // Start time is taken on the first frame that sees an NPC player.
            if(starttime == 0f) starttime = Time.time;

            // Shifting starttime forward each frame while the player is dead or a mission result
            // is set keeps elapsed time constant, which freezes the display.
            if(Player.sThis.isDeath() || 0 <= cStageWave.sThis.MissionResult)
                starttime += Time.deltaTime;

            // Converts elapsed seconds to TimeSpan ticks at 10,000,000 per second; after 75 s the
            // remaining time is 15 s and the label shows 00:15.
            currentTimeSpan = new TimeSpan((long)((Time.time - starttime)*10000000.0f));
        }

        TimeSpan remain = OriginTimeSpan - currentTimeSpan;
        
        m_min = remain.Minutes;
        m_sec = remain.Seconds;

        

        // Once time runs out, the remaining span is negative, and the label is clamped to 00:00
        // rather than showing negative fields.
        if(isTimerZero())
        {
            m_timer_la.text = string.Format("{0:d2}:{1:d2}", 0, 0);
        }
        else
        {
            m_timer_la.text = string.Format("{0:d2}:{1:d2}", m_min, m_sec);
        }
    }

    public bool isTimerZero()
    {
        // Checks only the minute and second fields, so 0.5 s remaining already counts as zero.
        if(m_min <=0 && m_sec <=0)
            return true;
        else return false;
    }

    public void off_SkillSlots()
    {
        Telrolin.FindTransform(m_Mat, "InGame_SkillSlots").gameObject.SetActive(false);
    }

    public void init_consume()
    {
        if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.PVP)
            return;

        // This local shadows the m_Mat field and refers to the Potions root.
        Transform m_Mat = Telrolin.FindTransform(transform, "Potions");
        m_Mat.gameObject.SetActive(true);
        potion_hp_spr  = Telrolin.Find_UISprite(m_Mat,"Potion_HP","Sprite_HP");
        potion_hp_label = Telrolin.Find_UILabel(m_Mat,"Potion_HP","Label");

        potion_mp_spr   = Telrolin.Find_UISprite(m_Mat,"Potion_MP","Sprite_MP");
        potion_mp_label = Telrolin.Find_UILabel(m_Mat,"Potion_MP","Label");

        potion_spd_spr   = Telrolin.Find_UISprite(m_Mat,"Potion_SP","Sprite_SP");
        potion_spd_label = Telrolin.Find_UILabel(m_Mat,"Potion_SP","Label");

        // Every potion button starts hidden and the static copies are cleared, so only items found
        // in the current inventory are shown.
        potion_hp_spr.transform.parent.gameObject.SetActive(false);
        potion_mp_spr.transform.parent.gameObject.SetActive(false);
        potion_spd_spr.transform.parent.gameObject.SetActive(false);

        consume_spd = null;
        consume_mp = null;
        consume_hp = null;
        
        
        // If the inventory holds several entries with the same id, the last one overwrites the
        // earlier copy.
        for(int i =0; i < NetworkConnector.Inven.Count; i++)
        {
            if(NetworkConnector.Inven[i].ItemId == 403070201)
            {
                consume_hp = new NetworkConnector.ItemInfo();
                consume_hp.ItemId    = NetworkConnector.Inven[i].ItemId;
                consume_hp.Cnt       = NetworkConnector.Inven[i].Cnt; 
            }
            else if(NetworkConnector.Inven[i].ItemId == 403080201)
            {
                consume_mp = new NetworkConnector.ItemInfo();
                consume_mp.ItemId    = NetworkConnector.Inven[i].ItemId;
                consume_mp.Cnt       = NetworkConnector.Inven[i].Cnt; 
            }
            else if(NetworkConnector.Inven[i].ItemId == 403090201)
            {
                consume_spd = new NetworkConnector.ItemInfo();
                consume_spd.ItemId    = NetworkConnector.Inven[i].ItemId;
                consume_spd.Cnt       = NetworkConnector.Inven[i].Cnt; 
            }
        }
        
        if(consume_hp != null)
        {
            potion_hp_spr.transform.parent.gameObject.SetActive(true);
            potion_hp_label.text = consume_hp.Cnt+string.Empty;
        }
        if(consume_mp != null)
        {
            potion_mp_spr.transform.parent.gameObject.SetActive(true);
            potion_mp_label.text = consume_mp.Cnt+string.Empty;
        }
        if(consume_spd != null)
        {
            potion_spd_spr.transform.parent.gameObject.SetActive(true);
            potion_spd_label.text = consume_spd.Cnt+string.Empty;
        }
    }
    /// <summary>
    /// Writes a value only for potions that init_consume found; other ref arguments keep what the
    /// caller passed. The count is inventory count minus the local copy, so an entry still reading
    /// 5 after two uses yields 2.
    /// </summary>
    public static void GetUsedConsumeNum(ref int hp, ref ulong hp_code, ref int mp, ref ulong mp_code, ref int spd, ref ulong spd_code)
    {
        for(int i =0; i < NetworkConnector.Inven.Count; i++)
        {
            if(consume_hp != null && NetworkConnector.Inven[i].ItemId == 403070201)
            {
                hp = (int)(NetworkConnector.Inven[i].Cnt - consume_hp.Cnt);
                hp_code = (ulong)NetworkConnector.Inven[i].ItemCode;
            }
            else if(consume_mp != null && NetworkConnector.Inven[i].ItemId == 403080201)
            {
                mp = (int)(NetworkConnector.Inven[i].Cnt - consume_mp.Cnt);
                mp_code = (ulong)NetworkConnector.Inven[i].ItemCode;
            }
            else if(consume_spd != null && NetworkConnector.Inven[i].ItemId == 403090201)
            {
                spd = (int)(NetworkConnector.Inven[i].Cnt - consume_spd.Cnt);
                spd_code = (ulong)NetworkConnector.Inven[i].ItemCode;
            }
        }
    }

    public void Press_consume_HP()
    {
        StartCoroutine( play_consume(consume_hp, potion_hp_spr, potion_hp_label));
    }
    public void Press_consume_MP()
    {
        StartCoroutine(play_consume(consume_mp, potion_mp_spr, potion_mp_label));
    }
    public void Press_consume_SPD()
    {
        StartCoroutine(play_consume(consume_spd, potion_spd_spr, potion_spd_label));
    }
    /// <summary>
    /// Active acts as a per-item lock during the 5-second cooldown, so repeated presses in that
    /// window do nothing.
    /// </summary>
    IEnumerator play_consume(NetworkConnector.ItemInfo itm, UISprite sprite, UILabel label)
    {
        if(itm.Active == 1) yield break;
        if(itm.Cnt <=0) yield break;
        if(Player.sThis == null) yield break;
        if(Player.sThis.isDeath()) yield break;

        // A health potion is refused at full health and an energy potion at full energy, so no
        // count is spent without effect.
        if(itm.ItemId == 403070201)
            if(Player.sThis.m_health == Player.sThis.m_health_max) yield break;
        if(itm.ItemId == 403080201)
            if(Player.sThis.m_energy == Player.sThis.m_energy_max) yield break;

        itm.Active = 1;
        itm.Cnt--;
        if(itm.Cnt < 0) itm.Cnt = 0;
        label.text = itm.Cnt+string.Empty;

        // The effect is placed half a unit from the chest toward the camera.
        Vector3 effpos = Player.sThis.m_bone_Chest.position - Camera.main.transform.forward*0.5f;
        cEffectBox.sThis.DrawEffectIndex(3, effpos, Player.sThis.m_bone_Chest, 3f);
        cSoundBox.sThis.PlaySound(18, Player.sThis.m_bone_Head.position);

        if(itm.ItemId == 403070201)
        {
            // Health and energy potions each restore 30% of the player's maximum.
            Player.sThis.AddHealth(Player.sThis.m_health_max*0.3f);
        }
        else if(itm.ItemId == 403080201)
        {
            Player.sThis.AddEnergy(Player.sThis.m_energy_max*0.3f);
        }
        else if(itm.ItemId == 403090201)   // 재빠른신발 
        {
            Player.sThis.Debuff_Add(11111);
        }

        float cooltime = 5f;
        float dt = 0;
        // The sprite fill rises from 0 to 1 over the cooldown; 2.5 s in, it reads 0.5.
        while ( dt < cooltime)
        {
            dt += Time.deltaTime;
            float val = Mathf.InverseLerp(0f, cooltime, dt);
            sprite.fillAmount = val;
            yield return null;
        }
        // The button is hidden only after the cooldown, once the last potion is used.
        if(itm.Cnt == 0)
        {
            sprite.transform.parent.gameObject.SetActive(false);
        }
        sprite.fillAmount = 1f;
        itm.Active = 0;
    }
    public void Press_Dpad_Atk()
    {
        // Simulate with its default restart resets the system before Play, so each press replays
        // the particle burst from its start.
        dpad_Atk_particle.Simulate(0.00001f, true);
        dpad_Atk_particle.Play(true);
        Player.sThis.Dpad_Atk_btn();
        
    }
}
