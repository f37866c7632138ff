using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its state in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts as a fresh install and plays scenes through the example host.</summary>
public abstract class HostTest
{
    protected readonly StringWriter output = new StringWriter();

    protected HostTest()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        GamePlayController.isOver = false;
        Console.SetOut(output);
    }

    protected static void Play(string scene, params string[] commands)
    {
        Host.Start(scene);
        Run(commands);
    }

    protected static void Run(params string[] commands) => Host.Run(new StringReader(string.Join("\n", commands)));

    protected static T Find<T>(string name) where T : class => GameObject.Find(name)?.GetComponent<T>();

    /// <summary>The keys a level selection leaves for a mission of season S1 with a target of 2 soldiers.</summary>
    protected static void SelectLevel(string series, int level)
    {
        PlayerPrefs.SetString("Hint", "NotDone");
        PlayerPrefs.SetString("GPSeason", "S1");
        PlayerPrefs.SetString("GPSeries", series);
        PlayerPrefs.SetInt("S1" + series + "_Level", level);
        PlayerPrefs.SetInt("S1" + series + "_LevelComp", level + 1);
        PlayerPrefs.SetInt("GPSoldiers", 2);
        PlayerPrefs.SetString("GPTarget", "Soldiers");
        PlayerPrefs.SetFloat("GPTime", 120);
        PlayerPrefs.SetInt("CashReward", 100);
        PlayerPrefs.SetInt("GoldReward", 10);
        PlayerPrefs.SetInt("XpReward", 50);
    }
}
