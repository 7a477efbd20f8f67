// Stand-in for Unity's object model: Object (Unity's null rules), GameObject, Component, Behaviour,
// MonoBehaviour (messages by name, coroutines, Invoke), Instantiate's copy and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;
    internal bool dying;
    string objectName = "";

    public virtual string name { get => objectName; set => objectName = value; }

    // A destroyed object equals null and is false, as in Unity.
    public static bool operator ==(Object a, Object b)
    {
        bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
        return an || bn ? an && bn : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => o != null;
    public override bool Equals(object o) => this == o as Object;
    public override int GetHashCode() => base.GetHashCode();
    public static Object Instantiate(Object original) => Copier.Instantiate(original);
    public static T Instantiate<T>(T original) where T : Object => (T)Copier.Instantiate(original);
    // Put under parent, keeping its local place, before Awake and OnEnable run.
    public static Object Instantiate(Object original, Transform parent) => Copier.Instantiate(original, parent);
    // Destroyed at the end of the frame.
    public static void Destroy(Object obj) => Host.doomed.Add(obj);
    public static void DestroyObject(Object obj) => Destroy(obj);
    public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
    // Components on active scene objects.
    public static T[] FindObjectsOfType<T>() where T : Object => Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();

    // Children go too; OnDisable then OnDestroy are sent while the objects still exist.
    public static void DestroyImmediate(Object obj)
    {
        // A Transform matches none of the branches below and is left in place with no message,
        // where Unity refuses to destroy it and logs an error.
        if (obj is GameObject go && go)
        {
            List<GameObject> tree = go.Tree(true);
            tree.ForEach(g => g.dying = true);
            Host.Sync(go);
            foreach (GameObject g in tree)
            {
                g.components.ToList().ForEach(Ended);
                Host.objects.Remove(g);
            }
            go.transform.parent?.children.Remove(go.transform);
            tree.ForEach(g => g.destroyed = true);
        }
        else if (obj is Component c && c && !(c is Transform))
        {
            c.go?.components.Remove(c);
            c.dying = true;
            if (c is MonoBehaviour mb && c.go != null)
            {
                Host.Sync(mb);
            }
            Ended(c);
        }
        else if (obj is not GameObject && obj is not Component && obj is not null)
        {
            obj.destroyed = true;
        }
    }

    static void Ended(Component c)
    {
        if (c is MonoBehaviour mb && mb.awoken)
        {
            Host.Send(mb, "OnDestroy");
        }
        c.destroyed = true;
    }
}

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal bool asset, kept;
    bool active = true;
    public int layer;
    public string tag = "Untagged";

    public GameObject(string name) : this(name, false)
    {
    }

    // An asset (a built prefab) is outside the scene: it gets no messages and is not found.
    internal GameObject(string name, bool asset)
    {
        this.name = name;
        this.asset = asset;
        components.Add(new Transform { go = this });
        if (!asset)
        {
            Host.objects.Add(this);
        }
    }

    internal bool InScene => !asset && !dying && !destroyed;
    public Transform transform => (Transform)components[0];
    public GameObject gameObject => this;
    public bool activeSelf => active;
    public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    // Active objects only, as Unity.
    public T[] GetComponentsInChildren<T>() => Tree(false).SelectMany(g => g.GetComponents<T>()).ToArray();
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    // This object and its descendants (all, or the active ones), parents first.
    internal List<GameObject> Tree(bool all)
    {
        return all || active ? transform.children.SelectMany(t => t.gameObject.Tree(all)).Prepend(this).ToList() : new List<GameObject>();
    }

    public void SetActive(bool value)
    {
        active = value;
        Host.Sync(this);
    }

    public Component AddComponent(Type type)
    {
        if (type == typeof(RectTransform))
        {
            return transform as RectTransform ?? transform.MakeRect();
        }
        Component c = (Component)Activator.CreateInstance(type, true);
        c.go = this;
        components.Add(c);
        if (c is MonoBehaviour mb)
        {
            Host.Sync(mb);
        }
        return c;
    }

    // Active scene objects, by name or by path ("a/b", "/root/b").
    public static GameObject Find(string name)
    {
        string[] parts = name.Split('/');
        return Host.objects.Find(g => g.InScene && g.activeInHierarchy && Matches(g.transform, parts, parts.Length - 1));
    }

    static bool Matches(Transform t, string[] parts, int i)
    {
        return i < 0 || (i == 0 && parts[0] == "" ? t == null : t != null && t.name == parts[i] && Matches(t.parent, parts, i - 1));
    }
}

public class Component : Object
{
    internal GameObject go;

    public GameObject gameObject => go;
    public Transform transform => go?.transform;
    public override string name { get => go == null ? base.name : go.name; set => go.name = value; }
    public T GetComponent<T>() => go.GetComponent<T>();
    public T[] GetComponents<T>() => go.GetComponents<T>();
    public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
}

public class Behaviour : Component
{
    [SerializeField]
    bool m_Enabled = true;

    public bool enabled
    {
        get => m_Enabled;
        set
        {
            m_Enabled = value;
            if (this is MonoBehaviour mb && go != null)
            {
                Host.Sync(mb);
            }
        }
    }
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, live, started;

    public static void print(object message) => Debug.Log(message);
    public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.now + time));

    // Runs to the first yield at once.
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        Coroutine c = new Coroutine(this, routine);
        if (c.Resume())
        {
            Host.routines.Add(c);
        }
        return c;
    }

    public void StopAllCoroutines() => Host.routines.RemoveAll(c => c.owner == this);
}

