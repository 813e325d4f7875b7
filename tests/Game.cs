/*
 * Test helper: every test starts the game afresh, as a new start of the app would: its own
 * preferences folder, an empty engine, and none of the statics that a new process would not carry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    const BindingFlags Statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>Points the preferences at a new folder, with no settings, and empties the engine.</summary>
    public static string Fresh()
    {
        string path = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", path);
        Environment.SetEnvironmentVariable("OFFLINE", null);
        Environment.SetEnvironmentVariable("HIDE_REWARD", null);
        NewProcess();
        return path;
    }

    /// <summary>Empties the engine and the statics, as the end of the app's process does.</summary>
    static void NewProcess()
    {
        Engine.Reset();
        foreach (Type type in new[] { typeof(GameState), typeof(PlayerMove), typeof(SpriteState), typeof(AdStates), typeof(bool) })
            Set(typeof(Eventon<>).MakeGenericType(type), "EventStatic", null);
        foreach (Type type in typeof(Dialog).Assembly.GetTypes().Concat(typeof(GameScene).Assembly.GetTypes()))
            if (!type.IsAbstract && (typeof(Dialog).IsAssignableFrom(type) || typeof(Menu).IsAssignableFrom(type)))
                (typeof(Dialog).IsAssignableFrom(type) ? typeof(Dialog<>) : typeof(Menu<>)).MakeGenericType(type)
                    .GetProperty("Instance").GetSetMethod(true).Invoke(null, new object[] { null });
        Set(typeof(AdController), "isEvent", false);
        Set(typeof(AdmobController), "isRequest", false);
        foreach (string field in new[] { "nativeAd", "headlineText", "bodyText", "adversiterText", "callToActionText", "iconTexture", "adChoicesLogoTexture" })
            Set(typeof(AdmobNative), field, null);
        AdmobNative.imagesTexture.Clear();
        foreach (Type type in new[] { typeof(GoogleMobileAds.Api.RewardedVideo), typeof(GoogleMobileAds.Api.Interstitial) })
            ((HashSet<string>)type.GetField("loaded", Statics).GetValue(null)).Clear();
    }

    static void Set(Type type, string field, object value) => type.GetField(field, Statics).SetValue(null, value);

    /// <summary>A fresh start of the game: the example's scene, its first frame run.</summary>
    public static Host Start()
    {
        Fresh();
        return Restart();
    }

    /// <summary>The game started again on the same saved progress, as after closing the app.</summary>
    public static Host Restart()
    {
        NewProcess();
        GameScene.Build();
        Engine.Frame();
        return new Host();
    }

    /// <summary>A fresh start with the tutorial marked done during the loading: it opens on the main screen.</summary>
    public static Host MainScreen()
    {
        Host host = Start();
        host.Play("click BtnTutorialDone", "wait 2");
        return host;
    }

    /// <summary>What the action logged.</summary>
    public static string Log(Action action)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    /// <summary>How many lines of the log start so.</summary>
    public static int Count(string log, string start) => log.Split('\n').Count(line => line.StartsWith(start));

    /// <summary>Runs the commands and returns what they logged.</summary>
    public static string Logged(this Host host, params string[] lines) => Log(() => host.Play(lines));

    /// <summary>Runs the commands, one a line, as a player types them.</summary>
    public static void Play(this Host host, params string[] lines)
    {
        foreach (string line in lines) host.Run(line);
    }

    /// <summary>The text of the active object of that name.</summary>
    public static string Text(string name, int k = 1) => Host.Find(name, k).GetComponent<UnityEngine.UI.Text>().text;
}
