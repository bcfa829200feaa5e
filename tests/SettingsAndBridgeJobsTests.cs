using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;
using static Host.BootScene;

// Jobs 27–29: the settings popup and the language switch, the Google Play reports and buttons behind the sign-in
// stand-in, and the Android bridge (replies delivered as the Android side delivers them, by OnAndroidMessage).
public class SettingsAndBridgeJobsTests
{
    // Job 27: volumes, battery saving and the d-pad chosen on the settings popup are kept in PlayerPrefs and, on the
    // next launch, read back into the sound box and the statics the player and the in-game screen read.
    [Fact]
    public void Settings_ChoicesAreKeptAndReadBackOnTheNextLaunch()
    {
        using (TestGame game = new TestGame())
        {
            GameObject popup = SettingsScene();
            nui_setting setting = popup.GetComponent<nui_setting>();
            Assert.Equal(1f, cSoundBox.sThis.m_music.volume);
            Assert.False(nui_setting.isDpad);

            setting.Open();
            setting.OnMusic_change(0.25f);
            setting.OnSound_change(0.5f);
            popup.SendMessage("BatterySaveMode");
            popup.SendMessage("Press_dpad");
            setting.Close();
            Assert.Equal(0.25f, cSoundBox.sThis.m_music.volume);
            Assert.All(cSoundBox.sThis.m_audio_etc, a => Assert.Equal(0.5f, a.volume));
            Assert.True(nui_setting.isDpad);
            PlayerPrefs.Save();

            // The next launch: a fresh engine and statics, the same saved preferences.
            string saved = EngineHost.PersistentDataPath;
            EngineHost.Reset();
            EngineHost.PersistentDataPath = saved;
            nui_setting.sMusicStr = nui_setting.sSoundStr = 1f;
            nui_setting.isDpad = false;
            popup = SettingsScene();

            Assert.Equal(0.25f, cSoundBox.sThis.m_music.volume);
            Assert.Equal(0.5f, cSoundBox.sThis.m_audio_etc[0].volume);
            GameObject effect = Inactive("FallScream");
            effect.AddComponent<AudioSource>();
            effect.AddComponent<SoundComp>();
            effect.SetActive(true);
            Assert.Equal(0.5f, effect.GetComponent<AudioSource>().volume);
            Assert.Equal(0.25f, Telrolin.FindTransform(popup.transform, "Setting_Music", "Control_bg").GetComponent<UISlider>().value);
            Assert.True(nui_setting.isDpad);
            Assert.True(popup.GetComponent<nui_setting>().isBatterySaveMode());

            // The statics back to a first launch's, for the tests that follow (the player reads isDpad).
            nui_setting.sMusicStr = nui_setting.sSoundStr = 1f;
            nui_setting.isDpad = false;
        }
    }

    // Job 27: the language button (ActionUI.ChangeLanguage) rebuilds the item and story texts in the chosen language.
    [Fact]
    public void Language_ChangeGivesItemAndStoryTextInTheNewLanguage()
    {
        using (TestGame game = new TestGame())
        {
            ActionUI button = new GameObject("Language_Button").AddComponent<ActionUI>();

            Localization.language = "한국어";
            button.ChangeLanguage();
            Assert.Equal(Language.eType.Korean, Language.Instance.Type);
            Assert.Equal("제온", DB.Instance.GetItem_data(101010101).Name.Value);
            Assert.Equal("어둠의 군주가 깨어났다.", DB.Story[1].Content.Value);

            Localization.language = "English";
            button.ChangeLanguage();
            Assert.Equal("Xeon", DB.Instance.GetItem_data(101010101).Name.Value);
            Assert.Equal("A swordsman hunting the Dark Lord", DB.Instance.GetItem_data(101010101).Desc.Value);
            Assert.Equal("The Dark Lord has awakened.", DB.Story[1].Content.Value);
        }
    }

