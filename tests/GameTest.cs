using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fish;
using Infra;
using Meta;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the start's "Game" scene with cleared input, a fresh upgrade store and no score, and
/// drives it with frames, keys and clicks.
/// </summary>
public abstract class GameTest
{
    static GameTest()
    {
        Scenes.Add();
    }

    protected static readonly PlayerData Data = PlayerData.GetInstance();

    protected GameTest()
    {
        foreach (var key in new[] { KeyCode.Space, KeyCode.Q, KeyCode.Mouse0, KeyCode.Mouse1 }) Input.SetKey(key, false);
        foreach (var axis in new[] { "Horizontal", "Vertical", "Mouse X", "Mouse Y" }) Input.SetAxis(axis, 0);
        SceneManager.LoadScene("Menu");
        Engine.RunFrame();
        InputProxyDispatcher.SetInputDispatchState(true);
        Cursor.lockState = CursorLockMode.None;
        Data.CurrentScore = 0;
        Data.UpgradesData = new PlayerMetaUpgradesData();
        SceneManager.LoadScene("Game");
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.RunFrame();
    }

    /// <summary>Presses a key or mouse button for one frame and releases it on the next.</summary>
    protected static void Tap(KeyCode key)
    {
        Input.SetKey(key, true);
        Frames(1);
        Input.SetKey(key, false);
        Frames(1);
    }

    /// <summary>Every object of the scene but the prefabs, active or not.</summary>
    protected static IEnumerable<GameObject> All()
    {
        IEnumerable<GameObject> Tree(Transform t) => new[] { t.gameObject }.Concat(Enumerable.Range(0, t.childCount).SelectMany(i => Tree(t.GetChild(i))));
        return SceneManager.GetActiveScene().GetRootGameObjects().Where(o => o.name != "Prefabs").SelectMany(o => Tree(o.transform));
    }

    protected static GameObject Get(string name) => All().First(o => o.name == name);

    protected static int Count(string name) => All().Count(o => o.name == name);

    protected static T Find<T>() => All().Select(o => o.GetComponent<T>()).First(c => c != null);

    protected static string Text(string name) => Get(name).GetComponent<TextMeshProUGUI>().text;

    /// <summary>The price shown on the store's row, counted from 1.</summary>
    protected static string Price(int row) => All().Where(o => o.name == "Price").ElementAt(row - 1).GetComponent<TextMeshProUGUI>().text;

    protected static void Click(string name, int nth = 1)
    {
        All().Where(o => o.name == name && o.activeInHierarchy).ElementAt(nth - 1).GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>Keeps FishSpawnerManager from adding spawners, so that only the placed one spawns.</summary>
    protected static void OnlyPlacedSpawner() => Find<FishSpawnerManager>().enabled = false;

    /// <summary>Runs the action and returns what was printed to standard error meanwhile.</summary>
    protected static string ErrorsWhile(Action run)
    {
        var errors = new StringWriter();
        var previous = Console.Error;
        Console.SetError(errors);
        try
        {
            run();
        }
        finally
        {
            Console.SetError(previous);
        }
        return errors.ToString();
    }

    /// <summary>Holds Space until the oxygen runs out and the run ends, then releases it.</summary>
    protected static void EndRun()
    {
        Input.SetKey(KeyCode.Space, true);
        Frames(510);
        Input.SetKey(KeyCode.Space, false);
        Frames(2);
    }
}
