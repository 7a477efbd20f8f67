// Stand-in for Unity's Transform and RectTransform: a parent chain with local and world position,
// rotation and scale (scale per axis, without skew).
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component
{
    [SerializeField]
    Vector3 m_LocalPosition;
    [SerializeField]
    Quaternion m_LocalRotation = Quaternion.identity;
    [SerializeField]
    Vector3 m_LocalScale = Vector3.one;
    Transform parentT;
    internal List<Transform> children = new List<Transform>();

    public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
    public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
    public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
    public Transform parent { get => parentT; set => SetParent(value); }
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    /// <summary>
    /// With no parent this does nothing in the stub, while Unity moves a root object to the end of
    /// its scene's root order.
    /// </summary>
    public void SetAsLastSibling()
    {
        parentT?.children.Remove(this);
        parentT?.children.Add(this);
    }
    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 right => rotation * Vector3.right;
    public Vector3 up => rotation * Vector3.up;
    public Vector3 lossyScale => parentT == null ? m_LocalScale : Mul(parentT.lossyScale, m_LocalScale);
    public Vector3 TransformPoint(Vector3 p) => position + rotation * Mul(lossyScale, p);
    public Vector3 InverseTransformPoint(Vector3 p) => Div(rotation.Inverse() * (p - position), lossyScale);
    // Along the object's own axes.
    public void Translate(Vector3 translation) => position += rotation * translation;
    public void Rotate(Vector3 axis, float angle) => m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
    static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);

    public Vector3 position
    {
        get => parentT == null ? m_LocalPosition : parentT.TransformPoint(m_LocalPosition);
        set => m_LocalPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
    }

    public Quaternion rotation
    {
        get => parentT == null ? m_LocalRotation : parentT.rotation * m_LocalRotation;
        set => m_LocalRotation = parentT == null ? value : parentT.rotation.Inverse() * value;
    }

    // As Unity: by default the world position, rotation and scale are kept.
    public void SetParent(Transform p, bool worldPositionStays = true)
    {
        Vector3 pos = position, scale = lossyScale;
        Quaternion rot = rotation;
        parentT?.children.Remove(this);
        parentT = p;
        p?.children.Add(this);
        if (worldPositionStays)
        {
            position = pos;
            rotation = rot;
            m_LocalScale = p == null ? scale : Div(scale, p.lossyScale);
        }
        Host.Sync(gameObject);
    }

    // A child by name or by path ("a/b"); inactive ones are found too.
    public Transform Find(string path)
    {
        Transform t = this;
        foreach (string part in path.Split('/'))
        {
            t = t?.children.Find(c => c.name == part);
        }
        return t;
    }

    // Turns this Transform into a RectTransform in place.
    internal RectTransform MakeRect()
    {
        RectTransform r = new RectTransform { go = go, parentT = parentT, children = children, m_LocalPosition = m_LocalPosition, m_LocalRotation = m_LocalRotation, m_LocalScale = m_LocalScale };
        if (parentT != null)
        {
            parentT.children[parentT.children.IndexOf(this)] = r;
        }
        children.ForEach(c => c.parentT = r);
        go.components[0] = r;
        destroyed = true;
        return r;
    }
}

public class RectTransform : Transform
{
    [SerializeField]
    Vector2 m_SizeDelta;
    [SerializeField]
    Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

    public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
    public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }
    // Anchors are taken at the parent's pivot, so the anchored position is the local position.
    public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
    public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
    public Rect rect => new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y);
}
