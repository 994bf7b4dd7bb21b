// Stand-in for the Unity engine (UnityEngine 4.6): screen, device information, movie playback, canvas
// settings, sprites and fonts. A fixed 1280x720 screen; movies end at once; canvases keep their settings.
using System;

namespace UnityEngine
{
    public class Screen
    {
        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }
    }

    public class SystemInfo
    {
        public static string operatingSystem
        {
            get { return Environment.OSVersion.ToString(); }
        }

        public static int processorCount
        {
            get { return Environment.ProcessorCount; }
        }

        /// <summary>
        /// The processor and graphics names and the memory and texture sizes are fixed values
        /// rather than read from the machine as Unity does; only operatingSystem and processorCount
        /// come from the host.
        /// </summary>
        public static string processorType
        {
            get { return "Stand-in CPU"; }
        }

        public static int systemMemorySize
        {
            get { return 4096; }
        }

        public static string graphicsDeviceName
        {
            get { return "Stand-in GPU"; }
        }

        public static string graphicsDeviceVendor
        {
            get { return "Stand-in"; }
        }

        public static int graphicsMemorySize
        {
            get { return 1024; }
        }

        public static int maxTextureSize
        {
            get { return 4096; }
        }

        public static bool supportsImageEffects
        {
            get { return true; }
        }

        public static bool supportsRenderTextures
        {
            get { return true; }
        }

        public static bool SupportsRenderTextureFormat(RenderTextureFormat format)
        {
            // format is ignored and every format is reported as supported, whereas Unity answers
            // per format for the device.
            return true;
        }
    }

    public enum FullScreenMovieControlMode
    {
        Full = 0,
        Minimal = 1,
        CancelOnInput = 2,
        Hidden = 3
    }

    public enum FullScreenMovieScalingMode
    {
        None = 0,
        AspectFit = 1,
        AspectFill = 2,
        Fill = 3
    }

    public class Handheld
    {
        /// <summary>There is no movie player: the movie is over as soon as it starts.</summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            return true;
        }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    public class Canvas : Behaviour
    {
        private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        private int m_SortingOrder;
        private Camera m_WorldCamera;

        public RenderMode renderMode
        {
            get { return m_RenderMode; }
            set { m_RenderMode = value; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public Camera worldCamera
        {
            get { return m_WorldCamera; }
            set { m_WorldCamera = value; }
        }
    }

    public class CanvasGroup : Behaviour
    {
        private float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }
    }

    public class Sprite : Object
    {
        private Rect m_Rect;

        public Rect rect
        {
            // m_Rect is never assigned, so rect is always the zero rectangle, whereas Unity gives
            // the sprite's area on its texture.
            get { return m_Rect; }
        }
    }

    public class Font : Object
    {
    }

    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }
}
