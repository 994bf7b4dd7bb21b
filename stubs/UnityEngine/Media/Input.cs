// Stand-in for the Unity engine (UnityEngine 4.6): input. Nothing is pressed unless a test or the host
// sets it through the Set* members; the down/up flags last one frame (EndFrame, called by StandIn.Step).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha9 = 57,
        A = 97,
        B = 98,
        D = 100,
        J = 106,
        L = 108,
        P = 112,
        S = 115,
        T = 116,
        W = 119,
        F12 = 293
    }

    public class Input
    {
        private static HashSet<KeyCode> s_KeysHeld = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();
        private static HashSet<int> s_MouseHeld = new HashSet<int>();
        private static HashSet<int> s_MouseDown = new HashSet<int>();
        private static Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        private static Touch[] s_Touches = new Touch[0];
        private static Vector3 s_MousePosition;
        private static bool s_MultiTouchEnabled = true;

        public static bool GetKey(KeyCode key)
        {
            return s_KeysHeld.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_KeysDown.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_KeysUp.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return s_MouseHeld.Contains(button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return s_MouseDown.Contains(button);
        }

        public static bool GetButtonDown(string buttonName)
        {
            // This always returns false, and no Set* member reaches buttons, whereas Unity reads
            // virtual buttons as mapped in the input manager.
            return false;
        }

        public static float GetAxis(string axisName)
        {
            float value;
            // An axis that was never set reads 0 here, whereas Unity throws for an axis that the
            // input manager does not define.
            s_Axes.TryGetValue(axisName, out value);
            return value;
        }

        public static Vector3 mousePosition
        {
            get { return s_MousePosition; }
        }

        public static Vector2 mouseScrollDelta
        {
            // There is no setter, so the scroll delta is always zero.
            get { return Vector2.zero; }
        }

        public static bool multiTouchEnabled
        {
            get { return s_MultiTouchEnabled; }
            set { s_MultiTouchEnabled = value; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])s_Touches.Clone(); }
        }

        public static int touchCount
        {
            get { return s_Touches.Length; }
        }

        // Test and host control.

        /// <summary>Holds or releases a key; a new press is "down" and a release "up" for this frame.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                if (s_KeysHeld.Add(key))
                {
                    s_KeysDown.Add(key);
                }
            }
            else if (s_KeysHeld.Remove(key))
            {
                s_KeysUp.Add(key);
            }
        }

        public static void SetMouseButton(int button, bool down)
        {
            if (down)
            {
                if (s_MouseHeld.Add(button))
                {
                    s_MouseDown.Add(button);
                }
            }
            else
            {
                s_MouseHeld.Remove(button);
            }
        }

        public static void SetAxis(string axisName, float value)
        {
            s_Axes[axisName] = value;
        }

        public static void SetTouches(Touch[] touches)
        {
            s_Touches = touches != null ? (Touch[])touches.Clone() : new Touch[0];
        }

        public static void SetMousePosition(Vector3 position)
        {
            s_MousePosition = position;
        }

        internal static void EndFrame()
        {
            s_KeysDown.Clear();
            s_KeysUp.Clear();
            s_MouseDown.Clear();
        }
    }
}
