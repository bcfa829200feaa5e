/*
 * Binds a skill slot button, chosen by its GameObject name, to a learned skill once the DB and
 * NetworkConnector exist, and hides the slot when the skill is not learned. Each frame while the
 * skill cools down, it fills the sprite in proportion to elapsed time and clears the cooldown when
 * the fill is full.
 */
using UnityEngine;
using DataBase;
using System.Collections;
using System.Collections.Generic;
using SkillInfo = NetworkConnector.SkillInfo;

public class cPositionSkill : MonoBehaviour {

    public int SkillId = 0;
    public SkillInfo m_skinfo;

    private UISprite m_sprite = null;

    private Skill dbskill;


    void Start () {
        StartCoroutine( init() );
    }

    /// <summary>
    /// Polls once per frame until both singletons exist; names outside the six listed keep the
    /// SkillId already set.
    /// </summary>
    IEnumerator init(){
        while(DB.Instance == null){
            yield return null;
        }

        while(NetworkConnector.Instance == null){
            yield return null;
        }

        switch(transform.name){
            case "PositionSkill1": SkillId = 901010101; break;
            case "PositionSkill2": SkillId = 901010102; break;
            case "PositionSkill3": SkillId = 901010109; break;
            case "PositionSkill4": SkillId = 901010115; break;
            case "PositionSkill5": SkillId = 901010110; break;
            case "PositionSkill6": SkillId = 901010118; break;
        }
		
		Telrolin.LOOG("hot", SkillId, transform.name, NetworkConnector.characterInfo.HotSlotCnt);
		
        m_sprite = GetComponent<UISprite>();

        //버튼이 눌릴때 달라지는 것들.
        UIButton btn = GetComponent<UIButton>();
        Transform shadow = Telrolin.FindTransform( transform, "bg");
        UISprite shadowSp = shadow.GetComponent<UISprite>();

        //스킬값
        if( SkillId == 901010118 ){
            m_skinfo = cPlayerBox.FindSkill(SkillId);
            if(m_skinfo == null){
                m_sprite.gameObject.SetActive(false);
            }else{
                m_skinfo.isCooltime = false;

                // No DB skill row is read for this skill; a local Skill with a 1.0 cooldown drives
                // its fill instead.
                Skill sk = new Skill();
                sk.Cooldown = 1.0f; 
                dbskill = sk;
            }
           
        }else{
            m_skinfo = cPlayerBox.FindSkill(SkillId);
            if(m_skinfo == null){
                m_sprite.gameObject.SetActive(false);
                m_sprite.spriteName = "";
                btn.normalSprite = "";
                shadowSp.spriteName = "";
            }else{
                Item item = DB.Instance.GetItem_data(SkillId);
                if(m_sprite){
				    m_sprite.spriteName = item.Icon.Value;
                }
                btn.normalSprite = item.Icon.Value;
                dbskill = DB.Instance.GetSkill( SkillId, m_skinfo.level );
            }
        }
    }

	
	// Update is called once per frame
	void Update () {
        if(m_skinfo == null) return;
        if(m_skinfo.isCooltime) {
            //쿨이 시작됐을때 이펙트 시작.
            if(m_skinfo.curCooltime == 0) {
                // curCooltime is exactly 0 only on the first cooling frame after a reset, so the
                // effect plays once per cooldown.
                cGUIMain.sThis.DrawEff_UseSkill(transform);
            }
            // The ratio is taken before adding deltaTime; with a 4 second cooldown, 2 seconds in
            // gives 0.5. Once it reaches 1 the cooldown clears and the sprite is left full.
            float ab = m_skinfo.curCooltime / dbskill.Cooldown.Value;
            m_sprite.fillAmount = ab;

            m_skinfo.curCooltime += Time.deltaTime;
            if(ab >= 1.0f) {
                m_skinfo.isCooltime = false;
                m_skinfo.curCooltime = 0;
            }
        }

	}



}
