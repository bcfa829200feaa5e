using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The game keeps its state in statics and the engine stand-in has one frame loop: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does: a clean engine, the server stand-in on a free loopback port with the test's
// seed, and the host's boot scene pointed at it. Dispose stops the server.
public class TestGame : IDisposable
{
    public readonly GameServer.Server Server = new GameServer.Server();

    public GameServer.Account Account { get { return Server.Account; } }

    // seed: changes to the shipped account.json before the server starts.
    public TestGame(Action<GameServer.Account> seed = null, bool boot = true)
    {
        FreshStart();

        GameServer.Account account = GameServer.Account.Load(Path.Combine(AppContext.BaseDirectory, "account.json"));
        if (seed != null)
            seed(account);
        Server.Start(FreePort(), account);
        if (boot)
        {
            Host.BootScene.Build(Server.Prefix);
            Until(() => DB.isCreateTables && Server.Log.Contains("Ping"));
        }
    }

    // The run's saved-data folder: emptied at each fresh start, removed when the run ends.
    static readonly string SavedData = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    static TestGame()
    {
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => RemoveSavedData();
    }

    static void RemoveSavedData()
    {
        if (Directory.Exists(SavedData))
            Directory.Delete(SavedData, true);
    }

    // A clean engine with an empty saved-data folder, and the game's statics as a fresh start of the game has them: no
    // tables yet, no level loaded, not logged in.
    public static void FreshStart()
    {
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        EngineHost.Reset();
        RemoveSavedData();
        EngineHost.PersistentDataPath = SavedData;
        DB.isCreateTables = false;
        GUILoadingScene.loadingCount = 0;
        DarkLord.isLoadingLevel = false;
        foreach (string login in new[] { "IsLogin", "CharEmpty" })
        {
            System.Reflection.PropertyInfo p = typeof(NetworkConnector).GetProperty(login);
            p.SetValue(null, Activator.CreateInstance(p.PropertyType));
        }
    }

    // Runs frames until the condition holds; fails the test after 10 s.
    public static void Until(Func<bool> done, float seconds = 10f)
    {
        Assert.True(EngineHost.RunUntil(done, seconds), "timed out");
    }

    // The object at path under root, made with the parts missing on the way.
    public static GameObject Part(GameObject root, string path)
    {
        foreach (string name in path.Split('/'))
        {
            Transform found = root.transform.Find(name);
            root = found != null ? found.gameObject : Host.BootScene.Child(root, name);
        }
        return root;
    }

    // Sends through the game's own NetworkConnector and runs frames until every request it led to is answered
    // and its reply handed on.
    public void Send(Action send)
    {
        int answered = Server.Log.Count;
        send();
        Until(() => Server.Log.Count > answered && EngineHost.RequestsInFlight == 0);
        EngineHost.Step(1f / 30f);
        EngineHost.Step(1f / 30f);
        Until(() => EngineHost.RequestsInFlight == 0);
        EngineHost.Step(1f / 30f);
    }

    // Logs in with the seed's id and password as the login screen's guest login (or the given login type) does, then
    // reads the account as the login screen goes on to (the replies carry the character, inventory, pets, skills).
    public void Login(byte loginType = NetworkConnector.LoginType_Guest)
    {
        Send(() => NetworkConnector.Login(NetworkConnector.RecvLogin, loginType, Account.Id, Account.Password));
        Assert.True(NetworkConnector.IsLogin);
        Send(() => NetworkConnector.GetAccount(NetworkConnector.RecvGetAccount));
    }

    public void Dispose()
    {
        Server.Stop();
    }

    static int FreePort()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }
}
