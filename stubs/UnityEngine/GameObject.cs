// Stand-in for the Unity engine: GameObject hierarchy, components, Transform and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>
/// Models the scene as one list of every live GameObject, each keeping its Transform first among
/// its components. SetActive and SetParent both end in RefreshActive, which sends Awake, OnEnable
/// or OnDisable down the tree when activeInHierarchy changes.
/// </summary>
public sealed class GameObject : Object
{
    internal static readonly List<GameObject> All = new List<GameObject>();

    [NonSerialized] private readonly List<Component> _components = new List<Component>();
    [NonSerialized] private bool _activeSelf = true;
    [NonSerialized] internal bool IsRegisteredAsset;

    public GameObject() : this("New Game Object") { }

    public GameObject(string name)
    {
        this.name = name;
        Attach(new Transform());
        All.Add(this);
    }

    public Transform transform => (Transform)_components[0];

    public GameObject gameObject => this;

    /// <summary>
    /// Any string is accepted, unlike Unity, which rejects a tag not defined in the project.
    /// </summary>
    public string tag { get; set; } = "Untagged";

    /// <summary>
    /// Any int is accepted, unlike Unity, which allows only layers 0 to 31.
    /// </summary>
    public int layer { get; set; }

    public bool activeSelf => _activeSelf;

    public bool activeInHierarchy => !Destroyed && ActiveInTree && !IsAsset;

    internal bool ActiveInTree => _activeSelf && (transform.parent == null || transform.parent.gameObject.ActiveInTree);

    /// <summary>A hierarchy whose root is registered with Resources is an asset: outside the scene, no messages.</summary>
    internal bool IsAsset => transform.root.gameObject.IsRegisteredAsset;

    internal Component[] Components => _components.ToArray();

    public void SetActive(bool value)
    {
        if (_activeSelf == value) return;
        bool before = activeInHierarchy;
        _activeSelf = value;
        RefreshActive(before);
    }

    /// <summary>Sends Awake/OnEnable or OnDisable down the tree after activeInHierarchy may have changed.</summary>
    internal void RefreshActive(bool before)
    {
        bool now = activeInHierarchy;
        if (before == now) return;
        foreach (Component c in Components)
        {
            if (c is MonoBehaviour mb && !mb.Destroyed)
            {
                if (now) mb.Activate();
                else mb.Deactivate();
            }
        }
        foreach (Transform child in transform) child.gameObject.RefreshActive(before && child.gameObject._activeSelf);
    }

    internal void SetStateFrom(GameObject source)
    {
        _activeSelf = source._activeSelf;
        tag = source.tag;
        layer = source.layer;
    }

    #region Components

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type componentType)
    {
        if (typeof(Transform).IsAssignableFrom(componentType)) return EnsureTransform(componentType);
        foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
        {
            foreach (Type type in new[] { required.m_Type0, required.m_Type1, required.m_Type2 })
            {
                if (type != null && GetComponent(type) == null) AddComponent(type);
            }
        }
        Component c = Attach((Component)Activator.CreateInstance(componentType, true));
        if (c is MonoBehaviour mb && activeInHierarchy) mb.Activate();
        return c;
    }

    internal Component Attach(Component c)
    {
        c.SetGameObject(this);
        _components.Add(c);
        return c;
    }

    /// <summary>A RectTransform replaces the plain Transform, keeping its place in the hierarchy.</summary>
    internal Transform EnsureTransform(Type type)
    {
        Transform old = transform;
        if (type.IsInstanceOfType(old)) return old;
        Transform t = (Transform)Activator.CreateInstance(type, true);
        t.SetGameObject(this);
        t.TakeOver(old);
        _components[0] = t;
        old.Destroyed = true;
        return t;
    }

    internal void RemoveComponent(Component c)
    {
        if (c is MonoBehaviour mb) mb.Teardown();
        _components.Remove(c);
        c.Destroyed = true;
    }

    public Component GetComponent(Type type)
    {
        foreach (Component c in _components)
        {
            if (type.IsInstanceOfType(c)) return c;
        }
        return null;
    }

    public T GetComponent<T>() => GetComponent(typeof(T)) is T t ? t : default(T);

    public T[] GetComponents<T>()
    {
        List<T> result = new List<T>();
        foreach (Component c in _components)
        {
            if (c is T t) result.Add(t);
        }
        return result.ToArray();
    }

    public T GetComponentInChildren<T>(bool includeInactive = false)
    {
        T[] all = GetComponentsInChildren<T>(includeInactive);
        return all.Length > 0 ? all[0] : default(T);
    }

    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        List<T> result = new List<T>();
        Collect(result, includeInactive);
        return result.ToArray();
    }

    private void Collect<T>(List<T> result, bool includeInactive)
    {
        if (!includeInactive && !ActiveInTree) return;
        result.AddRange(GetComponents<T>());
        foreach (Transform child in transform) child.gameObject.Collect(result, includeInactive);
    }

    public T GetComponentInParent<T>()
    {
        for (Transform t = transform; t != null; t = t.parent)
        {
            T found = t.gameObject.GetComponent<T>();
            if (found != null) return found;
        }
        return default(T);
    }

    #endregion

    #region Scene queries

    public static GameObject Find(string name)
    {
        foreach (GameObject go in All)
        {
            // Compares the whole name only, unlike Unity, where a name holding '/' is followed as
            // a path down the hierarchy.
            if (go.name == name && go.activeInHierarchy) return go;
        }
        return null;
    }

    /// <summary>
    /// A tag that no object carries gives an empty array here, unlike Unity, which throws when the
    /// tag is not defined.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) => All.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();

    internal void DestroyTree()
    {
        if (Destroyed) return;
        foreach (Transform child in transform) child.gameObject.DestroyTree();
        foreach (Component c in Components)
        {
            if (c is MonoBehaviour mb) mb.Teardown();
            c.Destroyed = true;
        }
        transform.Attach(null);
        All.Remove(this);
        Destroyed = true;
    }

    #endregion
}

