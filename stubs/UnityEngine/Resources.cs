// Stand-in for the Unity engine: Resources, PlayerPrefs, Application, SystemInfo and Caching.
using System;
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>A registry the host fills (Register, stand-in only); any other path gives a blank placeholder named after it.</summary>
public static class Resources
{
    private static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();

    /// <summary>
    /// Stand-in only. A registered GameObject becomes an asset (outside the scene, no messages):
    /// register it before adding components so that none of its Awake runs.
    /// </summary>
    public static void Register(string path, Object asset)
    {
        _assets[path] = asset;
        GameObject go = asset as GameObject ?? (asset as Component)?.gameObject;
        if (go != null)
        {
            bool before = go.activeInHierarchy;
            go.IsRegisteredAsset = true;
            go.RefreshActive(before);
        }
    }

    public static Object Load(string path) => Load(path, typeof(Object));

    public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

    public static Object Load(string path, Type systemTypeInstance)
    {
        Object asset;
        if (_assets.TryGetValue(path, out asset) && asset)
        {
            if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
            if ((asset as GameObject)?.GetComponent(systemTypeInstance) is Component component) return component;
        }
        string key = path + "|" + systemTypeInstance.FullName;
        if (_assets.TryGetValue(key, out asset) && asset) return asset;
        // Unity's Resources.Load returns null for a path it does not have; here a placeholder is
        // made and cached under path and type, so later loads of that pair return the same object.
        asset = Placeholder(path, systemTypeInstance);
        _assets[key] = asset;
        return asset;
    }

    private static Object Placeholder(string path, Type type)
    {
        if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
        {
            GameObject go = new GameObject(path);
            go.IsRegisteredAsset = true;
            return type == typeof(Object) || type == typeof(GameObject) ? go : go.AddComponent(type);
        }
        Object placeholder = (Object)Activator.CreateInstance(type, true);
        placeholder.name = path;
        return placeholder;
    }

    internal static void Reset() => _assets.Clear();
}

/// <summary>In memory only.</summary>
public static class PlayerPrefs
{
    private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

    public static string GetString(string key) => GetString(key, string.Empty);

    public static string GetString(string key, string defaultValue) => _values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

    public static void SetString(string key, string value) => _values[key] = value;

    public static int GetInt(string key) => GetInt(key, 0);

    public static int GetInt(string key, int defaultValue) => _values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

    public static void SetInt(string key, int value) => _values[key] = value;

    public static void DeleteAll() => _values.Clear();
}

public enum NetworkReachability
{
    NotReachable = 0,
    ReachableViaCarrierDataNetwork = 1,
    ReachableViaLocalAreaNetwork = 2
}

public enum SystemLanguage
{
    Chinese = 6,
    English = 10,
    ChineseSimplified = 40,
    ChineseTraditional = 41,
    Unknown = 42
}

/// <summary>The setters are stand-in only, for hosts (going offline, another language).</summary>
public static class Application
{
    static Application() => Reset();

    public static SystemLanguage systemLanguage { get; set; }

    public static NetworkReachability internetReachability { get; set; }

    public static string identifier { get; set; }

    public static string persistentDataPath { get; set; }

    internal static void Reset()
    {
        // Fixed values here; Unity reads these from the device and the build.
        systemLanguage = SystemLanguage.ChineseSimplified;
        internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        identifier = "com.game.app";
        persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-persistent");
        SystemInfo.deviceUniqueIdentifier = "5d41402abc4b2a76b9719d911017c592";
        Screen.sleepTimeout = -2;
        Caching.expirationDelay = 12960000;
    }
}

public static class SystemInfo
{
    /// <summary>The setter is stand-in only.</summary>
    public static string deviceUniqueIdentifier { get; set; } = "5d41402abc4b2a76b9719d911017c592";
}

public static class Caching
{
    public static int expirationDelay { get; set; } = 12960000;
}
