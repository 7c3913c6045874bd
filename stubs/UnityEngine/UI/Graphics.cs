// Stand-in for the Unity engine: Graphic, MaskableGraphic, Image, RawImage, Text and masking (UnityEngine.UI).
using UnityEngine.EventSystems;
using UnityEngine.Rendering;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;
        [SerializeField] private Material m_Material;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public virtual Material material { get { return m_Material; } set { m_Material = value; } }
        public virtual Material materialForRendering { get { return material; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public abstract class MaskableGraphic : Graphic
    {
        [SerializeField] private bool m_Maskable = true;
        protected bool m_ShouldRecalculateStencil = true;
        protected Material m_MaskMaterial;
        protected int m_StencilValue;

        public bool maskable { get { return m_Maskable; } set { m_Maskable = value; m_ShouldRecalculateStencil = true; } }

        public override Material materialForRendering { get { return GetModifiedMaterial(material); } }

        public virtual Material GetModifiedMaterial(Material baseMaterial)
        {
            return baseMaterial;
        }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Type m_Type;
        [SerializeField] private float m_FillAmount = 1f;
        [SerializeField] private bool m_PreserveAspect;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Sprite overrideSprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Type type { get { return m_Type; } set { m_Type = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        public bool preserveAspect { get { return m_PreserveAspect; } set { m_PreserveAspect = value; } }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;
        [SerializeField] private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
        public Rect uvRect { get { return m_UVRect; } set { m_UVRect = value; } }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] private HorizontalWrapMode m_HorizontalOverflow;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }
        public HorizontalWrapMode horizontalOverflow { get { return m_HorizontalOverflow; } set { m_HorizontalOverflow = value; } }
    }

    public class Mask : UIBehaviour
    {
        [SerializeField] private bool m_ShowMaskGraphic = true;

        public bool showMaskGraphic { get { return m_ShowMaskGraphic; } set { m_ShowMaskGraphic = value; } }
    }

    public class RectMask2D : UIBehaviour
    {
    }

    public static class MaskUtilities
    {
        // The outermost ancestor stands for the root canvas.
        public static Transform FindRootSortOverrideCanvas(Transform start)
        {
            Transform t = start;
            while (t != null && t.parent != null) t = t.parent;
            return t;
        }

        // Number of active Masks above the transform, up to and including stopAfter.
        public static int GetStencilDepth(Transform transform, Transform stopAfter)
        {
            int depth = 0;
            if (transform == stopAfter) return depth;
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                Mask m = t.GetComponent<Mask>();
                if (m != null && m.IsActive()) depth++;
                if (t == stopAfter) break;
            }
            return depth;
        }
    }

    // Nothing is drawn here: the stencil variant of a material is the material itself.
    public static class StencilMaterial
    {
        public static Material Add(Material baseMat, int stencilID, StencilOp operation, CompareFunction compareFunction, ColorWriteMask colorWriteMask, int readMask, int writeMask)
        {
            return baseMat;
        }

        public static void Remove(Material customMat)
        {
        }
    }
}
