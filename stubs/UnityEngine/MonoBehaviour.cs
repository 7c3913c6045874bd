// Stand-in for the Unity engine: MonoBehaviour (life cycle, coroutines, Invoke)
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awakened, started, isOn;

        internal void RefreshState()
        {
            if (destroyed || go == null) return;
            if (go.activeInHierarchy && !awakened)
            {
                awakened = true;
                CallMessage("Awake");
                if (destroyed) return;
            }
            bool on = go.activeInHierarchy && enabled && awakened;
            if (on && !isOn) { isOn = true; CallMessage("OnEnable"); }
            else if (!on && isOn) { isOn = false; CallMessage("OnDisable"); }
            if (!go.activeInHierarchy) EngineHost.StopCoroutines(this, null);
        }

        internal void CallMessage(string method, params object[] args)
        {
            var m = MessageCache.Find(GetType(), method, args.Length);
            if (m == null || m.GetParameters().Length != args.Length) return;
            InvokeSafe(m, args.Length == 0 ? null : args);
        }

        internal void InvokeSafe(MethodInfo m, object[] args)
        {
            try
            {
                var r = m.Invoke(this, args);
                if (r is IEnumerator e && !destroyed && go != null && go.activeInHierarchy) StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            catch (Exception ex) { Debug.LogException(ex); }
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return StartRoutine(routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = MessageCache.Find(GetType(), methodName, value == null ? -1 : 1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return StartRoutine(e, methodName);
        }
        private Coroutine StartRoutine(IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (destroyed || go == null || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine, methodName);
            EngineHost.coroutines.Add(co);
            co.Step();
            return co;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) EngineHost.StopCoroutines(this, c => c == routine); }
        public void StopCoroutine(string methodName) { EngineHost.StopCoroutines(this, c => c.methodName == methodName); }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
        /// <summary>
        /// Any repeatRate is taken here without a check, unlike Unity, which throws when the rate
        /// is not above a small positive limit.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineHost.invokes.Add(new EngineHost.PendingInvoke { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
        }
    }
}
