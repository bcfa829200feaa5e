/*
 * Drives the pet star-upgrade popup. Open shows the "Pop_AddStar_Pet" panel for the pet currently
 * chosen in nui_SelectPet, hides that selection panel and switches the inventory to PetUpStar
 * mode. Select_UpItem records one material pet, and Press_UpStar checks it and the gold before
 * sending the request. When the reply arrives, RecvPetUpStar plays the upgrade animation and
 * closes the popup. It then plays a star effect over the new star slot, replaces the pet in
 * NetworkConnector.petInfo and reselects it. sThis and sMat are static so other code can reach the
 * panel, and isOpen reports false until Open has run once.
 */
using UnityEngine;
using System.Collections;
using DataBase;


//==================================================
public class nui_UpStarPet : MonoBehaviour {
    //-----------------------------------------------
    public static  nui_UpStarPet   sThis;
    /// <summary>
    /// Looked up again on every Open. Destory_AllSource, DrawPetStat and Select_UpItem all search
    /// under it, so Open must run before them.
    /// </summary>
    public static  Transform        sMat;
    //-----------------------------------------------
    public NetworkConnector.PetInfo m_petinfo ;
    /// <summary>
    /// Blocks a second Press_UpStar while a request or its animation is running. Close and the end
    /// of RecvPetUpStar_post clear it.
    /// </summary>
    public bool isUpgrading_StarPet = false;     
           
	//-----------------------------------------------
    UISprite[]                      m_gradeStar = new UISprite[6];
    UISprite[]                      m_StarBG    = new UISprite[6];
    //-----------------------------------------------
    NetworkConnector.PetInfo        UpgradeStar_souce_item;
    //==================================================
    // method
    public static bool isOpen()
    {
        if( sMat == null ) {
            return false;
        }

        return sMat.gameObject.activeSelf ;

    }



    public void Open() {
        Telrolin.LOOG("Open");
        if( sThis == null ) {
            sThis = this;
        }

        sMat    = Telrolin.FindTransform(this.transform, "Pop_AddStar_Pet");
        sMat.gameObject.SetActive(true);

        // DrawPetStat and Press_UpStar read Grade, Star, ItemId and PetCode from this pet.
        m_petinfo = nui_SelectPet.sThis.m_SelectPet;


        // Zero scale hides the selection panel without changing its active state. Close restores
        // scale one.
        nui_SelectPet.sMat.localScale = Vector3.zero;

        nui_inventory.Inven_mode = nui_inventory.MODE.PetUpStar;
        {
            // Selection flags are cleared before Reload_inven so the inventory redraws with no pet
            // marked. Destory_AllSource then removes any leftover material icon.
            DeSelect_AllSource();
            nui_inventory.sThis.Reload_inven();
            nui_inventory.sThis.Reset_indicator();

            Destory_AllSource();
            DrawPetStat();

        }




    }


    public void Close() {
        Telrolin.LOOG("Close");

        // Clearing the flag here lets the next Open start a new upgrade.
        this.isUpgrading_StarPet = false;
        sMat.gameObject.SetActive(false);
        nui_SelectPet.sMat.localScale = Vector3.one;


        nui_inventory.Inven_mode    = nui_inventory.MODE.PetNormal;
        DeSelect_AllSource();
        nui_inventory.sThis.Reload_inven();
        Destory_AllSource();

    }

    //==================================================
    public void Press_UpStar()
    {
        // Checks run in this order: material present, then gold, then the busy flag.
        if( UpgradeStar_souce_item == null ) {
            cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("재료를 넣어주세요"), Color.red);
            return ;
        }

