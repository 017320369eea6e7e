// Stand-in for Unity's events (UnityEngine.Events): listener lists invoked in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events;

public delegate void UnityAction();

public delegate void UnityAction<T0>(T0 arg0);

public abstract class UnityEventBase
{
    internal readonly List<Delegate> Calls = new List<Delegate>();

    public void RemoveAllListeners() => Calls.Clear();

    /// <summary>A new event of the same type whose listeners on cloned objects point at the clones.</summary>
    internal UnityEventBase CloneWith(Dictionary<object, object> map)
    {
        UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
        foreach (Delegate call in Calls) copy.Calls.Add(Object.RemapDelegate(call, map));
        return copy;
    }
}

public class UnityEvent : UnityEventBase
{
    public void AddListener(UnityAction call) => Calls.Add(call);

    public void Invoke()
    {
        foreach (Delegate call in Calls.ToArray()) ((UnityAction)call)();
    }
}

public class UnityEvent<T0> : UnityEventBase
{
    public void AddListener(UnityAction<T0> call) => Calls.Add(call);

    public void RemoveListener(UnityAction<T0> call) => Calls.Remove(call);

    public void Invoke(T0 arg0)
    {
        foreach (Delegate call in Calls.ToArray()) ((UnityAction<T0>)call)(arg0);
    }
}
