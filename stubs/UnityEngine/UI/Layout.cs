// Stand-in for the Unity engine: CanvasScaler, GraphicRaycaster and the layout groups (UnityEngine.UI; no layout is computed).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }

        [SerializeField] private ScaleMode m_UiScaleMode;
        [SerializeField] private Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
        [SerializeField] private float m_MatchWidthOrHeight;

        public ScaleMode uiScaleMode { get { return m_UiScaleMode; } set { m_UiScaleMode = value; } }
        public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }
        public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; } }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
    }

    public class GraphicRaycaster : BaseRaycaster
    {
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] private TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

        public TextAnchor childAlignment { get { return m_ChildAlignment; } set { m_ChildAlignment = value; } }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] private float m_Spacing;

        public float spacing { get { return m_Spacing; } set { m_Spacing = value; } }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

        [SerializeField] private Vector2 m_CellSize = new Vector2(100f, 100f);
        [SerializeField] private Vector2 m_Spacing;
        [SerializeField] private Constraint m_Constraint;
        [SerializeField] private int m_ConstraintCount = 2;

        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }
        public Constraint constraint { get { return m_Constraint; } set { m_Constraint = value; } }
        public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = value; } }
    }
}
