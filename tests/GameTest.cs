using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Game.Map;
using Assets.Scripts.MenuControl;
using UnityEngine;
using Xunit;

// The engine is one world per process, so tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each test gets an empty world, its own data folder and no player loaded; at its end
/// no exception may have escaped the game's code.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA", DataFolder);
        Environment.SetEnvironmentVariable("GAME_SCREEN", null);
        Environment.SetEnvironmentVariable("GAME_SEED", "1");
        Console.SetOut(log);
        Engine.Reset();
        PlayerData.current = null;
    }

    /// <summary>What the game printed so far.</summary>
    protected string Log { get { return log.ToString(); } }

    public virtual void Dispose()
    {
        var escaped = Engine.Exceptions.ToArray();
        Engine.Reset();
        Console.SetOut(console);
        if (Directory.Exists(DataFolder)) Directory.Delete(DataFolder, true);
        Assert.Empty(escaped);
    }

    /// <summary>Starts as the console does: the Loading scene, which opens the menu.</summary>
    protected void StartGame()
    {
        Engine.LoadScene("Loading");
        Engine.Run(0.5f);
    }

    /// <summary>From the menu, plays a map past its one-second start.</summary>
    protected GameManager Play(int map)
    {
        if (PlayerData.current == null) StartGame();
        PlayerData.current.IsFirst = false;
        Find<MainMControl>("MenuRoot").PlayMap(map);
        Engine.Run(1.5f);
        return GameManager.Instance;
    }

    protected static BaseMap Map(GameManager manager)
    {
        return (BaseMap)typeof(GameManager).GetField("mObjMap", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);
    }

    protected static void Kill(BaseHuman human)
    {
        human.TakeDamage(10000, 0, 0, 0, human.transform.position, false);
    }

    protected static void RunUntil(Func<bool> done, float seconds)
    {
        for (double end = Engine.UnscaledTime + seconds; !done() && Engine.UnscaledTime < end;) Engine.Frame();
        Assert.True(done(), "not reached in " + seconds + " s");
    }

    /// <summary>Kills every bot as it comes until the map is won.</summary>
    protected static void Win(GameManager manager)
    {
        RunUntil(() =>
        {
            foreach (Enemy enemy in manager.GetAllEnemy().Where(e => !e.IsDead)) Kill(enemy);
            return Map(manager).IsWin;
        }, 30);
    }

    protected static T Find<T>(string path)
    {
        GameObject go = GameObject.Find(path);
        Assert.True(go != null, "no active object " + path);
        return go.GetComponent<T>();
    }

    /// <summary>A tap on a button, then one frame.</summary>
    protected static void Click(string path)
    {
        Find<Transform>(path).gameObject.SendMessage("OnClick");
        Engine.Frame();
    }
}
