/*
 * Setting Index moves the item to the ScrollViewportExtend's position for it, renames it, and
 * calls OnInitialzeItem when the index is non-negative; WarpContent must be assigned first.
 */
using UnityEngine;

public class ScrollViewportItemDev : MonoBehaviour {

    private int index;
    private ScrollViewportExtend warpContent;
    void OnDestroy()
    {
        WarpContent = null;
    }
    public ScrollViewportExtend WarpContent
    {
        set
        {
            warpContent = value;
        }
    }

    public int Index
    {
        get
        {
            return index;
        }
        set
        {
            index = value;
            transform.localPosition = warpContent.getLocalPositionByIndex(index);
            // {0:d2} pads to two digits: 5 becomes 05, 123 stays 123.
            gameObject.name = string.Format("{0:d2}", index);
            if (warpContent.OnInitialzeItem != null && index >= 0)
            {
                warpContent.OnInitialzeItem(gameObject, index);
            }
        }
    }
}
