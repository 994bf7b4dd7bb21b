// Stand-in for the Unity engine (Unity 4.6 shapes): uGUI graphics. Nothing is drawn; each
// component keeps the values it is given.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }

        // Unity fades the canvas renderer's tint, which only affects drawing; color is unchanged.
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
        }

        public virtual void SetNativeSize()
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled
        }

        [SerializeField]
        private Sprite m_Sprite;
        [System.NonSerialized]
        private Sprite m_OverrideSprite;
        [SerializeField]
        private Type m_Type = Type.Simple;
        [SerializeField]
        private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        // Falls back to sprite while no override is set.
        public Sprite overrideSprite
        {
            get { return m_OverrideSprite == null ? m_Sprite : m_OverrideSprite; }
            set { m_OverrideSprite = value; }
        }

        public Type type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        // Sizes the rect to the sprite's pixel size (one pixel per unit, the canvas default).
        public override void SetNativeSize()
        {
            Sprite shown = overrideSprite;
            if (shown != null)
            {
                RectTransform rt = rectTransform;
                rt.anchorMax = rt.anchorMin;
                rt.sizeDelta = new Vector2(shown.rect.width, shown.rect.height);
            }
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField]
        private Font m_Font;
        [SerializeField]
        private int m_FontSize = 14;
        [SerializeField]
        private FontStyle m_FontStyle = FontStyle.Normal;
        [SerializeField]
        private TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField]
        private string m_Text = string.Empty;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public Font font
        {
            get { return m_Font; }
            set { m_Font = value; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        public FontStyle fontStyle
        {
            get { return m_FontStyle; }
            set { m_FontStyle = value; }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set { m_Alignment = value; }
        }

        // No glyph metrics here: the widest line, a wide (CJK) character counting fontSize and
        // any other character half of it.
        public virtual float preferredWidth
        {
            // With fontSize 14, the line "abc" counts 3 × 7 = 21 and a line of two wide characters
            // counts 2 × 14 = 28, so the two lines together report 28. Unity measures the font's
            // glyphs instead.
            get
            {
                float widest = 0f;
                foreach (string line in m_Text.Split('\n'))
                {
                    float width = 0f;
                    foreach (char c in line)
                    {
                        width += c >= '\u2E80' ? m_FontSize : m_FontSize * 0.5f;
                    }
                    widest = Mathf.Max(widest, width);
                }
                return widest;
            }
        }
    }

    public interface IVertexModifier
    {
        void ModifyVertices(List<UIVertex> verts);
    }

    public abstract class BaseVertexEffect : UIBehaviour, IVertexModifier
    {
        public abstract void ModifyVertices(List<UIVertex> verts);
    }

    [RequireComponent(typeof(RectTransform))]
    public class Mask : UIBehaviour
    {
        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }
    }

    /// <summary>
    /// This stub only keeps its settings. Unity's CanvasScaler sets the Canvas scale factor from
    /// them on each update, while this stub changes no scale.
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize,
            ScaleWithScreenSize,
            ConstantPhysicalSize
        }

        [SerializeField]
        private ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;
        [SerializeField]
        private Vector2 m_ReferenceResolution = new Vector2(800f, 600f);

        public ScaleMode uiScaleMode
        {
            get { return m_UiScaleMode; }
            set { m_UiScaleMode = value; }
        }

        public Vector2 referenceResolution
        {
            get { return m_ReferenceResolution; }
            set { m_ReferenceResolution = value; }
        }
    }

    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
    }
}
