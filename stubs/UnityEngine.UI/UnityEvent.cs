// Stand-in for UnityEngine.Events (UnityEvent, UnityEvent<T0>, UnityAction): runtime listeners called in the order added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Keeps the runtime listeners. They are not serialized, so a clone starts without them.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized]
        List<Delegate> calls;

        List<Delegate> Calls { get { return calls ?? (calls = new List<Delegate>()); } }

        protected void AddCall(Delegate call) { Calls.Add(call); }

        /// <summary>Removes every entry with the same target and method.</summary>
        protected void RemoveCall(Delegate call) { Calls.RemoveAll(c => Equals(c, call)); }

        public void RemoveAllListeners() { Calls.Clear(); }

        /// <summary>Listeners added or removed while invoking take effect from the next Invoke.</summary>
        protected Delegate[] Snapshot() { return Calls.ToArray(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }

        public void RemoveListener(UnityAction call) { RemoveCall(call); }

        public void Invoke()
        {
            foreach (Delegate call in Snapshot())
            {
                ((UnityAction)call)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }

        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in Snapshot())
            {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }
}
