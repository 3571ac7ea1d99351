// A plain stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent): listeners kept in a list and invoked in order.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// The listener list both event kinds share; Invoke runs over a copy.
    /// </summary>
    public abstract class ListenerList<TAction> where TAction : System.Delegate
    {
        protected readonly List<TAction> _mListeners = new List<TAction>();

        public void AddListener(TAction call) { _mListeners.Add(call); }
    }

    public class UnityEvent : ListenerList<UnityAction>
    {
        public void Invoke()
        {
            foreach (UnityAction call in _mListeners.ToArray()) call();
        }
    }

    public class UnityEvent<T0> : ListenerList<UnityAction<T0>>
    {
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in _mListeners.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>
    /// A plain stand-in: the game only names the namespace (`using UnityEngine.Networking;`), nothing in it.
    /// </summary>
    internal static class NetworkingPlaceholder { }
}
