// Stand-in for the Unity engine: StandIn is the control surface of the host program and the tests
// (frame stepping, scene loader, paths, log hook, prefabs). It has no Unity counterpart.
using System;
using System.IO;

namespace UnityEngine
{
    public static class StandIn
    {
        private static string[] s_LevelNames = { "sc_Intro", "sc_MainCity", "sc_World" };
        private static string s_PlayerPrefsPath;
        private static string s_ResourcesPath;
        private static string s_DataPath;
        private static float s_FrameTime = 0.02f;

        // Unscaled length of one frame, in seconds.
        public static float FrameTime
        {
            get { return s_FrameTime; }
            set { s_FrameTime = value; }
        }

        // Builds the objects of the named scene; called during a level load. Null = an empty scene.
        public static Action<string> SceneLoader { get; set; }

        // Build-settings order of the scenes (index = Application.loadedLevel).
        public static string[] LevelNames
        {
            get { return s_LevelNames; }
            set { s_LevelNames = value; }
        }

        // Setting it makes PlayerPrefs read that file on its next use.
        public static string PlayerPrefsPath
        {
            get { return s_PlayerPrefsPath ?? Path.Combine(DataPath, "PlayerPrefs.txt"); }
            set
            {
                s_PlayerPrefsPath = value;
                PlayerPrefs.s_Values = null;
            }
        }

        public static string ResourcesPath
        {
            get { return s_ResourcesPath ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources"); }
            set { s_ResourcesPath = value; }
        }

        // Application.persistentDataPath.
        public static string DataPath
        {
            get { return s_DataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityStandIn"); }
            set { s_DataPath = value; }
        }

        // Every Debug line: (type, message), type one of Log, Warning, Error, Exception.
        public static event Action<string, string> LogReceived;

        internal static void RaiseLog(string type, string message)
        {
            Action<string, string> handler = LogReceived;
            if (handler != null)
            {
                handler(type, message);
            }
        }

        // Ends every object at once (no messages) and clears time, level, coroutines, invokes,
        // pending destroys and placed prefabs. Keeps the settings above and the PlayerPrefs file.
        public static void Reset()
        {
            Engine.ResetAll();
            Time.Reset();
            Resources.s_Cache.Clear();
            Resources.s_Prefabs.Clear();
            Application.s_LoadedLevel = 0;
            Application.s_LoadedLevelName = s_LevelNames.Length > 0 ? s_LevelNames[0] : "";
        }

        // One frame in Unity's order.
        public static void Step()
        {
            Time.BeginFrame(s_FrameTime);
            Engine.RunStarts();
            Engine.RunFixedSteps();
            Engine.RunUpdates(Msg.Update);
            Engine.RunInvokes();
            Engine.ResumeCoroutines(WaitKind.NextFrame);
            Engine.RunUpdates(Msg.LateUpdate);
            Engine.ResumeCoroutines(WaitKind.EndOfFrame);
            Engine.FlushDestroyQueue();
            Engine.LoadPendingLevel();
            Input.EndFrame();
            Time.EndFrame(s_FrameTime);
        }

        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        // Steps until done() is true (checked before each frame); false if maxFrames pass first.
        public static bool RunUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done())
                {
                    return true;
                }
                Step();
            }
            return done();
        }

        // An object standing for a prefab asset: outside the scene, no messages, not found by Find;
        // Instantiate of it (or of one of its components) gives a live scene object.
        public static GameObject NewPrefab(string name)
        {
            return new GameObject(name, true);
        }

        // Places a prefab asset under a Resources path (without extension), as the editor's Resources
        // folder holds it: Resources.Load of that path gives it (or its component of the asked type).
        public static void PlacePrefab(string path, GameObject prefab)
        {
            Resources.s_Prefabs[path.ToLowerInvariant()] = prefab;
        }

        public static void SendApplicationPause(bool pause)
        {
            Engine.SendToAll(Msg.OnApplicationPause, pause);
        }

        public static void SendApplicationQuit()
        {
            Engine.SendToAll(Msg.OnApplicationQuit, null);
        }
    }
}
