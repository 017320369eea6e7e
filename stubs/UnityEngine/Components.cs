// Stand-in for the Unity engine: built-in components, assets (Sprite, Material), attributes, Screen and Debug.
using System;
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>
/// Imitates Unity's built-in components and helpers with in-memory values: screen and canvas maths
/// are flat 2D sums, a material is a name-keyed value table, and Debug also writes to standard
/// error.
/// </summary>
public sealed class Camera : Behaviour
{
    /// <summary>The first live, enabled camera tagged "MainCamera".</summary>
    public static Camera main
    {
        get
        {
            foreach (GameObject go in GameObject.All)
            {
                Camera cam = go.GetComponent<Camera>();
                if (cam != null && go.tag == "MainCamera" && cam.isActiveAndEnabled) return cam;
            }
            return null;
        }
    }

    /// <summary>Plain 2D arithmetic: 100 pixels per world unit from the camera's position, origin at the screen centre.</summary>
    public Vector3 WorldToScreenPoint(Vector3 position)
    {
        Vector3 p = position - transform.position;
        return new Vector3(p.x * 100f + Screen.width / 2f, p.y * 100f + Screen.height / 2f, p.z);
    }
}

public sealed class Canvas : Behaviour
{
    public Camera worldCamera { get; set; }

    public bool overrideSorting { get; set; }
}

public static class RectTransformUtility
{
    /// <summary>Plain 2D arithmetic: the screen point from the screen centre, less the rect's position.</summary>
    public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
    {
        Vector3 p = rect.position;
        // The camera is ignored and the result is always true, unlike Unity, which projects
        // through the camera and can return false.
        localPoint = new Vector2(screenPoint.x - Screen.width / 2f - p.x, screenPoint.y - Screen.height / 2f - p.y);
        return true;
    }
}

public class Renderer : Component
{
    private Material _material;
    [NonSerialized] private bool _instanced;

    /// <summary>A copy owned by this renderer, made on first access.</summary>
    public Material material
    {
        get
        {
            if (!_instanced)
            {
                _material = _material == null ? new Material() : new Material(_material);
                _instanced = true;
            }
            return _material;
        }
        set
        {
            _material = value;
            _instanced = true;
        }
    }
}

public sealed class SpriteRenderer : Renderer
{
    public Sprite sprite { get; set; }
}

public sealed class TrailRenderer : Renderer { }

public sealed class TextMesh : Component
{
    public string text { get; set; } = string.Empty;

    public Color color { get; set; } = Color.white;
}

public sealed class ParticleSystem : Component
{
    private Color _startColor = Color.white;

    public MainModule main => new MainModule(this);

    public struct MainModule
    {
        private readonly ParticleSystem _system;

        internal MainModule(ParticleSystem system) => _system = system;

        public MinMaxGradient startColor { get => _system._startColor; set => _system._startColor = value.color; }
    }

    public struct MinMaxGradient
    {
        public Color color;

        public MinMaxGradient(Color color) => this.color = color;

        public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
    }
}

public sealed class Sprite : Object
{
    internal Sprite() { }
}

public class Material : Object
{
    private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

    internal Material() => name = "Default-Material";

    public Material(Material source)
    {
        name = source.name;
        _values = new Dictionary<string, object>(source._values);
    }

    public void SetColor(string name, Color value) => _values[name] = value;

    public void SetVector(string name, Vector4 value) => _values[name] = value;

    public void SetFloat(string name, float value) => _values[name] = value;

    public Color GetColor(string name) => _values.TryGetValue(name, out object v) ? (Color)v : default(Color);

    public Vector4 GetVector(string name) => _values.TryGetValue(name, out object v) ? (Vector4)v : default(Vector4);

    public float GetFloat(string name) => _values.TryGetValue(name, out object v) ? (float)v : 0f;
}

public static class Screen
{
    /// <summary>
    /// Fixed at 1280 by 720, unlike Unity, which reports the actual screen or window size.
    /// </summary>
    public static int width => 1280;

    public static int height => 720;

    public static int sleepTimeout { get; set; } = -2;
}

#region Attributes

public abstract class PropertyAttribute : Attribute { }

public class HeaderAttribute : PropertyAttribute
{
    public readonly string header;

    public HeaderAttribute(string header) => this.header = header;
}

public class SpaceAttribute : PropertyAttribute
{
    public readonly float height;

    public SpaceAttribute(float height) => this.height = height;
}

public sealed class SerializeField : Attribute { }

public sealed class HideInInspector : Attribute { }

/// <summary>AddComponent adds the listed components first when missing.</summary>
public sealed class RequireComponent : Attribute
{
    public Type m_Type0;
    public Type m_Type1;
    public Type m_Type2;

    /// <summary>
    /// Only one- and two-type constructors exist here, unlike Unity, which also takes three types,
    /// so m_Type2 is never set.
    /// </summary>
    public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;

    public RequireComponent(Type requiredComponent, Type requiredComponent2)
    {
        m_Type0 = requiredComponent;
        m_Type1 = requiredComponent2;
    }
}

#endregion

/// <summary>Writes to standard error; Messages (stand-in only) keeps the last 200 lines.</summary>
public static class Debug
{
    public static readonly List<string> Messages = new List<string>();

    public static void Log(object message) => Write("[Log] ", message);

    public static void LogWarning(object message) => Write("[Warning] ", message);

    public static void LogError(object message) => Write("[Error] ", message);

    private static void Write(string prefix, object message)
    {
        string line = prefix + message;
        Console.Error.WriteLine(line);
        Messages.Add(line);
        if (Messages.Count > 200) Messages.RemoveAt(0);
    }
}
