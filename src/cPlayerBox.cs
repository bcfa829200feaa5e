/*
 * Holds the persistent player record, including level, currency, nickname and the OwnEquips found
 * among its children. Its slot-equip methods move an item into an equip list while clearing old
 * equipped flags. Static helpers compute skill damage, reset cooldowns, look up learned skills in
 * NetworkConnector.Skills and send a skill id to the Player coroutine that plays it. Cooldown
 * flags set here are read by cPositionSkill each frame.
 */
using UnityEngine;
using System.Collections.Generic;
using DataBase;
using ItemInfo = NetworkConnector.ItemInfo;
using SkillInfo = NetworkConnector.SkillInfo;

public class cPlayerBox : MonoBehaviour {

    public const int Player_Level_Max = 100;

    public static cPlayerBox sThis;

    public int level;
    public int Exp;
    public int SoulStone = 0;
    public int SoulStone_RemainSec = 0;
    public int gold;
    public int gem;
    public string nickname;

    public OwnEquips[] m_OwnEquips;

    public int old_gold = 0;
    public int old_Exp  = 0;
    public int old_pet_Exp  = 0;

    [HideInInspector]
    public int clearStage_story_eff_level = -1;

    /// <summary>
    /// Only the first instance becomes sThis and survives scene loads, and a later one leaves sThis
    /// alone. The log lines index OwnEquips 0 and 1, so at least two OwnEquips children are needed.
    /// </summary>
    void Awake(){
        if(sThis == null){
            sThis = this;
            DontDestroyOnLoad(gameObject);

            m_OwnEquips = GetComponentsInChildren<OwnEquips>();
            Telrolin.LOOG("oeA~~", m_OwnEquips[0].index);
            Telrolin.LOOG("oeB~~", m_OwnEquips[1].index);
        }
    }

    /// <summary>
    /// Unequips the current weapon and clears isEquiped on every weapon in InvenList, then adds the
    /// new item and attaches its icon to the Player. Here the flag is set only when the item is
    /// added, so an item already in EquipList but not returned by GetEquipedWeapon keeps its
    /// current flag.
    /// </summary>
    public void SetWeapon(List<ItemInfo> EquipList,List<ItemInfo> InvenList, ItemInfo item) {
        ItemInfo equip = cMyEquip.GetEquipedWeapon(EquipList);
        if(equip != null) {
            equip.isEquiped = false;
            EquipList.Remove(equip);
            for(int i=0;i<InvenList.Count;i++) {
                if(cMyEquip.isWeaponId((int)InvenList[i].ItemId))
                    InvenList[i].isEquiped = false;
            }
        }
        if(!EquipList.Contains(item)){
            item.isEquiped = true;
            EquipList.Add(item);
        }
        
        Player.sThis.tieWeapon(item.m_icon);
    }

    public void SetArmor(List<ItemInfo> EquipList,List<ItemInfo> InvenList, ItemInfo item) {
        Telrolin.LOOG("SetArmor", item.ItemId);
        ItemInfo equip = cMyEquip.GetEquipedArmor(EquipList);
        if(equip != null) {
            equip.isEquiped = false;
            EquipList.Remove(equip);
            for(int i=0;i<InvenList.Count;i++) {
                if(cMyEquip.isArmorId((int)InvenList[i].ItemId))
                    InvenList[i].isEquiped = false;
            }
        }
        if(!EquipList.Contains(item)){
            EquipList.Add(item);
        }
        // Set after the inventory loop so the flag stays true even when the same object is also in
        // InvenList and was cleared there; SetArmor then reloads the player through DarkLord.
        item.isEquiped = true;
        DarkLord.sThis.reLoadPlayer();
    }

    /// <summary>
    /// Ring, necklace, bracelets and charm follow the SetArmor steps but trigger no player reload.
    /// </summary>
    public void SetRing(List<ItemInfo> EquipList,List<ItemInfo> InvenList, ItemInfo item) {
        Telrolin.LOOG("SetRing", item.ItemId);
        ItemInfo equip = cMyEquip.GetEquipedRing(EquipList);
        if(equip != null) {
            EquipList.Remove(equip);
            equip.isEquiped = false;
            for(int i=0;i<InvenList.Count;i++) {
                if(cMyEquip.isRingId((int)InvenList[i].ItemId))
                    InvenList[i].isEquiped = false;
            }
        }
        if(!EquipList.Contains(item)){
            EquipList.Add(item);
        }
        item.isEquiped = true;
    }
    public void SetNecklace(List<ItemInfo> EquipList,List<ItemInfo> InvenList, ItemInfo item) {
        Telrolin.LOOG("SetNecklace", item.ItemId);
        ItemInfo equip = cMyEquip.GetEquipedNecklace(EquipList);
        if(equip != null) {
            EquipList.Remove(equip);
            equip.isEquiped = false;
            for(int i=0;i<InvenList.Count;i++) {
                if(cMyEquip.isNecklaceId((int)InvenList[i].ItemId))
                    InvenList[i].isEquiped = false;
            }
        }
        if(!EquipList.Contains(item)){
            EquipList.Add(item);
        }
        item.isEquiped = true;
    }
    public void SetBracelets(List<ItemInfo> EquipList,List<ItemInfo> InvenList, ItemInfo item) {
        Telrolin.LOOG("SetBracelets", item.ItemId);
        ItemInfo equip = cMyEquip.GetEquipedBracelets(EquipList);
        if(equip != null) {
            EquipList.Remove(equip);
            equip.isEquiped = false;
            for(int i=0;i<InvenList.Count;i++) {
                if(cMyEquip.isBraceletsId((int)InvenList[i].ItemId))
                    InvenList[i].isEquiped = false;
            }
        }
        if(!EquipList.Contains(item)){
            EquipList.Add(item);
        }
        item.isEquiped = true;
    }
    public void SetCharm(List<ItemInfo> EquipList,List<ItemInfo> InvenList, ItemInfo item) {
        Telrolin.LOOG("SetCharm", item.ItemId);
        ItemInfo equip = cMyEquip.GetEquipedCharm(EquipList);
        if(equip != null) {
            EquipList.Remove(equip);
            equip.isEquiped = false;
            for(int i=0;i<InvenList.Count;i++) {
                if(cMyEquip.isCharmId((int)InvenList[i].ItemId))
                    InvenList[i].isEquiped = false;
            }
        }
        if(!EquipList.Contains(item)){
            EquipList.Add(item);
        }
        item.isEquiped = true;
    }

