/*
 * Holds the PlayerPrefs key strings and a table of cumulative score thresholds, and turns the
 * stored total score into a rank level with progress inside that level. IsFirstPlay reads a stored
 * flag and sets it on the way, so it reports true only while that flag is still unset.
 */
using UnityEngine;

public static class Constants 
{
    public static readonly string PREF_ALL_MONEY_COUNT = "pref_all_money_count";
    public static readonly string PREF_USER_NAME = "pref_user_name";
    public static readonly string PREF_RANK_VALUE = "pref_rank_value";

    public static readonly string PREF_SCORE_BEST = "pref_score_best";
    public static readonly string PREF_DISTANCE_BEST = "pref_distance_best";

    public static readonly string PREF_IS_FIRST_PLAY = "pref_is_first_play";

    public static readonly string LAST_TIME_OPEN = "last_time_start";

    public static readonly string HAVE_CLICKED_RATE = "have_clicked_rate";

    public static readonly string RATE_NEED_LEVEL = "rate_need_level";

    public static readonly string PREF_GAME_TRAINERS = "5";

    // level从1开始
    public static readonly int[,] rankArray = new int[,] {  // [实际level，实际所需总分数]
            {1, 10},
            {2, 20},
            {3, 50},
            {4, 100},
            {5, 200},
            {6, 400},
            {7, 800},
            {8, 1000},
            {9, 1500},
            {10, 2000},
            {11, 2500},
            {12, 3000},
            {13, 3500},
            {14, 4000},
            {15, 5000},
            {16, 6000},
            {17, 7000},
            {18, 8000},
            {19, 9000},
            {20, 10000}
        };

    /// <summary>
    /// 获取level信息
    /// </summary>
    /// <returns>level_needScore_totalScore</returns>
    public static int[] GetRankLevel()
    {
        // The cumulative score defaults to 0 when the key has never been written.
        int totalScore = PlayerPrefs.GetInt(Constants.PREF_RANK_VALUE, 0);
        // 满分了
        if (totalScore >= 10000)
        {
            // At or above the last threshold, it returns level 20 with progress equal to span, a
            // full bar, instead of the per-level difference.
            return new int[] { 20, 1000, 1000 };
        }

        int level = 1, scoreInLevel = 0, levelScore = 10;

        for (int i = 0; i < rankArray.GetLength(0); i++)
        {
            // Picks the first row whose cumulative threshold is above the total. For a total of
            // 75, row 3 (100) matches, giving level 4, progress 75 - 50 = 25 and span 100 - 50 =
            // 50.
            if (totalScore < rankArray[i, 1])
            {
                level = rankArray[i, 0];
                // 算出还需要的分数
                if (i == 0) {
                    // The first level has no row before it, so its progress and span are measured
                    // from zero.
                    scoreInLevel = totalScore;
                    levelScore = rankArray[i, 1];
                } else {
                    scoreInLevel = totalScore - rankArray[i - 1, 1];
                    levelScore = rankArray[i, 1] - rankArray[i - 1, 1];
                }
                break;
            }
        }

        // The result is ordered as level, score within the level, and score the level spans.
        return new int[] { level, scoreInLevel, levelScore };
    }

    /// <summary>
    /// 是否第一次玩，每次启动只算一次
    /// </summary>
    /// <returns></returns>
    public static bool IsFirstPlay()
    {
        if (PlayerPrefs.GetInt(PREF_IS_FIRST_PLAY, 0) == 0)
        {
            // Writing 1 here makes later calls return false for as long as the stored value stays
            // 1.
            PlayerPrefs.SetInt(PREF_IS_FIRST_PLAY, 1);
            return true;
        } else
        {
            return false;
        }
    }
}
