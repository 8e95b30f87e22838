// Stand-in for the Unity engine's player loop: scene roots, Awake/Start/FixedUpdate/Update/
// LateUpdate by name, coroutines, Invoke, Destroy at the end of the frame, Instantiate, and scene
// loading from the builders the host registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        internal const float FrameTime = 1f / 60f;

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        internal static bool loading;
        internal static int frame;
        internal static float levelLoadTime;
        static string sceneToLoad;

        internal static void AddRoot(GameObject go)
        {
            go.inScene = true;
            roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go) => roots.Remove(go);

        internal static IEnumerable<GameObject> Roots() => roots.ToList();

        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
            {
                foreach (GameObject g in Tree(child.gameObject))
                {
                    yield return g;
                }
            }
        }

        internal static IEnumerable<GameObject> AllObjects() => Roots().SelectMany(Tree);

        static IEnumerable<MonoBehaviour> Running() => AllObjects().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        /***************************** MESSAGES *****************************/
        static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name);
                }
                methods[(type, name)] = m;
            }
            return m;
        }

        internal static void Send(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = Method(mb.GetType(), name);
            if (m == null || !mb.alive)
            {
                return;
            }
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
                if (result is IEnumerator routine)
                {
                    StartCoroutine(mb, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken)
            {
                return;
            }
            mb.awoken = true;
            pendingStart.Add(mb);
            Send(mb, "Awake");
        }

        internal static void AwakeTree(GameObject go)
        {
            if (loading || !go.activeInHierarchy)
            {
                return;
            }
            foreach (GameObject g in Tree(go).Where(g => g.activeInHierarchy))
            {
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    Awake(mb);
                }
            }
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in pendingStart.ToList())
            {
                if (!mb.alive)
                {
                    pendingStart.Remove(mb);
                }
                else if (mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    pendingStart.Remove(mb);
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
        }

        static void Broadcast(string name)
        {
            foreach (MonoBehaviour mb in Running())
            {
                if (mb.started && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    Send(mb, name);
                }
            }
        }

        /***************************** FRAMES *****************************/
        internal static bool Frame()
        {
            frame++;
            // Each frame advances time by exactly 1/60 s, unlike Unity, which measures the real
            // frame time. With the 0.02 s fixed step, the loop below runs FixedUpdate zero times
            // or once per frame. For example, frame 1 (t≈0.0167) runs no fixed step, and frame 2
            // (t≈0.0333) runs the step at 0.02.
            float now = frame * FrameTime;
            bool fixedStep = false;
            RunStarts();
            while (Time.fixedTime + Time.fixedDeltaTime <= now + 1e-5f)
            {
                fixedStep = true;
                Time.fixedTime += Time.fixedDeltaTime;
                Time.time = Time.fixedTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Step();
                RunStarts();
            }
            Time.time = now;
            Time.deltaTime = FrameTime;
            Broadcast("Update");
            RunInvokes();
            RunCoroutines();
            Broadcast("LateUpdate");
            RunDestroys();
            string name = sceneToLoad;
            if (name != null)
            {
                sceneToLoad = null;
                LoadNow(name);
            }
            Input.EndFrame();
            // The host stops at no frame that loads a scene, so what it shows next has started.
            return fixedStep && name == null;
        }

        /***************************** COROUTINES AND INVOKE *****************************/
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.steppedFrame = frame;
            if (!c.routine.MoveNext())
            {
                c.done = true;
                return;
            }
            // Only WaitForSeconds delays a routine. Any other yielded value, including null,
            // WaitForFixedUpdate, WaitForEndOfFrame or a nested coroutine, resumes the routine in
            // the next frame's coroutine pass. Unity instead waits for the fixed step, for the end
            // of the frame or for the nested routine to finish.
            c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner))
            {
                c.done = true;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.done && (!c.owner.alive || !c.owner.gameObject.activeInHierarchy))
                {
                    c.done = true;
                }
                if (!c.done && c.steppedFrame < frame && Time.time >= c.resumeAt)
                {
                    Step(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) =>
            invokes.Add((owner, method, Time.time + delay));

        static void RunInvokes()
        {
            foreach (var call in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(call);
                Send(call.owner, call.method);
            }
        }

        /***************************** DESTROY *****************************/
        internal static void Destroy(Object obj, float delay)
        {
            if (obj is not null)
            {
                destroys.Add((obj, Time.time + delay));
            }
        }

        static void RunDestroys()
        {
            foreach (var d in destroys.Where(d => d.at <= Time.time).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (GameObject g in Tree(go).Reverse())
                {
                    foreach (Component c in g.components.ToList())
                    {
                        DestroyNow(c);
                    }
                    g.destroyed = true;
                }
                go.transform.Detach();
                roots.Remove(go);
                return;
            }
            if (obj is MonoBehaviour mb && mb.awoken)
            {
                // Only OnDestroy is sent here, whereas Unity first calls OnDisable on an enabled
                // behaviour of an active object.
                Send(mb, "OnDestroy");
            }
            obj.destroyed = true;
            if (obj is Component comp && !(obj is Transform))
            {
                comp.gameObject.components.Remove(comp);
            }
        }

        /***************************** SCENES *****************************/
        internal static void LoadScene(string name) => sceneToLoad = name;

        internal static void LoadNow(string name)
        {
            foreach (GameObject root in Roots().Where(r => !r.keepOnLoad))
            {
                DestroyNow(root);
            }
            loading = true;
            try
            {
                scenes[name]();
            }
            finally
            {
                loading = false;
            }
            levelLoadTime = Time.time;
            foreach (GameObject root in Roots())
            {
                AwakeTree(root);
            }
            RunDestroys();
        }

        internal static void Reset()
        {
            foreach (GameObject root in Roots())
            {
                DestroyNow(root);
            }
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            pendingStart.Clear();
            sceneToLoad = null;
            frame = 0;
            Time.time = Time.fixedTime = levelLoadTime = 0;
        }

        /***************************** INSTANTIATE *****************************/
        /// <summary>
        /// Copies a whole hierarchy with its components; references that point into the original
        /// hierarchy point into the copy.
        /// </summary>
        internal static GameObject Clone(GameObject original, Transform parent, out Dictionary<Object, Object> map)
        {
            map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, map);
            copy.name = original.name + "(Clone)";
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            foreach (Object o in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                Remap(o, map);
            }
            AwakeTree(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name)
            {
                activeFlag = original.activeFlag,
                layer = original.layer,
                tag = original.tag,
            };
            Transform from = original.transform, to = copy.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            map[original] = copy;
            map[from] = to;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                // The copy shares every field value with the original, including private and
                // non-serialized fields, and its lists and other reference-type fields point to
                // the same instances. Unity's Instantiate copies only serialized fields, giving
                // the copy its own serialized lists, and leaves the other fields at their initial
                // values.
                Component cc = (Component)c.ShallowCopy();
                cc.gameObject = copy;
                cc.Cloned();
                if (cc is MonoBehaviour mb)
                {
                    mb.awoken = mb.started = false;
                }
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in from.children)
            {
                CopyTree(child.gameObject, map).transform.SetParent(to, false);
            }
            return copy;
        }

        static void Remap(Object o, Dictionary<Object, Object> map)
        {
            for (Type t = o.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(o);
                    // Only a field holding a single Object or an Object array is redirected into
                    // the copy. Object references inside a List or a nested class still point into
                    // the original, unlike Unity, which remaps serialized references wherever they
                    // sit.
                    if (value is Object ref1 && map.TryGetValue(ref1, out Object mapped))
                    {
                        f.SetValue(o, mapped);
                    }
                    else if (value is Object[] arr && arr.Any(x => x is not null && map.ContainsKey(x)))
                    {
                        Array copy = Array.CreateInstance(f.FieldType.GetElementType(), arr.Length);
                        for (int i = 0; i < arr.Length; i++)
                        {
                            copy.SetValue(arr[i] is not null && map.TryGetValue(arr[i], out Object m) ? m : arr[i], i);
                        }
                        f.SetValue(o, copy);
                    }
                }
            }
        }
    }
}
