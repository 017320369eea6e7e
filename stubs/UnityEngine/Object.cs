// Stand-in for the Unity engine: Object (identity, destroyed-is-null, Instantiate, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    private static int _nextId;

    [NonSerialized] private int _id = ++_nextId;
    [NonSerialized] private string _name = string.Empty;
    [NonSerialized] internal bool Destroyed;

    public string name
    {
        get { return this is Component c && !ReferenceEquals(c.gameObject, null) ? c.gameObject.name : _name; }
        set
        {
            if (this is Component c && !ReferenceEquals(c.gameObject, null)) c.gameObject.name = value;
            else _name = value;
        }
    }

    public override string ToString() => name + " (" + GetType().FullName + ")";

    #region Null semantics

    private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.Destroyed;

    public static implicit operator bool(Object exists) => !IsNull(exists);

    public static bool operator ==(Object x, Object y)
    {
        if (IsNull(x) || IsNull(y)) return IsNull(x) && IsNull(y);
        return ReferenceEquals(x, y);
    }

    public static bool operator !=(Object x, Object y) => !(x == y);

    public override bool Equals(object other) => ReferenceEquals(this, other) || (other == null && Destroyed);

    public override int GetHashCode() => _id;

    #endregion

    #region Destroy

    /// <summary>
    /// This runs at once, unlike Unity, which defers destruction until after the current frame's
    /// Update loop.
    /// </summary>
    public static void Destroy(Object obj)
    {
        if (IsNull(obj)) return;
        if (obj is GameObject go)
        {
            go.DestroyTree();
        }
        else if (obj is Transform)
        {
            Debug.LogError("Destroying the transform component is not allowed.");
        }
        else if (obj is Component c)
        {
            c.gameObject.RemoveComponent(c);
        }
        else
        {
            obj.Destroyed = true;
        }
    }

    [Obsolete("use Object.Destroy instead.")]
    public static void DestroyObject(Object obj) => Destroy(obj);

    internal static readonly HashSet<Object> KeptOnLoad = new HashSet<Object>();

    /// <summary>
    /// Only records the target in a set, whereas Unity also keeps the object alive across scene
    /// loads.
    /// </summary>
    public static void DontDestroyOnLoad(Object target) => KeptOnLoad.Add(target);

    #endregion

    #region Find

    public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

    public static Object FindObjectOfType(Type type)
    {
        foreach (GameObject go in GameObject.All.ToArray())
        {
            if (go.activeInHierarchy)
            {
                Component c = go.GetComponent(type);
                if (c != null) return c;
            }
        }
        return null;
    }

    #endregion

    #region Instantiate

    public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);

    public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);

    private static Object Clone(Object original, Transform parent)
    {
        if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
        GameObject source = original as GameObject ?? (original as Component)?.gameObject;
        if (ReferenceEquals(source, null))
        {
            // A shallow copy: reference fields are shared with the original, whereas Unity's
            // Instantiate copies the object's serialized data.
            Object copy = (Object)original.MemberwiseClone();
            copy._id = ++_nextId;
            copy._name = original._name + "(Clone)";
            return copy;
        }
        Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        GameObject root = CloneShell(source, map);
        foreach (KeyValuePair<object, object> pair in map)
        {
            if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
        }
        root.name = source.name + "(Clone)";
        if (parent != null) root.transform.Attach(parent);
        root.RefreshActive(false);
        return (Object)map[original];
    }

    private static GameObject CloneShell(GameObject source, Dictionary<object, object> map)
    {
        GameObject clone = new GameObject(source.name);
        clone.SetStateFrom(source);
        map[source] = clone;
        foreach (Component c in source.Components)
        {
            Component copy = c is Transform ? clone.EnsureTransform(c.GetType()) : clone.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            map[c] = copy;
        }
        foreach (Transform child in source.transform) CloneShell(child.gameObject, map).transform.Attach(clone.transform);
        return clone;
    }

    private static void CopyFields(object from, object to, Dictionary<object, object> map)
    {
        for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // All non-readonly fields are copied, private ones included, whereas Unity's
                // Instantiate copies only serialized fields and leaves the rest as a fresh
                // instance has them.
                if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(to, Remap(f.GetValue(from), map));
            }
        }
    }

    internal static object Remap(object value, Dictionary<object, object> map)
    {
        object mapped;
        if (value == null || value is string || value.GetType().IsValueType) return value;
        if (map.TryGetValue(value, out mapped)) return mapped;
        if (value is Events.UnityEventBase e) return e.CloneWith(map);
        if (value is Delegate d) return RemapDelegate(d, map);
        Type type = value.GetType();
        if (value is Array a && typeof(Object).IsAssignableFrom(type.GetElementType()))
        {
            Array copy = Array.CreateInstance(type.GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
            return copy;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(type.GetGenericArguments()[0]))
        {
            IList copy = (IList)Activator.CreateInstance(type);
            foreach (object item in (IList)value) copy.Add(Remap(item, map));
            return copy;
        }
        // Other references, such as instances of plain serializable classes, are shared with the
        // original here, whereas Unity copies those by value.
        return value;
    }

    internal static Delegate RemapDelegate(Delegate d, Dictionary<object, object> map)
    {
        Delegate result = null;
        foreach (Delegate single in d.GetInvocationList())
        {
            object target;
            Delegate copy = single.Target != null && map.TryGetValue(single.Target, out target)
                ? Delegate.CreateDelegate(single.GetType(), target, single.Method)
                : single;
            result = Delegate.Combine(result, copy);
        }
        return result;
    }

    #endregion
}

/// <summary>A data asset; LoadAsset fills its public members from JSON.</summary>
public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

    public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
}
