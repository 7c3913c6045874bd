/*
 * Forwards UI pointer, drag and hold events from its GameObject to assignable Action fields. A
 * pointer down starts a hold countdown of longStartTimeMax seconds. Once Update has run that
 * countdown out, OnPress repeats every interval seconds while the pointer stays down and inside. A
 * click is reported only if the countdown had not run out. Drag reports the movement since the
 * previous drag event.
 */
using UnityEngine.EventSystems;
using System;
using UnityEngine;
using UnityEngine.UI;

public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler,
    IPointerEnterHandler, IPointerExitHandler, IDragHandler, IBeginDragHandler, IEndDragHandler, ISelectHandler,
    IDeselectHandler
{
    public Action<GameObject> OnPointerEnterHandler;
    public Action<GameObject> OnPointerExitHandler;
    public Action<GameObject> OnClick;
    public Action<GameObject> OnPress;
    public Action<GameObject> OnUp;
    public Action<GameObject> OnDown;
    public Action<Vector2> Drag;
    public Action<Vector2> BeginDrag;
    public Action<Vector2> EndDrag;

    /// <summary>
    /// Hold delay in seconds; a new value set through LongStartTimeMax takes effect at the next
    /// pointer down.
    /// </summary>
    private float longStartTimeMax = 0.3f;

    public float LongStartTimeMax
    {
        set { longStartTimeMax = value; }
    }

    private const float interval = 0.07f; //检测间隔  高速计算下一定要快
    private float time;
    private bool isDown = false;
    private bool isEnter = false;
    private float longStartTime;
    private Vector2 beginPos;
    private Vector2 lastFramePosCache;
    private bool posXAddCache;
    private bool posYAddCache;

    /// <summary>
    /// Returns the existing listener or adds one, so repeated calls share one component and its
    /// callbacks.
    /// </summary>
    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null) listener = go.AddComponent<EventTriggerListener>();
        return listener;
    }

    public void EnableBtn(bool enable)
    {
        // Disabling the component stops its Update loop, and with it the repeated OnPress calls.
        GetComponent<EventTriggerListener>().enabled = enable;
    }

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        // longStartTime is still positive only when the pointer was released before the hold
        // countdown ran out, so a long press does not also click.
        if (OnClick != null && longStartTime > 0) OnClick(gameObject);
    }

    public void SetLongFun(Action<GameObject> fun)
    {
        OnPress = fun;
    }

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        // Starting time at interval makes the first OnPress fire on the first Update after the
        // countdown ends.
        time = interval;
        isDown = true;
        longStartTime = longStartTimeMax;

        OnDown?.Invoke(gameObject);
    }

    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        isEnter = true;
        OnPointerEnterHandler?.Invoke(gameObject);
    }

    void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
    {
        isEnter = false;
        OnPointerExitHandler?.Invoke(gameObject);
    }

    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
        // longStartTime is left as is, so the click check can still tell a short press from a long
        // one.
        isDown = false;
        OnUp?.Invoke(gameObject);

    }

    private void Update()
    {
        if (isDown)
        {
            if (longStartTime > 0)
            {
                // Counts down by fixedDeltaTime on every Update call; with 0.02 and the 0.3
                // default, the countdown takes about 15 calls.
                longStartTime -= Time.fixedDeltaTime;
                return;
            }

            // Leaving the object pauses the repeats without resetting time; re-entering while
            // still down resumes them.
            if (isEnter)
            {
                if (time >= interval)
                {
                    time = 0;
                    if (OnPress != null) OnPress(gameObject);
                }

                time += Time.fixedDeltaTime;
            }
        }
    }


    void IDragHandler.OnDrag(PointerEventData eventData)
    {
        // beginPos holds the last drag position, which OnBeginDrag seeds, so each delta covers
        // only the movement since the previous event.
        Vector2 vector2 = eventData.position - beginPos;
        beginPos = eventData.position;
        Drag?.Invoke(vector2);
    }

    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        beginPos = eventData.position;
        BeginDrag?.Invoke(beginPos);
    }

    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        EndDrag?.Invoke(eventData.position);
    }

    public void OnSelect(BaseEventData eventData)
    {
    }

    public void OnDeselect(BaseEventData eventData)
    {
    }
}
