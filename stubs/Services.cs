// Stand-in for the Unity engine's services: Time, Debug.Log to standard output, PlayerPrefs kept
// in a plain file, Resources (data files from Resources/ beside the program, prefabs the host
// registered), Input fed by the host, audio that prints a line per call, and the inspector
// attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static float deltaTime = World.FrameTime;
        public static float fixedTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeSinceLevelLoad => time - World.levelLoadTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>
    /// Values live in memory; when FilePath is set they are read from it and written back on every
    /// change, one "key&lt;TAB&gt;type&lt;TAB&gt;value" line each.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string filePath;

        public static string FilePath
        {
            get => filePath;
            set
            {
                filePath = value;
                values.Clear();
                if (value == null || !File.Exists(value))
                {
                    return;
                }
                foreach (string[] p in File.ReadAllLines(value).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                {
                    values[p[0]] = p[1] == "int" ? int.Parse(p[2], CultureInfo.InvariantCulture) : p[2];
                }
            }
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        static void Set(string key, object value)
        {
            values[key] = value;
            if (filePath != null)
            {
                // The whole file is rewritten on every set, unlike Unity, which writes PlayerPrefs
                // to disk only on Save or when the application quits.
                File.WriteAllLines(filePath, values.Select(kv =>
                    $"{kv.Key}\t{(kv.Value is int ? "int" : "string")}\t{Convert.ToString(kv.Value, CultureInfo.InvariantCulture)}"));
            }
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject))
            {
                return World.prefabs.TryGetValue(path, out GameObject prefab) ? (T)(Object)prefab : null;
            }
            // If no Resources folder sits beside the program, Directory.GetFiles throws here,
            // unlike Unity, whose Resources.Load returns null for anything it cannot find.
            // Otherwise the first file matching the path with any extension is read as text.
            string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
            return file == null ? null : (T)(Object)new TextAsset { name = path, text = File.ReadAllText(file) };
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>
    /// The host sets the touches and presses; they move on to the next phase at the end of every
    /// frame.
    /// </summary>
    public static class Input
    {
        internal static readonly List<Touch> touches = new List<Touch>();
        internal static bool mouseDown, keyDown;

        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        /// <summary>
        /// Only button 0 is reported. Every other button always gives false, unlike Unity, which
        /// also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool anyKeyDown => keyDown || mouseDown;

        internal static void EndFrame()
        {
            mouseDown = keyDown = false;
            touches.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < touches.Count; i++)
            {
                touches[i] = new Touch { fingerId = touches[i].fingerId, position = touches[i].position, phase = TouchPhase.Stationary };
            }
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine($"[audio] {name} plays {clip?.name}{(loop ? " (loop)" : "")}");
        }

        public void Pause()
        {
            isPlaying = false;
            Console.WriteLine($"[audio] {name} pauses {clip?.name}");
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) =>
            Console.WriteLine($"[audio] {clip?.name} at {position} volume {volume:0.##}");
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }
}
