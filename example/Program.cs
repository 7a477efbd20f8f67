// The start: plays Unity's part for the game's scripts. It fills what each scene holds (the engine
// scenes are not in the project), loads "Start" and runs frames; the game's log goes to the console.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0]) : 8f;
        FillScenes();
        Host.LoadScene("Start");
        Host.Run(seconds);
        Console.WriteLine("scene: " + Application.loadedLevelName);
    }

    /// <summary>
    /// What each scene holds; the tests fill the scenes the same way.
    /// </summary>
    public static void FillScenes()
    {
        Host.Scenes["Start"] = () =>
        {
            StartScene start = new GameObject("StartScene").AddComponent<StartScene>();
            start.loadingText = new GameObject("loadingText").AddComponent<Text>();
        };
        Host.Scenes["Main"] = () => new GameObject("SceneControl").AddComponent<SceneControl>();
        Host.Scenes["loading"] = () => new GameObject("Loading").AddComponent<Loading>();
        // Level scenes: normal levels, bounty 1001-1007, arena 2000-2001, defense 3000-3003.
        foreach (int[] range in new[] { new[] { 1, 60 }, new[] { 1001, 1007 }, new[] { 2000, 2001 }, new[] { 3000, 3003 } })
        {
            for (int suffix = range[0]; suffix <= range[1]; suffix++)
            {
                Host.Scenes["Zombie3D_1_" + suffix] = () => new GameObject("GameScript").AddComponent<GameScript>();
            }
        }
    }
}
