using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EngineHost;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: registers every scene and the map prefabs, loads the scene named on the command
/// line and plays a player's commands from standard input.
/// </summary>
public static class Program
{
    public static void Register()
    {
        Host.RegisterScene("MyWindRider", WindRiderScene.Build);
        Host.RegisterScene("MyCirclePool", CirclePoolScene.Build);
        Host.RegisterScene("MainGame", MainGameScene.Build);
        Host.RegisterScene("XRay", XRayScene.Build);
        WindRiderScene.RegisterMaps();
    }

    public static int Main(string[] args)
    {
        Register();
        if (args.Length != 1 || !Host.HasScene(args[0]))
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- MyWindRider|MyCirclePool|MainGame|XRay");
            return 2;
        }
        Host.Reset(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt");
        Host.Load(args[0]);
        Host.Wait(0.1f);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            float[] n = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
            switch (words[0])
            {
                case "wait" when n.Length == 1:
                    Host.Wait(n[0]);
                    break;
                case "tap" when words.Length == 2:
                    if (!Host.Tap(words[1]))
                    {
                        Console.WriteLine($"no button or toggle named {words[1]} on screen");
                    }
                    break;
                case "down" or "drag" or "up" when n.Length == 2:
                    Host.Pointer(words[0], new Vector2(n[0], n[1]));
                    break;
                case "pinch" when n.Length == 4:
                    Host.Pinch(new Vector2(n[0], n[1]), new Vector2(n[2], n[3]));
                    break;
                case "key":
                    Host.Key();
                    break;
                case "screen":
                    Console.Write(Shown.Screen());
                    break;
                default:
                    Console.WriteLine("commands: wait S | tap NAME | down X Y | drag X Y | up X Y | pinch X1 Y1 X2 Y2 | key | screen");
                    break;
            }
        }
        return 0;
    }
}

/// <summary>
/// What the screen shows: the views a scene marks, every active text, the animations playing and
/// the scene's moving bodies.
/// </summary>
public static class Shown
{
    static string[] views = new string[0];
    public static Func<IEnumerable<string>> Bodies = () => new string[0];

    public static void Views(params string[] names)
    {
        views = names;
    }

    public static string Screen()
    {
        var lines = new List<string> { $"-- screen at {Time.time:0.00}s" };
        List<GameObject> on = Host.Objects().ToList();
        lines.Add("views on: " + string.Join(", ", views.Where(v => on.Any(g => g.name == v))));
        foreach (GameObject g in on)
        {
            string text = g.GetComponent<Text>()?.text ?? g.GetComponent<TMP_Text>()?.text;
            if (!string.IsNullOrEmpty(text))
            {
                lines.Add($"  {g.transform.parent?.name}/{g.name}: {text.Replace("\n", " ")}");
            }
        }
        IEnumerable<string> animations = on.Select(g => g.GetComponent<Animator>()).Where(a => a != null && a.enabled && a.state != "")
            .Select(a => $"{a.name} {a.state}");
        lines.Add("animations: " + string.Join(", ", animations));
        lines.AddRange(Bodies());
        return string.Join("\n", lines) + "\n";
    }
}
