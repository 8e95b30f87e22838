/*
 * Gives every test one way to start a scene on set prefs and to read objects, texts, console
 * output and private fields. Start resets the host, one static race field and the random seed, so
 * each test begins from the same state. The other helpers look objects up by hierarchy path on
 * each call, so they read the scene as it is at that moment.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using EngineHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a scene as the example does, on empty PlayerPrefs, and reads what the player would see.
/// </summary>
static class Game
{
    public static void Start(string scene, params (string key, object value)[] prefs)
    {
        Program.Register();
        Host.Reset();
        WindContainerController.last_race_level = -1;
        // A fixed seed of 7 makes random layouts and picks repeat from run to run.
        UnityEngine.Random.InitState(7);
        foreach (var (key, value) in prefs)
        {
            if (value is int i)
            {
                PlayerPrefs.SetInt(key, i);
            }
            else
            {
                // Any value that is not an int is cast to string, so passing another type throws
                // InvalidCastException.
                PlayerPrefs.SetString(key, (string)value);
            }
        }
        Host.Load(scene);
        Host.Wait(0.1f);
    }

    public static GameObject Obj(string path) => Host.Find(path);

    public static T Get<T>(string path) => Host.Find(path).GetComponent<T>();

    public static string Text(string path) => Get<UnityEngine.UI.Text>(path).text;

    public static bool On(string path) => Host.Find(path).activeInHierarchy;

    public static T Field<T>(object target, string name)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            // DeclaredOnly with the walk up BaseType finds private fields declared on base
            // classes, which a single lookup on the derived type would miss.
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (f != null)
            {
                return (T)f.GetValue(target);
            }
        }
        throw new MissingFieldException(name);
    }

    /// <summary>
    /// Runs frames until the condition holds, failing after maxSeconds.
    /// </summary>
    public static void Until(Func<bool> condition, float maxSeconds = 30f)
    {
        // The condition is checked before each frame, so a condition that already holds runs no
        // frame; with maxSeconds 2 about 120 frames run before the assert fails.
        for (float t = 0; !condition(); t += 1 / 60f)
        {
            Assert.True(t < maxSeconds, "timed out");
            Host.Wait(1 / 60f);
        }
    }

    public static string Output(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter writer = new StringWriter();
        Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            // Console.Out is restored even when the action throws, and the exception then
            // propagates without returning the captured text.
            Console.SetOut(old);
        }
        return writer.ToString();
    }

    public static int Count(string path) => Host.Find(path).transform.childCount;

    public static string[] Names(string path) => Host.Find(path).transform.Cast<Transform>().Select(t => t.name).ToArray();
}
