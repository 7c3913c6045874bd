// Stand-in for the Unity engine: CanvasScaler, GraphicRaycaster and the layout groups (UnityEngine.UI; no layout is computed).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        [SerializeField] private Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
        [SerializeField] private float m_MatchWidthOrHeight;

        public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }
        public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; } }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
    }

    /// <summary>
    /// Empty body: Unity's GraphicRaycaster reports the UI graphics under a pointer, while this one
    /// reports nothing.
    /// </summary>
    public class GraphicRaycaster : BaseRaycaster
    {
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] private TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

        public TextAnchor childAlignment { get { return m_ChildAlignment; } set { m_ChildAlignment = value; } }
    }
}
