// Stand-in for the Unity engine's rendering side, with no picture drawn: Material properties and
// keywords, Renderer materials (an own copy on first use of .material), LineRenderer points, the
// Camera's screen maths on a 1080x1920 screen, Animator states and ParticleSystem playing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        readonly HashSet<string> keywords = new HashSet<string>();

        public Material(string name) { this.name = name; }

        public Material(Material source)
        {
            name = source.name;
            properties = new Dictionary<string, object>(source.properties);
            keywords = new HashSet<string>(source.keywords);
        }

        T Get<T>(string key) => properties.TryGetValue(key, out object v) ? (T)v : default;

        public Color color
        {
            get => properties.ContainsKey("_Color") ? GetColor("_Color") : Color.white;
            set => SetColor("_Color", value);
        }

        public float GetFloat(string key) => Get<float>(key);
        public void SetFloat(string key, float value) => properties[key] = value;
        public int GetInt(string key) => Get<int>(key);
        public void SetInt(string key, int value) => properties[key] = value;
        public Color GetColor(string key) => Get<Color>(key);
        public void SetColor(string key, Color value) => properties[key] = value;
        public Vector3 GetVector(string key) => Get<Vector3>(key);
        public void SetVector(string key, Vector3 value) => properties[key] = value;

        public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
    }

    public class Renderer : Component
    {
        Material[] materials = { null };
        bool ownCopy;

        public Material sharedMaterial
        {
            get => materials[0];
            set => materials = new[] { value };
        }

        public Material[] sharedMaterials
        {
            get => (Material[])materials.Clone();
            set => materials = (Material[])value.Clone();
        }

        public Material material
        {
            get
            {
                if (!ownCopy && materials[0] != null)
                {
                    // The copy keeps the source's name here, whereas Unity appends " (Instance)"
                    // to the name of the material it instantiates.
                    materials[0] = new Material(materials[0]);
                }
                ownCopy = true;
                return materials[0];
            }
            set
            {
                materials = new[] { value };
                ownCopy = true;
            }
        }

        internal override void Cloned() => ownCopy = false;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];

        public int positionCount
        {
            get => points.Length;
            set => Array.Resize(ref points, value);
        }

        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Screen maths in this stub use this fixed 1080x1920 portrait size, unlike Unity, which
        /// uses the real screen or window size.
        /// </summary>
        public const int ScreenWidth = 1080, ScreenHeight = 1920;
        public float fieldOfView = 60f;

        public static Camera main => World.AllObjects().Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / ScreenWidth, p.y / ScreenHeight, p.z);

        float TanHalf => (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Ray ScreenPointToRay(Vector3 p)
        {
            float aspect = (float)ScreenWidth / ScreenHeight;
            float vx = (p.x / ScreenWidth * 2 - 1) * TanHalf * aspect, vy = (p.y / ScreenHeight * 2 - 1) * TanHalf;
            return new Ray(transform.position, transform.rotation * new Vector3(vx, vy, 1));
        }

        /// <summary>
        /// The pixel where a world point shows, and its depth in front of the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float aspect = (float)ScreenWidth / ScreenHeight;
            float sx = v.x / v.z / (TanHalf * aspect), sy = v.y / v.z / TanHalf;
            return new Vector3((sx + 1) / 2 * ScreenWidth, (sy + 1) / 2 * ScreenHeight, v.z);
        }
    }

    public class Animator : Behaviour
    {
        public string state = string.Empty;

        public void Play(string stateName, int layer = -1) => state = stateName;
        /// <summary>
        /// The state switches at once and transitionDuration is ignored, unlike Unity, which blends
        /// into the new state over that time.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) => state = stateName;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        /// <summary>
        /// withChildren is ignored and isPlaying stays true, unlike Unity, where isPlaying turns
        /// false once the system has finished.
        /// </summary>
        public void Play(bool withChildren = true) => isPlaying = true;
    }
}
