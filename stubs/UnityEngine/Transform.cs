// Stand-in for the Unity engine: Transform and RectTransform (hierarchy, sibling order, TRS, anchors)
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTf;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;

        internal Transform() { }

        public Transform parent { get { return parentTf; } set { SetParent(value, true); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// This enumerates a copy, so reparenting children inside a foreach visits every one,
        /// whereas Unity walks live indices, where doing that skips children.
        /// </summary>
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentTf)) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            if (parentTf != null) parentTf.children.Remove(this); else EngineHost.roots.Remove(go);
            parentTf = p;
            if (p != null) p.children.Add(this); else EngineHost.roots.Add(go);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScl = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            go.RefreshTree();
        }
        private static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public void SetSiblingIndex(int index)
        {
            if (parentTf == null)
            {
                EngineHost.roots.Remove(go);
                EngineHost.roots.Insert(Mathf.Clamp(index, 0, EngineHost.roots.Count), go);
                return;
            }
            children_Move(parentTf.children, index);
        }
        private void children_Move(List<Transform> list, int index)
        {
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public Transform Find(string path)
        {
            Transform cur = this;
            foreach (var part in path.Split('/'))
            {
                Transform next = null;
                foreach (var c in cur.children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Vector3 position
        {
            get { return parentTf == null ? localPos : parentTf.TransformPoint(localPos); }
            set { localPos = parentTf == null ? value : parentTf.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentTf == null ? localRot : parentTf.rotation * localRot; }
            set { localRot = parentTf == null ? value : Quaternion.Inverse(parentTf.rotation) * value; }
        }
        public Vector3 lossyScale
        {
            get { return parentTf == null ? localScl : Vector3.Scale(parentTf.lossyScale, localScl); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = localRot * Vector3.Scale(localScl, p) + localPos;
            return parentTf == null ? v : parentTf.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentTf != null) p = parentTf.InverseTransformPoint(p);
            var v = Quaternion.Inverse(localRot) * (p - localPos);
            return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
        }

        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var d = worldPosition - position;
            if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, worldUp);
        }
    }

    public sealed class RectTransform : Transform
    {
        internal Vector2 aMin = new Vector2(0.5f, 0.5f), aMax = new Vector2(0.5f, 0.5f), piv = new Vector2(0.5f, 0.5f);
        internal Vector2 size = new Vector2(100f, 100f);

        internal RectTransform() { }

        private Vector2 ParentSize { get { return parentTf is RectTransform p ? p.rect.size : Vector2.zero; } }
        // Where the anchors put the pivot in the parent's local space, with anchoredPosition zero.
        private Vector2 AnchorRef
        {
            get
            {
                if (!(parentTf is RectTransform p)) return Vector2.zero;
                var pr = p.rect;
                var a = new Vector2(Mathf.Lerp(aMin.x, aMax.x, piv.x), Mathf.Lerp(aMin.y, aMax.y, piv.y));
                return new Vector2(pr.x + pr.width * a.x, pr.y + pr.height * a.y);
            }
        }

        public Vector2 anchoredPosition
        {
            get { return (Vector2)localPos - AnchorRef; }
            set { var r = AnchorRef; localPos = new Vector3(value.x + r.x, value.y + r.y, localPos.z); }
        }
        public Vector2 sizeDelta { get { return size; } set { size = value; } }
        public Vector2 pivot { get { return piv; } set { var a = anchoredPosition; piv = value; anchoredPosition = a; } }
        public Vector2 anchorMin { get { return aMin; } set { var a = anchoredPosition; aMin = value; anchoredPosition = a; } }
        public Vector2 anchorMax { get { return aMax; } set { var a = anchoredPosition; aMax = value; anchoredPosition = a; } }
        public Rect rect
        {
            get
            {
                var ps = ParentSize;
                var s = new Vector2(size.x + ps.x * (aMax.x - aMin.x), size.y + ps.y * (aMax.y - aMin.y));
                return new Rect(-piv.x * s.x, -piv.y * s.y, s.x, s.y);
            }
        }
    }
}