    // Job 28: scores and achievements go to Google Play only for a Google login; there they reach the sign-in
    // stand-in (leaderboard key and value in the order Social.ReportScore takes them), which answers false.
    [Fact]
    public void GooglePlay_ReportsReachTheSignInStandInOnlyForAGoogleLogin()
    {
        using (TestGame game = new TestGame())
        using (LogLines log = new LogLines())
        {
            // The Google login button: the stand-in never signs in, so no login is sent and the choice comes back.
            NetworkConnector.Market = "Google";
            GameObject login = GameObject.Find("Login");
            GameObject choice = Telrolin.FindTransform(login.transform, "Pop_Login_Global").gameObject;
            choice.SetActive(true);
            login.SendMessage("PressLoginSelectGoogle");
            EngineHost.Step(1f / 30f);
            Assert.False(GameObject.Find("Wait"));
            Assert.True(choice.activeSelf);
            Assert.DoesNotContain("Login", game.Server.Log);

            game.Login();
            GPGSIds.SetScore(GPGSIds.leaderboard_dice_point, 1234);
            Assert.DoesNotContain(log.Lines, l => l.StartsWith("Social."));

            game.Login((byte)NetworkConnector.eLoginType.Google);
            Assert.Equal("Google", NetworkConnector.LoginType);
            GPGSIds.SetScore(GPGSIds.leaderboard_dice_point, 1234);
            GPGSIds.ProgressAchievement(GPGSIds.achievement_achieve_lv_10, 100f);
            GPGSIds.IncreaseAchievement(GPGSIds.achievement_kill_100_monsters, 1);
            cGUILobby lobby = Inactive("Lobby").AddComponent<cGUILobby>();
            lobby.OnClickLeaderboard();
            lobby.OnClickAcheivement();

            Assert.Contains("Social.ReportScore(1234, LEADERBOARD_DICE_POINT_ID): not signed in", log.Lines);
            Assert.Contains("Social.ReportProgress(ACHIEVEMENT_ACHIEVE_LV_10_ID, 100): not signed in", log.Lines);
            Assert.Contains("PlayGamesPlatform.IncrementAchievement(ACHIEVEMENT_KILL_100_MONSTERS_ID, 1): not signed in", log.Lines);
            Assert.Empty(log.Errors);
        }
    }

    // Job 29: the Naver login button asks Android; Android's reply reaches AndroidConnector's Naver handler, which logs
    // in through NetworkConnector with the id (another id is no account here: refused); the same message again finds no
    // waiting request and is dropped.
    [Fact]
    public void Bridge_NaverLoginReplyLogsInOnce()
    {
        using (TestGame game = new TestGame(a => a.Id = "naver-user-7"))
        using (LogLines log = new LogLines())
        {
            NetworkConnector.Market = "Naver";
            GameObject login = GameObject.Find("Login");
            login.SendMessage("PressLoginSelectNaver");
            Assert.Contains(log.Lines, l => l.StartsWith("xAndroidConnector.Send : NaverLogin("));
            Assert.DoesNotContain("Login", game.Server.Log);

            AndroidConnector.Instance.gameObject.SendMessage("OnAndroidMessage", "NaverLogin\tnaver-user-8");
            TestGame.Until(() => game.Server.Log.Contains("Login") && GameObject.Find("Wait") == null);
            Assert.Equal(-2, NetworkConnector.ResultCode);
            Assert.False(NetworkConnector.IsLogin);

            login.SendMessage("PressLoginSelectNaver");
            AndroidConnector.Instance.gameObject.SendMessage("OnAndroidMessage", "NaverLogin\tnaver-user-7");
            TestGame.Until(() => game.Server.Log.Contains("GetAccount") && DarkLord.isLoadingLevel);
            Assert.True(NetworkConnector.IsLogin);
            Assert.Equal("Naver", NetworkConnector.LoginType);
            Assert.Equal("Naver", PlayerPrefs.GetString("LoginType"));

            AndroidConnector.Instance.gameObject.SendMessage("OnAndroidMessage", "NaverLogin\tnaver-user-7");
            EngineHost.Run(0.5f);
            Assert.Equal(2, game.Server.Log.Count(m => m == "Login"));
            Assert.Contains(log.Lines, l => l.Contains("AndroidConnector.OnAndroid : Key=NaverLogin"));
        }
    }

    // Job 29: a Naver gem purchase goes shop → Android (store ready?) → server payload → Android purchase; nothing is
    // bought until Android answers, and the receipt it sends is refused by the server stand-in (nobody paid).
    [Fact]
    public void Bridge_NaverPurchaseRepliesReachTheBillingPathWhichStaysUnpaid()
    {
        using (TestGame game = new TestGame())
        using (LogLines log = new LogLines())
        {
            NetworkConnector.Market = "Naver";
            game.Login();
            int gems = game.Account.Gem;
            nui_shop shop = new GameObject("Shop").AddComponent<nui_shop>();
            shop.SendMessage("Press_Buy_Gem1");
            shop.confirmBuyItemGem();
            Assert.Equal(501020501, nui_shop.inAppBuyItem);

            AndroidConnector.Instance.gameObject.SendMessage("OnAndroidMessage", "IsInitializedNIAP\tTRUE");
            TestGame.Until(() => log.Lines.Any(l => l.StartsWith("xAndroidConnector.Send : InAppBillingNaver(501020501, ")));
            Assert.Contains("GetPayload", game.Server.Log);
            Assert.Equal(0, nui_shop.inAppBuyItem);
            EngineHost.Run(0.5f);
            Assert.DoesNotContain("BuyItemNaver", game.Server.Log);

            log.Await("RecvBuyItemNaver=", () => AndroidConnector.Instance.gameObject.SendMessage("OnAndroidMessage", "InAppBillingNaver\tsigned-data¿signature"));
            Assert.Equal("BuyItemNaver", game.Server.Log.Last());
            Assert.Equal(-1, NetworkConnector.ResultCode);
            Assert.Equal(gems, game.Account.Gem);
        }
    }

