// Stand-in for the Unity engine: ScrollRect (content moved by drags and normalized positions; UnityEngine.UI).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        private Vector2 prevPosition;
        private bool dragging;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set { SetNormalized(0, value.x); SetNormalized(1, value.y); }
        }

        public float horizontalNormalizedPosition
        {
            get { return GetNormalized(0); }
            set { SetNormalized(0, value); }
        }

        public float verticalNormalizedPosition
        {
            get { return GetNormalized(1); }
            set { SetNormalized(1, value); }
        }

        /// <summary>
        /// Empty here because this stub keeps no scroll velocity, whereas Unity's StopMovement sets
        /// the inertia velocity to zero.
        /// </summary>
        public void StopMovement()
        {
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            dragging = IsActive() && m_Content != null;
            StopMovement();
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!dragging || !IsActive() || m_Content == null) return;
            // Each drag step moves the content by the event's delta, for any pointer button.
            // Unity's ScrollRect instead measures from where the drag began and ignores drags that
            // are not made with the left button.
            Vector2 d = eventData.delta;
            if (m_Horizontal) MoveAxis(0, d.x);
            if (m_Vertical) MoveAxis(1, d.y);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            dragging = false;
        }

        // As in the engine, a change of the content position is reported once a frame, after Update.
        private void LateUpdate()
        {
            if (m_Content == null) return;
            Vector2 pos = m_Content.anchoredPosition;
            // Only a moved content position raises onValueChanged in this stub; Unity also raises
            // it when the content or view bounds change.
            if (pos == prevPosition) return;
            prevPosition = pos;
            m_OnValueChanged.Invoke(normalizedPosition);
        }

        private RectTransform View { get { return m_Viewport != null ? m_Viewport : transform as RectTransform; } }

        // Content and view bounds along one axis, in the view's space (the content is its child).
        private bool Bounds(int axis, out float contentMin, out float contentSize, out float viewMin, out float viewSize)
        {
            contentMin = contentSize = viewMin = viewSize = 0f;
            RectTransform view = View;
            if (m_Content == null || view == null) return false;
            Rect c = m_Content.rect, v = view.rect;
            Vector3 local = m_Content.localPosition;
            contentMin = (axis == 0 ? local.x + c.xMin : local.y + c.yMin);
            contentSize = axis == 0 ? c.width : c.height;
            viewMin = axis == 0 ? v.xMin : v.yMin;
            viewSize = axis == 0 ? v.width : v.height;
            return true;
        }

        private float GetNormalized(int axis)
        {
            float cMin, cSize, vMin, vSize;
            if (!Bounds(axis, out cMin, out cSize, out vMin, out vSize)) return 0f;
            if (cSize <= vSize || Mathf.Approximately(cSize, vSize)) return vMin > cMin ? 1f : 0f;
            return (vMin - cMin) / (cSize - vSize);
        }

        private void SetNormalized(int axis, float value)
        {
            float cMin, cSize, vMin, vSize;
            if (!Bounds(axis, out cMin, out cSize, out vMin, out vSize)) return;
            float hidden = cSize - vSize;
            if (hidden <= 0f) return;
            float delta = (vMin - value * hidden) - cMin;
            if (Mathf.Abs(delta) <= 0.01f) return;
            Vector2 p = m_Content.anchoredPosition;
            if (axis == 0) p.x += delta; else p.y += delta;
            m_Content.anchoredPosition = p;
        }

        // A drag moves the content, kept inside the view (no elastic overshoot here).
        private void MoveAxis(int axis, float amount)
        {
            float cMin, cSize, vMin, vSize;
            if (amount == 0f || !Bounds(axis, out cMin, out cSize, out vMin, out vSize) || cSize <= vSize) return;
            float target = Mathf.Clamp01((vMin - (cMin + amount)) / (cSize - vSize));
            SetNormalized(axis, target);
        }
    }
}
