/*
 * Scrolls a ScrollRect so a child RectTransform comes into view. It turns the child's anchors,
 * size and anchored position into a clamped 0..1 normalized scroll position, measured against the
 * viewport size cached in Awake. The orientation-only MoveTo jumps at once; the MoveToSet overload
 * either jumps or eases there by a coroutine and then calls onMoveEnd. A newer MoveToSet call
 * stops the running coroutine through curCoroutine, and onMoving marks a move in progress.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class ScrollRectMoveToHelper : MonoBehaviour
{

    public enum Orientation
    {
        Horizontal,
        Vertical
    }
    [System.Serializable]
    public class MoveToSet
    {
        public Orientation orientation;
        public bool beginWithRightOrTop;
        public float offset;//偏移量。true:垂直往上偏移；false:水平往左下偏移
        public MoveToSmoothingData smoothing;
    }
    [System.Serializable]
    public class MoveToSmoothingData
    {
        public float duration;
        public AnimationCurve curve;
        public MoveToSmoothingData(float duration, AnimationCurve curve)
        {
            this.duration = duration;
            this.curve = curve;
        }
    }
    ScrollRect scrollRect;
    /// <summary>
    /// Viewport size from sizeDelta, read once in Awake; it matches the real size only when the
    /// anchors coincide, and later resizes are not seen.
    /// </summary>
    float rectHeight;
    float rectWidth;
    /// <summary>
    /// Scrollable distance, content minus viewport, recomputed on each call; it must be positive
    /// for the divisions below.
    /// </summary>
    float size;
    bool onMoving;
    void Awake()
    {
        scrollRect = GetComponent<ScrollRect>();
        rectHeight = scrollRect.GetComponent<RectTransform>().sizeDelta.y;
        rectWidth = scrollRect.GetComponent<RectTransform>().sizeDelta.x;
    }

    public void MoveTo(RectTransform rect, Orientation orientation)
    {
        switch (orientation)
        {
            case Orientation.Horizontal:
                {
                    float normalizedPosition = 0;

                    // Scrollable range is content size minus viewport; the result is clamped to
                    // 0..1, as for the vertical move.
                    size = scrollRect.content.sizeDelta.x - rectWidth;
                    // Example: content 2000 wide and viewport 800 give size 1200; an item 200 wide
                    // at x 700 gives (700 - 100) / 1200 = 0.5.
                    normalizedPosition = Mathf.Clamp01((rect.anchoredPosition.x - rect.sizeDelta.x * 0.5f) / size);
                    scrollRect.horizontalNormalizedPosition = normalizedPosition;
                }
                break;
            case Orientation.Vertical:
                size = scrollRect.content.sizeDelta.y - rectHeight;
                // Example: a top-anchored item (anchorMax.y 1), 100 high at y -400, with content
                // 1000 and viewport 600: 1 + (50 - 400) / 400 = 0.125.
                scrollRect.verticalNormalizedPosition = Mathf.Clamp01(1 * rect.anchorMax.y + ((rect.sizeDelta.y * 0.5f + rect.anchoredPosition.y) - rectHeight * (1 - rect.anchorMax.y)) / size);
                break;
            default:
                break;
        }
    }
    Coroutine curCoroutine;
    public  void StopMove()
    {
        if (curCoroutine != null)
        {
            // Stopping here does not call onMoveEnd and leaves onMoving unchanged.
            StopCoroutine(curCoroutine);
        }
    }
    public void MoveTo(RectTransform rect, MoveToSet set, Action onMoveEnd = null)
    {
        // A move in progress is cancelled without its onMoveEnd being called.
        if (onMoving)
        {
            if (curCoroutine != null)
                StopCoroutine(curCoroutine);
        }
        onMoving = true;
        switch (set.orientation)
        {
            case Orientation.Horizontal:
                {
                    float normalizedPosition = 0;
                    if (set.beginWithRightOrTop)
                    {
                        size = scrollRect.content.sizeDelta.x - rectWidth;
                        normalizedPosition = Mathf.Clamp01(1 * rect.anchorMax.x + ((rect.sizeDelta.x * 0.5f + rect.anchoredPosition.x) - rectWidth * (1 - rect.anchorMax.x)) / size);
                    }
                    else
                    {
                        size = scrollRect.content.sizeDelta.x - rectWidth;
                        // Offset sign example: offset 50, size 1200 and item x 900 give 0.75 >
                        // 0.5, so +50 is added, while x 300 subtracts it; this branch also uses
                        // the pivot, which the vertical one does not.
                        normalizedPosition = Mathf.Clamp01(rect.anchorMax.x + ((rect.sizeDelta.x - rect.sizeDelta.x * rect.pivot.x + set.offset * (rect.anchoredPosition.x / size > 0.5f ? 1 : -1)/*左右偏移方向*/ + rect.anchoredPosition.x) - rectWidth * (rect.anchorMax.x)) / size);
                    }
                    if (set.smoothing == null)
                    {
                        scrollRect.horizontalNormalizedPosition = normalizedPosition;
                        onMoving = false;
                        if (onMoveEnd != null)
                            onMoveEnd();
                    }
                    else
                    {
                        // Being within 0.01 of the target counts as already there: no coroutine
                        // runs and onMoveEnd fires immediately.
                        if (Mathf.Abs(scrollRect.horizontalNormalizedPosition - normalizedPosition) < 0.01f)
                        {
                            onMoving = false;
                            if (onMoveEnd != null)
                                onMoveEnd();
                            return;
                        }
                        else
                        {
                            curCoroutine = StartCoroutine(SmoothMoveToHorizontal(set, normalizedPosition, onMoveEnd));
                        }
                    }
                }
                break;
            case Orientation.Vertical:
                float targetNor = 1;
                if (set.beginWithRightOrTop)
                {
                    size = scrollRect.content.sizeDelta.y - rectHeight;
                    targetNor = Mathf.Clamp01(1 * rect.anchorMax.y + ((rect.sizeDelta.y * 0.5f + rect.anchoredPosition.y) - rectHeight * (1 - rect.anchorMax.y)) / size);
                }
                else
                {
                    size = scrollRect.content.sizeDelta.y - rectHeight;
                    targetNor = Mathf.Clamp01(rect.anchorMax.y + ((rect.sizeDelta.y + set.offset * (rect.anchoredPosition.y / size > 0.5f ? 1 : -1)/*上下偏移方向*/ + rect.anchoredPosition.y) - rectHeight * (rect.anchorMax.y)) / size);

                }
                if (set.smoothing == null)
                {
                    scrollRect.verticalNormalizedPosition = targetNor;
                    onMoving = false;
                    if (onMoveEnd != null)
                        onMoveEnd();
                    return;
                }
                else
                {
                    if (Mathf.Abs(scrollRect.verticalNormalizedPosition - targetNor) < 0.01f)
                    {
                        onMoving = false;
                        if (onMoveEnd != null)
                            onMoveEnd();
                    }
                    else
                    {
                        curCoroutine = StartCoroutine(SmoothMoveToVertical(set, targetNor, onMoveEnd));
                    }
                }

                break;
            default:
                break;
        }
    }
    IEnumerator SmoothMoveToVertical(MoveToSet set, float targetPos, Action onMoveEnd)
    {
        float origin = scrollRect.verticalNormalizedPosition;

        float i = 0;
        while (i <= 1f)
        {
            // Mathf.Lerp clamps its factor, so the curve eases between origin and target without
            // overshooting; the loop ends once i passes 1 without evaluating the curve at 1, so
            // the last frame may stop just short of targetPos.
            scrollRect.verticalNormalizedPosition = Mathf.Lerp(origin, targetPos, set.smoothing.curve.Evaluate(i));
            yield return null;
            i += Time.deltaTime / set.smoothing.duration;
        }
        onMoving = false;
        if (onMoveEnd != null)
        {
            onMoveEnd();
        }
    }
    IEnumerator SmoothMoveToHorizontal(MoveToSet set, float targetPos, Action onMoveEnd)
    {
        float origin = scrollRect.horizontalNormalizedPosition;

        float i = 0;
        while (i <= 1f)
        {
            // Same easing as the vertical version, applied to horizontalNormalizedPosition;
            // onMoving is cleared before onMoveEnd runs.
            scrollRect.horizontalNormalizedPosition = Mathf.Lerp(origin, targetPos, set.smoothing.curve.Evaluate(i));
            yield return null;
            i += Time.deltaTime / set.smoothing.duration;
        }
        onMoving = false;
        if (onMoveEnd != null)
        {
            onMoveEnd();
        }
    }
}
