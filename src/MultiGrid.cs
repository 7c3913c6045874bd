/*
 * Spreads transforms across the _grids containers in order, filling each up to its maxCount after
 * destroying its previous children. Items come from a passed list or from those gathered by Add,
 * and every Show clears the gathered list at the end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MultiGrid : MonoBehaviour
{
    List<Transform> _transformList = new List<Transform>();
    [SerializeField]
    MultiGridData[] _grids;
    public void Add(Transform tf)
    {
        _transformList.Add(tf);
    }

    private void ResetData()
    {
        _transformList.Clear();
    }

    public void Show()
    {
        Show(_transformList);
    }

    public void Show<T>(List<T> list) where T : Transform
    {
        int index = 0;
        if (list.Count == 1)
        {
            // Only the first grid's alignment changes: a single item is centered.
            _grids[0].grid.GetComponent<LayoutGroup>().childAlignment = TextAnchor.MiddleCenter;
        }
        else
        {
            _grids[0].grid.GetComponent<LayoutGroup>().childAlignment = TextAnchor.UpperCenter;
        }

        for (int i = 0; i < _grids.Length; i++)
        {
            bool exitLoop = false;
            MultiGridData grid = _grids[i];
            grid.grid.DestroyAllChild();
            int count = grid.maxCount;
            // Example: maxCount 3 and 3 with 4 items puts items 0-2 in the first grid and item 3
            // in the second, then stops; later grids keep their old children, and items beyond
            // total capacity are not moved.
            if (count + index >= list.Count)
            {
                count = list.Count - index;
                exitLoop = true;
            }
            foreach (var tf in list.GetRange(index, count))
            {
                tf.transform.parent = grid.grid;//如果不是UIElement类型则不要设置localPosition。要么设置anchorPosition
                tf.transform.localPosition = Vector3.zero;
                tf.transform.localScale = Vector3.one;
                tf.transform.localRotation = Quaternion.identity;
                tf.gameObject.SetActive(true);
            }
            index += grid.maxCount;
            if (exitLoop)
            {
                break;
            }
        }
        ResetData();
    }
}
