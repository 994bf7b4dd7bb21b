// Stand-in for the Unity engine (Unity 4.6 shapes): uGUI layout components. Children are not
// moved; the groups keep their settings and report the size they would need.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour
    {
        [SerializeField]
        private float m_PreferredHeight = -1f;

        public virtual float preferredHeight
        {
            get { return m_PreferredHeight; }
            set { m_PreferredHeight = value; }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField]
        protected RectOffset m_Padding = new RectOffset();

        public RectOffset padding
        {
            get { return m_Padding; }
            set { m_Padding = value; }
        }

        protected RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }

        // Children the group lays out: the active ones.
        protected int activeChildCount
        {
            get
            {
                int count = 0;
                Transform root = transform;
                for (int i = 0; i < root.childCount; i++)
                {
                    if (root.GetChild(i).gameObject.activeInHierarchy)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        public virtual float preferredHeight
        {
            get { return m_Padding.top + m_Padding.bottom; }
        }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        [SerializeField]
        private Axis m_StartAxis = Axis.Horizontal;
        [SerializeField]
        private Vector2 m_CellSize = new Vector2(100f, 100f);
        [SerializeField]
        private Vector2 m_Spacing = Vector2.zero;

        public Axis startAxis
        {
            get { return m_StartAxis; }
            set { m_StartAxis = value; }
        }

        public Vector2 cellSize
        {
            get { return m_CellSize; }
            set { m_CellSize = value; }
        }

        public Vector2 spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }

        // As many cells fit in a row as the width allows (the width is sizeDelta.x, the rect's
        // width while its anchors meet); the rows stack with spacing between them.
        public override float preferredHeight
        {
            get
            {
                float width = rectTransform.sizeDelta.x;
                int cellCountX = Mathf.Max(1, Mathf.FloorToInt((width - m_Padding.left - m_Padding.right + m_Spacing.x + 0.001f) / (m_CellSize.x + m_Spacing.x)));
                int rows = Mathf.CeilToInt(activeChildCount / (float)cellCountX);
                return m_Padding.top + m_Padding.bottom + (m_CellSize.y + m_Spacing.y) * rows - m_Spacing.y;
            }
        }
    }
}
