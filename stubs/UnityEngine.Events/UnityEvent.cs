// Stand-in for UnityEngine.Events.UnityEvent and UnityEvent<T0>: a plain listener list; Invoke calls each listener in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    // The listener list is an ordinary field, so a cloned object keeps the listeners (they stand in
    // for the persistent listeners that a scene or prefab would hold). Each listener also keeps its
    // target when that is an engine Object, so that Instantiate points a clone's listeners at the
    // cloned targets, as Unity does for persistent listeners inside the cloned hierarchy.
    [Serializable]
    internal class Call
    {
        private Delegate m_Delegate;
        private Object m_Target;

        internal Call(Delegate d)
        {
            m_Delegate = d;
            m_Target = d.Target as Object;
        }

        internal Call(Call other)
        {
            m_Delegate = other.m_Delegate;
            m_Target = other.m_Target;
        }

        internal Delegate Bound
        {
            get
            {
                if ((object)m_Target != null && !ReferenceEquals(m_Target, m_Delegate.Target) && !m_Delegate.Method.IsStatic)
                {
                    try { m_Delegate = Delegate.CreateDelegate(m_Delegate.GetType(), m_Target, m_Delegate.Method); }
                    catch (ArgumentException) { m_Target = m_Delegate.Target as Object; }
                }
                return m_Delegate;
            }
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        private List<Call> m_Calls = new List<Call>();

        protected void AddCall(Delegate call)
        {
            if (call != null)
                m_Calls.Add(new Call(call));
        }

        // Listeners added or removed while invoking take effect from the next Invoke, as in Unity;
        // a listener whose target Object has been destroyed is skipped, as in Unity.
        protected List<Delegate> PrepareInvoke()
        {
            List<Delegate> calls = new List<Delegate>(m_Calls.Count);
            foreach (Call c in m_Calls)
            {
                Delegate d = c.Bound;
                Object target = d.Target as Object;
                if ((object)target != null && target == null)
                    continue;
                calls.Add(d);
            }
            return calls;
        }

        // Gives a component its own copy of an event that a clone may share with the original
        // (the component calls it on first use through a [NonSerialized] flag).
        internal static T Own<T>(ref T ev, ref bool owned) where T : UnityEventBase, new()
        {
            if (!owned)
            {
                T copy;
                if (ev == null)
                    copy = new T();
                else
                {
                    copy = ev.GetType().GetConstructor(Type.EmptyTypes) != null ? (T)Activator.CreateInstance(ev.GetType()) : new T();
                    foreach (Call c in ev.m_Calls)
                        copy.m_Calls.Add(new Call(c));
                }
                ev = copy;
                owned = true;
            }
            return ev;
        }

        public override string ToString()
        {
            return base.ToString() + " " + GetType().FullName;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction call) { AddCall(call); }
        public void Invoke()
        {
            foreach (Delegate d in PrepareInvoke())
                ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in PrepareInvoke())
                ((UnityAction<T0>)d)(arg0);
        }
    }
}
