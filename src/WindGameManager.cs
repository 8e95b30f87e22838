/*
 * Keeps the player's progress in PlayerPrefs: the current level, total money, three upgrade
 * levels, a vibrate-off flag and the last open timestamp, each read with a default when the key is
 * absent. Static helpers turn upgrade levels into ability values and next-upgrade prices, format
 * money as a dollar string with a suffix, and derive the race enemy speed from the current level.
 * Each save method reads the stored value, changes it and writes it back.
 */
using UnityEngine;
using System;

public class WindGameManager : MyGameManager {
	public static readonly string PREF_CURRENT_LEVEL = "pref_current_level";
	public static readonly string PREF_ALL_MONEY_COUNT = "pref_all_money_count";

	public static readonly string CURRENT_MAX_SPEED_LEVEL = "current_max_speed_level";
	public static readonly string CURRENT_SPEED_UP_LEVEL = "current_speed_up_level";
	public static readonly string CURRENT_MONEY_EARNING_LEVEL = "current_money_earning_level";
	public static readonly string CURRENT_REMOVE_ADS_FLAG = "current_remove_ads_flag";
	public static readonly string CURRENT_CLOSE_VIBRATE_FLAG = "current_close_vibrate_flag";

	public static readonly string LAST_OPEN_TIMESTAMP = "last_open_timestamp";

	public static int GetCurrentLevel() {
		return PlayerPrefs.GetInt(PREF_CURRENT_LEVEL, 1);
	}

	public static void SaveNextLevel() {
		// Starts from the same default of 1 as GetCurrentLevel, so the first call stores 2.
		int current = PlayerPrefs.GetInt(PREF_CURRENT_LEVEL, 1);
		current ++;

		PlayerPrefs.SetInt(PREF_CURRENT_LEVEL, current);
	}

	public static int GetCurrentMoney() {
		return PlayerPrefs.GetInt(PREF_ALL_MONEY_COUNT, 0);
	}

	public static void SaveMoney(int addMoney) {
		// Adds to the stored total, which starts at 0; a negative amount subtracts.
		int current = PlayerPrefs.GetInt(PREF_ALL_MONEY_COUNT, 0);
		current += addMoney;

		PlayerPrefs.SetInt(PREF_ALL_MONEY_COUNT, current);

	}

	public static string ConvertMoneyFormat(int money) {
		string template = string.Empty;
		// At a million or more, the leading group is shown with three more digits and a suffix.
		// For example, 1,234,567 gives value1 1 and value2 1234 − 1000 = 234, so the result is
		// "$1,234k".
		if (money / Mathf.Pow(10, 6) >= 1) {
			if (money / Mathf.Pow(10, 18) >= 1) {
				int value1 = (int)(money / Mathf.Pow(10, 18));
				int value2 = (int)(money / Mathf.Pow(10, 15)) - value1 * 1000;
				template = string.Format("${0},{1}q", value1, value2.ToString("000"));
			} else if (money / Mathf.Pow(10, 15) >= 1) {
				int value1 = (int)(money / Mathf.Pow(10, 15));
				int value2 = (int)(money / Mathf.Pow(10, 12)) - value1 * 1000;
				template = string.Format("${0},{1}t", value1, value2.ToString("000"));
			} else if (money / Mathf.Pow(10, 12) >= 1) {
				int value1 = (int)(money / Mathf.Pow(10, 12));
				int value2 = (int)(money / Mathf.Pow(10, 9)) - value1 * 1000;
				template = string.Format("${0},{1}b", value1, value2.ToString("000"));
			} else if (money / Mathf.Pow(10, 9) >= 1) {
				int value1 = (int)(money / Mathf.Pow(10, 9));
				int value2 = (int)(money / Mathf.Pow(10, 6)) - value1 * 1000;
				template = string.Format("${0},{1}m", value1, value2.ToString("000"));
			} else if (money / Mathf.Pow(10, 6) >= 1) {
				int value1 = (int)(money / Mathf.Pow(10, 6));
				int value2 = (int)(money / Mathf.Pow(10, 3)) - value1 * 1000;
				template = string.Format("${0},{1}k", value1, value2.ToString("000"));
			}
		} else {
			// Below a million, the amount gets a thousands comma with the low part padded to three
			// digits: 45,007 gives "$45,007", and 999 gives "$999".
			int value1 = (int)(money / Mathf.Pow(10, 3));
			int value2 = money - value1 * 1000;
			if (value1 >= 1) {
				template = string.Format("${0},{1}", value1, value2.ToString("000"));
			} else {
				template = string.Format("${0}", value2);
			}
		}
		return template;
	}

	/***************************** BUY ABILITY *****************************/
	public static int GetMaxSpeedValue(int level) {
		// Level 1 gives 70 and each level adds 2, so level 5 gives 78.
		return 70 + 2 * (level - 1);
	}

