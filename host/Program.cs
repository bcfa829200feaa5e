// The start: plays the part of the Unity editor's play mode. It points the game at the server given as its first
// argument, builds the boot scene, runs frames at a steady rate and reads typed lines on standard input as the
// stand-in for the touch screen and the display (see README).
using System;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public const float FrameTime = 1f / 30f;

        // One frame at the steady rate, in real time, so that replies from the server arrive as they would.
        public static void Frame()
        {
            EngineHost.Step(FrameTime);
            Thread.Sleep((int)(FrameTime * 1000));
        }

        public static int Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            // The data tables are read with the current culture: the same numbers on every machine, as in the tests.
            System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            BootScene.Build(args.Length > 0 ? args[0] : "http://127.0.0.1:8080/darklord/web/");

            // Standard input is read on its own thread; each line is carried out between two frames.
            var lines = new System.Collections.Concurrent.BlockingCollection<string>();
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    lines.Add(line);
                lines.CompleteAdding();
            });
            reader.IsBackground = true;
            reader.Start();

            while (!EngineHost.QuitRequested)
            {
                string line;
                if (lines.TryTake(out line))
                {
                    if (!Commands.Run(line))
                        break;
                }
                else if (lines.IsCompleted)
                {
                    break;
                }
                Frame();
            }
            // Unity writes the prefs when play mode ends; so does the host.
            PlayerPrefs.Save();
            return 0;
        }
    }

    // The boot scene: the boot singletons and the login screen, with just the children its scripts look up by name.
    public static class BootScene
    {
        public static void Build(string serverUrl)
        {
            NetworkConnector.ServerURL = serverUrl;
            Tables(DB.Type.Linq);

            // Fields are set before Awake runs, as the scene's serialized values are.
            GameObject nc = new GameObject("NetworkConnector");
            nc.SetActive(false);
            UnityEngine.Object.DontDestroyOnLoad(nc);
            NetworkConnector connector = nc.AddComponent<NetworkConnector>();
            connector.m_Market = "Test";
            connector.m_ServerURL = string.Empty;
            nc.SetActive(true);

            new GameObject("AndroidConnector").AddComponent<AndroidConnector>();
            new GameObject("DarkLord").AddComponent<DarkLord>();

            GameObject login = new GameObject("Login");
            login.SetActive(false);
            login.AddComponent<nui_Login>();
            login.AddComponent<nui_Start>();
            Child(login, "Version", true).AddComponent<UILabel>();
            foreach (string name in new[] { "New_Button_Common_NewID", "New_Button_Common_MoreGames",
                "New_Button_Common_TermOfService", "New_Button_Common_PrivacyPolicy",
                "Pop_AgreeTerms", "Pop_Login_Global", "Pop_Login", "Wait" })
                Child(login, name, false);
            GameObject testLogin = Child(login, "Pop_TestLogin", false);
            Child(testLogin, "InputField_ID", true).AddComponent<UIInput>();
            Child(testLogin, "InputField_PASSWORD", true).AddComponent<UIInput>();
            login.SetActive(true);
        }

        // The tables: DB (its DBType set before it wakes, as the scene's serialized value is) and Language. The boot
        // singletons outlive scene loads, as the game's own long-lived objects do (DarkLord and AndroidConnector keep
        // themselves; the host keeps these and NetworkConnector).
        public static void Tables(DB.Type mode)
        {
            GameObject db = new GameObject("DB");
            db.SetActive(false);
            db.AddComponent<DB>().DBType = mode;
            db.SetActive(true);
            UnityEngine.Object.DontDestroyOnLoad(db);
            UnityEngine.Object.DontDestroyOnLoad(new GameObject("Language").AddComponent<Language>());
        }

        // A new object under parent, as the scene's hierarchy holds it.
        public static GameObject Child(GameObject parent, string name, bool active = true)
        {
            GameObject child = new GameObject(name);
            child.transform.parent = parent.transform;
            child.SetActive(active);
            return child;
        }
    }

    // The typed lines: what a tap on an NGUI button does, typing into an input, and reading the screen.
    public static class Commands
    {
        // Carries out one line; false ends the host.
        public static bool Run(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return true;
            switch (words[0])
            {
                case "call":
                    if (words.Length < 3) { Console.WriteLine("usage: call <object> <method> [argument]"); break; }
                    string[] rest = words[2].Split(new[] { ' ' }, 2);
                    GameObject target = GameObject.Find(words[1]);
                    if (target == null) { Console.WriteLine("no active object " + words[1]); break; }
                    if (rest.Length > 1) target.SendMessage(rest[0], rest[1]);
                    else target.SendMessage(rest[0]);
                    break;
                case "type":
                    GameObject field = words.Length > 1 ? GameObject.Find(words[1]) : null;
                    UIInput input = field != null ? field.GetComponent<UIInput>() : null;
                    if (input == null) { Console.WriteLine("no active input " + (words.Length > 1 ? words[1] : "")); break; }
                    input.value = words.Length > 2 ? words[2] : string.Empty;
                    break;
                case "show":
                    if (words.Length > 1)
                    {
                        GameObject root = GameObject.Find(words[1]);
                        if (root == null) Console.WriteLine("no active object " + words[1]);
                        else Show(root.transform, 0);
                    }
                    else
                    {
                        Console.WriteLine("scene \"" + Application.loadedLevelName + "\", loading a level: " + DarkLord.isLoadingLevel);
                        foreach (GameObject o in UnityEngine.Object.FindObjectsOfType<GameObject>())
                            if (o.transform.parent == null) Show(o.transform, 0);
                    }
                    break;
                case "wait":
                    float seconds = words.Length > 1 ? float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture) : 1f;
                    for (float t = 0f; t < seconds; t += Program.FrameTime)
                        Program.Frame();
                    break;
                case "quit":
                    return false;
                default:
                    Console.WriteLine("commands: call <object> <method> [argument] | type <object> <text> | show [object] | wait <seconds> | quit");
                    break;
            }
            return true;
        }

        static void Show(Transform t, int depth)
        {
            if (!t.gameObject.activeSelf)
                return;
            UILabel label = t.GetComponent<UILabel>();
            UIInput input = t.GetComponent<UIInput>();
            Console.WriteLine(new string(' ', depth * 2) + t.name
                + (label != null ? " \"" + label.text + "\"" : "")
                + (input != null ? " [" + input.value + "]" : ""));
            for (int i = 0; i < t.childCount; i++)
                Show(t.GetChild(i), depth + 1);
        }
    }
}
