/*
 * Shows a preview card for one equipment item id in the pillage mode "Treasureview" panel. The
 * caller sets m_itemid before Open. Open finds the panel on first use and calls DrawItem, which
 * fills the icon, name, stars, level, exp bar and stats from the database. Those values describe
 * the item at level zero with one star, built into a local ItemInfo.
 */
using UnityEngine;
using DataBase;



public class nui_ViewItem : MonoBehaviour {
    public static nui_ViewItem sThis;
    public static Transform sMat;
    //-------------------------------------------------

    //-------------------------------------------------
    public int          m_itemid;

    //-------------------------------------------------
    void Awake()
    {
        sThis = this;
    }
	//-------------------------------------------------
    public static bool isVisible()
    {
        // Comparing a Unity object with true uses Unity's implicit bool conversion, which is false
        // for null or destroyed objects.
        if(sThis == true && sMat == true && sMat.gameObject.activeSelf ) {
            return true;
        }
    
        return false;
    }
    //-------------------------------------------------
    public void Open()
    {
        // sMat is static, so the panel search runs only once, and later Opens reuse the cached
        // transform.
        if( sMat == null ) {
            sMat = Telrolin.FindTransform(this.transform, "Panel_PillageMode", "Treasureview");
        }
        
        sMat.gameObject.SetActive(true);
        DrawItem();
    }
    
    //-------------------------------------------------
    public void Close()
    {
        sMat.gameObject.SetActive(false);
    }
    
    //-------------------------------------------------
    public void DrawItem() {
        Item item   = DB.Instance.GetItem_data(m_itemid);



        Transform itemicon = Telrolin.FindTransform(sMat, "Position_Icon", "Icon_normal");
        Telrolin.Icon_Normal(itemicon, (uint)(m_itemid), 50);

        var equip = DB.Instance.GetEquipment(m_itemid);
        // The grade tag and the card animator get a fixed grade of 1, while the stars, max level
        // and exp lookups use the item's own grade.
        nGUIPop_Compare.DrawGrade(Telrolin.Find_UISprite(sMat, "GradeTag"), 1);
        Animator obj1 = Telrolin.Find_Animator(sMat, "Compare_Selected");
        DrawCardColor(obj1.transform, 1);

        Telrolin.Find_UILabel(sMat, "ItemExp", "Label").text = "Max Lv."+DB.Instance.GetMaxLevel_EquipUpgrade(equip.Grade.Value);

        //장비능력치 
        NetworkConnector.ItemInfo mat = new NetworkConnector.ItemInfo();
        // Describes one copy of the item with star 1 and the item's grade. InsertEquipAbility
        // receives it before the base and sub stats are read from it.
        mat.ItemCode = 0;
        mat.ItemId = (uint)m_itemid;
        mat.Cnt = 1;
        mat.Star = 1;
        mat.Grade = equip.Grade.Value;
        NetworkConnector.InsertEquipAbility(mat);
               

      
        


        
        DataBase.Defines.EquipType equiptype = DataBase.Defines.GetEquipType(m_itemid);
        float baseAblity = DataBase.Defines.GetBaseAbility(mat);
        string opScolor = "[00ff00]";

        Transform defaultstat0 = Telrolin.FindTransform(sMat, "Defaultstat");
        // The [ffffff] and [00ff00] NGUI color tags make the ability name white and the value
        // green. With "{0:0.##}", 12.5 shows as "12.5" and 12.0 shows as "12".
        defaultstat0.GetComponent<UILabel>().text = "[ffffff]" + DataBase.Defines.GetAbility(equiptype) + " " + opScolor + string.Format("{0:0.##}", baseAblity);
        defaultstat0.GetComponent<UILabel>().color = Color.white;
        Transform Addstat0 = Telrolin.FindTransform(defaultstat0, "Addstat0");
        DataBase.Defines.EquipOpt opti1 = DataBase.Defines.EquipOpt.Attack; float val1 = 0;
        NGUI_EquipInvenItem.ObtainSubStat(mat, ref opti1, ref val1);
        // The sub-stat line shows only a positive value. Otherwise its label is cleared.
        if (0 < val1) {
            Addstat0.GetComponent<UILabel>().text = string.Format("{0} {1:0.##}", opti1, val1);
            Addstat0.GetComponent<UILabel>().color = Color.white;
        } else {
            Addstat0.GetComponent<UILabel>().text = string.Empty;
        }
       

        Transform itemname = Telrolin.FindTransform(sMat, "ItemName");
        itemname.GetComponent<UILabel>().text = (string)item.Name;


        //별단계
        Transform gradestar = Telrolin.FindTransform(sMat, "GradeStar");
        nGUIPop_Compare.DrawStar(gradestar, equip.Grade.Value, 1);

        //레벨 경험치바
        int minexp =  DB.Instance.GetPrevExp_EquipUpgrade(equip.Grade.Value, 0);
        int maxexp = DB.Instance.GetNextExp_EquipUpgrade(equip.Grade.Value, 0);

        Transform itemexp = Telrolin.FindTransform(obj1.transform, "ItemExp");
        // The exp passed is 0. InverseLerp clamps to 0..1, so with min 0 and max 100 the bar is
        // empty.
        itemexp.GetComponent<UISlider>().value = Mathf.InverseLerp(minexp, maxexp, 0);

        int lv = DB.Instance.GetLevel_EquipUpgrade(equip.Grade.Value, 0);
        Telrolin.Find_UILabel(obj1.transform, "GradeVal").text = "" + lv;


        //장비업그레이드 미병목  
        nGUIPop_Compare.DrawAddStat(obj1.transform, mat, mat, false);

        //잠금옵션 
        nGUIPop_Compare.UnLockOption(obj1.transform, mat);
        


    }

    //-------------------------------------------------

    public void DrawCardColor(Transform root, int grade)
    {



        // Sets the "Grade" integer parameter of the Animator on root.
        Animator ani        = root.GetComponent<Animator>();
        ani.SetInteger("Grade", grade);
    }
}
