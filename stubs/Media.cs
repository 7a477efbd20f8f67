// Stand-in for Unity's animation, audio, rendering and texture types: their state and timing;
// nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public enum WrapMode
{
    Default = 0,
    Once = 1,
    Loop = 2,
    ClampForever = 8
}

// A clip as the description names it: "clips": [ { "name": "Run01", "length": 0.8, "wrapMode": "Loop" } ].
[Serializable]
public class AnimationClip
{
    public string name = "";
    public float length = 1;
    public WrapMode wrapMode;
}

public class AnimationState
{
    public AnimationClip clip;
    public WrapMode wrapMode;
    public float speed = 1;

    public string name => clip.name;
    public float length => clip.length;
}

// Its states are the description's clips; playing is drawing detail, so Play only answers
// whether the clip exists.
public class Animation : Behaviour
{
    public AnimationClip[] clips = new AnimationClip[0];
    List<AnimationState> states;

    public AnimationState this[string name]
    {
        get
        {
            states = states ?? clips.Select(c => new AnimationState { clip = c, wrapMode = c.wrapMode }).ToList();
            return states.Find(s => s.name == name);
        }
    }

    public bool Play() => clips.Length > 0 && Play(clips[0].name);
    public bool Play(string name) => this[name] != null;

    public void Stop()
    {
    }
}

public class AudioClip : Object
{
    public float length;
}

// Plays in time only: isPlaying lasts the clip's length, or until Stop when looping.
public class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool loop;
    bool playing;
    float playEnd;

    public bool isPlaying => playing && (loop || Time.time < playEnd);

    public void Play()
    {
        playing = clip != null;
        playEnd = Time.time + (clip != null ? clip.length : 0);
    }

    public void Stop() => playing = false;
}

[Serializable]
public class Material
{
    public Color color = Color.white;
}

public class Renderer : Component
{
    public Material material = new Material();
    public bool enabled = true;
    public int sortingOrder;
}

// A blank quad of ±0.5.
[Serializable]
public class Mesh
{
    public Vector3[] vertices = { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0) };
}

public class MeshFilter : Component
{
    public Mesh mesh = new Mesh();
}

public class Texture2D : Object
{
    public int width;
    public int height;

    public Texture2D(int width, int height)
    {
        this.width = width;
        this.height = height;
    }
}

public class Sprite : Object
{
    public Rect rect;
    public Texture2D texture;

    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
}
