using UnityEngine;
using UnityEngine.Advertisements;

public class MyAdsHelper : MonoBehaviour
{
    public RewardAdsMoneyDelegate RewardAdsMoneyEvent;
    public RewardAdsContinueDelegate RewardAdsContinueEvent;

    public enum AdsRewardType
    {
        Money,
        Continue
    }

    private static MyAdsHelper _instance;

    public static MyAdsHelper instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<MyAdsHelper>();
                DontDestroyOnLoad(_instance.gameObject);
            }

            return _instance;
        }
    }

    private string gameIdIOS = "YOUR_IOS_GAME_ID";
    private string gameIdAndroid = "YOUR_ANDROID_GAME_ID";

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != _instance)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        InitAds();
        PlayerPrefs.SetInt(CirclePoolCanvas.SHOW_FAIL_ADS, 0);
    }

    void InitAds()
    {
        if (Advertisement.isInitialized)
        {
            return;
        }

#if UNITY_IOS
            Advertisement.Initialize(gameIdIOS, false);
#elif UNITY_ANDROID
        Advertisement.Initialize(gameIdAndroid, false);
#endif
    }

    public void ShowDefaultAd()
    {
        if (!Advertisement.isInitialized)
        {
            InitAds();
        }
#if UNITY_IOS
            if (!Advertisement.IsReady())
            {
                return;
            }
            Advertisement.Show();
#elif UNITY_ANDROID
        if (!Advertisement.IsReady())
        {
            return;
        }

        Advertisement.Show();
#endif
    }

    public void ShowRewardedAd(AdsRewardType rewardType = AdsRewardType.Money)
    {
#if UNITY_IOS
            if (!Advertisement.IsReady())
            {
                return;
            }

            if (rewardType == AdsRewardType.Money)
            {
                ShowOptions adsOptions = new ShowOptions();
                adsOptions.resultCallback = RewardedMoneyCallback;
                Advertisement.Show("rewardedVideo", adsOptions);
            }
            else if (rewardType == AdsRewardType.Continue)
            {
                ShowOptions adsOptions = new ShowOptions();
                adsOptions.resultCallback = RewardedContinueCallback;
                Advertisement.Show("rewardedVideo", adsOptions);
            }
#elif UNITY_ANDROID
        if (!Advertisement.IsReady())
        {
            return;
        }

        if (rewardType == AdsRewardType.Money)
        {
            ShowOptions adsOptions = new ShowOptions();
            adsOptions.resultCallback = RewardedMoneyCallback;
            Advertisement.Show("rewardedVideo", adsOptions);
        }
        else if (rewardType == AdsRewardType.Continue)
        {
            ShowOptions adsOptions = new ShowOptions();
            adsOptions.resultCallback = RewardedContinueCallback;
            Advertisement.Show("rewardedVideo", adsOptions);
        }
#endif
    }

    public void RewardedMoneyCallback(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            if (RewardAdsMoneyEvent != null)
            {
                RewardAdsMoneyEvent();
            }
        }
    }

    private void RewardedContinueCallback(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            if (RewardAdsContinueEvent != null)
            {
                RewardAdsContinueEvent();
            }
        }
    }
}
