// Stand-in for Unity's UnityEngine.Events: UnityAction delegates and UnityEvent with its generic variants.
// Invoke calls every listener in the order they were added; an exception in one listener is logged
// (Debug.LogException) and the others still run.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Holds only run-time listeners; Unity also calls persistent ones set in the Inspector.
    /// </summary>
    public abstract class UnityEventBase
    {
        // Listeners added at run time; like Unity, Instantiate does not copy them.
        [NonSerialized] private readonly List<Delegate> listeners = new List<Delegate>();

        protected void AddDelegate(Delegate call)
        {
            if (call != null)
            {
                listeners.Add(call);
            }
        }

        protected void RemoveDelegate(Delegate call)
        {
            // Removes every registration of this method on this target, as Unity does.
            listeners.RemoveAll(listener => listener.Equals(call));
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        protected void InvokeAll(Action<Delegate> call)
        {
            // Listeners added or removed during the call take effect on the next Invoke.
            foreach (Delegate listener in listeners.ToArray())
            {
                try
                {
                    call(listener);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveDelegate(call);
        }

        public void Invoke()
        {
            InvokeAll(listener => ((UnityAction)listener)());
        }
    }

    /// <summary>
    /// Unlike Unity's UnityEvent&lt;T0&gt;, this one has no RemoveListener.
    /// </summary>
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddDelegate(call);
        }

        public void Invoke(T0 arg0)
        {
            InvokeAll(listener => ((UnityAction<T0>)listener)(arg0));
        }
    }
}
