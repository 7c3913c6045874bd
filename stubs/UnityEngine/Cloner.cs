// Stand-in for the Unity engine: the deep copy behind Object.Instantiate
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Assembly engineAssembly = typeof(Object).Assembly;
        private static readonly HashSet<string> engineState = new HashSet<string> { "destroyed", "go", "parentTf", "children", "awakened", "started", "isOn" };

        internal static Object Clone(Object original, Transform parent, bool worldStays, bool setPose = false, Vector3 pos = default, Quaternion rot = default)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (src == null)
            {
                var copy = original is ScriptableObject ? ScriptableObject.CreateInstance(original.GetType()) : (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var root = CloneTree(src, null, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Transform t) CopyTransform(t, (Transform)pair.Value);

            root.name = src.name + "(Clone)";
            bool active = root.activeSelf;
            root.SetActiveRaw(false);
            foreach (var go in map.Values.OfType<GameObject>()) EngineHost.all.Add(go);
            EngineHost.roots.Add(root);
            if (worldStays)
            {
                root.transform.localPos = src.transform.position;
                root.transform.localRot = src.transform.rotation;
                root.transform.localScl = src.transform.lossyScale;
            }
            if (parent != null) root.transform.SetParent(parent, worldStays);
            if (setPose) { root.transform.position = pos; root.transform.rotation = rot; }
            root.SetActiveRaw(active);
            root.RefreshTree();
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(true) { name = src.name, tag = src.tag, layer = src.layer };
            go.SetActiveRaw(src.activeSelf);
            map[src] = go;
            foreach (var c in src.components)
            {
                if (c.destroyed) continue;
                Component copy;
                if (c is Transform)
                {
                    // Every cloned transform is made a RectTransform, even when the original is a
                    // plain Transform; Unity keeps the original's transform type.
                    copy = new RectTransform();
                    go.tf = (Transform)copy;
                }
                else copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = go;
                go.components.Add(copy);
                if (copy is MonoBehaviour mb) EngineHost.behaviours.Add(mb);
                map[c] = copy;
            }
            go.tf.parentTf = parent;
            if (parent != null) parent.children.Add(go.tf);
            foreach (var ch in src.transform.children) CloneTree(ch.gameObject, go.tf, map);
            return go;
        }

        private static void CopyTransform(Transform s, Transform d)
        {
            d.localPos = s.localPos;
            d.localRot = s.localRot;
            d.localScl = s.localScl;
            if (s is RectTransform rs && d is RectTransform rd)
            {
                rd.aMin = rs.aMin;
                rd.aMax = rs.aMax;
                rd.piv = rs.piv;
                rd.size = rs.size;
            }
        }

        private static bool ShouldCopy(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (f.DeclaringType.Assembly == engineAssembly)
                return !(f.DeclaringType == typeof(MonoBehaviour) || engineState.Contains(f.Name) && (f.DeclaringType == typeof(Object) || f.DeclaringType == typeof(Component) || f.DeclaringType == typeof(Transform)));
            return EngineHost.IsSerializedField(f);
        }

        private static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Component)) break;
                foreach (var f in t.GetFields(Flags))
                {
                    if (!ShouldCopy(f)) continue;
                    var v = f.GetValue(src);
                    if (!Copyable(f.FieldType, v, f.DeclaringType.Assembly == engineAssembly)) continue;
                    f.SetValue(dst, CopyValue(v, map, f.DeclaringType.Assembly == engineAssembly));
                }
            }
        }

        // A game type's field holds what the engine would serialize; other fields keep what the constructor gave.
        private static bool Copyable(Type ft, object v, bool engineOwned)
        {
            if (engineOwned || v == null) return true;
            var t = v.GetType();
            // Any value type passes this check, so a game field holding a struct without
            // [Serializable] is copied; Unity's serializer skips such structs, and the clone's
            // field keeps what its constructor gave.
            if (t.IsPrimitive || t.IsEnum || v is string || v is Object || t.IsValueType || t.IsArray) return true;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return true;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.Assembly == engineAssembly || t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static object CopyValue(object v, Dictionary<object, object> map, bool engineOwned)
        {
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : uo;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal || v is Type) return v;
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Delegate d) return RemapDelegate(d, map);
            if (t.IsArray)
            {
                var a = (Array)v;
                // A multidimensional array is shared with the original rather than copied; Unity
                // does not serialize such arrays, so its clone keeps the value its constructor
                // gave.
                if (a.Rank != 1) return v;
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, engineOwned), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (var item in (IList)v) nl.Add(CopyValue(item, map, engineOwned));
                return nl;
            }
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return v;
            if (t.IsValueType && IsPlain(t)) return v;
            object copy = t.IsValueType ? RuntimeHelpers.GetUninitializedObject(t)
                : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            if (!t.IsValueType) map[v] = copy;
            for (var bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
                foreach (var f in bt.GetFields(Flags))
                {
                    if (!ShouldCopy(f)) continue;
                    var fv = f.GetValue(v);
                    bool eng = f.DeclaringType.Assembly == engineAssembly;
                    if (!Copyable(f.FieldType, fv, eng)) continue;
                    f.SetValue(copy, CopyValue(fv, map, eng));
                }
            return copy;
        }

        private static bool IsPlain(Type t)
        {
            return t.Assembly == engineAssembly || t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .All(f => f.FieldType.IsPrimitive || f.FieldType.IsEnum);
        }

        private static Delegate RemapDelegate(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (var inv in d.GetInvocationList())
            {
                var part = inv;
                if (inv.Target is Object o && map.TryGetValue(o, out var nt))
                    part = Delegate.CreateDelegate(inv.GetType(), nt, inv.Method);
                result = Delegate.Combine(result, part);
            }
            return result;
        }
    }
}
