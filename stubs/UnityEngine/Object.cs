// Stand-in for the Unity engine: Object, Component and Behaviour (null-on-destroy, Instantiate, Destroy)
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objName = "";

        public virtual string name { get { return objName; } set { objName = value; } }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : (other == null && destroyed); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, false); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, false); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, false, true, position, rotation);
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineHost.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { EngineHost.DestroyNow(obj); }
        /// <summary>
        /// This does nothing here, whereas Unity keeps the target alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (var go in EngineHost.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) list.Add(go);
                foreach (var c in go.components)
                {
                    if (!type.IsInstanceOfType(c)) continue;
                    if (c is Behaviour b && !b.enabled) continue;
                    list.Add(c);
                }
            }
            return list.ToArray();
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go == null ? null : go.transform; } }
        public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
        /// <summary>
        /// An undefined tag just compares unequal here, whereas Unity logs an error for a tag that
        /// is not defined.
        /// </summary>
        public bool CompareTag(string t) { return go.tag == t; }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb) mb.RefreshState();
            }
        }
        public bool isActiveAndEnabled { get { return isEnabled && go != null && go.activeInHierarchy; } }
    }

    /// <summary>
    /// Only RequireReceiver exists here, whereas Unity also defines DontRequireReceiver.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver = 0 }
}
