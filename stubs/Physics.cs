// Stand-in for Unity's physics and camera: colliders are axis-aligned world boxes; each frame,
// overlapping pairs with a trigger get OnTriggerEnter once and OnTriggerExit when they part;
// Physics.Raycast hits the nearest box. Camera gives rays through the viewport.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Collider : Component
{
    public bool isTrigger;
    public bool enabled = true;

    public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    internal bool Live => enabled && gameObject.InScene && gameObject.activeInHierarchy;
}

public class BoxCollider : Collider
{
    public Vector3 center;
    public Vector3 size = Vector3.one;

    public override Bounds bounds
    {
        get
        {
            Vector3 s = transform.lossyScale;
            // Rotation is left out: the box stays on the world axes, sized by size times
            // lossyScale, where a turned Unity BoxCollider keeps its turned shape and its bounds
            // enclose it.
            return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
        }
    }
}

public struct Bounds
{
    public Vector3 center;
    public Vector3 size;

    public Bounds(Vector3 center, Vector3 size)
    {
        this.center = center;
        this.size = size;
    }

    public Vector3 min => center - size / 2;
    public Vector3 max => center + size / 2;
}

public struct Ray
{
    public Vector3 origin;
    public Vector3 direction;

    public Ray(Vector3 origin, Vector3 direction)
    {
        this.origin = origin;
        this.direction = direction.normalized;
    }
}

public struct RaycastHit
{
    public Collider collider;
    public Vector3 point;
    public float distance;
}

public static class Physics
{
    internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

    static List<Collider> Live() => Host.objects.SelectMany(g => g.GetComponents<Collider>()).Where(c => c.Live).ToList();
    static float[] Axes(Vector3 v) => new[] { v.x, v.y, v.z };

    static bool Overlap(Collider a, Collider b)
    {
        float[] amin = Axes(a.bounds.min), amax = Axes(a.bounds.max), bmin = Axes(b.bounds.min), bmax = Axes(b.bounds.max);
        return Enumerable.Range(0, 3).All(k => amin[k] <= bmax[k] && bmin[k] <= amax[k]);
    }

    static void Tell(Collider to, Collider other, string message)
    {
        foreach (MonoBehaviour mb in to.GetComponents<MonoBehaviour>())
        {
            Host.Send(mb, message, other);
        }
    }

    // Once a frame. A pair one of whose colliders has gone or been turned off is simply dropped.
    internal static void Step()
    {
        List<Collider> all = Live();
        for (int i = 0; i < all.Count; i++)
        {
            for (int j = i + 1; j < all.Count; j++)
            {
                Collider a = all[i], b = all[j];
                // No Rigidbody is needed here, unlike Unity, and no OnTriggerStay is sent.
                if ((a.isTrigger || b.isTrigger) && !touching.Contains((a, b)) && Overlap(a, b))
                {
                    touching.Add((a, b));
                    Tell(a, b, "OnTriggerEnter");
                    Tell(b, a, "OnTriggerEnter");
                }
            }
        }
        foreach ((Collider a, Collider b) in touching.ToList())
        {
            if (!a.Live || !b.Live)
            {
                touching.Remove((a, b));
            }
            else if (!Overlap(a, b))
            {
                touching.Remove((a, b));
                Tell(a, b, "OnTriggerExit");
                Tell(b, a, "OnTriggerExit");
            }
        }
    }

    /// <summary>
    /// The default mask takes every layer, Ignore Raycast included, where Unity's default leaves
    /// that layer out.
    /// </summary>
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
    {
        return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
    }

    // The nearest box along the ray (slab test), among colliders on the mask's layers.
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
    {
        hitInfo = new RaycastHit { distance = float.PositiveInfinity };
        Vector3 d = direction.normalized;
        float[] o = Axes(origin), dir = Axes(d);
        foreach (Collider c in Live().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
        {
            float[] lo = Axes(c.bounds.min), hi = Axes(c.bounds.max);
            // A ray that starts inside a box hits it at distance 0, where Unity misses a collider
            // its ray starts in.
            float near = 0, far = maxDistance;
            for (int k = 0; k < 3; k++)
            {
                float t1 = (lo[k] - o[k]) / dir[k], t2 = (hi[k] - o[k]) / dir[k];
                if (dir[k] == 0)
                {
                    t1 = o[k] < lo[k] || o[k] > hi[k] ? float.PositiveInfinity : float.NegativeInfinity;
                    t2 = float.PositiveInfinity;
                }
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near <= far && near < hitInfo.distance)
            {
                hitInfo = new RaycastHit { collider = c, distance = near, point = origin + d * near };
            }
        }
        return hitInfo.collider != null;
    }
}

public class Camera : Behaviour
{
    public float fieldOfView = 60;
    public float aspect = (float)Screen.width / Screen.height;

    // The first enabled camera tagged MainCamera.
    public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");

    public Ray ViewportPointToRay(Vector3 p)
    {
        float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        return new Ray(transform.position, transform.rotation * new Vector3((p.x * 2 - 1) * h * aspect, (p.y * 2 - 1) * h, 1));
    }
}
