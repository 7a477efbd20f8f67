// Stand-in for Unity's Resources and TextAsset. Files live in <app dir>/Resources: a TextAsset is
// <path>.json or .txt; a prefab is built from the description <path>.json (format in DESIGN.md),
// once per path, as an asset outside the scene that Instantiate copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;

namespace UnityEngine;

public class TextAsset : Object
{
    /// <summary>
    /// A plain settable field here; in Unity TextAsset.text can only be read.
    /// </summary>
    public string text = "";
}

public static class Resources
{
    internal static readonly Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();
    static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

    static string FilePath(string path, string ext) => Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
    /// <summary>
    /// Without a type only a prefab is looked for, so a path with only a .txt file gives null,
    /// where Unity returns whatever asset is there.
    /// </summary>
    public static Object Load(string path) => Load<GameObject>(path);

    public static T Load<T>(string path) where T : Object
    {
        string json = FilePath(path, ".json");
        if (typeof(T) == typeof(TextAsset))
        {
            string f = File.Exists(json) ? json : FilePath(path, ".txt");
            return File.Exists(f) ? new TextAsset { text = File.ReadAllText(f), name = Path.GetFileName(path) } as T : null;
        }
        if (!cache.TryGetValue(path, out GameObject go) && File.Exists(json))
        {
            go = cache[path] = new Builder().Build(JsonMapper.ToObject(File.ReadAllText(json)), Path.GetFileName(path));
        }
        return go == null ? null : go as T ?? go.GetComponent<T>();
    }

    // A component type named by a description key, from the stand-in or the game's assemblies.
    static Type ComponentType(string name)
    {
        if (!types.TryGetValue(name, out Type found))
        {
            Func<Assembly, bool> usesEngine = a => a == typeof(Object).Assembly || a.GetReferencedAssemblies().Any(n => n.Name == "UnityEngine");
            List<Assembly> loaded = AppDomain.CurrentDomain.GetAssemblies().Where(usesEngine).ToList();
            // Then what those name (a host or test assembly names the game's, which may not be loaded yet).
            found = loaded.Concat(loaded.SelectMany(a => a.GetReferencedAssemblies()).Select(Assembly.Load).Where(usesEngine))
                .SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
            types[name] = found ?? throw new InvalidDataException("no component type " + name);
        }
        return found;
    }

    class Builder
    {
        GameObject root;
        readonly List<Action> late = new List<Action>();
        readonly HashSet<(object, string)> given = new HashSet<(object, string)>();

        internal GameObject Build(JsonData d, string name)
        {
            GameObject go = Build(d, null, name, null);
            late.ForEach(a => a());
            return go;
        }

        // carry: the component type a field's object value must have.
        GameObject Build(JsonData d, Transform parent, string name, Type carry)
        {
            GameObject go = new GameObject(d.ContainsKey("name") ? (string)d["name"] : name, true);
            root = root ?? go;
            go.transform.SetParent(parent, false);
            foreach (string key in d.Keys.Where(k => k != "name"))
            {
                JsonData v = d[key];
                if (key == "active")
                {
                    go.SetActive((bool)v);
                }
                else if (key == "layer")
                {
                    go.layer = (int)v;
                }
                else if (key == "tag")
                {
                    go.tag = (string)v;
                }
                else if (key == "children")
                {
                    v.OfType<JsonData>().ToList().ForEach(c => Build(c, go.transform, "GameObject", null));
                }
                else
                {
                    Type t = ComponentType(key);
                    Fill(go.GetComponent(t) ?? go.AddComponent(t), v, go);
                }
            }
            if (carry != null && carry != typeof(GameObject) && go.GetComponent(carry) == null)
            {
                go.AddComponent(carry);
            }
            go.components.ToList().ForEach(Blank);
            return go;
        }

