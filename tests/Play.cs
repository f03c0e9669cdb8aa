using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The scripts share static events and singletons, as in the engine, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts scenes and drives the frame loop for the tests.
/// </summary>
public static class Play
{
    /// <summary>
    /// The example's wave-shooter scene, started as the program starts it, with no saved values.
    /// </summary>
    public static Program Example()
    {
        PlayerPrefs.DeleteAll();
        Program program = Program.Start();
        Frames(1);
        return program;
    }

    /// <summary>
    /// A small scene of the test's own, loaded as build index 1.
    /// </summary>
    public static void Scene(Action build)
    {
        Host.RegisterScene(1, build);
        Host.StartHost();
        SceneManager.LoadScene(1);
    }

    public static void Frames(int count)
    {
        Host.RunFrames(count);
    }

    public static void Seconds(float seconds)
    {
        Host.RunFrames((int)Math.Ceiling(seconds / Host.FrameTime));
    }

    /// <summary>
    /// Holds the keys for the frames, then releases them.
    /// </summary>
    public static void Hold(int frames, params KeyCode[] keys)
    {
        foreach (KeyCode key in keys)
            Host.SetKey(key, true);
        Frames(frames);
        foreach (KeyCode key in keys)
            Host.SetKey(key, false);
    }

    public static void Press(KeyCode key)
    {
        Hold(1, key);
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    public static int Count<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectsOfType<T>().Length;
    }

    /// <summary>
    /// An enemy from the game mode's prefab pool, standing at a point.
    /// </summary>
    public static BaseEnemy Enemy(Vector3 at)
    {
        BaseEnemy enemy = UnityEngine.Object.Instantiate(WaveShooterManager3D.Instance.EnemyPrefabPool[0]);
        enemy.transform.position = at;
        return enemy;
    }

    /// <summary>
    /// What the action printed (the game's Debug lines and the audio device's lines).
    /// </summary>
    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>
    /// A game object with components, placed in the scene being built.
    /// </summary>
    public static GameObject Object(string name, Vector3 at, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.transform.position = at;
        foreach (Type type in components)
            typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
        return go;
    }
}
