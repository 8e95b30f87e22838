// Stand-in for the Unity engine's object model: Object (a destroyed object equals null),
// GameObject, Component, Behaviour, MonoBehaviour and Transform, with the members the scripts call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public string name
        {
            get => this is Component c ? c.gameObject.name : objectName;
            set => objectName = value;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        internal Object ShallowCopy() => (Object)MemberwiseClone();

        public static void Destroy(Object obj, float t = 0f) => World.Destroy(obj, t);

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component).gameObject;
            go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original is GameObject go)
            {
                return (T)(Object)World.Clone(go, parent, out _);
            }
            Component c = (Component)(Object)original;
            World.Clone(c.gameObject, parent, out var map);
            return (T)map[c];
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return World.AllObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool inScene;
        internal bool keepOnLoad;

        public int layer;
        public string tag = "Untagged";

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            World.AddRoot(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => activeFlag;

        public bool activeInHierarchy =>
            activeFlag && !destroyed && (transform.parent == null ? inScene : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeFlag == value)
            {
                return;
            }
            activeFlag = value;
            if (value)
            {
                World.AwakeTree(this);
            }
        }

        public bool CompareTag(string t) => tag == t;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>()
        {
            foreach (GameObject g in World.Tree(this).Where(g => g.activeInHierarchy || g == this))
            {
                T found = g.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy && !World.loading)
            {
                World.Awake(mb);
            }
            return c;
        }

        public void SendMessageUpwards(string methodName)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    World.Send(mb, methodName);
                }
            }
        }

        /// <summary>
        /// Finds an active object by name, or by a path of names from a root.
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (GameObject root in World.Roots().Where(r => r.activeInHierarchy))
            {
                if (parts.Length > 1)
                {
                    Transform t = root.name == parts[0] ? root.transform.Find(string.Join("/", parts.Skip(1))) : null;
                    if (t != null && t.gameObject.activeInHierarchy)
                    {
                        return t.gameObject;
                    }
                    continue;
                }
                GameObject g = World.Tree(root).FirstOrDefault(o => o.name == name && o.activeInHierarchy);
                if (g != null)
                {
                    return g;
                }
            }
            return null;
        }

        public override string ToString() => name;
    }

    public class Component : Object
    {
        GameObject owner;

        public GameObject gameObject
        {
            get => owner;
            internal set => owner = value;
        }

        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        internal bool alive => !destroyed && !owner.destroyed;
        internal virtual void Cloned() { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => World.StartCoroutine(this, routine);
        public void StopAllCoroutines() => World.StopCoroutines(this);
        public void Invoke(string methodName, float time) => World.Invoke(this, methodName, time);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int steppedFrame;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public enum Space { World, Self }

    public sealed class Transform : Component, IEnumerable
    {
        Transform parentTrans;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentTrans;
            set => SetParent(value);
        }

        /// <summary>
        /// Moves this object under a new parent, keeping its place in the world when worldStays.
        /// </summary>
        public void SetParent(Transform newParent, bool worldStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (parentTrans != null)
            {
                parentTrans.children.Remove(this);
            }
            else
            {
                World.RemoveRoot(gameObject);
            }
            parentTrans = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            else
            {
                World.AddRoot(gameObject);
            }
            if (worldStays)
            {
                position = pos;
                rotation = rot;
            }
        }

        internal void Detach()
        {
            if (parentTrans != null)
            {
                parentTrans.children.Remove(this);
                parentTrans = null;
            }
        }

        public Transform root => parentTrans == null ? this : parentTrans.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 lossyScale => parentTrans == null ? localScale : Vector3.Scale(parentTrans.lossyScale, localScale);

        public Vector3 position
        {
            get => parentTrans == null ? localPosition : parentTrans.TransformPoint(localPosition);
            set => localPosition = parentTrans == null ? value : parentTrans.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTrans == null ? localRotation : parentTrans.rotation * localRotation;
            set => localRotation = parentTrans == null ? value : Quaternion.Inverse(parentTrans.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.World)
            {
                rotation = Quaternion.Euler(eulers) * rotation;
            }
            else
            {
                localRotation = localRotation * Quaternion.Euler(eulers);
            }
        }

        /// <summary>
        /// Finds a child by name, or a descendant by a path of names; inactive ones too.
        /// </summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }
    }
}
