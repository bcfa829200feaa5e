/*
 * Persistent GUI singleton that holds inspector references to UI prefabs and map-point materials,
 * and looks up the scene's helper GUI components in Awake. Static helpers fill and show a reusable
 * yes/no popup found by name under the UI root, open a store page and quit, and test for UI
 * colliders under the screen centre. DoActive_btn changes a button's collider and then
 * re-activates the button a frame later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cGUI : GuiControl
{
    public static cGUI sThis;

    public Material m_white_mat;
    public Texture m_dark_tex;

    public GameObject UIRoot_inGame;
    public GameObject messageboxYesNo;
    public GameObject messageboxOk;
    public GameObject messageboxYesNoCancel;
    public GameObject nui_Debug;
    public GameObject nui_mapinfo;
    public GameObject ui_chat;
    public GameObject nui_Pop_Levelup;
    public GameObject NumberA;
    public GameObject NumberB;
    public GameObject DamageNumber;
    public GameObject GUIillust;
    public GameObject DebugBox;
    public GameObject Icon_normal;
    public GameObject Icon_Item;
    public GameObject Icon_Pet;

    // MapPoint
    public GameObject mappoint;
    public Material   mappoint_enable_mat;
    public Material   mappoint_disable_mat;
    public Material   mappoint_current_mat;
    public Material   mappoint_star1_mat;
    public Material   mappoint_star2_mat;
    public Material   mappoint_star3_mat;
    public Material   mappoint_eBoss_mat;
    public Material   mappoint_dBoss_mat;

    public UIAtlas pet_atlas;
    [HideInInspector] public cGUILog m_gui_log;
    [HideInInspector] public GUILoadingScene m_LoadingScene;
    [HideInInspector] public cGUISystemMessage m_SystemMessage;
    [HideInInspector] public cGUIOcclude m_Occlude;
    [HideInInspector] public cGUIEFF_FocusingLine m_eff_FocusingLine;
    [HideInInspector] public cGUICheat m_cheat;
    [HideInInspector] public GUIFade m_Fade;

    public bool isShowWorldRect;
    Rect[] ShowWorldRect;
    float ShowWorldRect_StartTime;

    void Awake()
    {
        // A later instance is not registered, but it still fills its own references and calls
        // Open.
        if(null == sThis)
        {
            sThis = this;
            GameObject.DontDestroyOnLoad(gameObject);
        }
        // Each lookup takes the first active object of that type among the loaded scenes, or null
        // if there is none.
        m_gui_log           = (cGUILog)FindObjectOfType(typeof(cGUILog));
        m_LoadingScene      = (GUILoadingScene)FindObjectOfType(typeof(GUILoadingScene));
        m_SystemMessage     = (cGUISystemMessage)FindObjectOfType(typeof(cGUISystemMessage));
        m_Occlude           = (cGUIOcclude)FindObjectOfType(typeof(cGUIOcclude));
        m_eff_FocusingLine  = (cGUIEFF_FocusingLine)FindObjectOfType(typeof(cGUIEFF_FocusingLine));
        m_cheat             = (cGUICheat)FindObjectOfType(typeof(cGUICheat));
        m_Fade              = (GUIFade)FindObjectOfType(typeof(GUIFade));

        Open();
    }
    public void SetShowWorldRect(Rect[] rects)
    {
        isShowWorldRect = true;
        ShowWorldRect = rects;
        ShowWorldRect_StartTime = Time.time;
    }
    /// <summary>
    /// Picks the store page from NetworkConnector.LoginSelect, then quits the application right
    /// after opening it.
    /// </summary>
    public static void DownloadPage()
    {
        if(NetworkConnector.LoginSelect != "Naver" )
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.telrolin.darklordtales");
        }
        else
        {
            Application.OpenURL("http://m.nstore.naver.com/appstore/web/detail.nhn?productNo="+NetworkConnector.naverProductNo);
        }
        Application.Quit();
    }
    public void DoActive_btn(Transform mat, bool isActive)
    {
        StartCoroutine(DoActive_btn_post(mat, isActive));
    }
    /// <summary>
    /// The collider changes at once. One frame later the object is turned off and on, which runs
    /// its components' OnDisable and OnEnable. The second null check covers the object being
    /// destroyed during that frame.
    /// </summary>
    IEnumerator DoActive_btn_post(Transform mat, bool isActive)
    {
        if (mat)
        {
            mat.collider.enabled = isActive;
        }
        yield return null;
        if (mat)
        {
            mat.gameObject.SetActive(false);
            mat.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Popup transform shared by both YesNoBox overloads and YesNoBox_Close. It is searched for by
    /// name on first use only and then reused.
    /// </summary>
    static Transform yesno_mat;
    // 말풍선 팝업창 셋업
    public static void YesNoBox(string title, string desc, string YesSpriteName, string yes, EventDelegate.Callback yesgate, string no, EventDelegate.Callback nogate)
    {
        UIRoot uiroot = Telrolin.GetUIRoot();
        if (yesno_mat == null)
        {
            yesno_mat = Telrolin.FindTransform(uiroot.transform, "Pop_BuyWindow_UseGem");
        }

        Telrolin.Find_UILabel(yesno_mat, "BG_normalPopup", "Label").text = desc;
        Telrolin.Find_UILabel(yesno_mat, "BG_normalPopup", "Headline").text = title;

        Telrolin.Find_UILabel(yesno_mat, "New_Button_Common_buy", "Image", "Label").text = yes;
		Telrolin.Find_UISprite(yesno_mat, "New_Button_Common_buy", "Image").spriteName = YesSpriteName;

		yesno_mat.gameObject.SetActive(true);
        Transform btnYes = Telrolin.FindTransform(yesno_mat, "New_Button_Common_buy");
        // Assigning a new onClick list replaces the handlers from any earlier call, so a reused
        // popup fires only the current callback.
        btnYes.GetComponent<UIButton>().onClick = new List<EventDelegate>() { new EventDelegate(yesgate) };

        Telrolin.Find_UILabel(yesno_mat, "New_Button_Common_no", "Label").text = no;
        Transform btnNo = Telrolin.FindTransform(yesno_mat, "New_Button_Common_no");
        // A null no-callback falls back to hiding the popup. The yes callback gets no such default
        // and does not hide the popup itself.
        if (nogate == null) nogate = YesNoBox_Close;
        btnNo.GetComponent<UIButton>().onClick = new List<EventDelegate>() { new EventDelegate(nogate) };
    }
    // 말풍선 팝업창 셋업
    public static void YesNoBox(string desc, string YesSpriteName, string yes, EventDelegate.Callback yesgate, string no)
    {
        // Short form with an empty title and the default close behaviour for the no button.
        YesNoBox(string.Empty, desc, YesSpriteName, yes, yesgate, no, null);
    }
    public static void YesNoBox_Close()
    {
        if (yesno_mat)
        {
            yesno_mat.gameObject.SetActive(false);
        }
    }
    public static bool isClearNui()
    {
        if (Telrolin.NUI_Camera() == null)
        {
            return false;
        }
        // Casts from the UI camera through the screen centre against the UI layer only. It returns
        // true when nothing is hit, and false when a UI collider is hit or no UI camera exists.
        Ray ray = Telrolin.NUI_Camera().ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));
        RaycastHit hit = new RaycastHit();
        if (Telrolin.NUI_Camera() && Physics.Raycast(ray, out hit, float.MaxValue, 1 << LayerMask.NameToLayer("UI")))
        {
            return false;
        }
        return true;
    }
}