	public static int GetNextMaxSpeedMoney(int currentLevel) {
		// The price grows fourfold per level: level 1 costs 4 × 250 = 1000, and level 2 costs 16 ×
		// 250 = 4000.
		return (int) Mathf.Pow(4, currentLevel) * 250;
	}

	public static float GetSpeedUpValue(int level) {
		// Level 1 gives 6 and each level adds 0.25, so level 3 gives 6.5.
		return 6f + 0.25f * (level - 1);
	}

	public static int GetNextSpeedUpMoney(int currentLevel) {
		// Same fourfold growth with a base of 375, so level 1 costs 1500.
		return (int) Mathf.Pow(4, currentLevel) * 375;
	}

	public static float GetMoneyEarningValue(int level) {
		// Level 1 gives 10 and each level adds 200, so level 3 gives 410.
		return 10 + 200 * (level - 1);
	}

	public static int GetNextMoneyEarningMoney(int currentLevel) {
		// Same fourfold growth with a base of 625: level 1 costs 2500, and level 2 costs 10000.
		return (int) Mathf.Pow(4, currentLevel) * 625;
	}
	/***************************** ABILITY *****************************/

	public static int GetMaxSpeedLevel() {
		// Upgrade levels default to 1, matching the level-1 values of the formulas above.
		return PlayerPrefs.GetInt(CURRENT_MAX_SPEED_LEVEL, 1);
	}

	public static void SaveNextMaxSpeedLevel() {
		int current = PlayerPrefs.GetInt(CURRENT_MAX_SPEED_LEVEL, 1);
		current ++;

		PlayerPrefs.SetInt(CURRENT_MAX_SPEED_LEVEL, current);
	}

	public static int GetSpeedUpLevel() {
		return PlayerPrefs.GetInt(CURRENT_SPEED_UP_LEVEL, 1);
	}

	public static void SaveNextSpeedUpLevel() {
		int current = PlayerPrefs.GetInt(CURRENT_SPEED_UP_LEVEL, 1);
		current ++;

		PlayerPrefs.SetInt(CURRENT_SPEED_UP_LEVEL, current);
	}

	public static int GetMoneyEarningLevel() {
		return PlayerPrefs.GetInt(CURRENT_MONEY_EARNING_LEVEL, 1);
	}

	public static void SaveNextMoneyEarningLevel() {
		int current = PlayerPrefs.GetInt(CURRENT_MONEY_EARNING_LEVEL, 1);
		current ++;

		PlayerPrefs.SetInt(CURRENT_MONEY_EARNING_LEVEL, current);
	}

	/***************************** VIBRATE *****************************/
	public static bool IsRemoveVibrate() {
		// Only a stored 1 counts as vibration off; a missing key reads as 0.
		return PlayerPrefs.GetInt(CURRENT_CLOSE_VIBRATE_FLAG, 0) == 1;
	}

	public static void SwitchRemoveVibrateFlag() {
		int curFlag = PlayerPrefs.GetInt(CURRENT_CLOSE_VIBRATE_FLAG, 0);
		// Flips between 0 and 1; any other stored value becomes 0.
		curFlag = (curFlag == 0) ? 1 : 0;
		PlayerPrefs.SetInt(CURRENT_CLOSE_VIBRATE_FLAG, curFlag);
	}

	/***************************** RACE TO NEXT LEVEL *****************************/
	public static float GetRaceLevelEnemySpeed() {
		// Uses half of 70 plus 0.25 for each level above 1: level 1 gives 35, and level 5 gives (1
		// + 70) × 0.5 = 35.5.
		return ((GetCurrentLevel() - 1) * 0.25f + 70) * 0.5f;
	}

	/***************************** TIMESTAMP CALCULATE *****************************/
	public static long GetLastTimeStampSeconds() {
		// The timestamp is stored as a string and parsed here; with nothing saved it returns 0,
		// and a non-numeric stored string makes Convert.ToInt64 throw.
		return Convert.ToInt64 (PlayerPrefs.GetString (LAST_OPEN_TIMESTAMP, "0"));
	}

	public static void SaveLastTimeStampSeconds() {
		// Stored as the decimal string of DateTools.GetTimeStamp(true), so GetLastTimeStampSeconds
		// can parse it back.
		PlayerPrefs.SetString (LAST_OPEN_TIMESTAMP, DateTools.GetTimeStamp (true).ToString ());
	}

	public static string GetRandomNameAsset() {
		// Loads the TextAsset "names" from Resources and returns its whole text, or an empty
		// string when it is not found.
		TextAsset asset = Resources.Load<TextAsset>("names");
		if (asset != null) {
			return asset.text;
		}
		return string.Empty;
	}
}
