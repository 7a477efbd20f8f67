using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using Zombie3D;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean engine, an empty save and the scenes the start fills.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string saveFolder = Directory.CreateTempSubdirectory().FullName;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saveFolder);
        Host.Reset();
        typeof(GameApp).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // A destroyed singleton stays null, as in Unity; each test gets new ones.
        foreach (Type type in typeof(GameApp).Assembly.GetTypes())
        {
            if (type.BaseType != null && type.BaseType.IsGenericType && type.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>))
            {
                type.BaseType.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
        }
        Program.FillScenes();
    }

    public void Dispose()
    {
        Host.Reset();
        Directory.Delete(saveFolder, true);
    }

    protected static GameState State
    {
        get { return GameApp.GetInstance().GetGameState(); }
    }

    /// <summary>
    /// The device back key, and a second for the page's fade.
    /// </summary>
    protected static void PressBack()
    {
        Host.PressKey(KeyCode.Escape);
        Host.Run(1);
    }

    /// <summary>
    /// Start → Main, as the player launches the game.
    /// </summary>
    protected static void Launch()
    {
        Host.LoadScene("Start");
        for (int i = 0; i < 300 && Application.loadedLevelName != "Main"; i++)
        {
            Host.Frame();
        }
    }
}
