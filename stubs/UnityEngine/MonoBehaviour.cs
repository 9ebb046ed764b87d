// Stand-in for Unity's MonoBehaviour: coroutines (with their yield instructions) and Invoke.
// Life-cycle messages are found by name and sent by World (Host.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enableSent;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine);
            World.coroutines.Add(c);
            c.Step();
            return c;
        }
        public Coroutine StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)World.FindMethod(GetType(), methodName, 0).Invoke(this, null));

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in World.coroutines) if (c.owner == this && c.stack.Contains(routine)) c.done = true;
        }
        public void StopAllCoroutines() => World.StopCoroutines(this);

        public void Invoke(string methodName, float time) => World.invokes.Add(new Invocation { owner = this, method = methodName, at = Time.time + time, rate = -1 });
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            World.invokes.Add(new Invocation { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
        public void CancelInvoke() => World.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => World.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        public bool IsInvoking(string methodName) => World.invokes.Any(i => i.owner == this && i.method == methodName);
    }

    class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    // A running coroutine: a stack of nested enumerators and what the top one waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal float resumeAt;
        internal int steppedFrame = -1;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        internal enum Pass { Update, Fixed, EndOfFrame }

        internal bool Ready(Pass pass) => waitingFor switch
        {
            WaitForEndOfFrame _ => pass == Pass.EndOfFrame,
            WaitForFixedUpdate _ => pass == Pass.Fixed,
            _ when pass != Pass.Update || steppedFrame == Time.frameCount => false,
            WaitForSeconds _ => Time.time >= resumeAt,
            Coroutine c => c.done,
            CustomYieldInstruction y => !y.keepWaiting,
            _ => true,
        };

        internal void Step()
        {
            steppedFrame = Time.frameCount;
            while (!done)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { World.Report(e); done = true; return; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                var cur = top.Current;
                if (cur is IEnumerator nested && !(cur is CustomYieldInstruction)) { stack.Push(nested); continue; }
                waitingFor = cur;
                if (cur is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                return;
            }
        }
    }
}
