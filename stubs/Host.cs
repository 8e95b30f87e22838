// The host's side of the engine stand-in, which Unity's player and a phone would play: register
// scene builders and prefabs, load a scene, run frames, and feed taps, touches, pinches and keys.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace EngineHost
{
    public static class Host
    {
        public static void RegisterScene(string name, Action build) => World.scenes[name] = build;

        /// <summary>
        /// Makes the object an asset: out of the scene, it never runs.
        /// </summary>
        public static GameObject AsPrefab(GameObject go)
        {
            World.RemoveRoot(go);
            go.inScene = false;
            return go;
        }

        /// <summary>
        /// Resources.Load&lt;GameObject&gt;(path) returns this prefab.
        /// </summary>
        public static void RegisterPrefab(string path, GameObject prefab) => World.prefabs[path] = AsPrefab(prefab);

        /// <summary>
        /// Empties the world and starts PlayerPrefs from the file, or empty in memory.
        /// </summary>
        public static void Reset(string prefsFile = null)
        {
            World.Reset();
            PlayerPrefs.FilePath = prefsFile;
            Input.touches.Clear();
            Input.mouseDown = Input.keyDown = EventSystem.pointerOnUI = false;
            Advertisement.ready = Advertisement.isInitialized = false;
            Advertisement.shownResult = ShowResult.Finished;
        }

        public static void Load(string scene) => World.LoadNow(scene);

        public static bool HasScene(string scene) => World.scenes.ContainsKey(scene);

        public static void Wait(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds / World.FrameTime); i < n; i++)
            {
                World.Frame();
            }
        }

        static void UntilPhysicsStep()
        {
            while (!World.Frame())
            {
            }
        }

        public static IEnumerable<GameObject> Objects() => World.AllObjects().Where(g => g.activeInHierarchy);

        /// <summary>
        /// The object at a path of names from a root, active or not.
        /// </summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/', 2);
            GameObject root = World.Roots().FirstOrDefault(r => r.name == parts[0]);
            return parts.Length == 1 || root == null ? root : root.transform.Find(parts[1])?.gameObject;
        }

        /// <summary>
        /// Clicks the Button or flips the Toggle on the active object of that name.
        /// </summary>
        public static bool Tap(string name)
        {
            GameObject go = Objects().FirstOrDefault(g => g.name == name && (g.GetComponent<Button>() != null || g.GetComponent<Toggle>() != null));
            if (go == null)
            {
                return false;
            }
            Input.mouseDown = EventSystem.pointerOnUI = true;
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle != null)
            {
                toggle.isOn = !toggle.isOn;
            }
            go.GetComponent<Button>()?.onClick.Invoke();
            UntilPhysicsStep();
            return true;
        }

        /// <summary>
        /// A finger at a screen pixel: kind is down, drag or up. Touch 0 shows it and the pointer
        /// areas of the scene get it.
        /// </summary>
        public static void Pointer(string kind, Vector2 position)
        {
            Vector2 last = Input.touches.Count > 0 ? Input.touches[0].position : position;
            TouchPhase phase = kind == "down" ? TouchPhase.Began : kind == "drag" ? TouchPhase.Moved : TouchPhase.Ended;
            if (phase == TouchPhase.Began)
            {
                Input.touches.Clear();
                Input.mouseDown = true;
            }
            EventSystem.pointerOnUI = false;
            Input.touches.RemoveAll(t => t.fingerId == 0);
            Input.touches.Insert(0, new Touch { fingerId = 0, position = position, deltaPosition = position - last, phase = phase });
            if (phase == TouchPhase.Ended)
            {
                Input.touches.RemoveAll(t => t.fingerId != 0);
            }
            var data = new PointerEventData { position = position };
            foreach (EventTrigger trigger in Objects().SelectMany(g => g.components.OfType<EventTrigger>()).Where(t => t.enabled))
            {
                (phase == TouchPhase.Began ? trigger.pointerDown : phase == TouchPhase.Moved ? trigger.drag : trigger.pointerUp).Invoke(data);
            }
            UntilPhysicsStep();
        }

        /// <summary>
        /// Two fingers: the first call puts them down, later calls move them; Pointer up lifts them.
        /// </summary>
        public static void Pinch(Vector2 a, Vector2 b)
        {
            bool begin = Input.touches.Count < 2;
            if (begin)
            {
                Input.touches.Clear();
            }
            Vector2[] at = { a, b };
            for (int i = 0; i < 2; i++)
            {
                Vector2 last = begin ? at[i] : Input.touches[i].position;
                Touch t = new Touch { fingerId = i, position = at[i], deltaPosition = at[i] - last, phase = begin ? TouchPhase.Began : TouchPhase.Moved };
                if (begin)
                {
                    Input.touches.Add(t);
                }
                else
                {
                    Input.touches[i] = t;
                }
            }
            EventSystem.pointerOnUI = false;
            UntilPhysicsStep();
        }

        public static void Key()
        {
            Input.keyDown = true;
            UntilPhysicsStep();
        }
    }
}
