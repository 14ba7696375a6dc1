using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays a scene as the start program builds it, through its typed commands. The game's state is
/// static, so each test starts from saved settings it sets itself.
/// </summary>
public abstract class Play
{
    static bool registered;
    protected readonly StringWriter output = new StringWriter();

    protected Play()
    {
        if (!registered)
        {
            Scenes.Register();
            registered = true;
        }
        Console.SetOut(output);
        Time.timeScale = 1;
        Global.TrainSelect = 0;
        Global.reverse = Global.right = false;
        Global.train = new Global.TrainInfo[6];
        for (int t = 0; t < 6; t++)
        {
            PlayerPrefs.SetInt("store" + t, 0);
            for (int i = 0; i < 5; i++)
            {
                PlayerPrefs.SetFloat("Svalue" + t + i, 0);
                PlayerPrefs.SetInt("Trainlist" + i + t, 0);
            }
        }
    }

    protected static void Do(params string[] lines)
    {
        foreach (string line in lines) Commands.Do(line);
    }

    protected static void Load(string scene, int score)
    {
        PlayerPrefs.SetInt("Score", score);
        Do("load " + scene);
    }

    protected static GameObject Get(string name) { return GameObject.Find(name); }
    protected static string TextOf(string name) { return Get(name).GetComponent<Text>().text; }
    protected static int Saved { get { return PlayerPrefs.GetInt("Score"); } }

    /// <summary>Runs frames until done holds, for at most the given seconds; returns the frames run.</summary>
    protected static int Until(Func<bool> done, float seconds = 120)
    {
        int n = 0;
        for (; !done(); n++)
        {
            Assert.True(n < seconds / Engine.Step, "timed out");
            Engine.Frame();
        }
        return n;
    }
}
