using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 30: the in-game screen's debug button (cGUIMain.OnPress_debug_log) opens the debug console (cGUILog); a
// command typed into its field and run with the button beside it prints what it reads, to the log and the console.
public class DebugConsoleJobTests
{
    [Fact]
    public void DebugConsole_HelpAndShowInvenPrintWhatTheyRead()
    {
        using (TestGame game = new TestGame())
        using (LogLines log = new LogLines())
        {
            game.Login();
            cGUILog console = ConsoleScene();
            GameObject.Find("InGame").SendMessage("OnPress_debug_log");
            Assert.True(console.m_visible);

            Command("help");
            Assert.Equal(new[] { "--------- Help ----------", "showactor", "showinven", "showdice", "chatall", "opengui" },
                log.Printed.Skip(log.Printed.LastIndexOf("--------- Help ----------")).Take(6));

            // Commands are read without regard to case.
            Command("ShowInven");
            List<string> printed = log.Printed;
            int equip = printed.LastIndexOf("--------- Equip ----------"), inven = printed.LastIndexOf("--------- Inven ----------");
            Assert.True(equip >= 0 && inven > equip);
            foreach (NetworkConnector.ItemInfo item in NetworkConnector.EquipItems)
                Assert.Contains(printed.Skip(equip).Take(inven - equip), l => Shows(l, item));
            foreach (NetworkConnector.ItemInfo item in NetworkConnector.Inven)
                Assert.Contains(printed.Skip(inven), l => Shows(l, item));
            Assert.Equal(NetworkConnector.EquipItems.Count + NetworkConnector.Inven.Count, printed.Skip(equip).Count(l => l.Contains("Name:")));
        }
    }

    [Fact]
    public void DebugConsole_ChatAllRefetchesTheChatAndTheListCommandsPrintTheirEntries()
    {
        using (TestGame game = new TestGame())
        using (LogLines log = new LogLines())
        {
            game.Login();
            ConsoleScene();
            GameObject.Find("InGame").SendMessage("OnPress_debug_log");

            // chatall drops the chat paragraphs and fetches the whole chat again.
            UITextList_chat.mParagraphs.Clear();
            UITextList_chat.mParagraphs.Add(new UITextList_chat.Paragraph { text = "stale" });
            Command("chatall");
            Assert.Contains("--------- chatall ----------", log.Printed);
            TestGame.Until(() => UITextList_chat.mParagraphs.size == game.Account.Chat.Count);
            Assert.DoesNotContain(UITextList_chat.mParagraphs.ToArray(), p => p.text == "stale");

            // showactor: the fighters, then the pets and other actors, each with its spawner's name.
            Actor("Wave1", "Bandit", CharType.WARRIOR);
            Actor("PetSlot", "Wolf", CharType.PET);
            Command("showactor");
            List<string> printed = log.Printed;
            int actors = printed.LastIndexOf("--------- ShowActor ----------");
            Assert.Equal(new[] { "1  Bandit  Wave1", "---------------------------------", "--------- ShowEtc ----------", "1  Wolf  PetSlot" },
                printed.Skip(actors + 1).Take(4));

            // showdice: the board's tiles in order, with their kinds.
            dice_root.plate_idx_temp.Clear();
            dice_root.plate_idx_temp.AddRange(new[] { 3, 7 });
            Command("showdice");
            printed = log.Printed;
            int dice = printed.LastIndexOf("--------- ShowDice ----------");
            Assert.Equal(new[] { "1  3  " + dice_root.GetTypeNum(3) + "   Level:  3", "2  7  " + dice_root.GetTypeNum(7) + "   Level:  7" },
                printed.Skip(dice + 1).Take(2));
            dice_root.plate_idx_temp.Clear();

            // opengui: the lobby's windows that are open now (here the settings popup); the lobby screen itself stays
            // off, its windows are looked up through it.
            GameObject root = new GameObject("UI Root");
            root.AddComponent<UIRoot>();
            cGUILobby lobby = root.AddComponent<cGUILobby>();
            lobby.enabled = false;
            lobby.Pop_Setting = nui_setting.sMat = new GameObject("Pop_Setting").transform;
            root.AddComponent<nui_friend>();
            root.AddComponent<nui_inventory>();
            Command("opengui");
            printed = log.Printed;
            Assert.Equal(new[] { "-------------------", "  Pop_Setting  101", "-------------------" }, printed.Skip(printed.LastIndexOf("-------------------") - 2));
        }
    }

    // An actor under its spawner, as the stage places it (the console prints the spawner's name).
    static void Actor(string spawner, string name, CharType type)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.parent = new GameObject(spawner).transform;
        go.AddComponent<Animator>();
        go.AddComponent<cActor>().charType = type;
        go.SetActive(true);
        EngineHost.Step(1f / 30f);
    }

    static bool Shows(string line, NetworkConnector.ItemInfo item)
    {
        return line.Contains("  " + item.ItemCode + "  ") && line.EndsWith("Name:" + DB.Instance.GetItem_data(item.ItemId).Name.Value);
    }

    // Types the command into the console's field and presses the run button beside it, as a player does on the
    // screen: the console draws at the window's scale (Telrolin.ComputeMatrix), the field at (100, 20, 130, 24) and
    // the button at (235, 20, 25, 25) in its own coordinates.
    static void Command(string text)
    {
        Tap(new Vector2(165f, 32f));
        EngineHost.TypeText(new string('\b', 40) + text);
        EngineHost.Step(1f / 30f);
        Tap(new Vector2(247f, 32f));
        EngineHost.Step(1f / 30f);
    }

    static void Tap(Vector2 guiPoint)
    {
        float scale = Telrolin.GetUI_SizeAuto();
        Rect window = Telrolin.ComputeMatrix(Telrolin.baseWinSize(), scale);
        Vector2 screen = new Vector2(window.x + guiPoint.x * scale, window.y + guiPoint.y * scale);
        EngineHost.SetMousePosition(new Vector3(screen.x, Screen.height - screen.y, 0f));
        EngineHost.SetKey(KeyCode.Mouse0, true);
        EngineHost.Step(1f / 30f);
        EngineHost.SetKey(KeyCode.Mouse0, false);
        EngineHost.Step(1f / 30f);
    }

    // The in-game screen's parts the debug button needs: the GUI styles, the console window (found by the GUI
    // manager when it wakes), the GUI manager and the in-game screen itself.
    static cGUILog ConsoleScene()
    {
        new GameObject("ResourceBox").AddComponent<cResourceBox>();
        cGUILog console = new GameObject("GUILog").AddComponent<cGUILog>();
        new GameObject("GUI").AddComponent<cGUI>();
        new GameObject("InGame").AddComponent<cGUIMain>();
        EngineHost.Step(1f / 30f);
        return console;
    }
}
