/*
 * Holds a persistent singleton, static game-state flags and static haptic wrappers. Instance()
 * finds the object lazily. Awake keeps the first instance across scene loads and destroys any
 * later copy, so duplicates placed in new scenes disappear. Each Trigger method maps to one
 * MMVibrationManager haptic type and needs no instance.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Advertisements;
using MoreMountains.NiceVibrations;

public class MyGameManager : MonoBehaviour
{
    private static MyGameManager _instance;

    public static MyGameManager Instance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<MyGameManager>();
            DontDestroyOnLoad(_instance.gameObject);
        }

        return _instance;
    }

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            // Passing the component keeps its whole root GameObject alive across scene loads.
            DontDestroyOnLoad(this);
        }
        else if (this != _instance)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Static fields belong to the type, so their values outlive scene reloads.
    /// </summary>
    public static bool isGamePlaying = false;

    public static int roundTimes = 0;

    public void CheckRateView()
    {
        // Once the rate prompt has been clicked the check ends early. Otherwise the required level
        // defaults to 5 when none is saved.
        if (PlayerPrefs.GetInt(Constants.HAVE_CLICKED_RATE, 0) == 1)
        {
            return;
        }

        var arr = Constants.GetRankLevel();
        var rankLevel = arr[0];
        var needRankLevel = PlayerPrefs.GetInt(Constants.RATE_NEED_LEVEL, 5);
        if (rankLevel >= needRankLevel)
        {
        }
    }

    public static void TriggerSuccess()
    {
        MMVibrationManager.Haptic(HapticTypes.Success);
    }

    public static void TriggerWarning()
    {
        MMVibrationManager.Haptic(HapticTypes.Warning);
    }

    public static void TriggerFailure()
    {
        MMVibrationManager.Haptic(HapticTypes.Failure);
    }

    public static void TriggerLightImpact()
    {
        MMVibrationManager.Haptic(HapticTypes.LightImpact);
    }

    public static void TriggerMediumImpact()
    {
        MMVibrationManager.Haptic(HapticTypes.MediumImpact);
    }

    public static void TriggerHeavyImpact()
    {
        MMVibrationManager.Haptic(HapticTypes.HeavyImpact);
    }
}
