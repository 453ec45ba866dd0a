using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh game for one test: the example's scenes, a temporary persistentDataPath, the network
/// reachable, and the player's commands as the example reads them.
/// </summary>
public sealed class Game : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    public Game(int scene = 1)
    {
        Application.persistentDataPath = folder;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Time.timeScale = 1;
        EngineLoop.Errors.Clear();
        Firebase.Analytics.FirebaseAnalytics.Logged.Clear();
        Scenes.Register();
        Load(scene);
    }

    public void Load(int scene)
    {
        EngineLoop.LoadScene(scene);
        // The level settles: the intro is skipped, the view shown and the doors get their sounds.
        EngineLoop.Run(scene == 1 ? 2.5f : 0.1f);
    }

    public void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Execute(line);
        }
    }

    public void Wait(float seconds, float frame = 1f / 30f)
    {
        EngineLoop.Run(seconds, frame);
    }

    public GameObject this[string name]
    {
        get { return Program.Find(name); }
    }

    public T Get<T>(string name)
    {
        return Program.Find(name).GetComponent<T>();
    }

    public int Scene
    {
        get { return SceneManager.GetActiveScene().buildIndex; }
    }

    public string Hint
    {
        get { return this["InstructionPannel"].activeSelf ? Get<Text>("InstructionText").text : null; }
    }

    public int Money
    {
        get { return Singleton<LevelManager>.Instance.totalMoney; }
    }

    public StealManager Steal
    {
        get { return Singleton<StealManager>.Instance; }
    }

    public LevelManager Level
    {
        get { return Singleton<LevelManager>.Instance; }
    }

    public void Dispose()
    {
        Time.timeScale = 1;
        Directory.Delete(folder, true);
        Assert.Empty(EngineLoop.Errors);
    }
}
