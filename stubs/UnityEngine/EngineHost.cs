// For the host program and the tests only: this class is not Unity's API. It plays the part of the Unity player
// around the game's scripts: runs frames, resets everything between tests, and
// lets the host press keys or move the pointer.
using System;
using System.Threading;

namespace UnityEngine
{
    public static class EngineHost
    {
        // Set by Application.Quit; the host's loop ends when it is true.
        public static bool QuitRequested { get; internal set; }

        // Folder for Application.persistentDataPath (and so PlayerPrefs); null or empty uses a folder under the
        // user's local application data. Tests point it at a temporary folder.
        public static string PersistentDataPath { get; set; }

        // The number of WWW requests started and not yet finished (answered or failed).
        public static int RequestsInFlight { get { return Volatile.Read(ref WWW.s_InFlight); } }

        // Runs one frame of dt seconds (unscaled): FixedUpdate steps, Update, coroutines, LateUpdate, OnGUI,
        // end-of-frame coroutines, then pending destroys and scene loads.
        public static void Step(float dt)
        {
            PlayerLoop.Step(dt);
        }

        // Runs frames of dt seconds until that many seconds (unscaled) have passed.
        public static void Run(float seconds, float dt = 1f / 30f)
        {
            if (dt <= 0f)
                throw new ArgumentOutOfRangeException("dt");
            int frames = (int)Math.Ceiling(seconds / dt - 1e-4);
            for (int i = 0; i < frames; i++)
                PlayerLoop.Step(dt);
        }

        // Runs frames of dt seconds until done() is true (checked after each frame) or timeoutSeconds of real time
        // have passed, yielding the thread a moment between frames so background work (WWW requests) can finish.
        // Returns whether done() became true.
        public static bool RunUntil(Func<bool> done, float timeoutSeconds = 10f, float dt = 1f / 30f)
        {
            System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
            while (!done())
            {
                if (watch.Elapsed.TotalSeconds > timeoutSeconds)
                    return false;
                PlayerLoop.Step(dt);
                System.Threading.Thread.Sleep(1);
            }
            return true;
        }

        // Destroys every object (OnDisable/OnDestroy are sent), stops every coroutine, and clears the scene loads,
        // time, input, loaded resources, the in-memory PlayerPrefs and the quit flag.
        public static void Reset()
        {
            PlayerLoop.Reset();
            SceneLoader.Reset();
            Time.Reset();
            Input.Reset();
            GUIInput.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
            QuitRequested = false;
        }

        // Presses (down = true) or releases a key or mouse button (KeyCode.Mouse0 is the left button); the press
        // shows in Input.GetKeyDown / GetMouseButtonDown during the next frame.
        public static void SetKey(KeyCode key, bool down)
        {
            Input.SetKey(key, down);
        }

        // The pointer in screen pixels (origin bottom left, as Input.mousePosition).
        public static void SetMousePosition(Vector3 position)
        {
            Input.SetMousePosition(position);
        }

        // Types characters ('\b' erases one): Input.inputString holds them during the next frame, and the focused
        // GUI.TextField takes them.
        public static void TypeText(string text)
        {
            Input.TypeText(text);
        }
    }
}
