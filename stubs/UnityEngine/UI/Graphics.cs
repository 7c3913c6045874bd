// Stand-in for the Unity engine: Graphic, MaskableGraphic, Image, RawImage, Text and masking (UnityEngine.UI).
using UnityEngine.EventSystems;
using UnityEngine.Rendering;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public abstract class MaskableGraphic : Graphic
    {
        [SerializeField] private bool m_Maskable = true;
        protected bool m_ShouldRecalculateStencil = true;
        protected Material m_MaskMaterial;
        protected int m_StencilValue;

        public bool maskable { get { return m_Maskable; } set { m_Maskable = value; m_ShouldRecalculateStencil = true; } }

        public virtual Material GetModifiedMaterial(Material baseMaterial)
        {
            // The material comes back unchanged here, whereas Unity's MaskableGraphic swaps in a
            // stencil material when a Mask is above it.
            return baseMaterial;
        }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";
        [SerializeField] private HorizontalWrapMode m_HorizontalOverflow;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public HorizontalWrapMode horizontalOverflow { get { return m_HorizontalOverflow; } set { m_HorizontalOverflow = value; } }
    }

    /// <summary>
    /// This has no settings or clipping here, whereas Unity's Mask clips its children through the
    /// stencil buffer and has showMaskGraphic.
    /// </summary>
    public class Mask : UIBehaviour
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
