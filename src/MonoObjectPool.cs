/*
 * Pools copies of one template component by name. Get returns the object already handed out under
 * that name; otherwise it reuses an inactive object or clones the template under the template's
 * parent. ReStore hides the object, pushes it back on the stack and drops its name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MonoObjectPool<T> where T : MonoBehaviour
{
    private T template;
    private Stack<T> m_Objects;
    private Dictionary<string, T> inUse;

    public MonoObjectPool(T t)
    {
        m_Objects = new Stack<T>();
        inUse = new Dictionary<string, T>();
        template = t;
        // The template is hidden, so clones also start inactive until Get activates them.
        template.gameObject.SetActive(false);
    }

    private T create()
    {
        T obj = Object.Instantiate<T>(template);
        // Clones share the template's parent and have their local position and scale reset.
        obj.transform.parent = template.transform.parent;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        return obj;
    }

    private T Find(string name)
    {
        if (inUse.ContainsKey(name))
        {
            return inUse[name];
        }
        return null;
    }

    public T Get(string name)
    {
        T obj = Find(name);
        if (obj != null)
        {
            return obj;
        }
        if (m_Objects.Count > 0)
        {
            obj = m_Objects.Pop();
        }
        else
        {
            obj = create();
        }
        // Each name maps to one object, so asking again with the same name returns the same
        // instance.
        inUse.Add(name, obj);
        obj.gameObject.SetActive(true);
        return obj;
    }

    public void ReStore(T t)
    {
        t.gameObject.SetActive(false);
        m_Objects.Push(t);
        // Finds the entry by value with a linear search, and stops enumerating right after
        // removing it.
        foreach (KeyValuePair<string, T> pair in inUse)
        {
            if (pair.Value == t)
            {
                inUse.Remove(pair.Key);
                break;
            }
        }
    }

    ~MonoObjectPool()
    {
    }
}