        // Sets the listed fields (or settable properties, as a Transform's localPosition).
        void Fill(object target, JsonData d, GameObject owner)
        {
            Type type = target.GetType();
            foreach (string key in d.Keys)
            {
                FieldInfo f = Copier.Fields(type).FirstOrDefault(x => x.Name == key);
                PropertyInfo p = f == null ? type.GetProperty(key) : null;
                if (f == null && p?.CanWrite != true)
                {
                    throw new InvalidDataException(type.Name + " has no field " + key);
                }
                given.Add((target, key));
                Value(f?.FieldType ?? p.PropertyType, d[key], owner, key, x =>
                {
                    if (f != null)
                    {
                        f.SetValue(target, x);
                    }
                    else
                    {
                        p.SetValue(target, x);
                    }
                });
            }
        }

        void Value(Type t, JsonData v, GameObject owner, string field, Action<object> set)
        {
            bool part = t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
            Type e = t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : null;
            if (v == null)
            {
                set(null);
            }
            else if (part && v.IsString)
            {
                // The path of an object in the same prefab ("" is the root).
                late.Add(() =>
                {
                    Transform found = (string)v == "" ? root.transform : root.transform.Find((string)v);
                    set(found == null ? throw new InvalidDataException("no object " + v + " in prefab " + root.name)
                        : t == typeof(GameObject) ? found.gameObject : found.gameObject.GetComponent(t));
                });
            }
            else if (part)
            {
                GameObject child = Build(v, owner.transform, field, t);
                set(t == typeof(GameObject) ? child : child.GetComponent(t));
            }
            else if (e != null)
            {
                IList list = t.IsArray ? Array.CreateInstance(e, v.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < v.Count; i++)
                {
                    int at = i;
                    if (!t.IsArray)
                    {
                        list.Add(e.IsValueType ? Activator.CreateInstance(e) : null);
                    }
                    Value(e, v[i], owner, field, x => list[at] = x);
                }
                set(list);
            }
            else if (t.IsEnum)
            {
                set(v.IsString ? Enum.Parse(t, (string)v) : Enum.ToObject(t, (int)v));
            }
            else if (t == typeof(string) || t == typeof(bool))
            {
                set(v.IsString ? (string)v : (object)(bool)v);
            }
            else if (t.IsPrimitive)
            {
                set(Convert.ChangeType(v.IsInt ? (int)v : v.IsLong ? (long)v : (double)v, t));
            }
            else
            {
                // A struct ({"x": 1, "y": 2}), a [Serializable] object, or a named blank asset
                // (a sprite or clip: "name", or {"name": ..., "length": ...}).
                object o = Activator.CreateInstance(t, true);
                if (v.IsString)
                {
                    ((Object)o).name = (string)v;
                }
                else
                {
                    Fill(o, v, owner);
                }
                set(o);
            }
        }

        // Missing art is a blank placeholder: a left-out field of an engine type gets a child named
        // after the field with that component, or a blank sprite or clip; left-out arrays are empty.
        void Blank(Component c)
        {
            // A prefab loaded in Unity keeps an unset reference null, so code that checks such a
            // field for null finds an object here instead.
            foreach (FieldInfo f in Copier.Fields(c.GetType()).Where(f => f.GetValue(c) == null && !given.Contains((c, f.Name))))
            {
                Type t = f.FieldType;
                if (t.IsArray || t.IsGenericType)
                {
                    f.SetValue(c, t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t));
                }
                else if (t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly))
                {
                    GameObject child = new GameObject(f.Name, true);
                    child.transform.SetParent(c.transform, false);
                    Component part = t == typeof(GameObject) ? null : child.GetComponent(t) ?? child.AddComponent(t);
                    f.SetValue(c, part ?? (object)child);
                    if (part != null)
                    {
                        Blank(part);
                    }
                }
                else if (typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    Object blank = (Object)Activator.CreateInstance(t);
                    blank.name = f.Name;
                    f.SetValue(c, blank);
                }
            }
        }
    }
}
