using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;

public class LoadingImage : Image
{
    public override Material GetModifiedMaterial(Material baseMaterial)
    {
        var toUse = baseMaterial;
        if (m_ShouldRecalculateStencil)
        {
            var rootCanvas = MaskUtilities.FindRootSortOverrideCanvas(transform);
            m_StencilValue = maskable ? MaskUtilities.GetStencilDepth(transform, rootCanvas) : 0;
            m_ShouldRecalculateStencil = false;
        }
        // Looked up every call; an active Mask on this object makes this image skip its own
        // stencil material.
        Mask maskComponent = gameObject.GetComponent<Mask>();
        // if we have a enabled Mask component then it will
        // generate the mask material. This is an optimization
        // it adds some coupling between components though :(
        if (m_StencilValue > 0)
        {
            if (maskComponent == null || !maskComponent.IsActive())
            {
                // Draws only where the stencil does not equal the nesting mask bits, e.g. depth 2
                // gives 3, so the image is hidden inside its mask area instead of clipped to it.
                var maskMat = StencilMaterial.Add(toUse, (1 << m_StencilValue) - 1, StencilOp.Keep, CompareFunction.NotEqual, ColorWriteMask.All, (1 << m_StencilValue) - 1, 0);
                // The old material is released before being replaced, so the shared stencil
                // material count stays balanced.
                StencilMaterial.Remove(m_MaskMaterial);
                m_MaskMaterial = maskMat;
                toUse = m_MaskMaterial;
            }
        }
        return toUse;
    }
}
