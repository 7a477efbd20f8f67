// Stand-in for Unity's Time, Application, PlayerPrefs (kept in a JSON file), Debug, Screen and key
// input.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace UnityEngine;

/// <summary>
/// deltaTime is not capped here, whereas Unity limits it by Time.maximumDeltaTime.
/// </summary>
public static class Time
{
    internal static double now;
    public static float timeScale = 1;
    public static float deltaTime;
    public static float unscaledDeltaTime;
    public static int frameCount;

    public static float time => (float)now;

    internal static void Advance(float dt)
    {
        unscaledDeltaTime = dt;
        deltaTime = dt * timeScale;
        now += deltaTime;
        frameCount++;
    }

    internal static void Reset()
    {
        now = 0;
        timeScale = 1;
        deltaTime = unscaledDeltaTime = 0;
        frameCount = 0;
    }
}

public static class Application
{
    // The stand-in plays the editor's part.
    public static bool isEditor => true;
    public static int targetFrameRate = -1;
    /// <summary>
    /// The path comes from the PERSISTENT_DATA_PATH variable, or else a folder under the system
    /// temp path, rather than Unity's per-platform application folder.
    /// </summary>
    public static string persistentDataPath => Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "zombie3d-data");
    public static string loadedLevelName => Host.loaded;
    // Loaded at the end of the frame.
    public static void LoadLevel(string name) => Host.LoadAtEndOfFrame(name, null);
}

// Values live in memory; Save (and the end of the process) writes them to
// persistentDataPath/playerprefs.json, which Host.Reset reads again.
public static class PlayerPrefs
{
    static Dictionary<string, object> values;

    static PlayerPrefs()
    {
        Load();
        AppDomain.CurrentDomain.ProcessExit += (s, e) => Save();
    }

    static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");
    static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
    public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
    public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
    public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
    public static void SetInt(string key, int value) => values[key] = value;
    public static void SetFloat(string key, float value) => values[key] = value;
    public static void SetString(string key, string value) => values[key] = value;
    public static bool HasKey(string key) => values.ContainsKey(key);
    public static void DeleteAll() => values.Clear();

    internal static void Load()
    {
        values = new Dictionary<string, object>();
        JsonData d = File.Exists(FilePath) ? JsonMapper.ToObject(File.ReadAllText(FilePath)) : new JsonData();
        foreach (string key in d.IsObject ? d.Keys : new string[0])
        {
            values[key] = d[key].IsString ? (string)d[key] : d[key].IsDouble ? (float)(double)d[key] : (object)(int)d[key];
        }
    }

    public static void Save()
    {
        JsonData d = new JsonData();
        d.SetJsonType(JsonType.Object);
        foreach (KeyValuePair<string, object> p in values)
        {
            d[p.Key] = p.Value is float f ? new JsonData((double)f) : new JsonData(p.Value);
        }
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, d.ToJson());
    }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    /// <summary>
    /// Errors go to standard output like Log, with only a prefix added, whereas Unity logs them
    /// with the error log type.
    /// </summary>
    public static void LogError(object message) => Console.WriteLine("Error: " + message);
}

public static class Screen
{
    /// <summary>
    /// These are fixed, writable sizes, whereas Unity reports the real screen.
    /// </summary>
    public static int width = 1280;
    public static int height = 720;
}

public enum KeyCode
{
    Escape,
}

// A key that Host.PressKey presses is down during the next frame.
public static class Input
{
    internal static KeyCode? pressed, down;

    public static bool GetKeyDown(KeyCode key) => down == key;
}
