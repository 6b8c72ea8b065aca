// Stand-in for UnityEngine.MonoBehaviour, Coroutine and the yield instructions (WaitForSeconds,
// WaitForSecondsRealtime). Coroutines and Invoke timers are stepped by
// EngineLoop.Frame() after Update.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enabledCalled, started;
        internal int order, seq, enableFrame;

        /// <summary>Runs the routine up to its first yield now; the rest runs in later frames.
        /// Refused (null) when the object is inactive, as Unity does.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (go == null || !go.activeInHierarchy || destroyed)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            EngineLoop.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine routine) => routine?.Stop();

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in EngineLoop.coroutines.ToArray())
                if (c.owner == this) c.Stop();
        }

        /// <summary>Calls the parameterless method named methodName (any access) after time seconds.</summary>
        public void Invoke(string methodName, float time)
        {
            if (EngineLoop.FindMethod(GetType(), methodName) == null)
            {
                Debug.LogError($"Trying to Invoke method: {GetType().Name}.{methodName} couldn't be called.");
                return;
            }
            EngineLoop.invokes.Add(new EngineLoop.PendingInvoke
            {
                owner = this, method = methodName, due = EngineLoop.time + Math.Max(0, time), frame = EngineLoop.FrameCount
            });
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitFor;
        private int waitFrame;
        private double deadline;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            EngineLoop.coroutines.Remove(this);
        }

        internal bool Ready()
        {
            if (EngineLoop.FrameCount <= waitFrame) return false;
            switch (waitFor)
            {
                case WaitForSeconds _: return EngineLoop.time >= deadline;
                // WaitForSecondsRealtime runs on the same simulated EngineLoop clock as
                // WaitForSeconds here, with the deadline set in Step from waitTime; Unity times it
                // in unscaled real time.
                case WaitForSecondsRealtime _: return EngineLoop.time >= deadline;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal void Step()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { EngineLoop.Report(e); Stop(); return; }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                waitFor = y;
                waitFrame = EngineLoop.FrameCount;
                if (y is WaitForSeconds w) deadline = EngineLoop.time + w.seconds;
                else if (y is WaitForSecondsRealtime r) deadline = EngineLoop.time + r.waitTime;
                return;
            }
        }
    }
}
