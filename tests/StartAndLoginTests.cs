using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 1 and 2: the boot scene the host builds loads the tables, pings, and logs in from the login screen.
public class StartAndLoginTests
{
    [Fact]
    public void BootSceneLoadsTablesAndLogsInFromTheLoginScreen()
    {
        // 23 items, four of them switched off: the login sorts them after the rest.
        using (TestGame game = new TestGame(a =>
        {
            // Codes 2006 to 2023 are added here; code % 4 == 0 gives Active 0 to 2008, 2012, 2016
            // and 2020, the four the last assertion expects.
            for (ulong code = 2006; code < 2024; code++)
                a.Items.Add(new GameServer.Item { ItemCode = code, ItemId = 201010201, Star = 1, Active = (byte)(code % 4 == 0 ? 0 : 1) });
            // The last item added is code 2023; its Option[2] comes back as the item's
            // m_EquipOption.Attack.
            a.Items[a.Items.Count - 1].Option[2] = 1.5f;
        }))
        {
            Assert.NotNull(DB.Item);
            Assert.NotNull(DB.ZoneKey);
            Assert.Equal("" + NetworkConnector.Version, GameObject.Find("Version").GetComponent<UILabel>().text);

            // A device whose numbers use a decimal comma still reads the server's decimal points.
            CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            comma.NumberFormat.NumberDecimalSeparator = ",";
            // With a point as the group separator, float.Parse under this culture would read "1.5"
            // as 15, so the Attack check fails unless the login reads numbers
            // culture-independently.
            comma.NumberFormat.NumberGroupSeparator = ".";
            CultureInfo.CurrentCulture = comma;
            GuestLogin(game.Account.Id, game.Account.Password);

            TestGame.Until(() => game.Server.Log.Contains("GetAccount") && DarkLord.isLoadingLevel);
            // The culture goes back to invariant once the account reply is in, so the assertions
            // below parse normally.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Assert.Equal(1.5f, NetworkConnector.Inven.First(i => i.ItemCode == 2023).m_EquipOption.Attack.Value);
            Assert.True(NetworkConnector.IsLogin);
            Assert.Equal(game.Account.AccountCode, AlsaVik.xUnityNetworkClient.AccountCode);
            Assert.Contains("SendDeviceInfo", game.Server.Log);
            Assert.Equal(1, PlayerPrefs.GetInt("AgreeTerms"));
            // Skip(19) leaves the last four of the 23 items, which must be the switched-off codes
            // in ascending order.
            Assert.Equal(new ulong[] { 2008, 2012, 2016, 2020 }, NetworkConnector.Inven.Skip(19).Select(i => i.ItemCode).ToArray());
        }
    }

    [Fact]
    public void WrongPasswordClosesTheWaitScreenAndKeepsTheLoginScreen()
    {
        using (TestGame game = new TestGame())
        {
            GuestLogin(game.Account.Id, "wrong");
            Assert.NotNull(GameObject.Find("Wait"));

            TestGame.Until(() => GameObject.Find("Wait") == null);
            Assert.Equal(-28, NetworkConnector.ResultCode);
            Assert.NotNull(GameObject.Find("Pop_TestLogin"));
        }
    }

    [Fact]
    public void LoginStopsForMaintenanceAndForANewerVersion()
    {
        using (TestGame game = new TestGame(a => a.Maintenance = true))
        {
            game.Send(() => NetworkConnector.Login(NetworkConnector.RecvLogin, NetworkConnector.LoginType_Guest, game.Account.Id, game.Account.Password));
            Assert.Equal(1, NetworkConnector.ResultCode);
            Assert.False(NetworkConnector.IsLogin);
            // No GetDropItemRate request in the log shows the login went no further.
            Assert.DoesNotContain("GetDropItemRate", game.Server.Log);
        }
        // IsNewVersion is static and FreshStart leaves it alone, so it is cleared before the
        // second game and again inside it.
        NetworkConnector.IsNewVersion = false;
        using (TestGame game = new TestGame(a => a.ClientVersion = NetworkConnector.ClientVersion + 1))
        {
            game.Send(() => NetworkConnector.Login(NetworkConnector.RecvLogin, NetworkConnector.LoginType_Guest, game.Account.Id, game.Account.Password));
            Assert.True(NetworkConnector.IsNewVersion);
            Assert.False(NetworkConnector.IsLogin);
            NetworkConnector.IsNewVersion = false;
        }
    }

    // The login screen as a player goes through it: start, agree to the terms, choose the guest login, type the id
    // and password, log in.
    static void GuestLogin(string id, string password)
    {
        // One second of frames brings the login screen up before any message is sent to it.
        EngineHost.Run(1f);
        GameObject login = GameObject.Find("Login");
        login.SendMessage("TaptoStart");
        login.SendMessage("PressAgreeTermsYes");
        login.SendMessage("PressLoginSelectGuest");
        GameObject.Find("InputField_ID").GetComponent<UIInput>().value = id;
        GameObject.Find("InputField_PASSWORD").GetComponent<UIInput>().value = password;
        login.SendMessage("PressGuestLogin");
    }
}
