// Stand-ins and small replacements for the plug-ins the scripts call: Unity Ads (never ready
// unless a test makes it ready), NiceVibrations and HapticUnitySoup haptics (a printed line per
// call), EZCameraShake's CameraShaker, WeaponTrail, the X-ray shader's MKXRayMaterialHelper and
// RootMotion's biped ragdoll creator. Each is written from what the scripts call.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public System.Action<ShowResult> resultCallback;
    }

    /// <summary>
    /// Prints one line per call; no advert is ready unless a test sets ready. A shown advert reports
    /// shownResult, which a test may set to a skip.
    /// </summary>
    public static class Advertisement
    {
        internal static bool ready;
        internal static ShowResult shownResult = ShowResult.Finished;

        public static bool isInitialized { get; internal set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            System.Console.WriteLine($"[ads] initialize {gameId}");
        }

        public static bool IsReady()
        {
            System.Console.WriteLine($"[ads] ready: {ready}");
            return ready;
        }

        public static void Show() => System.Console.WriteLine("[ads] show default advert");

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = ready ? shownResult : ShowResult.Failed;
            System.Console.WriteLine($"[ads] show {placementId}: {result}");
            options?.resultCallback?.Invoke(result);
        }
    }
}

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { Success, Warning, Failure, LightImpact, MediumImpact, HeavyImpact }

    public static class MMVibrationManager
    {
        static bool active = true;

        public static void SetHapticsActive(bool value)
        {
            active = value;
            System.Console.WriteLine($"[haptic] haptics {(value ? "on" : "off")}");
        }

        public static void Haptic(HapticTypes type)
        {
            if (active)
            {
                System.Console.WriteLine($"[haptic] {type}");
            }
        }
    }
}

public enum ImpactFeedback { Light }

public static class HapticUnitySoupManager
{
    public static void Vibrate(ImpactFeedback feedback) => System.Console.WriteLine($"[haptic] impact {feedback}");
}

namespace EZCameraShake
{
    /// <summary>
    /// Adds a shake to the local position of its object after the other LateUpdates; each shake
    /// rises over its fade-in time and dies away over its fade-out time.
    /// </summary>
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;

        readonly List<(float magnitude, float fadeIn, float fadeOut, float start)> shakes = new List<(float, float, float, float)>();
        Vector3 offset, lastSet;

        void Awake()
        {
            Instance = this;
        }

        public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            shakes.Add((magnitude, fadeInTime, fadeOutTime, Time.time));
        }

        void LateUpdate()
        {
            Vector3 rest = transform.localPosition == lastSet ? transform.localPosition - offset : transform.localPosition;
            float amount = 0f;
            foreach (var s in shakes)
            {
                float t = Time.time - s.start;
                amount += s.magnitude * (t < s.fadeIn ? t / s.fadeIn : Mathf.Clamp01(1 - (t - s.fadeIn) / s.fadeOut));
            }
            shakes.RemoveAll(s => Time.time - s.start >= s.fadeIn + s.fadeOut);
            offset = Random.onUnitSphere * amount;
            transform.localPosition = lastSet = rest + offset;
        }
    }
}

/// <summary>
/// Keeps the points its transform passed while the trail is on, dropping those older than the
/// trail time.
/// </summary>
public class WeaponTrail : MonoBehaviour
{
    readonly List<(Vector3 point, float time)> points = new List<(Vector3, float)>();
    float trailTime;
    bool on;

    public IEnumerable<Vector3> Points => points.Select(p => p.point);

    public void SetTime(float trailTime, float fadeInTime, float fadeOutTime) => this.trailTime = trailTime;

    public void StartTrail(float startWidth, float fadeInTime) => on = true;

    public void Itterate(float itterateTime)
    {
        if (on)
        {
            points.Add((transform.position, itterateTime));
        }
    }

    public void UpdateTrail(float currentTime, float deltaTime) => points.RemoveAll(p => currentTime - p.time > trailTime);
}

/// <summary>
/// Reads and writes the X-ray shader's settings on a material.
/// </summary>
public static class MKXRayMaterialHelper
{
    public static Color GetEmissionColor(Material m) => m.GetColor("_EmissionColor");
    public static void SetEmissionColor(Material m, Color c) => m.SetColor("_EmissionColor", c);
    public static float GetXRayInside(Material m) => m.GetFloat("_XRayInside");
    public static void SetXRayInside(Material m, float v) => m.SetFloat("_XRayInside", v);
    public static float GetXRayRimSize(Material m) => m.GetFloat("_XRayRimSize");
    public static void SetXRayRimSize(Material m, float v) => m.SetFloat("_XRayRimSize", v);
    public static float GetDissolveAmount(Material m) => m.GetFloat("_DissolveAmount");
    public static void SetDissolveAmount(Material m, float v) => m.SetFloat("_DissolveAmount", v);
    public static Vector3 GetDissolveAnimationDirection(Material m) => m.GetVector("_DissolveAnimationDirection");
    public static void SetDissolveAnimationDirection(Material m, Vector3 v) => m.SetVector("_DissolveAnimationDirection", v);
    public static float GetNoiseAnimationSpeed(Material m) => m.GetFloat("_NoiseAnimationSpeed");
    public static void SetNoiseAnimationSpeed(Material m, float v) => m.SetFloat("_NoiseAnimationSpeed", v);
}

namespace RootMotion.Dynamics
{
    /// <summary>
    /// The bones of a character: every object under its Animator.
    /// </summary>
    public class BipedRagdollReferences
    {
        public Transform root;
        public Transform[] bones;

        public static BipedRagdollReferences FromAvatar(Animator animator)
        {
            return new BipedRagdollReferences
            {
                root = animator.transform,
                bones = World.Tree(animator.gameObject).Skip(1).Select(g => g.transform).ToArray(),
            };
        }
    }

    /// <summary>
    /// Plain ragdoll: each bone gets a Rigidbody, sharing the total mass, and a collider.
    /// </summary>
    public static class BipedRagdollCreator
    {
        public class Options
        {
            public float weight = 75f;
        }

        public static Options AutodetectOptions(BipedRagdollReferences references) => new Options();

        public static void Create(BipedRagdollReferences references, Options options)
        {
            foreach (Transform bone in references.bones)
            {
                bone.gameObject.AddComponent<Rigidbody>().mass = options.weight / references.bones.Length;
                bone.gameObject.AddComponent<SphereCollider>();
            }
        }
    }
}
