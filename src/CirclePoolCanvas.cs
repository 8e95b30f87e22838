/*
 * Drives the pool HUD and the progress kept in PlayerPrefs: level number, diamonds, running score,
 * remaining balls and the win and fail screens. Start loads the saved score, fills every label,
 * and shows an ad if the previous run ended in a fail. Score gains are counted up one point per
 * frame in Update by moving the saved score toward totalScore. OnLevelWin advances the saved
 * level, while OnLevelFail clears the score and flags an ad for the next load.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class CirclePoolCanvas : MonoBehaviour
{
    [SerializeField] GameObject homeView;

    [SerializeField] TextMeshProUGUI levelBgText;
    [SerializeField] TextMeshProUGUI levelText;

    [SerializeField] GameObject gameView;

    [SerializeField] TextMeshProUGUI scoreBgText;
    [SerializeField] TextMeshProUGUI scoreText;


    [SerializeField] Text ballBgText;
    [SerializeField] Text ballText;

    [SerializeField] Text diamondBgText;
    [SerializeField] Text diamondText;

    [SerializeField] GameObject winCube;
    [SerializeField] GameObject failCube;

    [SerializeField] GameObject tapTipView;

    /// <summary>
    /// These are PlayerPrefs keys, and MyAdsHelper also writes SHOW_FAIL_ADS.
    /// </summary>
    public static readonly string DIAMOND_COUNT = "circle_pool_diamond_count";

    public static readonly string LEVEL_COMPLETED = "circle_pool_level_completed";
    public static readonly string SCORE_CURRENT = "circle_pool_score_current";
    public static readonly string LAST_MAP_SEED = "circle_pool_last_map_seed";
    public static readonly string SHOW_FAIL_ADS = "circle_pool_show_fail_ads";

    [Header("Test")]
    [SerializeField] Button restartBtn;

    int ballCount = 3;
    int totalScore;
    bool isUpdatingScore;

    // Start is called before the first frame update
    void Start()
    {
        // This test button reloads the same scene, as TapToLoadNewLevel does.
        restartBtn.onClick.AddListener(() =>
        {
            SceneManager.LoadScene("MyCirclePool");
        });
        totalScore = PlayerPrefs.GetInt(SCORE_CURRENT, 0);
        UpdateLevelText();
        UpdateDiamondText();
        UpdateBallText();
        UpdateScoreText();

        if (PlayerPrefs.GetInt(SHOW_FAIL_ADS, 0) == 1)
        {
            MyAdsHelper.instance.ShowDefaultAd();
            PlayerPrefs.SetInt(SHOW_FAIL_ADS, 0);
        }
    }

    public void TapToStartGame()
    {
        homeView.SetActive(false);
        gameView.SetActive(true);
    }

    public void TapToLoadNewLevel()
    {
        SceneManager.LoadScene("MyCirclePool");
    }

    public void UpdateLevelText()
    {
        int levelCompleted = PlayerPrefs.GetInt(LEVEL_COMPLETED, 0);
        // The saved value counts completed levels, so the level shown is one higher: with 0
        // completed it shows LEVEL 1.
        levelCompleted += 1;

        levelBgText.text = string.Format("LEVEL {0}", levelCompleted);
        levelText.text = string.Format("LEVEL {0}", levelCompleted);
    }

    public void UpdateScoreText(int add = 0)
    {
        // With add 0 the labels are refreshed from totalScore. Any other value only changes
        // totalScore, and the labels are left for Update to count up.
        if (add == 0)
        {
            scoreBgText.text = totalScore.ToString();
            scoreText.text = totalScore.ToString();
        }
        else
        {
            totalScore += add;
        }

        if (add > 0)
        {
            isUpdatingScore = true;
        }
    }

    void Update()
    {
        if (isUpdatingScore)
        {
            int scoreCurr = PlayerPrefs.GetInt(SCORE_CURRENT, 0);
            // The saved score rises by 1 per frame until it reaches totalScore. For example, saved
            // 10 plus add 5 gives a total of 15, and the labels show 11 through 15 over five
            // frames.
            if (totalScore > scoreCurr)
            {
                scoreCurr += 1;
                PlayerPrefs.SetInt(SCORE_CURRENT, scoreCurr);
                scoreBgText.text = scoreCurr.ToString();
                scoreText.text = scoreCurr.ToString();
            }
        }
    }

    public void UpdateBallText()
    {
        ballBgText.text = string.Format("x{0}", ballCount);
        ballText.text = string.Format("x{0}", ballCount);
    }

    public void UpdateDiamondText(int add = 0)
    {
        int diamond = PlayerPrefs.GetInt(DIAMOND_COUNT, 0);

        if (add > 0)
        {
            diamond += add;
            PlayerPrefs.SetInt(DIAMOND_COUNT, diamond);
        }

        diamondBgText.text = diamond.ToString();
        diamondText.text = diamond.ToString();
    }

    public void ReducePlayerBallsCount()
    {
        ballCount--;
        UpdateBallText();
    }

    public int GetBallCount()
    {
        return ballCount;
    }

    public void OnLevelWin()
    {
        tapTipView.SetActive(true);
        gameView.SetActive(false);
        winCube.SetActive(true);

        TextMeshPro tmpText = winCube.GetComponentInChildren<TextMeshPro>();
        int levelCompleted = PlayerPrefs.GetInt(LEVEL_COMPLETED, 0);
        levelCompleted += 1;
        // The count is saved before it is shown, so the win text matches the LEVEL label the
        // player saw during the level.
        PlayerPrefs.SetInt(LEVEL_COMPLETED, levelCompleted);
        tmpText.text = string.Format("LEVEL  {0}\nCOMPLETE!", levelCompleted);

        if (ballCount > 0)
        {
        }

        PlayerPrefs.SetInt(LAST_MAP_SEED, -1);
        PlayerPrefs.SetInt(SHOW_FAIL_ADS, 0);
    }

    public void OnLevelFail()
    {
        tapTipView.SetActive(true);
        gameView.SetActive(false);
        failCube.SetActive(true);
        // A fail zeroes both the in-memory score and the saved score, so the next Start loads 0.
        totalScore = 0;
        PlayerPrefs.SetInt(SCORE_CURRENT, 0);
        PlayerPrefs.SetInt(SHOW_FAIL_ADS, 1);
    }
}
