// Stand-in for the engine's events (UnityEngine.Events). Invoke skips a listener whose delegate target is
// a destroyed Object, as the engine does.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        protected static bool Alive(Delegate call) => !(call.Target is Object target) || target != null;
    }

    /// <summary>
    /// Holds only listeners added with AddListener; the engine's UnityEvent also invokes persistent
    /// listeners set in the Inspector.
    /// </summary>
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke()
        {
            foreach (var call in calls.ToArray())
                if (Alive(call)) call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (var call in calls.ToArray())
                if (Alive(call)) call(arg0);
        }
    }
}
