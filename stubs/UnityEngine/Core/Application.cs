// Stand-in for the Unity engine (UnityEngine.Application): level loads go through the frame loop
// (Loop.cs LoadPendingLevel) and StandIn.SceneLoader.
namespace UnityEngine
{
    public sealed class Application
    {
        internal static int s_LoadedLevel;
        internal static string s_LoadedLevelName = StandIn.LevelNames[0];

        public static bool isPlaying
        {
            get { return true; }
        }

        public static int loadedLevel
        {
            get { return s_LoadedLevel; }
        }

        public static string loadedLevelName
        {
            get { return s_LoadedLevelName; }
        }

        public static string persistentDataPath
        {
            get { return StandIn.DataPath; }
        }

        public static void LoadLevel(int index)
        {
            if (index < 0 || index >= StandIn.LevelNames.Length)
            {
                Debug.LogError("Level '" + index + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            Engine.RequestLevel(index, StandIn.LevelNames[index]);
        }

        public static void LoadLevel(string name)
        {
            Engine.RequestLevel(LevelIndex(name), name);
        }

        // Loaded at the end of the frame, like the synchronous LoadLevel; isDone turns true then.
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return Engine.RequestLevel(LevelIndex(levelName), levelName);
        }

        // A name not in StandIn.LevelNames gets the next free index.
        private static int LevelIndex(string name)
        {
            string[] names = StandIn.LevelNames;
            int index = System.Array.IndexOf(names, name);
            if (index < 0)
            {
                index = names.Length;
                string[] grown = new string[index + 1];
                names.CopyTo(grown, 0);
                grown[index] = name;
                StandIn.LevelNames = grown;
            }
            return index;
        }
    }
}
