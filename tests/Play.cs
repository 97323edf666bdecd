using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The scripts share static state: the tests run one at a time, each on a fresh LevelScene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    static readonly FieldInfo[] information = typeof(FWUtilizeInformation).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
    static readonly object[] initial = information.Select(f => f.GetValue(null)).ToArray();

    // A fresh LevelScene, with fresh FWUtilizeInformation values and prefs, as the example loads it.
    public static void Load(int level = 1, bool online = false, bool master = true, bool signedIn = false, Action prefs = null)
    {
        for (int i = 0; i < information.Length; i++) information[i].SetValue(null, initial[i]);
        PlayerPrefs.DeleteAll();
        if (prefs != null) prefs();
        UnityEngine.Random.InitState(7);
        FWUtilizeInformation.loadedLevelNumber = level;
        FWUtilizeInformation.isOnOffline = online ? 2 : 1;
        FWUtilizeInformation.logInGooglePlayService = signedIn;
        if (online) PhotonNetwork.UseNoNetwork(master);
        LevelScene.Register();
        StandInEngine.LoadScene("LevelScene");
    }

    public static GameObject LevelManager { get { return GameObject.Find("LevelManager"); } }
    public static ManageLevelPlay Mlp { get { return LevelManager.GetComponent<ManageLevelPlay>(); } }
    public static ManageGui Mgi { get { return LevelManager.GetComponent<ManageGui>(); } }
    public static ManageMatchGui Mmgi { get { return LevelManager.GetComponent<ManageMatchGui>(); } }
    public static NWCheckOnlineState Ncos { get { return LevelManager.GetComponent<NWCheckOnlineState>(); } }

    public static ControlBlock[] Cells
    {
        get { return UnityEngine.Object.FindObjectsOfType<ControlBlock>().OrderBy(b => b.blockIndex).ToArray(); }
    }

    public static ControlOpponentBlock[] OpCells
    {
        get { return UnityEngine.Object.FindObjectsOfType<ControlOpponentBlock>().OrderBy(b => b.blockIndex).ToArray(); }
    }

    // Typed commands, as a user of the example gives them.
    public static void Do(params string[] commands)
    {
        foreach (string c in commands) Assert.Null(Host.Execute(c));
    }

    public static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    public static string Label(string name)
    {
        return GameObject.Find(name).GetComponent<UILabel>().text;
    }

    public static UILabel NewLabel(string name)
    {
        return new GameObject(name).AddComponent<UILabel>();
    }

    public static string[] Numbers(IEnumerable<int> numbers)
    {
        return numbers.Select(n => n.ToString()).ToArray();
    }

    // After the intro, numbers the cells by clicks in this order; the computer's pending first move is
    // cancelled so that the test calls every number itself.
    public static void FillByClicks(IEnumerable<int> order)
    {
        Do("wait 3");
        foreach (int i in order) Do("cell " + i);
        Mlp.StopCoroutine("ProcessAi");
    }

    // What the stand-ins print while the action runs.
    public static string Printed(Action action)
    {
        TextWriter old = Console.Out;
        var sw = new StringWriter();
        Console.SetOut(sw);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(old);
        }
        return sw.ToString();
    }
}
