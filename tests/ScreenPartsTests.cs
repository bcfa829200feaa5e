using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;
using static Host.BootScene;

// The screen parts every screen uses: the message boxes calling back the delegate of the button pressed,
// and an inventory button (nui_click_* on NGUI's UIButtonMessage) handing its click on to its screen and the server.
public class ScreenPartsTests
{
    [Fact]
    public void OkBoxShowsItsTextOpensAndCallsBackOnOk()
    {
        using (TestGame game = new TestGame(boot: false))
        {
            BuildGui();
            int pressed = 0;
            GameObject box = MessageboxOk.Play("Notice", "Saved", "OK", () => pressed++);
            EngineHost.Run(0.1f);

            Assert.Equal("Notice", Label(box, "Headline").text);
            Assert.Equal("Saved", box.transform.Find("BG_Window_papyrus/Label").GetComponent<UILabel>().text);
            Assert.True(box.GetComponent<UIPanel>().enabled);
            Assert.True(Messagebox.FindMessagebox(1001));
            Assert.Same(box.GetComponent<Messagebox>(), Messagebox.FindAncestor());

            Press(box, "Button_OK");
            Assert.Equal(1, pressed);
            EngineHost.Run(0.1f);
            Assert.False(Messagebox.FindMessagebox());
            Assert.False(Messagebox.isMessagebox);
        }
    }

    [Fact]
    public void WingClickAsksFirstAndUsesTheItemOnlyOnYes()
    {
        using (TestGame game = new TestGame(a => a.Items.Add(new GameServer.Item { ItemCode = 9001, ItemId = 406030101, Cnt = 2 })))
        {
            BuildGui();
            nui_dice.s_zone = 3;
            GameObject slot = new GameObject("DiceItem");
            nui_click_diceitem click = slot.AddComponent<nui_click_diceitem>();
            click.m_item = new NetworkConnector.ItemInfo { ItemCode = 9001, ItemId = 406030101, Cnt = 2 };

            slot.SendMessage("OnClick");
            EngineHost.Run(0.1f);
            GameObject box = GameObject.FindGameObjectsWithTag("Messagebox").Single();
            Assert.Equal(2001, box.GetComponent<Messagebox>().m_id);
            Assert.False(Label(box, "Headline").gameObject.activeSelf);
            Assert.Equal("예", Label(box, "LabelYes").text);
            Press(box, "Button_No");
            EngineHost.Run(0.5f);
            Assert.Empty(GameObject.FindGameObjectsWithTag("Messagebox"));
            Assert.DoesNotContain("UseItem", game.Server.Log);

            slot.SendMessage("OnClick");
            EngineHost.Run(0.1f);
            Press(GameObject.FindGameObjectsWithTag("Messagebox").Single(), "Button_Yes");
            TestGame.Until(() => game.Server.Log.Contains("GetItem"));
            Assert.Equal(1u, game.Account.FindItem(9001).Cnt);

            // In the first zone the wing cannot take the player down: the click does nothing.
            nui_dice.s_zone = 1;
            slot.SendMessage("OnClick");
            EngineHost.Run(0.1f);
            Assert.Empty(GameObject.FindGameObjectsWithTag("Messagebox"));
        }
    }

    // The UI root and the cGUI object holding the message box prefabs as the game's scene has them. The prefabs sit
    // active under an inactive holder, as a prefab asset is outside the scene.
    static void BuildGui()
    {
        new GameObject("UI Root").AddComponent<UIRoot>();
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);

        GameObject ok = Box(prefabs, "Messagebox_Ok");
        ok.AddComponent<MessageboxOk>();
        Button(ok, "Button_OK", "OnPressOK");

        GameObject yesNo = Box(prefabs, "Messagebox_YesNo");
        yesNo.AddComponent<MessageboxYesNo>();
        Child(yesNo, "LabelYes").AddComponent<UILabel>();
        Child(yesNo, "LabelNo").AddComponent<UILabel>();
        Button(yesNo, "Button_Yes", "OnPressYes");
        Button(yesNo, "Button_No", "OnPressNo");

        GameObject gui = new GameObject("GUI");
        gui.SetActive(false);
        cGUI c = gui.AddComponent<cGUI>();
        c.messageboxOk = ok;
        c.messageboxYesNo = yesNo;
        gui.SetActive(true);
    }

    static GameObject Box(GameObject parent, string name)
    {
        GameObject box = Child(parent, name);
        box.tag = "Messagebox";
        box.AddComponent<UIPanel>();
        Child(box, "Headline").AddComponent<UILabel>();
        Child(Child(box, "BG_Window_papyrus"), "Label").AddComponent<UILabel>();
        return box;
    }

    static void Button(GameObject box, string name, string function)
    {
        UIButtonMessage message = Child(box, name).AddComponent<UIButtonMessage>();
        message.target = box;
        message.functionName = function;
    }

    static UILabel Label(GameObject box, string name)
    {
        return Telrolin.FindTransform(box.transform, name).GetComponent<UILabel>();
    }

    // What NGUI does on a tap of the button.
    static void Press(GameObject box, string button)
    {
        box.transform.Find(button).gameObject.SendMessage("OnClick");
    }
}
