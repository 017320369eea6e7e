// Stand-in for the Unity engine: MonoBehaviour messages, Invoke, coroutines, Time, and the host-side loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

/// <summary>
/// Runs MonoBehaviour messages, Invoke timers and coroutines from static lists driven by
/// EngineLoop.Step, which a host calls once per frame after Reset. Message methods are found by
/// reflection and cached by type, name and parameter count. Exceptions they throw are logged rather
/// than passed on.
/// </summary>
public class MonoBehaviour : Behaviour
{
    [NonSerialized] private bool _awoken;
    [NonSerialized] internal bool Started;
    [NonSerialized] private bool _enableSent;

    internal void Activate()
    {
        if (!_awoken)
        {
            _awoken = true;
            EngineLoop.Send(this, "Awake");
        }
        if (enabled && !_enableSent && !Destroyed && gameObject.activeInHierarchy)
        {
            _enableSent = true;
            EngineLoop.Send(this, "OnEnable");
        }
    }

    internal void Deactivate(bool stopCoroutines = true)
    {
        if (_enableSent)
        {
            _enableSent = false;
            EngineLoop.Send(this, "OnDisable");
        }
        if (stopCoroutines) StopAllCoroutines();
    }

    internal void Teardown()
    {
        Deactivate();
        if (_awoken) EngineLoop.Send(this, "OnDestroy");
        CancelInvoke();
    }

    #region Invoke

    public void Invoke(string methodName, float time) => EngineLoop.Timers.Add(new EngineLoop.Timer { Owner = this, Method = methodName, Due = Time.Now + time, Repeat = -1 });

    public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineLoop.Timers.Add(new EngineLoop.Timer { Owner = this, Method = methodName, Due = Time.Now + time, Repeat = repeatRate });

    public void CancelInvoke() => EngineLoop.Timers.RemoveAll(t => t.Owner == (object)this);

    public void CancelInvoke(string methodName) => EngineLoop.Timers.RemoveAll(t => t.Owner == (object)this && t.Method == methodName);

    public bool IsInvoking() => EngineLoop.Timers.Exists(t => t.Owner == (object)this);

    public bool IsInvoking(string methodName) => EngineLoop.Timers.Exists(t => t.Owner == (object)this && t.Method == methodName);

    #endregion

    #region Coroutines

    /// <summary>Runs the routine at once up to its first yield; the loop resumes it from then on.</summary>
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        if (Destroyed || !gameObject.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
            return null;
        }
        Coroutine co = new Coroutine(this, routine);
        EngineLoop.Coroutines.Add(co);
        co.Advance();
        return co;
    }

    public void StopAllCoroutines()
    {
        foreach (Coroutine co in EngineLoop.Coroutines.ToArray())
        {
            if (co.Owner == (object)this) co.Stop();
        }
    }

    #endregion
}

public class YieldInstruction { }

public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float Seconds;

    public WaitForSeconds(float seconds) => Seconds = seconds;
}

public class AsyncOperation : YieldInstruction { }

public sealed class Coroutine : YieldInstruction
{
    internal readonly MonoBehaviour Owner;
    internal readonly IEnumerator Root;
    private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
    private double _waitUntil;
    private Coroutine _waitFor;

    internal bool Done { get; private set; }

    internal int LastFrame { get; private set; }

    internal Coroutine(MonoBehaviour owner, IEnumerator routine)
    {
        Owner = owner;
        Root = routine;
        _stack.Push(routine);
    }

    internal bool Waiting => Time.Now < _waitUntil - 1e-6 || (_waitFor != null && !_waitFor.Done);

    internal void Stop()
    {
        Done = true;
        EngineLoop.Coroutines.Remove(this);
    }

    /// <summary>Steps the innermost routine until it yields something that waits; nested routines run to their end first.</summary>
    internal void Advance()
    {
        _waitFor = null;
        LastFrame = Time.frameCount;
        while (!Done)
        {
            IEnumerator top = _stack.Peek();
            bool moved;
            try
            {
                moved = top.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                Stop();
                return;
            }
            if (!moved)
            {
                _stack.Pop();
                if (_stack.Count == 0)
                {
                    Stop();
                    foreach (Coroutine waiting in EngineLoop.Coroutines.ToArray())
                    {
                        if (waiting._waitFor == this) waiting.Advance();
                    }
                }
                continue;
            }
            object current = top.Current;
            if (current is WaitForSeconds wait)
            {
                _waitUntil = Time.Now + wait.Seconds;
                return;
            }
            if (current is Coroutine other)
            {
                if (!other.Done)
                {
                    _waitFor = other;
                    return;
                }
            }
            else if (current is IEnumerator nested)
            {
                _stack.Push(nested);
            }
            else if (!(current is AsyncOperation))
            {
                // Any other yield, null included, waits one frame. An AsyncOperation is passed
                // over at once, unlike Unity, which resumes only once the operation is done.
                return;
            }
        }
    }
}

public static class Time
{
    internal static double Now;
    private static double _levelLoad;

    public static float time => (float)Now;

    public static float deltaTime { get; internal set; }

    public static float timeSinceLevelLoad => (float)(Now - _levelLoad);

    public static int frameCount { get; internal set; }

    internal static void Advance(float delta)
    {
        deltaTime = delta;
        Now += delta;
        frameCount++;
    }

