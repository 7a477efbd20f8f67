// Stand-in only (no Unity counterpart): plays the engine's part. It holds the scene objects, runs
// frames (keys, Start, Update, coroutines, Invoke, triggers, Ticked, LateUpdate, end-of-frame
// destroy and scene load), loads scenes from what the host put in Scenes, and resets everything
// for tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Host
{
    // Scene name -> builds what the scene holds. Reset keeps it.
    public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
    public static event Action<float> Ticked;
    public static event Action Resetting;

    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<Coroutine> routines = new List<Coroutine>();
    internal static readonly List<(MonoBehaviour mb, string name, double at)> invokes = new List<(MonoBehaviour, string, double)>();
    internal static readonly List<Object> doomed = new List<Object>();
    internal static string loaded = "";
    static string pending;
    static AsyncOperation pendingOp;
    static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

    static List<MonoBehaviour> Behaviours() => objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

    // Calls a message method by name, private ones too; an error is logged, as Unity does.
    internal static void Send(MonoBehaviour mb, string message, object arg = null)
    {
        Type type = mb.GetType();
        if (!methods.TryGetValue((type, message), out MethodInfo m))
        {
            for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= 1);
            }
            methods[(type, message)] = m;
        }
        try
        {
            if (m?.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null) is IEnumerator routine)
            {
                mb.StartCoroutine(routine);
            }
        }
        catch (TargetInvocationException e)
        {
            Debug.LogError(e.InnerException);
        }
    }

    // Brings a behaviour's messages up to date: Awake once when its object is first active in the
    // scene, OnEnable/OnDisable as it turns on and off; its coroutines stop when its object goes.
    internal static void Sync(MonoBehaviour mb)
    {
        bool act = mb.gameObject.InScene && mb.gameObject.activeInHierarchy && !mb.dying && !mb.destroyed;
        if (act && !mb.awoken)
        {
            mb.awoken = true;
            Send(mb, "Awake");
            act = mb.gameObject.InScene && mb.gameObject.activeInHierarchy && !mb.dying && !mb.destroyed;
        }
        if (!act)
        {
            routines.RemoveAll(c => c.owner == mb);
        }
        if (mb.live != (act && mb.enabled))
        {
            mb.live = !mb.live;
            Send(mb, mb.live ? "OnEnable" : "OnDisable");
        }
    }

    internal static void Sync(GameObject go)
    {
        foreach (MonoBehaviour mb in go.Tree(true).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
        {
            Sync(mb);
        }
    }

    static void SendAll(string message)
    {
        foreach (MonoBehaviour mb in Behaviours().Where(b => b.live && b.started))
        {
            Send(mb, message);
        }
    }

    public static void Frame(float dt = 1 / 30f)
    {
        Time.Advance(dt);
        Input.down = Input.pressed;
        Input.pressed = null;
        List<MonoBehaviour> fresh;
        while ((fresh = Behaviours().FindAll(b => b.live && !b.started)).Count > 0)
        {
            foreach (MonoBehaviour b in fresh.Where(b => b.live && !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
        }
        SendAll("Update");
        foreach (Coroutine c in routines.ToArray())
        {
            if (routines.Contains(c) && (!c.owner || !c.owner.gameObject.activeInHierarchy || !c.Resume()))
            {
                routines.Remove(c);
            }
        }
        foreach (var i in invokes.Where(i => i.at <= Time.now + 1e-6).ToList())
        {
            invokes.Remove(i);
            if (i.mb)
            {
                Send(i.mb, i.name);
            }
        }
        Physics.Step();
        Ticked?.Invoke(Time.deltaTime);
        SendAll("LateUpdate");
        List<Object> ending = doomed.ToList();
        doomed.Clear();
        ending.ForEach(Object.DestroyImmediate);
        if (pending != null && (pendingOp == null || pendingOp.allowSceneActivation))
        {
            AsyncOperation op = pendingOp;
            LoadScene(pending);
            if (op != null)
            {
                op.isDone = true;
                op.progress = 1;
            }
        }
        else if (pendingOp != null)
        {
            pendingOp.progress = 0.9f;
        }
    }

    public static void PressKey(KeyCode key) => Input.pressed = key;

    public static void Run(float seconds, float dt = 1 / 30f)
    {
        for (int n = (int)Math.Ceiling(seconds / dt - 1e-4); n > 0; n--)
        {
            Frame(dt);
        }
    }

    // Loads at once: every root object not kept by DontDestroyOnLoad goes, the scene is built, then
    // OnLevelWasLoaded is sent.
    public static void LoadScene(string name)
    {
        pending = null;
        pendingOp = null;
        if (!Scenes.TryGetValue(name, out Action build))
        {
            Debug.LogError("Scene '" + name + "' is not in Host.Scenes");
            return;
        }
        objects.Where(g => g.transform.parent == null && !g.kept).ToList().ForEach(Object.DestroyImmediate);
        loaded = name;
        build();
        foreach (MonoBehaviour mb in Behaviours().Where(b => b.live))
        {
            Send(mb, "OnLevelWasLoaded", Scenes.Keys.ToList().IndexOf(name));
        }
    }

    // Loaded at the end of the frame; with an operation, once it allows activation.
    internal static void LoadAtEndOfFrame(string name, AsyncOperation op)
    {
        pending = name;
        pendingOp = op;
    }

    public static void Reset()
    {
        objects.Where(g => g.transform.parent == null).ToList().ForEach(Object.DestroyImmediate);
        // Objects made by OnDestroy handlers meanwhile go without messages.
        objects.SelectMany(g => g.components).ToList().ForEach(c => c.destroyed = true);
        objects.ForEach(g => g.destroyed = true);
        objects.Clear();
        routines.Clear();
        invokes.Clear();
        doomed.Clear();
        loaded = "";
        pending = null;
        pendingOp = null;
        Resources.cache.Clear();
        Physics.touching.Clear();
        Time.Reset();
        Input.pressed = Input.down = null;
        PlayerPrefs.Load();
        Resetting?.Invoke();
    }
}