    // Job 29: keys AndroidConnector does not list go to Outer, whose handler gets the reply (offers on); a message
    // no request waits for goes to Outer.OnAndroid, which leaves the state alone.
    [Fact]
    public void Bridge_OuterKeysGetTheirRepliesAndStrayMessagesAreDropped()
    {
        using (TestGame game = new TestGame())
        {
            AndroidConnector connector = AndroidConnector.Instance;
            connector.Send(Outer.IsOffersKey);
            Assert.False(connector.IsOffers);
            connector.gameObject.SendMessage("OnAndroidMessage", "IsOffers\t1");
            Assert.True(connector.IsOffers);

            connector.gameObject.SendMessage("OnAndroidMessage", "IsOffers\t0");
            Assert.True(connector.IsOffers);

            // RestartApp is sent without a callback: its echo is a stray message too.
            connector.Send(AndroidConnector.RestartApp);
            connector.gameObject.SendMessage("OnAndroidMessage", "RestartApp\tdone");
            Assert.True(connector.IsOffers);
        }
    }

    // The settings popup as the lobby scene holds it: the sound box (music and two effect sources), the GUI manager
    // that enables the link buttons, and the popup's children its scripts look up by name.
    static GameObject SettingsScene()
    {
        GameObject sound = Inactive("SoundBox");
        // The music source stays off until PlayMusic_* turns it on, so the effect pool leaves it out.
        GameObject music = Child(sound, "music");
        music.AddComponent<AudioSource>();
        music.SetActive(false);
        AudioSource[] etc = { Child(sound, "fx1").AddComponent<AudioSource>(), Child(sound, "fx2").AddComponent<AudioSource>() };
        sound.AddComponent<cSoundBox>().m_audio_etc = etc;
        sound.SetActive(true);
        new GameObject("GUI").AddComponent<cGUI>();

        GameObject root = Inactive("Setting");
        root.AddComponent<nui_setting>();
        GameObject pop = Child(root, "Pop_Setting");
        Child(Child(pop, "Setting_Music"), "Control_bg").AddComponent<UISlider>();
        Child(Child(pop, "Setting_Sounds"), "Control_bg").AddComponent<UISlider>();
        Child(pop, "Button_Login_Facebook").AddComponent<BoxCollider>();
        Child(pop, "Button_Login_Google").AddComponent<BoxCollider>();
        Child(Child(pop, "Check"), "check").SetActive(false);
        Child(Child(pop, "Check_Vpad"), "check").SetActive(false);
        Child(pop, "Setting_Language");
        pop.SetActive(false);
        root.SetActive(true);
        EngineHost.Step(1f / 30f);
        return root;
    }

    static GameObject Inactive(string name)
    {
        GameObject o = new GameObject(name);
        o.SetActive(false);
        return o;
    }
}

// The log lines (Debug.Log and friends) written while it is open; Printed: the game's own lines (Telrolin.LOOG)
// without their "ooo" mark.
sealed class LogLines : IDisposable
{
    const string Mark = "ooo   ";
    readonly List<string> lines = new List<string>();
    readonly List<string> errors = new List<string>();

    public LogLines()
    {
        Application.logMessageReceived += Add;
    }

    public List<string> Lines { get { lock (lines) return new List<string>(lines); } }

    public List<string> Errors { get { lock (lines) return new List<string>(errors); } }

    public List<string> Printed
    {
        get { return Lines.Where(l => l.StartsWith(Mark)).Select(l => l.Substring(Mark.Length)).ToList(); }
    }

    void Add(string condition, string stackTrace, LogType type)
    {
        lock (lines)
        {
            lines.Add(condition);
            if (type == LogType.Error || type == LogType.Exception)
                errors.Add(condition);
        }
    }

    // Runs send, then frames until the game prints that the named Recv parser has read a reply.
    public void Await(string parser, Action send)
    {
        int before = Printed.Count(l => l.StartsWith(parser));
        send();
        TestGame.Until(() => Printed.Count(l => l.StartsWith(parser)) > before);
    }

    public void Dispose()
    {
        Application.logMessageReceived -= Add;
    }
}
