/*
 * Coroutines that move a material colour, a transform's position or rotation, or a Text's number
 * from a start value toward an end value. Normalised time is mapped through an AnimationCurve, and
 * each coroutine yields once per frame.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class LerpUtility
{
    public static IEnumerator FadeOut(Material mt, Color endColor, AnimationCurve curve, float duration)
    {
        // The start colour is read once, so changes made to the material during the fade are
        // overwritten.
        var originColr = mt.color;
        // x steps by deltaTime / duration and the loop stops once x passes 1, so the last value
        // written is for the last x at or below 1; e.g. duration 0.5 at 60 fps takes about 30
        // frames.
        for (float x = 0; x <= 1; x += Time.deltaTime / duration)
        {
            mt.color = Color.Lerp(originColr, endColor, curve.Evaluate(x));
            yield return null;
        }
    }

    /// <summary>
    /// Extension on Transform; moves in world space from the position held at the first frame.
    /// </summary>
    public static IEnumerator MoveTo(this Transform trans, Vector3 endPos, AnimationCurve curve, float duration)
    {
        var originPos = trans.position;
        for (float x = 0; x <= 1; x += Time.deltaTime / duration)
        {
            trans.position = Vector3.Lerp(originPos, endPos, curve.Evaluate(x));
            yield return null;
        }
    }

    public static IEnumerator RotateTo(this Transform trans, Quaternion endRotation, AnimationCurve curve, float duration)
    {
        var originRotation = trans.rotation;
        for (float x = 0; x <= 1; x += Time.deltaTime / duration)
        {
            trans.rotation = Quaternion.Lerp(originRotation, endRotation, curve.Evaluate(x));
            yield return null;
        }
    }

    public static IEnumerator ChangeNumTo(Text txt, float originNum, float endNum, AnimationCurve curve, float duration)
    {
        for (float x = 0; x <= 1; x += Time.deltaTime / duration)
        {
            var value = Mathf.Lerp(originNum, endNum, curve.Evaluate(x));
            txt.text = value.ToString();
            Debug.LogError(value);
            yield return null;
        }
    }

    public static IEnumerator ChangeNumTo(Text txt, int originNum, int endNum, AnimationCurve curve, float duration)
    {
        for (float x = 0; x <= 1; x += Time.deltaTime / duration)
        {
            var value = Mathf.Lerp(originNum, endNum, curve.Evaluate(x));
            // CeilToInt rounds up, so 4.2 shows as 5.
            txt.text = Mathf.CeilToInt(value).ToString();
            yield return null;
        }
    }
}
