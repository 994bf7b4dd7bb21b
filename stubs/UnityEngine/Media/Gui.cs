// Stand-in for the Unity engine (UnityEngine 4.6): immediate-mode GUI and gizmos. Nothing is drawn and
// nothing is clicked: buttons return false, text fields return the text they are given.
namespace UnityEngine
{
    public class GUILayoutOption
    {
    }

    public class GUI
    {
        private static Color s_Color = Color.white;

        public static Color color
        {
            get { return s_Color; }
            set { s_Color = value; }
        }

        public static bool Button(Rect position, string text)
        {
            return false;
        }

        public static void Label(Rect position, string text)
        {
        }
    }

    public class GUILayout
    {
        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }

        public static void BeginVertical(params GUILayoutOption[] options)
        {
        }

        public static void EndVertical()
        {
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return false;
        }

        public static bool RepeatButton(string text, params GUILayoutOption[] options)
        {
            return false;
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
        }

        public static string TextField(string text, params GUILayoutOption[] options)
        {
            return text;
        }

        public static void Space(float pixels)
        {
        }

        public static GUILayoutOption MinWidth(float minWidth)
        {
            // minWidth is dropped, so the option carries no width, whereas in Unity the option
            // holds that width for the layout.
            return new GUILayoutOption();
        }
    }

    public class Gizmos
    {
        private static Color s_Color = Color.white;

        public static Color color
        {
            get { return s_Color; }
            set { s_Color = value; }
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }
}
