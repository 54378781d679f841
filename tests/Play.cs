using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the program does: the scenes listed, scene 0 loaded, one frame run.</summary>
public abstract class Play
{
    protected readonly StringWriter log = new StringWriter();

    protected Play()
    {
        Console.SetOut(log);
        Engine.Reset();
        WorldInit.spawned = false;
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    /// <summary>Opens a mission of that difficulty and runs its first frame.</summary>
    protected static void Mission(int difficulty)
    {
        PlayerPrefs.SetInt("SelectedDifficult", difficulty);
        SceneManager.LoadScene("Game");
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>Whether the object is on screen: GameObject.Find sees active objects only.</summary>
    protected static bool Shown(string name) => GameObject.Find(name) != null;

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static string TextOf(string name) => Find<Text>(name).text;

    protected static T Field<T>(object target, string name) => (T)Scenes.FieldOf(target, name).GetValue(target);
}
