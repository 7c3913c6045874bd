// Stand-in for the Unity engine: EngineHost, the host-facing frame entry and scene registry
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal sealed class PendingInvoke
        {
            public MonoBehaviour owner;
            public string method;
            public float due, rate;
        }

        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        private static readonly List<(Object obj, float due)> pendingDestroys = new List<(Object, float)>();
        private static readonly ConcurrentQueue<Action> mainThreadQueue = new ConcurrentQueue<Action>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        // Called every frame after the coroutines with (deltaTime, unscaledDeltaTime).
        public static readonly List<Action<float, float>> FrameHooks = new List<Action<float, float>>();

        public static bool QuitRequested { get; internal set; }

        // Web requests sent and not yet answered (a host running frames unpaced waits for them).
        internal static int webRequestsInFlight;
        public static int WebRequestsInFlight { get { return System.Threading.Volatile.Read(ref webRequestsInFlight); } }

        // The fields Unity saves with an object: public or [SerializeField]; not static, constant,
        // [NonSerialized], readonly or a delegate. Instantiate, JsonUtility and the host's scene use it.
        public static bool IsSerializedField(System.Reflection.FieldInfo f)
        {
            // Only the field's modifiers and attributes are checked, not its type, so a public
            // field of a type Unity cannot serialize, such as a Dictionary, still passes here.
            return !f.IsStatic && !f.IsLiteral && !f.IsNotSerialized && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        public static void Post(Action action) { if (action != null) mainThreadQueue.Enqueue(action); }

        // The prefab leaves the scene: it is an asset from now on (never active in the hierarchy), copied by Instantiate.
        public static void RegisterPrefab(string resourcesPath, GameObject prefab)
        {
            MakeAsset(prefab);
            prefabs[resourcesPath] = prefab;
        }

        internal static void MakeAsset(GameObject go)
        {
            if (go.transform.parent != null) go.transform.SetParent(null, false);
            go.isAsset = true;
            roots.Remove(go);
            var tree = new List<GameObject>();
            Collect(go, tree);
            foreach (var g in tree) all.Remove(g);
            go.RefreshTree();
        }

        public static void SetMouse(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); }
        public static void ClickMouse(int button) { Input.QueueClick(button); }
        public static void SetKey(KeyCode key, bool held) { Input.QueueKey(key, held); }

        public static GameObject[] RootObjects() { return roots.Where(g => !g.destroyed).ToArray(); }
        internal static GameObject[] AllObjects() { return all.Where(g => !g.destroyed).ToArray(); }

        internal static void Register(GameObject go)
        {
            all.Add(go);
            roots.Add(go);
        }

        public static void SendApplicationFocus(bool focus)
        {
            foreach (var b in behaviours.ToArray()) if (b.isOn && !b.destroyed) b.CallMessage("OnApplicationFocus", focus);
        }

        public static void RunFrame(float deltaTime)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.unscaledTime += deltaTime;
            // The step is not capped here; Unity limits deltaTime to Time.maximumDeltaTime, so a
            // long frame gives a larger step in this stub than in Unity.
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.BeginFrame();

            while (mainThreadQueue.TryDequeue(out var a))
            {
                try { a(); } catch (Exception ex) { Debug.LogException(ex); }
            }

            for (int pass = 0; pass < 10; pass++)
            {
                var toStart = behaviours.Where(b => b.isOn && !b.started && !b.destroyed).ToList();
                if (toStart.Count == 0) break;
                foreach (var b in toStart)
                {
                    if (!b.isOn || b.started || b.destroyed) continue;
                    b.started = true;
                    b.CallMessage("Start");
                }
            }

            foreach (var b in behaviours.ToArray())
                if (b.isOn && b.started && !b.destroyed) b.CallMessage("Update");

            foreach (var inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || Time.time < inv.due) continue;
                if (Object.IsNull(inv.owner)) { invokes.Remove(inv); continue; }
                if (inv.rate > 0) inv.due += inv.rate; else invokes.Remove(inv);
                var m = MessageCache.Find(inv.owner.GetType(), inv.method, 0);
                if (m != null) inv.owner.InvokeSafe(m, null);
                else Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
            }

            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (Object.IsNull(co.owner) || !co.owner.gameObject.activeInHierarchy) { co.Finish(); continue; }
                if (co.Ready) co.Step();
            }

            foreach (var hook in FrameHooks.ToArray())
            {
                try { hook(Time.deltaTime, Time.unscaledDeltaTime); } catch (Exception ex) { Debug.LogException(ex); }
            }

            foreach (var b in behaviours.ToArray())
                if (b.isOn && b.started && !b.destroyed) b.CallMessage("LateUpdate");

            // Coroutines waiting on WaitForEndOfFrame resume right after LateUpdate because
            // nothing is rendered; Unity resumes them after the frame has been rendered.
            foreach (var co in coroutines.ToArray())
                if (co.atEndOfFrame && !co.done) co.Step();

            foreach (var d in pendingDestroys.ToArray())
            {
                if (Time.time < d.due) continue;
                pendingDestroys.Remove(d);
                DestroyNow(d.obj);
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add((obj, Time.time + Math.Max(0f, delay)));
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var co in coroutines.ToArray())
                if (ReferenceEquals(co.owner, owner) && (match == null || match(co))) co.Finish();
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                var tree = new List<GameObject>();
                Collect(go, tree);
                var bs = tree.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => !b.destroyed).ToList();
                foreach (var b in bs) if (b.isOn) { b.isOn = false; b.CallMessage("OnDisable"); }
                foreach (var b in bs) if (b.awakened) b.CallMessage("OnDestroy");
                var t = go.transform;
                if (t.parentTf != null) t.parentTf.children.Remove(t);
                else roots.Remove(go);
                foreach (var g in tree)
                {
                    foreach (var c in g.components) Kill(c);
                    g.destroyed = true;
                    all.Remove(g);
                    roots.Remove(g);
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted.");
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    if (b.isOn) { b.isOn = false; b.CallMessage("OnDisable"); }
                    if (b.awakened) b.CallMessage("OnDestroy");
                }
                c.gameObject?.components.Remove(c);
                Kill(c);
            }
            else obj.destroyed = true;
        }

        private static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (var ch in go.transform.children) Collect(ch.gameObject, list);
        }

        private static void Kill(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour b)
            {
                b.isOn = false;
                behaviours.Remove(b);
                StopCoroutines(b, null);
                invokes.RemoveAll(i => ReferenceEquals(i.owner, b));
            }
        }

        public static void Reset()
        {
            foreach (var go in roots.ToArray())
            {
                try { DestroyNow(go); } catch (Exception ex) { Debug.LogException(ex); }
            }
            all.Clear();
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroys.Clear();
            while (mainThreadQueue.TryDequeue(out _)) { }
            foreach (var p in prefabs.Values) DestroyNow(p);
            prefabs.Clear();
            Resources.Clear();
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
        }
    }
}
