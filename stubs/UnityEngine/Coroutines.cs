// Stand-in for the Unity engine: Coroutine and the yield instructions
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        private object wait;
        private float waitUntil;
        private int lastFrame = -1;
        internal bool atEndOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.methodName = methodName;
            stack.Push(routine);
        }

        internal bool Ready
        {
            get
            {
                if (done || atEndOfFrame || lastFrame == Time.frameCount) return false;
                if (wait is WaitForSeconds) return Time.time >= waitUntil;
                if (wait is Coroutine c) return c.done;
                if (wait is AsyncOperation a) return a.isDone;
                return true;
            }
        }

        internal void Step()
        {
            lastFrame = Time.frameCount;
            atEndOfFrame = false;
            wait = null;
            while (!done)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Finish(); return; }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Finish(); return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator e) { stack.Push(e); continue; }
                wait = y;
                if (y is WaitForSeconds w) waitUntil = Time.time + w.seconds;
                else if (y is WaitForEndOfFrame) atEndOfFrame = true;
                return;
            }
        }

        internal void Finish()
        {
            done = true;
            EngineHost.coroutines.Remove(this);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float until;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }

    // Subclasses (web requests, resource loads) drive isDone.
    public class AsyncOperation : YieldInstruction
    {
        private bool finished;

        /// <summary>
        /// Only isDone is offered here; Unity's AsyncOperation also has progress, priority,
        /// allowSceneActivation and a completed event.
        /// </summary>
        public virtual bool isDone { get { return finished; } }

        protected void SetDone()
        {
            finished = true;
        }
    }
}
