/*
 * Keeps rTrans a square matching rootTrans's width, and scales rankListCamera's orthographic size
 * by the same ratio whenever that width changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class RankListMatch : MonoBehaviour
{
    [SerializeField]RectTransform rTrans;
    [SerializeField]RectTransform rootTrans;
    [SerializeField]Camera rankListCamera;
    private void Start() {
        sizeDelta = rootTrans.sizeDelta.x;
    }

    float sizeDelta;
    private void Update() {
        if(sizeDelta != rootTrans.sizeDelta.x)
        {
            rTrans.sizeDelta = new Vector2(rootTrans.sizeDelta.x, rootTrans.sizeDelta.x);
            // Scaled by new/old width before sizeDelta is updated; for example, width 800 to 1000
            // turns size 5 into 6.25.
            rankListCamera.orthographicSize = rankListCamera.orthographicSize * rootTrans.sizeDelta.x / sizeDelta;
            sizeDelta = rootTrans.sizeDelta.x;
        }
    }
}
