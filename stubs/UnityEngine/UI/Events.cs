// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with 0-2 arguments
// (runtime listeners only), plus UnityEngine.Profiling.Profiler and AOT.MonoPInvokeCallbackAttribute.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Listeners run in the order added; ones added or removed during Invoke take effect
    /// on the next Invoke.</summary>
    public abstract class UnityEventBase<TAction> where TAction : Delegate
    {
        readonly List<TAction> calls = new List<TAction>();
        public void AddListener(TAction call) { if (call != null) calls.Add(call); }
        public void RemoveListener(TAction call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();
        protected TAction[] Calls => calls.ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke() { foreach (var c in Calls) c(); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) { foreach (var c in Calls) c(arg0); }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase<UnityAction<T0, T1>>
    {
        public void Invoke(T0 arg0, T1 arg1) { foreach (var c in Calls) c(arg0, arg1); }
    }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        /// <summary>Bytes held by the managed heap.</summary>
        public static long GetTotalAllocatedMemory() => GC.GetTotalMemory(false);
    }
}

namespace AOT
{
    /// <summary>Marks a static method passed to native code as a callback; nothing to do off IL2CPP.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}