public class Component : Object
{
    [NonSerialized] private GameObject _gameObject;

    public GameObject gameObject => _gameObject;

    public Transform transform => _gameObject.transform;

    internal void SetGameObject(GameObject go) => _gameObject = go;

    public T GetComponent<T>() => _gameObject.GetComponent<T>();

    public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);

    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);

    public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>();
}

public class Behaviour : Component
{
    private bool _enabled = true;

    public bool enabled
    {
        get { return _enabled; }
        set
        {
            if (_enabled == value) return;
            _enabled = value;
            if (this is MonoBehaviour mb && !Destroyed && gameObject.activeInHierarchy)
            {
                if (value) mb.Activate();
                else mb.Deactivate(false);
            }
        }
    }

    public bool isActiveAndEnabled => _enabled && !Destroyed && gameObject.activeInHierarchy;
}

public class Transform : Component, IEnumerable
{
    [NonSerialized] private Transform _parent;
    [NonSerialized] private List<Transform> _children = new List<Transform>();

    public Transform parent { get => _parent; set => SetParent(value); }

    public Transform root => _parent == null ? this : _parent.root;

    public int childCount => _children.Count;

    public Vector3 localPosition { get; set; }

    /// <summary>World position: the parent's position plus the local one (rotation and scale ignored).</summary>
    public Vector3 position { get => _parent == null ? localPosition : _parent.position + localPosition; set => localPosition = _parent == null ? value : value - _parent.position; }

    public Quaternion localRotation { get; set; } = Quaternion.identity;

    public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value.x, value.y, value.z); }

    public Vector3 localScale { get; set; } = Vector3.one;

    public void SetParent(Transform parent) => SetParent(parent, true);

    public void SetParent(Transform parent, bool worldPositionStays)
    {
        Vector3 world = position;
        bool before = gameObject.activeInHierarchy;
        Attach(parent);
        if (worldPositionStays) position = world;
        gameObject.RefreshActive(before);
    }

    internal void Attach(Transform parent)
    {
        if (_parent != null) _parent._children.Remove(this);
        _parent = parent;
        if (parent != null) parent._children.Add(this);
    }

    internal void TakeOver(Transform old)
    {
        localPosition = old.localPosition;
        localRotation = old.localRotation;
        localScale = old.localScale;
        _children = old._children;
        foreach (Transform child in _children) child._parent = this;
        _parent = old._parent;
        if (_parent != null) _parent._children[_parent._children.IndexOf(old)] = this;
    }

    /// <summary>Finds a descendant by a '/'-separated path of child names, inactive ones included.</summary>
    public Transform Find(string n)
    {
        Transform current = this;
        foreach (string part in n.Split('/'))
        {
            current = current._children.Find(c => c.name == part);
            if (current == null) return null;
        }
        return current;
    }

    public Transform GetChild(int index) => _children[index];

    public void SetSiblingIndex(int index)
    {
        if (_parent == null) return;
        List<Transform> siblings = _parent._children;
        siblings.Remove(this);
        siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
    }

    public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();
}

public sealed class RectTransform : Transform
{
    public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

    /// <summary>
    /// Treated as the local position, unlike Unity, where it is measured from the anchors'
    /// reference point.
    /// </summary>
    public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }

    /// <summary>Corners from the position and sizeDelta, pivot at the centre: bottom-left, top-left, top-right, bottom-right.</summary>
    public void GetWorldCorners(Vector3[] fourCornersArray)
    {
        Vector3 p = position;
        float w = sizeDelta.x / 2f;
        float h = sizeDelta.y / 2f;
        fourCornersArray[0] = new Vector3(p.x - w, p.y - h, p.z);
        fourCornersArray[1] = new Vector3(p.x - w, p.y + h, p.z);
        fourCornersArray[2] = new Vector3(p.x + w, p.y + h, p.z);
        fourCornersArray[3] = new Vector3(p.x + w, p.y - h, p.z);
    }
}
