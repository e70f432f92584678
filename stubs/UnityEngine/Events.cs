// Stands in for the Unity engine's events (UnityEvent) and pointer event interfaces; not rebuilt, a plain stand-in.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        /// <summary>
        /// Only listeners added in code exist here. Unity's UnityEvent also calls the persistent
        /// ones set in the Inspector.
        /// </summary>
        internal readonly List<Delegate> listeners = new List<Delegate>();

        public void RemoveAllListeners() { listeners.Clear(); }

        // A copy whose listeners on objects of the original hierarchy call the copies instead.
        internal UnityEventBase CloneFor(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var d in listeners)
                copy.listeners.Add(d.Target != null && map.TryGetValue(d.Target, out var t)
                    ? Delegate.CreateDelegate(d.GetType(), t, d.Method)
                    : d);
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }

        public void Invoke()
        {
            foreach (UnityAction d in listeners.ToArray()) d();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> d in listeners.ToArray()) d(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    /// <summary>
    /// Carries no data here, unlike Unity's, which holds pointer position, button and press
    /// details.
    /// </summary>
    public class PointerEventData { }

    public class UIBehaviour : MonoBehaviour { }
}
