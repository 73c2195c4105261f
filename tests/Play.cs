using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using fenladex.environment;
using fenladex.game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the example joins it: its scenes on the engine stand-in, each test on its
/// own save file.
/// </summary>
static class Play
{
    static string prefs;

    /// <summary>A first run of the program, on a new save file.</summary>
    public static void NewGame(RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
    {
        prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
        Restart(platform);
    }

    /// <summary>The program started again on the same save file.</summary>
    public static void Restart(RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        UnityEngine.Random.InitState(7);
        Engine.PrefsFile = prefs;
        Engine.Platform = platform;
        AudioSettings.SfxEnabled = AudioSettings.MusicEnabled = true;
        Scenes.Boot();
        Engine.Run(0.5f);
    }

    public static T Get<T>() where T : class { return Dependencies.Get<T>(); }

    public static GameObject Find(string name)
    {
        return Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public static List<GameObject> FindAll(string name)
    {
        return Engine.SceneObjects().Where(g => g.name == name && g.activeInHierarchy).ToList();
    }

    public static string Text(string name) { return Find(name).GetComponent<Text>().text; }

    public static string Text(GameObject root, string name)
    {
        return root.GetComponentsInChildren<Text>().First(t => t.name == name).text;
    }

    public static void Click(string name, int nth = 1) { Assert.True(Commands.Click(name, nth), name); }

    /// <summary>Loads a level as a level button does and runs until its game has started.</summary>
    public static FireSimulation Level(int index, Action beforeStart = null)
    {
        var old = Find("Game");
        Get<LevelConfig>().LoadLevel(index);
        while (Find("Game") == null || Find("Game") == old) Engine.Step();
        if (beforeStart != null) beforeStart();
        Engine.Run(0.5f);
        return Get<FireSimulation>();
    }

    public static void Record(int level, float percent)
    {
        var data = Get<LevelConfig>().Levels[level];
        Get<Persistent>().SetLevelTreeCount(data.SceneName, data.FireArea, percent);
        Get<Persistent>().Save();
    }

    public static GameObject[] Aircraft() { return GameObject.FindGameObjectsWithTag("Airplane"); }

    /// <summary>Two aircraft placeholders put side by side, so the spawned aircraft collide.</summary>
    public static void SpawnTogether()
    {
        Find("AircraftSpawn2").transform.position = Find("AircraftSpawn1").transform.position + new Vector3(1, 0, 0);
    }

    /// <summary>Water over the level's fire until the result panel opens.</summary>
    public static void PutOutFire(Vector2 fireCenter)
    {
        for (int i = 0; i < 900 && Find("LevelResult") == null; i++)
        {
            Get<FireSimulation>().WaterBombByCircle(fireCenter, 3);
            Engine.Step();
        }
        Engine.Step();
        Assert.NotNull(Find("LevelResult"));
    }

    /// <summary>The colours of the tree tile at a ground point.</summary>
    public static Color32[] TileColors(float x, float z)
    {
        return Get<FireSimulation>().GetTileAtPos(new Vector2(x, z)).GetComponent<MeshFilter>().mesh.colors32;
    }

    /// <summary>A tree of that tile is burning: only fire colours hold red.</summary>
    public static bool Burning(float x, float z) { return TileColors(x, z).Any(c => c.r > 0); }

    public static string Output(Action action)
    {
        var original = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(original);
        }
        return writer.ToString();
    }
}