public class YieldInstruction
{
}

public class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public abstract class CustomYieldInstruction
{
    public abstract bool keepWaiting { get; }
}

public class AsyncOperation : YieldInstruction
{
    /// <summary>
    /// In Unity isDone and progress are read-only properties that the engine updates; here they are
    /// plain fields, and a coroutine that yields this operation waits until some code sets isDone.
    /// </summary>
    public bool isDone;
    public float progress;
    public bool allowSceneActivation = true;
}

// A running coroutine: a stack of enumerators (a yielded IEnumerator runs nested) and what it waits
// for. It never resumes in the frame it yielded in.
public sealed class Coroutine : YieldInstruction
{
    internal readonly MonoBehaviour owner;
    readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
    object waitFor;
    int frame = -1;
    double until;
    internal bool done;

    internal Coroutine(MonoBehaviour owner, IEnumerator root)
    {
        this.owner = owner;
        stack.Push(root);
    }

    bool Ready()
    {
        return frame < 0 || (Time.frameCount > frame && waitFor switch
        {
            WaitForSeconds _ => Time.now + 1e-6 >= until,
            AsyncOperation op => op.isDone,
            CustomYieldInstruction y => !y.keepWaiting,
            Coroutine c => c.done,
            _ => true
        });
    }

    // Runs until the next yield that is not over yet; false once the routine has ended.
    internal bool Resume()
    {
        while (Ready())
        {
            IEnumerator top = stack.Peek();
            bool more = false;
            try
            {
                more = top.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                stack.Clear();
                stack.Push(top);
            }
            if (!more)
            {
                stack.Pop();
                if (stack.Count == 0)
                {
                    done = true;
                    return false;
                }
            }
            else if (top.Current is IEnumerator nested)
            {
                stack.Push(nested);
            }
            else
            {
                waitFor = top.Current;
                frame = Time.frameCount;
                until = Time.now + ((waitFor as WaitForSeconds)?.seconds ?? 0);
            }
        }
        return true;
    }
}

// Instantiate: copies a GameObject tree. As Unity, a component's serialized fields (public or
// [SerializeField]) are copied: lists, arrays and [Serializable] objects as copies, references to
// objects inside the copied tree pointed at their copies.
static class Copier
{
    internal static Object Instantiate(Object original, Transform parent = null)
    {
        // Only a GameObject or a Component can be copied here: any other Object fails this cast
        // with an InvalidCastException, where Unity clones it as well.
        GameObject src = (original as Component)?.gameObject ?? (GameObject)original;
        Dictionary<Object, Object> map = new Dictionary<Object, Object>();
        GameObject copy = Clone(src, map);
        foreach (KeyValuePair<Object, Object> p in map.Where(p => p.Key is Component))
        {
            CopyFields(p.Key, p.Value, map);
        }
        copy.name = src.name + "(Clone)";
        foreach (GameObject g in copy.Tree(true))
        {
            g.asset = false;
            Host.objects.Add(g);
        }
        if (parent != null)
        {
            copy.transform.SetParent(parent, false);
        }
        Host.Sync(copy);
        return map[original];
    }

    static GameObject Clone(GameObject src, Dictionary<Object, Object> map)
    {
        GameObject go = new GameObject(src.name, true) { layer = src.layer, tag = src.tag };
        go.SetActive(src.activeSelf);
        map[src] = go;
        foreach (Component c in src.components)
        {
            map[c] = c.GetType() == typeof(Transform) ? go.transform : go.AddComponent(c.GetType());
        }
        foreach (Transform child in src.transform.children)
        {
            Clone(child.gameObject, map).transform.SetParent(go.transform, false);
        }
        return go;
    }

    static bool Serializable(Type t)
    {
        Type e = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        // Nested collections pass this test, because an element that is itself a list or array is
        // checked like any other type, so they are serialized and copied here, where Unity
        // serializes neither jagged arrays nor lists of lists.
        return e != null ? Serializable(e) && !(t.IsArray && t.GetArrayRank() > 1) : t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t));
    }

    // The serialized fields of a type and its bases, above Component and Object.
    internal static IEnumerable<FieldInfo> Fields(Type type)
    {
        for (Type t = type; t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType))
                {
                    yield return f;
                }
            }
        }
    }

    static void CopyFields(object from, object to, Dictionary<Object, Object> map)
    {
        foreach (FieldInfo f in Fields(from.GetType()))
        {
            f.SetValue(to, Copy(f.GetValue(from), map));
        }
    }

    static object Copy(object v, Dictionary<Object, Object> map)
    {
        if (v is Object o)
        {
            return map.TryGetValue(o, out Object c) ? c : o;
        }
        // A null list, array or [Serializable] object stays null in the copy, where Unity's
        // serialization gives an empty list or array or a new object.
        if (v == null || v is string || v.GetType().IsValueType)
        {
            return v;
        }
        object copy = v is Array a ? Array.CreateInstance(a.GetType().GetElementType(), a.Length) : Activator.CreateInstance(v.GetType(), true);
        if (v is IList from)
        {
            for (int i = 0; i < from.Count; i++)
            {
                if (copy is Array)
                {
                    ((IList)copy)[i] = Copy(from[i], map);
                }
                else
                {
                    ((IList)copy).Add(Copy(from[i], map));
                }
            }
        }
        else
        {
            CopyFields(v, copy, map);
        }
        return copy;
    }
}
