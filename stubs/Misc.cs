// Stand-in for Unity's WWW, Android bridge, inspector attributes, QualitySettings and Gizmos.
using System;
using System.IO;

namespace UnityEngine;

// Reads a local file (a path or a file:// url) at once; there is no network, so any other url fails.
public class WWW : CustomYieldInstruction, IDisposable
{
    public readonly bool isDone = true;
    public readonly string error;
    byte[] bytes;

    public WWW(string url)
    {
        string path = url.StartsWith("file://") ? url.Substring(7) : url;
        error = path.Contains("://") ? "no network" : !File.Exists(path) ? "cannot open " + path : null;
        bytes = error == null ? File.ReadAllBytes(path) : null;
    }

    public override bool keepWaiting => !isDone;

    // Sized from a PNG header (width and height at bytes 16 and 20, big-endian), else 1x1.
    public Texture2D texture
    {
        get
        {
            bool png = bytes != null && bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
            return png ? new Texture2D(BigEndian(16), BigEndian(20)) : new Texture2D(1, 1);
        }
    }

    public void Dispose() => bytes = null;

    int BigEndian(int at) => bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
}

// There is no Android device: no Java class is reached, static fields read as default, calls do nothing.
public class AndroidJavaObject : IDisposable
{
    public T GetStatic<T>(string fieldName) => default(T);

    public void CallStatic(string methodName, params object[] args)
    {
    }

    public void Dispose()
    {
    }
}

public class AndroidJavaClass : AndroidJavaObject
{
    public AndroidJavaClass(string className)
    {
    }
}

public static class QualitySettings
{
    public static readonly string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
    static int level = names.Length - 1;

    public static int GetQualityLevel() => level;
    public static void SetQualityLevel(int index) => level = Mathf.Clamp(index, 0, names.Length - 1);
}

// There is no scene view: gizmos draw nothing.
public static class Gizmos
{
    public static Color color = Color.white;

    public static void DrawSphere(Vector3 center, float radius)
    {
    }
}

public class PropertyAttribute : Attribute
{
}

public class HeaderAttribute : PropertyAttribute
{
    public HeaderAttribute(string header)
    {
    }
}

public class SpaceAttribute : PropertyAttribute
{
    public SpaceAttribute(float height)
    {
    }
}

public class TooltipAttribute : PropertyAttribute
{
    public TooltipAttribute(string tooltip)
    {
    }
}

public class SerializeField : Attribute
{
}

public class HideInInspector : Attribute
{
}

public class ContextMenu : Attribute
{
    public ContextMenu(string itemName)
    {
    }
}
