/*
 * At Awake, weights the CanvasScaler toward heightRate when the screen is wider than the canvas
 * reference aspect and toward widthRate otherwise, then logs the values.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenMatch : MonoBehaviour
{
    public float widthRate;

    public float heightRate = 1f;

    public RectTransform rTrans;

    void Awake()
    {
        CanvasScaler canvasScaler = GetComponent<CanvasScaler>();

        //设计的横屏适配比
        float currentRate = canvasScaler.referenceResolution.x / canvasScaler.referenceResolution.y;



        //当前适配比
        float rate = (float) Screen.width / Screen.height;


        // E.g. reference 1920x1080 (1.78) on a 20:9 screen (2.22) takes heightRate.
        canvasScaler.matchWidthOrHeight = currentRate < rate ? heightRate : widthRate;


       

        DebugUtil.Log("   currentRate  ===" + currentRate + "  rate=== " + rate + "canvasScaler.matchWidthOrHeight  " + canvasScaler.matchWidthOrHeight);

    }
}
