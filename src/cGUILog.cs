/*
 * Shows an in-game log window that keeps text lines, draws them in a scrollable list with
 * drag-and-flick scrolling, filters them by a search string, and runs a few typed console commands
 * that print diagnostic listings through Telrolin.LOOG. Open shows the window, and half a second
 * later it freezes game time and jumps to the bottom; Close sets the time scale back to 1. Each
 * GUI pass of OnContent draws the actor buttons, the message list, the close and clear buttons,
 * the find box and the console box, in that order. Update turns mouse input into a velocity that
 * moves ScrollPos. The repaint pass of DrawScroll counts search matches, and DrawFind reads that
 * count later in the same pass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using TelrolinInput;
using DataBase;
using Object = UnityEngine.Object;

public class cGUILog : GuiControl
{
    /// <summary>
    /// One log line with its text colour. AddLog uses the one-argument constructor, so lines added
    /// through it are white.
    /// </summary>
    public class cMessage
    {
        public string message;
        public Color color;
        public bool visible;

        public cMessage(string msg, Color colr)
        {
            message = msg;
            color = colr;
        }

        public cMessage(string msg)
        {
            message = msg;
            color = Color.white;
        }
    }

    /// <summary>
    /// Fixed row height, set to 40 in init_scroll. It places each line and also sizes the scroll
    /// content.
    /// </summary>
    private float textheight;
    /// <summary>
    /// Number of matches found by the last repaint. findfocus is the chosen match index, and
    /// findfocus_height is that match's y offset in the list.
    /// </summary>
    private int findcount;
    private int findfocus;
    private float findfocus_height = 0.0f;

    /// <summary>
    /// Press state passed to Telrolin.MouseBtnDraging. The coroutines set mouseup so that a button
    /// click ends any drag in progress.
    /// </summary>
    private bool mousedown;
    private bool mouseup;

    private Vector3 mousePos;
    private Vector3 mouseStart;
    private long mouseStart_time;

    /// <summary>
    /// Scroll speed, added to ScrollPos.y each frame. It is clamped to ±30 and decays over time.
    /// </summary>
    private float Velo = 0;
    private long delay0;

    private ArrayList m_messagelist = new ArrayList();
    private Rect position_rect;
    private Vector2 ScrollPos;
    private Rect view_rect;

    private string findstr = string.Empty;
    private string ConsolStr = string.Empty;

    /// <summary>
    /// The scale and bounds must be set before init_scroll, because init_scroll copies
    /// m_win_bounds.
    /// </summary>
    void Awake()
    {
        useGUILayout = false;
        bak_ui_scale = m_ui_scale = Telrolin.GetUI_SizeAuto();

        m_win_bounds = Telrolin.baseWinSize();

        init_scroll();
    }

    public void Open()
    {
        base.Open();
        Telrolin.NUI_Dummy(true);
        // pause waits with WaitForSeconds, which counts scaled time, so it is started while time
        // still runs.
        StartCoroutine(pause());
        m_depth = -1000;
        isPopup = true;

        mousedown = mouseup = false;
        transform.gameObject.SetActive(true);
    }

    public void Close()
    {
        // Undoes the freeze applied by pause. Deactivating the GameObject stops a pause coroutine
        // that has not finished yet.
        Time.timeScale = 1;
        isPopup = false;
        Telrolin.NUI_Dummy(false);
        base.Close();
        transform.gameObject.SetActive(false);
    }

    IEnumerator pause()
    {
        yield return new WaitForSeconds(0.5f);
        Time.timeScale = 0;
        scroll_end();
    }

    public override void OnContent()
    {
        // Every draw below uses styles from cResourceBox, so nothing is drawn until it exists.
        if (cResourceBox.sThis == null)
            return;

        m_world_rect = Telrolin.ComputeMatrix(m_win_bounds, m_ui_scale);
        GUI.Label(m_win_bounds, string.Empty, cResourceBox.sThis.frame1_style);

        DrawActorButton();
        DrawScroll();
        DrawButton();
        DrawFind();
        DrawConsol();

        Telrolin.GUILockBackground();
    }

    private void DrawFind()
    {
        // The find controls use fixed pixel positions, not positions derived from m_win_bounds.
        var rect = new Rect(300f, 20, 130, 24);
        findstr = GUI.TextField(rect, findstr);
        rect = new Rect(435f, 20, 50, 24);
        if (findcount > 0)
        {
            var nextbtn = new Rect(rect.x + 50f, 20, 25, 25);
            if (GUI.Button(nextbtn, ">"))
            {
                // Cycles through the matches. With 3 matches, findfocus goes 2 → 3 and wraps back
                // to 0.
                findfocus++;
                if (findfocus >= findcount)
                    findfocus = 0;
                StartCoroutine(DoFindFocus());
            }

            Telrolin.DrawShadowText(rect, "(" + findcount + ")", Color.green, 16, TextAnchor.MiddleLeft);
        }
    }

    /// <summary>
    /// Waits one frame so the next repaint records findfocus_height for the new findfocus, then
    /// moves the view to that match.
    /// </summary>
    private IEnumerator DoFindFocus()
    {
        mousedown = false;
        mouseup = true;
        yield return null;
        ScrollPos.y = findfocus_height;
    }

    private void DrawConsol()
    {
        var rect = new Rect(100f, 20, 130, 24);
        ConsolStr = GUI.TextField(rect, ConsolStr);
        var btn = new Rect(rect.x + rect.width + 5f, 20, 25, 25);
        // This button has an empty label and runs the typed command. Unknown text matches no
        // branch, but the view still scrolls to the end.
        if (GUI.Button(btn, string.Empty))
        {
            // Lower-casing makes commands case-insensitive. There is no trimming, so a trailing
            // space prevents a match.
            var command = ConsolStr.ToLower();
            if (command == "help")
            {
                Telrolin.LOOG("--------- Help ----------");
                Telrolin.LOOG("showactor");
                Telrolin.LOOG("showinven");
                Telrolin.LOOG("showdice");
                Telrolin.LOOG("chatall");
                Telrolin.LOOG("opengui");
                Telrolin.LOOG("---------------------------------");
            }
            else if (command == "showactor")
            {
                Telrolin.LOOG(string.Empty);
                var num = 0;
                Telrolin.LOOG("--------- ShowActor ----------");
                foreach (var actor in cActor.sActorArray)
                {
                    num++;
                    // Numbering here starts at 1, because num is incremented before it is logged.
                    Telrolin.LOOG(num, actor.name, actor.GetName());
                }

                Telrolin.LOOG("---------------------------------");

                num = 0;
                Telrolin.LOOG("--------- ShowEtc ----------");
                foreach (var actor in cActor.sActorETC)
                {
                    num++;
                    Telrolin.LOOG(num, actor.name, actor.GetName());
                }

                Telrolin.LOOG("---------------------------------");
            }
            else if (command == "showinven")
            {
                var num = 0;
                Telrolin.LOOG("--------- Equip ----------");
                foreach (var item in NetworkConnector.EquipItems)
                {
                    // The upgrade level is derived from the item's grade and exp through
                    // DB.Instance.
                    var level = DB.Instance.GetLevel_EquipUpgrade(item.Grade, item.exp);
                    var info = DB.Instance.GetItem_data(item.ItemId);
                    // num++ passes the value before the increment, so equip and inventory rows are
                    // numbered from 0.
                    Telrolin.LOOG(
                        num++, item.ItemId, item.m_icon, item.ItemCode, "Grade:" + item.Grade, "Star:" + item.Star,
                        "Exp:" + item.exp,
                        "lv:" + level, "Name:" + info.Name.Value);
                }

                Telrolin.LOOG("--------- Inven ----------");
                num = 0;
                foreach (var item in NetworkConnector.Inven)
                {
                    var info = DB.Instance.GetItem_data(item.ItemId);
                    Telrolin.LOOG(
                        num++, item.ItemId, item.m_icon, item.ItemCode, "Grade:" + item.Grade, "Star:" + item.Star,
                        "Exp:" + item.exp, "Act:" + item.Active, "Sel:" + item.isSelect, "Name:" + info.Name.Value);
                }

                Telrolin.LOOG("---------------------------------");
            }
            else if (command == "showdice")
            {
                var num = 0;
                Telrolin.LOOG("--------- ShowDice ----------");
                foreach (var dice_idx in dice_root.plate_idx_temp)
                {
                    num++;
                    Telrolin.LOOG(num, dice_idx, dice_root.GetTypeNum(dice_idx), " Level:", dice_idx);
                }

                Telrolin.LOOG("---------------------------------");
            }
            else if (command == "chatall")
            {
                UITextList_chat.mParagraphs.Clear();
                NetworkConnector.SendGetRedisChatMessage(0ul);
                Telrolin.LOOG("--------- chatall ----------");
            }
            else if (command == "opengui")
            {
                Telrolin.LOOG("-------------------");
                // Refreshes cGUILobby.sWinList before its entries and values are listed.
                cGUILobby.find_winlist();
                foreach (var item in cGUILobby.sWinList)
                    Telrolin.LOOG(string.Empty, item.Key.name, item.Value);
                Telrolin.LOOG("-------------------");
            }

            StartCoroutine(DrawConsol_finish());
        }
    }

    /// <summary>
    /// Same drag reset as DoFindFocus. It waits one frame, then scrolls to the end so the new
    /// output is visible.
    /// </summary>
    private IEnumerator DrawConsol_finish()
    {
        mousedown = false;
        mouseup = true;
        yield return null;
        scroll_end();
    }

    private void DrawActorButton()
    {
        if (Player.sThis == null)
            return;

        var baserect = new Rect(0, 0, 150, 48);
        var rect = Telrolin.GetRectRate(m_win_bounds, baserect, 0.9f, 0.2f);
        // The brown button style is shared, so its font size is saved here and restored at the end
        // of the method.
        var bak = cResourceBox.sThis.btn_brown_style.fontSize;
        cResourceBox.sThis.btn_brown_style.fontSize = 13;
        if (Telrolin.Button(rect, Player.sThis.name, cResourceBox.sThis.btn_brown_style))
        {
            if (ThirdPersonCamera.sThis)
                ThirdPersonCamera.sThis.follow = Player.sThis;
        }

        var rect2 = Telrolin.AddRect(rect, 0, rect.height);
        if (Player.sThis.m_pet)
        {
            if (Telrolin.Button(rect2, Player.sThis.m_pet.name, cResourceBox.sThis.btn_brown_style))
            {
                if (ThirdPersonCamera.sThis)
                    ThirdPersonCamera.sThis.follow = Player.sThis.m_pet;
            }
        }

        var mlist = Telrolin.GetMonstersCreatureOnly();
        if (mlist != null)
        {
            for (var i = 0; i < mlist.Count; i++)
            {
                var m = mlist[i];
                // Rows 0 and 1 are reserved for the player and the pet, so monster i goes in row
                // i+2. The first monster sits at rect.y + 2 × rect.height, and row 1 stays empty
                // when there is no pet.
                rect2 = Telrolin.AddRect(rect, 0, rect.height * (i + 2));

                if (Telrolin.Button(rect2, m.transform.parent.name, cResourceBox.sThis.btn_brown_style))
                {
                    if (ThirdPersonCamera.sThis)
                        ThirdPersonCamera.sThis.follow = m;
                }
            }
        }

        cResourceBox.sThis.btn_brown_style.fontSize = bak;
    }

    private void DrawButton()
    {
        var baserect = new Rect(0, 0, 60, 60);
        var rect = Telrolin.GetRectRate(m_win_bounds, baserect, 0.9f, 0.02f);
        if (Telrolin.Button(rect, "닫기", cResourceBox.sThis.btn_orange_style))
        {
            Close();
        }

        var rect2 = rect;
        // The Clear button sits one button width plus 10 pixels to the left of the close button.
        rect2.x -= baserect.width + 10;
        if (Telrolin.Button(rect2, "Clear", cResourceBox.sThis.btn_orange_style))
        {
            // The content height shrinks on the next repaint, when view_rect.height is recomputed.
            m_messagelist.Clear();
        }
    }

    private void Update()
    {
        if (!m_visible)
            return;
        ResolutionChange(ref bak_win_bounds);
        Update_Input();
    }

    private void Update_Input()
    {
        // A drag only starts when the press lands inside the window.
        if (Telrolin.MouseBtnDown() && m_win_bounds.Contains(Telrolin.GetMousePosition()))
        {
            mousedown = true;
            mouseup = false;
            mousePos = mouseStart = Telrolin.GetMousePosition();
            mouseStart_time = DateTime.Now.Ticks;
        }

        if (Telrolin.MouseBtnUp())
        {
            mousedown = false;
            mouseup = true;
            // Ticks are 100 ns units. A release within 400 ms counts as a flick and adds 10% of
            // the whole drag distance. For example, pressing at y 500 and releasing at y 300 with
            // scale 1 adds 20 to Velo.
            var timediff = DateTime.Now.Ticks - mouseStart_time;
            if (timediff / TimeSpan.TicksPerMillisecond < 400)
                Velo += (mouseStart.y - Telrolin.GetMousePosition().y) * 0.1f * m_ui_scale;
        }
        else if (Telrolin.MouseBtnDraging(mousedown, mouseup))
        {
            // While dragging, the velocity equals this frame's pointer movement, so the content
            // follows the finger. Each new drag frame overwrites any flick speed.
            Velo = (mousePos.y - Telrolin.GetMousePosition().y) * 1f * m_ui_scale;
            mousePos = Telrolin.GetMousePosition();
        }

        if (Telrolin.delay3(ref delay0, 10))
        {
            // Whenever Telrolin.delay3 reports that its interval on delay0 has passed, the speed
            // loses 10%.
            Velo *= 0.9f;
        }

        Velo = Mathf.Clamp(Velo, -30f, 30f);
        ScrollPos.y += Velo;
    }

    public void AddLog(string message)
    {
        m_messagelist.Add(new cMessage(message));
        scroll_end();
    }

    private void init_scroll()
    {
        // view_rect starts as the full window, and its height is replaced on each repaint.
        // position_rect is inset 20 pixels on the left and made 40 pixels narrower.
        view_rect = position_rect = m_win_bounds;
        textheight = 40;
        position_rect.x = 20;
        position_rect.width -= 40;
    }

    private void scroll_end()
    {
        // This value is larger than any content height, so the next scroll view pass sits at the
        // bottom.
        ScrollPos.y = float.MaxValue;
    }

    private void DrawScroll()
    {
        // The alignment is changed but not restored, unlike the font size.
        cResourceBox.sThis.defaultTextStyle.alignment = TextAnchor.MiddleLeft;
        var bakFontSize = cResourceBox.sThis.defaultTextStyle.fontSize;
        cResourceBox.sThis.defaultTextStyle.fontSize = 17;
        ScrollPos = GUI.BeginScrollView(position_rect, ScrollPos, view_rect);
        // Drawing and counting happen only in Repaint, so findcount and the content height are
        // updated once per frame rather than once per GUI event.
        if (Event.current.type == EventType.Repaint)
        {
            var num = 0;
            findcount = 0;
            var pos = 0f;
            foreach (cMessage msg in m_messagelist)
            {
                var rect = new Rect(0, pos, view_rect.width, textheight);
                // Filtering needs at least two characters, and shorter text shows every line.
                // Lines that do not match still advance pos, so each line keeps its index and
                // position. With the filter "ab" matching entries 0 and 5, those entries are drawn
                // at y 0 and y 200.
                if (findstr.Length < 2)
                {
                    Telrolin.DrawShadowText(rect, num + "  " + msg.message, msg.color, 16, TextAnchor.UpperLeft);
                }
                else if (findstr.Length > 1 && msg.message.ToUpper().IndexOf(findstr.ToUpper()) > -1)
                {
                    // Records where the selected match sits, so DoFindFocus can scroll to it.
                    if (findcount == findfocus)
                        findfocus_height = pos;
                    Telrolin.DrawShadowText(rect, num + "  " + msg.message, msg.color, 16, TextAnchor.UpperLeft);
                    findcount++;
                }

                pos += textheight;
                num += 1;
            }

            // The height covers every entry, filtered or not. For example, 25 entries × 40 gives
            // 1000.
            view_rect.height = m_messagelist.Count * textheight;
        }

        GUI.EndScrollView();
        cResourceBox.sThis.defaultTextStyle.fontSize = bakFontSize;
    }
}