    internal static void Reset()
    {
        Now = 0;
        _levelLoad = 0;
        deltaTime = 0;
        frameCount = 0;
    }
}

/// <summary>Stand-in only: the host's side of the engine loop. Each test or job starts with Reset.</summary>
public static class EngineLoop
{
    internal sealed class Timer
    {
        public MonoBehaviour Owner;
        public string Method;
        public double Due;
        public float Repeat;
    }

    internal static readonly List<Timer> Timers = new List<Timer>();
    internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
    private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();

    /// <summary>One frame: queued Android callbacks, Start, Update, timers and coroutines, LateUpdate, FixedUpdate.</summary>
    public static void Step(float deltaTime = 0.02f)
    {
        Time.Advance(deltaTime);
        AndroidHost.Deliver();
        foreach (MonoBehaviour mb in Live())
        {
            if (!mb.Started && mb.isActiveAndEnabled)
            {
                mb.Started = true;
                Send(mb, "Start");
            }
        }
        Broadcast("Update");
        foreach (Timer t in Timers.ToArray())
        {
            if (Timers.Contains(t) && Time.Now >= t.Due - 1e-6)
            {
                if (t.Repeat > 0) t.Due += t.Repeat;
                else Timers.Remove(t);
                if (!t.Owner.Destroyed) CallByName(t.Owner, t.Method);
            }
        }
        foreach (Coroutine co in Coroutines.ToArray())
        {
            if (co.Owner.Destroyed || !co.Owner.gameObject.activeInHierarchy)
            {
                co.Stop();
            }
            else if (!co.Done && !co.Waiting && co.LastFrame != Time.frameCount)
            {
                co.Advance();
            }
        }
        Broadcast("LateUpdate");
        // Called once per Step after LateUpdate, unlike Unity, which runs FixedUpdate on its own
        // fixed timestep before Update, possibly several times or not at all in a frame.
        Broadcast("FixedUpdate");
    }

    public static void Run(int frames, float deltaTime = 0.02f)
    {
        for (int i = 0; i < frames; i++) Step(deltaTime);
    }

    public static void RunSeconds(float seconds, float deltaTime = 0.02f)
    {
        double end = Time.Now + seconds - 1e-6;
        while (Time.Now < end) Step(deltaTime);
    }

    /// <summary>Destroys every object and clears all stand-in state: time, timers, coroutines, Resources, PlayerPrefs, hosts.</summary>
    public static void Reset()
    {
        for (int pass = 0; pass < 5 && GameObject.All.Count > 0; pass++)
        {
            foreach (GameObject go in GameObject.All.ToArray()) Object.Destroy(go);
        }
        GameObject.All.Clear();
        Timers.Clear();
        Coroutines.Clear();
        Object.KeptOnLoad.Clear();
        Time.Reset();
        Resources.Reset();
        PlayerPrefs.DeleteAll();
        Application.Reset();
        SceneManagement.SceneManager.LoadRequests.Clear();
        EventSystems.EventSystem.current = null;
        Random.Reset();
        AndroidHost.Reset();
        Debug.Messages.Clear();
    }

    /// <summary>A click on the object: every IPointerClickHandler on it gets OnPointerClick (a Button invokes onClick).</summary>
    public static void Click(GameObject go)
    {
        if (!go.activeInHierarchy)
        {
            Debug.LogWarning("Click on inactive object " + go.name);
            return;
        }
        foreach (EventSystems.IPointerClickHandler handler in go.GetComponents<EventSystems.IPointerClickHandler>())
        {
            if (handler is Behaviour b && !b.enabled) continue;
            try
            {
                handler.OnPointerClick(new EventSystems.PointerEventData(EventSystems.EventSystem.current));
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }

    private static List<MonoBehaviour> Live()
    {
        List<MonoBehaviour> result = new List<MonoBehaviour>();
        foreach (GameObject go in GameObject.All.ToArray())
        {
            if (go.activeInHierarchy) result.AddRange(go.GetComponents<MonoBehaviour>());
        }
        return result;
    }

    private static void Broadcast(string message)
    {
        foreach (MonoBehaviour mb in Live())
        {
            if (mb.Started && mb.isActiveAndEnabled) Send(mb, message);
        }
    }

    internal static void Send(MonoBehaviour mb, string message)
    {
        MethodInfo m = Find(mb.GetType(), message, Type.EmptyTypes);
        if (m != null) Call(mb, m, null);
    }

    internal static void CallByName(MonoBehaviour mb, string method)
    {
        MethodInfo m = Find(mb.GetType(), method, Type.EmptyTypes);
        if (m == null)
        {
            Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + method + " couldn't be called.");
            return;
        }
        Call(mb, m, null);
    }

    internal static void Call(object target, MethodInfo m, object[] args)
    {
        try
        {
            m.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogError(e.InnerException);
        }
    }

    /// <summary>A method of any accessibility, declared on the type or inherited, as Unity finds its messages.</summary>
    internal static MethodInfo Find(Type type, string name, Type[] parameters)
    {
        string key = type.FullName + ":" + name + ":" + parameters.Length;
        MethodInfo found;
        if (_methods.TryGetValue(key, out found)) return found;
        for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
        _methods[key] = found;
        return found;
    }
}
