// Stand-in for Unity's AssetBundle: a bundle is a folder of JSON assets, one NAME.json per asset.
using System;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine;

/// <summary>
/// Reads a bundle as a folder with one JSON file per asset, where Unity reads a built bundle file.
/// LoadAsset fills the new asset's public members by name, ignoring case.
/// </summary>
public sealed class AssetBundle : Object
{
    private static readonly JsonSerializerOptions _options = new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true };

    private string _folder;

    private AssetBundle() { }

    /// <summary>The path may be a file:// URL; null when the folder does not exist.</summary>
    public static AssetBundle LoadFromFile(string path)
    {
        string folder = path.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? path.Substring("file://".Length) : path;
        if (!Directory.Exists(folder)) return null;
        return new AssetBundle { _folder = folder, name = Path.GetFileName(folder.TrimEnd('/', '\\')) };
    }

    /// <summary>Builds the asset from NAME.json (name case-insensitive), filling its public fields and properties; null if absent
    /// or unreadable (the error logged), as Unity gives.</summary>
    public Object LoadAsset(string name, Type type)
    {
        if (!typeof(Object).IsAssignableFrom(type)) return null;
        string file = null;
        foreach (string candidate in Directory.GetFiles(_folder, "*.json"))
        {
            if (string.Equals(Path.GetFileNameWithoutExtension(candidate), name, StringComparison.OrdinalIgnoreCase)) file = candidate;
        }
        if (file == null) return null;
        Object asset = typeof(ScriptableObject).IsAssignableFrom(type)
            ? ScriptableObject.CreateInstance(type)
            : (Object)Activator.CreateInstance(type, true);
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                if (!(asset is AssetBundleManifest)) Fill(asset, doc.RootElement);
            }
        }
        catch (JsonException e)
        {
            Debug.LogError("Asset " + name + " can't be read: " + e.Message);
            return null;
        }
        asset.name = name;
        return asset;
    }

    private static void Fill(object target, JsonElement json)
    {
        foreach (JsonProperty p in json.EnumerateObject())
        {
            MemberInfo[] members = target.GetType().GetMember(p.Name, MemberTypes.Field | MemberTypes.Property, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            foreach (MemberInfo m in members)
            {
                if (m is FieldInfo f)
                {
                    f.SetValue(target, p.Value.Deserialize(f.FieldType, _options));
                }
                else if (m is PropertyInfo prop && prop.CanWrite)
                {
                    prop.SetValue(target, p.Value.Deserialize(prop.PropertyType, _options));
                }
            }
        }
    }

    /// <summary>
    /// Only marks the bundle destroyed and ignores its argument, unlike Unity, which with true also
    /// destroys the assets loaded from it.
    /// </summary>
    public void Unload(bool unloadAllLoadedObjects) => Destroyed = true;
}

public sealed class AssetBundleManifest : Object
{
    private AssetBundleManifest() { }
}