        //골드검사 
        if( m_petinfo != null ) {
            // Uses the same cost that DrawPetStat shows on the button. Only strictly less gold
            // fails, so gold equal to mixGold passes.
            int mixGold     = DB.Instance.GetMixGold_EquipUpgrade(m_petinfo.Grade, m_petinfo.Star);
            if( cPlayerBox.sThis.gold < mixGold) {
                cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("골드가 부족합니다"), Color.red);
                return;
            }
        }

        if (isUpgrading_StarPet == true) return;
        this.isUpgrading_StarPet = true;        // 스타강화 종료될때까지 루틴실행하지 못함
        
        Telrolin.LOOG("Press_UpStar");
        if( NetworkConnector.Instance.SendPetUpStar(m_petinfo.PetCode, UpgradeStar_souce_item.PetCode)) {
            
            Telrolin.NUI_Dummy(true , 0.5f, true);
            
        }       
    }

    public void RecvPetUpStar(NetworkConnector.PetInfo pet)
    {
        // Removes the input-blocking overlay shown in Press_UpStar before the animations start.
        Telrolin.NUI_Dummy(false);
        StartCoroutine( RecvPetUpStar_post(pet) );
    }
    
    IEnumerator RecvPetUpStar_post(NetworkConnector.PetInfo pet)
    {
        {
            //업그레이드 애니메이션시작 
            Animator ani = Telrolin.FindTransform(nui_UpStarPet.sMat, "Eff_PetUpgrade", "AniRoot").GetComponent<Animator>();
            
            ani.SetBool("OK", true );
            
            
            // Waits until the animator enters "Skill4", giving up after about 2 seconds of
            // accumulated deltaTime. It then waits until the current state reaches normalizedTime
            // 1, which is one full play.
            float dt = 0f;
            while (ani.GetCurrentAnimatorStateInfo(0).IsName("Skill4") == false) {
                if( 2f < dt ) break ; 
                dt += Time.deltaTime;
                yield return null;
            }
            
            while (ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f) {
                yield return null;
            }
        }
        // Close restores the selection panel before the star effect, because the effect is placed
        // over that panel's GradeStar slots.
        Close();
        yield return null;


        Transform star = Telrolin.FindTransform(nui_SelectPet.sMat, "Compare_Selected", "GradeStar");

        //별획득이팩
        Transform starIdx = null;
        // Only stars 1 to 6 pick a target; any other value leaves starIdx null and the next
        // position read throws.
        if (pet.Star == 1)
        {
            starIdx = Telrolin.FindTransform(star, "BG1");
        }
        else if (pet.Star == 2)
        {
            starIdx = Telrolin.FindTransform(star, "BG2");
        }
        else if (pet.Star == 3)
        {
            starIdx = Telrolin.FindTransform(star, "BG3");
        }
        else if (pet.Star == 4)
        {
            starIdx = Telrolin.FindTransform(star, "BG4");
        }
        else if (pet.Star == 5)
        {
            starIdx = Telrolin.FindTransform(star, "BG5");
        }
        else if (pet.Star == 6)
        {
            starIdx = Telrolin.FindTransform(star, "BG6");
        }
        // The effect is spawned as a child of the NGUI camera object and then moved to the world
        // position of the slot for the new star count.
        GameObject neo_star = NGUITools.AddChild(Telrolin.NUI_Camera().gameObject, cEffectBox.sThis.m_eff[65]);
        neo_star.transform.position = starIdx.position;

        Animator ani2 = neo_star.GetComponentInChildren<Animator>();
        while (ani2.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
        {
            yield return null;
        }

        // After the effect's animation finishes, a further half second passes before it is
        // destroyed.
        yield return new WaitForSeconds(0.5f);
        Destroy(neo_star);

        //스타 단계 올렸음
        Replace(pet);
        // The list is updated first so that ReloadAndSort works from the new pet data.
        // SelectPetCard waits one frame after the reload.
        nui_SelectPet.sThis.m_SelectPet = pet;
        nui_SelectPet.sThis.ReloadAndSort();
        
        yield return null; 
        nui_SelectPet.sThis.SelectPetCard(pet);




        this.isUpgrading_StarPet = false;
    }

    /// <summary>
    /// Matches by PetCode and replaces only the first match. If nothing matches, the list is left
    /// unchanged.
    /// </summary>
    public static void Replace(NetworkConnector.PetInfo newpet)
    {
        for (int i = 0; i < NetworkConnector.petInfo.Count; i++) {
            if (NetworkConnector.petInfo[i].PetCode.Equals(newpet.PetCode)) {
               
                NetworkConnector.petInfo[i] = newpet;
                
                return;
            }
        }
    }

    public void Press_Source() {
        Telrolin.LOOG("Press_Source");
    }
    
    //--------------------------------------------------
    // 내부 클릭하여 나온 팟업을 통해 재료추가 
    public void Select_UpItem(NetworkConnector.PetInfo pet) {

        // Only one material is held at a time, so any previous icon and choice are removed first.
        Destory_AllSource();
        //펫 아이콘 붙인다 
        Transform pos = Telrolin.FindTransform(sMat, "Position_Icon_Source");
        GameObject neo = NGUITools.AddChild(pos.gameObject, cGUI.sThis.Icon_Pet);
        // The drag scroll view lets the icon scroll its parent. The 100x100 collider matches the
        // sprite size so the icon receives touches.
        neo.AddComponent<UIDragScrollView>();
        neo.GetComponent<UISprite>().width = 100;
        neo.GetComponent<UISprite>().height = 100;

        BoxCollider col = neo.AddComponent<BoxCollider>();
        col.isTrigger           = true;
        col.size = new Vector3(100, 100, 1);

        Telrolin.Icon_Pet2(neo.transform, pet, 50);

        //다음 들어올 재료 기록 
        UpgradeStar_souce_item = pet;

        // All pets are deselected and then only the new material is marked, so the reloaded
        // inventory shows a single selection.
        DeSelect_AllSource();
        UpgradeStar_souce_item.isSelect = true;
        nui_inventory.sThis.Reload_inven();
    }

    private void Destory_AllSource()
    {
        // "(Clone)" is the suffix Unity adds to instantiated copies. Only the first match under
        // the source position is destroyed.
        Transform uppos = Telrolin.FindTransform(sMat, "Position_Icon_Source", "Pet_IconBG(Clone)");
        if(uppos) {
            Destroy(uppos.gameObject);
        }

        UpgradeStar_souce_item = null ;
    }

    private void DeSelect_AllSource()
    {
        for (int j = 0; j < NetworkConnector.petInfo.Count; j++) {
            NetworkConnector.petInfo[j].isSelect = false;
        }
    }




    void DrawPetStat()
    {
        // The first call caches the sprites named "1".."6" and "BG1".."BG6" under GradeStar.
        if (m_gradeStar[0] == null) {
            for (int j = 0; j < m_gradeStar.Length ; j++) {
                m_gradeStar[j] = Telrolin.Find_UISprite(sMat, "GradeStar", (j+1).ToString());
                m_StarBG[j] = Telrolin.Find_UISprite(sMat, "GradeStar", "BG" + (j + 1) );
            }
        }
        int maxStar = DB.Instance.GetMaxStar_EquipUpgrade(m_petinfo.Grade);
        for (int j = 0; j < m_gradeStar.Length; j++) {
            // Example: with Star 3 and maxStar 5, filled stars 0 to 2 and backgrounds 0 to 4 are
            // shown, and slot 5 is hidden.
            m_gradeStar[j].gameObject.SetActive( j < m_petinfo.Star );
            m_StarBG[j].gameObject.SetActive(j < maxStar);

        }

        DataBase.Item item = DB.Instance.GetItem_data((int)m_petinfo.ItemId);
        Telrolin.Find_UILabel(sMat, "Compare_Selected", "ItemName").text = item.Name.Value;

        int mixgold = DB.Instance.GetMixGold_EquipUpgrade(m_petinfo.Grade, m_petinfo.Star);
        Telrolin.Find_UILabel(sMat, "Yes_Button", "Image", "Label").text =mixgold +"";

        //펫초상화
        UITexture tex = NGUI_PetItems.GetPetIcon(item.Icon.Value);
        // The portrait is left unchanged when GetPetIcon returns null.
        if (tex != null) {
            Transform t = Telrolin.FindTransform(sMat, "PetImage_Position", "Image_Pet_BookofChilly");
            UITexture ui = t.GetComponent<UITexture>();
            ui.mainTexture = tex.mainTexture;
        }


    }
}