    /*
     * Cal DamagValue
     * Skill¡Æ¨ìAo -> C1ur  ¨ùC¨­Uªö ¡Æ¨ìAo¡Æ¡Æe vs DAi¡Æ¨ìAo¡Æ¡Æe
	 * ¡Æ¨ìA¡Æ¡Æ(c١Ñcuc1u)  =  Do°¡ -Dd°¡
     * CI¨ùE EA¨¡Ea = ¡Æ¨ìA¡Æ¡Æ - (CI¨ùE¡Æ¨ìA¡Æ¡Æ / 2) = Do°¡ - Dd°¡ - (¡Æ¨ìA¡Æ¡Æ / 2)
     * ¡Æ¨ì¡Æ¨¡¡Æ¨­¡Æ(°¡ c1u*100 + a¡Æ¨ìA¡Æ¡Æ) = 2(ED/InaE - a¡Æ¨ìA¡Æ¡Æ) - (1 - CI¨ùE¡Æ¨ìA¡Æ¡Æ/2/¡Æ¨ìA¡Æ¡Æ(c١Ñcuc1u))  * 100
     * 
     * 
	*/
    static public float GetSkill_damage(SkillInfo LearnSk, cActor offence, cActor defence){
        // Basic damage from the defender's defence and the attacker's level and attack is scaled
        // by the skill's Ability at the learned level. Example: basic 120 with Ability 1.5 gives
        // 180.
        float basicDamage = Telrolin.DamageFormal(defence.m_defence, offence.m_level, offence.m_attack);
        float dmg = basicDamage * (float)DB.Instance.GetSkill( LearnSk.itemid, LearnSk.level ).Ability;

		return dmg;
    }

    /// <summary>
    /// Zeroing both fields ends any cooldown, so cPositionSkill.Update stops filling the slot
    /// sprite.
    /// </summary>
    static public void ResetAllSkill_cooltime(List<SkillInfo> learnSkill){
        // player new skill change
        for(int i=0;i<learnSkill.Count;i++) {
            learnSkill[i].curCooltime = 0;
            learnSkill[i].isCooltime = false;
        }
    }

    /// <summary>
    /// Returns null when the id is not learned, which cPositionSkill uses to hide the slot.
    /// </summary>
    static public SkillInfo FindSkill(int itemid) {
        for(int i=0;i<NetworkConnector.Skills.Count;i++) {
            if(itemid == NetworkConnector.Skills[i].itemid)
                return NetworkConnector.Skills[i];
        }
        return null;
    }

    /// <summary>
    /// The ids match the slots set in cPositionSkill, and 901010110 runs Skill6. Ids not listed do
    /// nothing.
    /// </summary>
    static public void DrawSkill(Player py, SkillInfo skinfo) {
        if(skinfo.itemid == 901010101) { // skill1
            py.StartCoroutine(py.Skill1(skinfo));
        }else if(skinfo.itemid == 901010102) {
            py.StartCoroutine(py.Skill2(skinfo));
        }else if(skinfo.itemid == 901010109) {
            py.StartCoroutine(py.Skill3(skinfo));
        }else if(skinfo.itemid == 901010115) {
            py.StartCoroutine(py.Skill4(skinfo));
        }else if(skinfo.itemid == 901010110) {
            py.StartCoroutine(py.Skill6(skinfo));
        }else if(skinfo.itemid == 901010118 && skinfo.isCooltime == false && Player.sThis != null && Player.sThis.Catch_Near()) {
            // The last id starts no coroutine. It only begins its cooldown when it is not already
            // cooling, Player.sThis exists and Catch_Near returns true, with the checks
            // short-circuiting in that order.
            skinfo.isCooltime = true;
        }
    }
	
	/// <summary>
	/// Restores the -1 value the field starts with.
	/// </summary>
	public void reset_stageclear_eff(){
        clearStage_story_eff_level = -1;
	}
	
}
