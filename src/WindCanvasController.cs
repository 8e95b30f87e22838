/*
 * Drives the rider game's screens: the home view with its upgrade tabs, the in-race HUD, and the
 * rank or fail screen that ends in a money dialog. Start hides every view but home, wires the
 * dialog buttons and tabs, and may show an offline earnings dialog. TouchToStart starts the race
 * and a per-frame HUD loop that runs while the game view is active. ShowRankView or ShowFailView
 * hides that view, which ends the loop, and then slides in the money dialog. Collecting race money
 * reloads the scene, which resets this controller; collecting offline money only closes the
 * dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.NiceVibrations;

public class WindCanvasController : MonoBehaviour
{
    [SerializeField]
    private PlayerRiderScript riderScript;
    [SerializeField]
    private WindContainerController windContainer;

    [SerializeField]
    private GameObject HomeView;
    [SerializeField]
    private GameObject RankView;
    [SerializeField]
    private GameObject FailView;

    [Header("GameView")]
    [SerializeField]
    private GameObject GameView;
    [SerializeField]
    private Text gameMoneyText;
    [SerializeField]
    private Text gameRankText;
    [SerializeField]
    private Image gameProgressImg;

    [Header("BottomPanel")]
    [SerializeField]
    private Transform bottomViewTrans;
    [SerializeField]
    private Button maxSpeedBtn;
    [SerializeField]
    private Button speedUpBtn;
    [SerializeField]
    private Button moneyEarningBtn;
    [SerializeField]
    private Button settingsBtn;
    [SerializeField]
    private Text myMoneyText;

    [SerializeField]
    private Text panelTitleText;
    [SerializeField]
    private Text panelLevelText;
    [SerializeField]
    private Text panelValueText;
    [SerializeField]
    private Text panelRateText;
    [SerializeField]
    private Button panelBuyBtn;
    [SerializeField]
    private Text panelBuyMoneyText;

    [SerializeField]
    private GameObject settingsView;
    [SerializeField]
    private Button settingsVibrateBtn;

    [Header("MoneyDialog")]
    [SerializeField]
    private GameObject moneyDialog;
    [SerializeField]
    private Button collectMoneyBtn;
    [SerializeField]
    private Button fivefoldMoneyBtn;

    /// <summary>
    /// Selected bottom tab: 0 max speed, 1 speed up, 2 money earning, 3 settings. The buy button
    /// reads it to choose which upgrade to buy.
    /// </summary>
    private int currentPanelIndex = 0;
    /// <summary>
    /// Multiplier that ShowMoneyDialog applies to the shown amount. It starts at 1 and is changed
    /// only by LoadRankList (8, 4 or 2 for the top three rows), so offline and fail dialogs in a
    /// fresh scene pay the plain amount.
    /// </summary>
    private int moneySaveFactor = 1;

    /// <summary>
    /// True while the dialog on screen pays offline earnings. The collect buttons then close the
    /// dialog and reload nothing, so the home screen stays with the new money.
    /// </summary>
    private bool isOfflineMoneyDialog = false;

    /// <summary>
    /// The amount the money dialog shows, which the collect buttons pay.
    /// </summary>
    private int dialogMoney = 0;

    void Start()
    {
        this.HomeView.SetActive(true);
        this.GameView.SetActive(false);
        this.RankView.SetActive(false);
        this.FailView.SetActive(false);
        this.moneyDialog.SetActive(false);

        // Pays the amount the dialog shows, race money or offline earnings.
        this.collectMoneyBtn.onClick.AddListener(() =>
        {
            // The amount was already multiplied by moneySaveFactor when the dialog was filled, so
            // it is paid as is.
            WindGameManager.SaveMoney(this.dialogMoney);

            if(isOfflineMoneyDialog)
            {
                isOfflineMoneyDialog = false;
                this.CloseOfflineMoneyDialog();
                return;
            }

            // Reloading the scene rebuilds every object, which clears the race state and the
            // multiplier for the next run.
            UnityEngine.SceneManagement.SceneManager.LoadScene("MyWindRider");
        });

        this.fivefoldMoneyBtn.onClick.AddListener(() =>
        {
            // With no advert ready, the button does nothing. The fivefold sum is paid only once the
            // rewarded ad has been watched to the end; a skipped ad leaves the dialog as it is.
            if (UnityEngine.Advertisements.Advertisement.IsReady())
            {
                MyAdsHelper.instance.RewardAdsMoneyEvent = () =>
                {
                    WindGameManager.SaveMoney(this.dialogMoney * 5);

                    if (isOfflineMoneyDialog)
                    {
                        isOfflineMoneyDialog = false;
                        this.CloseOfflineMoneyDialog();
                        return;
                    }

                    UnityEngine.SceneManagement.SceneManager.LoadScene("MyWindRider");
                };

                MyAdsHelper.instance.ShowRewardedAd(MyAdsHelper.AdsRewardType.Money);
            }
        });

        // Tabs are wired before the offline check so the home panel is filled even if the dialog
        // then covers it.
        this.InitBottomPanelView();

        this.CheckOfflineMoneyEarning();
    }

    /// <summary>
    /// Refreshes the open tab and the badges because the collected money changes the owned amount
    /// and which upgrades are affordable.
    /// </summary>
    private void CloseOfflineMoneyDialog()
    {
        this.moneyDialog.SetActive(false);
        this.ChangePanelView(this.currentPanelIndex);
        this.CheckPanelRedPoints();
    }

    private void CheckOfflineMoneyEarning()
    {
        // Offline earnings are paid per full 10-minute block of absence, in whole seconds, pro
        // rata. For example, 1500 s away gives a factor of 2.5; with an earning value of 4 the
        // dialog offers 10.
        long currentStamp = DateTools.GetTimeStamp(true);
        long lastRecordStamp = WindGameManager.GetLastTimeStampSeconds();
        // With no saved stamp (first launch) the gap is made zero, so no dialog appears.
        if(lastRecordStamp == 0)
            lastRecordStamp = currentStamp;

        if((currentStamp - lastRecordStamp) >= 600) // > 10mins
        {
            float fullFactor = (currentStamp - lastRecordStamp) / 600.0f;
            int offlineMoney = (int)(WindGameManager.GetMoneyEarningValue(WindGameManager.GetMoneyEarningLevel()) * fullFactor);
            this.isOfflineMoneyDialog = true;
            StartCoroutine(this.ShowMoneyDialog(offlineMoney, 0.6f));
        }

        // Saved on every start, whether or not money was paid, so the next gap is measured from
        // this launch.
        WindGameManager.SaveLastTimeStampSeconds();
    }

    private void OnDestroy()
    {
        // Stops the dialog slide and the HUD loop so they do not keep running against destroyed
        // views.
        StopAllCoroutines();
    }

    public void TouchToStart()
    {
        this.HomeView.SetActive(false);
        this.GameView.SetActive(true);
        // The player rider is activated before StartMoving, and the AI riders are launched in the
        // same frame so all start together.
        this.riderScript.gameObject.SetActive(true);
        this.riderScript.StartMoving();

        this.windContainer.StartAllRidersFly();
        // The HUD loop ends by itself once the game view is hidden.
        StartCoroutine(this.GameViewChanger());
    }

    public void InitBottomPanelView()
    {
        this.myMoneyText.text = WindGameManager.ConvertMoneyFormat(WindGameManager.GetCurrentMoney());

        Debug.Log("WindGameManager.GetCurrentMoney():" + WindGameManager.GetCurrentMoney());

        this.currentPanelIndex = 0;
        // Opens on the max speed tab with matching button colours and badges.
        this.SetPanelBtnSelected(0);
        this.ChangePanelView(0);

        this.CheckPanelRedPoints();

        this.maxSpeedBtn.onClick.AddListener(() =>
        {
            this.currentPanelIndex = 0;
            this.SetPanelBtnSelected(0);
            this.ChangePanelView(0);

            this.CheckPanelRedPoints();
        });

        this.speedUpBtn.onClick.AddListener(() =>
        {
            this.currentPanelIndex = 1;
            this.SetPanelBtnSelected(1);
            this.ChangePanelView(1);

            this.CheckPanelRedPoints();
        });

        this.moneyEarningBtn.onClick.AddListener(() =>
        {
            this.currentPanelIndex = 2;
            this.SetPanelBtnSelected(2);
            this.ChangePanelView(2);

            this.CheckPanelRedPoints();
        });

        this.settingsBtn.onClick.AddListener(() =>
        {
            this.currentPanelIndex = 3;
            this.SetPanelBtnSelected(3);
            this.ChangePanelView(3);

            this.CheckPanelRedPoints();
        });

        this.panelBuyBtn.onClick.AddListener(() =>
        {
            int currentMoney = WindGameManager.GetCurrentMoney();

            // For each upgrade the cost is read for the current level before the level is raised.
            // When money is short nothing is saved. Tab 3 (settings) buys nothing and only
            // refreshes.
            if (this.currentPanelIndex == 0)
            {
                int currentLevel = WindGameManager.GetMaxSpeedLevel();
                int nextMoney = WindGameManager.GetNextMaxSpeedMoney(currentLevel);
                if(currentMoney >= nextMoney)
                {
                    WindGameManager.SaveMoney(-nextMoney);
                    WindGameManager.SaveNextMaxSpeedLevel();
                }
            }
            else if (this.currentPanelIndex == 1)
            {
                int currentLevel = WindGameManager.GetSpeedUpLevel();
                int nextMoney = WindGameManager.GetNextSpeedUpMoney(currentLevel);
                if (currentMoney >= nextMoney)
                {
                    WindGameManager.SaveMoney(-nextMoney);
                    WindGameManager.SaveNextSpeedUpLevel();
                }
            }
            else if (this.currentPanelIndex == 2)
            {
                int currentLevel = WindGameManager.GetMoneyEarningLevel();
                int nextMoney = WindGameManager.GetNextMoneyEarningMoney(currentLevel);
                if (currentMoney >= nextMoney)
                {
                    WindGameManager.SaveMoney(-nextMoney);
                    WindGameManager.SaveNextMoneyEarningLevel();
                }
            }
            // Redrawn after a purchase so level, value, price, owned money and badges show the new
            // state.
            this.ChangePanelView(this.currentPanelIndex);

            this.CheckPanelRedPoints();
        });


        // Grey means vibration is off and orange means on. The colour is set again after every
        // toggle so it matches the stored flag, and the haptics follow the flag.
        MMVibrationManager.SetHapticsActive(!WindGameManager.IsRemoveVibrate());
        if(WindGameManager.IsRemoveVibrate())
        {
            settingsVibrateBtn.GetComponent<Image>().color = ColorTools.HexToColor("8C8C8C");
        }
        else
        {
            settingsVibrateBtn.GetComponent<Image>().color = ColorTools.HexToColor("FF7F00");
        }
        this.settingsVibrateBtn.onClick.AddListener(() =>
        {
            // The flag is flipped first; the haptics setting and the colour are then read back
            // from the stored flag, not from a local toggle.
            WindGameManager.SwitchRemoveVibrateFlag();
            MMVibrationManager.SetHapticsActive(!WindGameManager.IsRemoveVibrate());
            if (WindGameManager.IsRemoveVibrate())
            {
                settingsVibrateBtn.GetComponent<Image>().color = ColorTools.HexToColor("8C8C8C");
            }
            else
            {
                settingsVibrateBtn.GetComponent<Image>().color = ColorTools.HexToColor("FF7F00");
            }
        });
    }

    /// <summary>
    /// Takes the first four children of bottomViewTrans as the tab buttons in index order. The
    /// selected one gets the background and icon (child 1) colours swapped against the others.
    /// </summary>
    private void SetPanelBtnSelected(int index)
    {
        for (int i = 0; i < 4; i++)
        {
            Transform target_panel_btn = this.bottomViewTrans.GetChild(i);
            if (i == index)
            {
                target_panel_btn.GetComponent<Image>().color = ColorTools.HexToColor("FAFAFA");
                target_panel_btn.GetChild(1).GetComponent<Image>().color = ColorTools.HexToColor("FF7F00");
            }
            else
            {
                target_panel_btn.GetComponent<Image>().color = ColorTools.HexToColor("FF7F00");
                target_panel_btn.GetChild(1).GetComponent<Image>().color = ColorTools.HexToColor("FAFAFA");
            }
        }
    }

    /// <summary>
    /// Fills the shared upgrade panel for tabs 0 to 2 from the stored level. Tab 3 shows the
    /// settings view and any other index hides it. The owned money text is refreshed in every case.
    /// </summary>
    private void ChangePanelView(int index)
    {
        if (index == 0 )
        {
            int currentLevel = WindGameManager.GetMaxSpeedLevel();
            this.panelTitleText.text = "MAXSPEED";
            this.panelLevelText.text = string.Format("LVL.{0}", currentLevel);
            this.panelValueText.text = string.Format("{0}M/H", WindGameManager.GetMaxSpeedValue(currentLevel));
            // This is the gain over level 1 as a percentage of the level 1 value. For example, 150
            // against a base of 100 gives 50.
            float rateUp = (WindGameManager.GetMaxSpeedValue(currentLevel) - WindGameManager.GetMaxSpeedValue(1)) * 100.0f / WindGameManager.GetMaxSpeedValue(1);
            this.panelRateText.text = string.Format("+{0}%", rateUp.ToString("0.000"));
            this.panelBuyMoneyText.text = string.Format("{0}", WindGameManager.ConvertMoneyFormat(WindGameManager.GetNextMaxSpeedMoney(currentLevel)));
        }
        else if (index == 1)
        {
            int currentLevel = WindGameManager.GetSpeedUpLevel();
            this.panelTitleText.text = "SPEED UP";
            this.panelLevelText.text = string.Format("LVL.{0}", currentLevel);
            this.panelValueText.text = string.Format("{0}G", WindGameManager.GetSpeedUpValue(currentLevel).ToString("0.00"));
            float rateUp = (WindGameManager.GetSpeedUpValue(currentLevel) - WindGameManager.GetSpeedUpValue(1)) * 100.0f / WindGameManager.GetSpeedUpValue(1);
            this.panelRateText.text = string.Format("+{0}%", rateUp.ToString("0.000"));
            this.panelBuyMoneyText.text = string.Format("{0}", WindGameManager.ConvertMoneyFormat(WindGameManager.GetNextSpeedUpMoney(currentLevel)));
        }
        else if (index == 2)
        {
            int currentLevel = WindGameManager.GetMoneyEarningLevel();
            this.panelTitleText.text = "MONEY EARNING";
            this.panelLevelText.text = string.Format("LVL.{0}", currentLevel);
            this.panelValueText.text = string.Format("{0}X", WindGameManager.GetMoneyEarningValue(currentLevel));
            float rateUp = (WindGameManager.GetMoneyEarningValue(currentLevel) - WindGameManager.GetMoneyEarningValue(1)) * 100.0f / WindGameManager.GetMoneyEarningValue(1);
            this.panelRateText.text = string.Format("+{0}%", rateUp.ToString("0.000"));
            this.panelBuyMoneyText.text = string.Format("{0}", WindGameManager.ConvertMoneyFormat(WindGameManager.GetNextMoneyEarningMoney(currentLevel)));
        }
        else if (index == 3)
        {
            this.settingsView.SetActive(true);
        }

        if(index != 3)
        {
            this.settingsView.SetActive(false);
        }

        this.myMoneyText.text = WindGameManager.ConvertMoneyFormat(WindGameManager.GetCurrentMoney());
    }

    /// <summary>
    /// Child 0 of each upgrade tab button is a badge shown when the owned money covers that
    /// upgrade's next price, with an equal amount counting as enough.
    /// </summary>
    private void CheckPanelRedPoints()
    {
        int currentMoney = WindGameManager.GetCurrentMoney();
        int maxSpeedLevel = WindGameManager.GetMaxSpeedLevel();
        int speedUpLevel = WindGameManager.GetSpeedUpLevel();
        int moneyEarningLevel = WindGameManager.GetMoneyEarningLevel();

        int maxSpeedNextMoney = WindGameManager.GetNextMaxSpeedMoney(maxSpeedLevel);
        int speedUpNextMoney = WindGameManager.GetNextSpeedUpMoney(speedUpLevel);
        int moneyEarningNextMoney = WindGameManager.GetNextMoneyEarningMoney(moneyEarningLevel);

        if(currentMoney - maxSpeedNextMoney >= 0)
        {
            this.maxSpeedBtn.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            this.maxSpeedBtn.transform.GetChild(0).gameObject.SetActive(false);
        }

        if (currentMoney - speedUpNextMoney >= 0)
        {
            this.speedUpBtn.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            this.speedUpBtn.transform.GetChild(0).gameObject.SetActive(false);
        }

        if (currentMoney - moneyEarningNextMoney >= 0)
        {
            this.moneyEarningBtn.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            this.moneyEarningBtn.transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    public void ShowFailView(int userMoney)
    {
        this.GameView.SetActive(false);
        this.FailView.SetActive(true);

        // No rank list is loaded here, so the paid amount uses whatever multiplier is current.
        StartCoroutine(this.ShowMoneyDialog(userMoney, 0.6f));
    }

    public void ShowRankView(int userMoney)
    {
        this.GameView.SetActive(false);
        this.RankView.SetActive(true);

        int raceLevel = WindGameManager.GetCurrentLevel();
        // Must run before ShowMoneyDialog, because it sets the moneySaveFactor that the dialog
        // multiplies by.
        this.LoadRankList();
        this.RankView.transform.Find("RaceLevelText").GetComponent<Text>().text = string.Format("RACE {0}", raceLevel);

        StartCoroutine(this.ShowMoneyDialog(userMoney, 1.0f));
    }

    /// <summary>
    /// winNumber is the player's row in the rank list, 0 being first. If any rider has finished,
    /// the row equals that count. Otherwise it is guessed from the player's speed over the race
    /// enemy speed: above 0.9 gives row 0, above 0.68 gives row 1 or 2 at random, anything else row
    /// 3 or 4. For example, 80 against 100 gives 0.8, so row 1 or 2.
    /// </summary>
    public void LoadRankList()
    {
        int winNumber = 4;
        if (this.windContainer.GetFinishedPlayerCount() == 0)
        {
            float fullFactor = this.riderScript.GetCurrentSpeed() / WindGameManager.GetRaceLevelEnemySpeed();
            if (fullFactor > 0.9f)
            {
                winNumber = 0;
            }
            else if (fullFactor > 0.68f)
            {
                winNumber = UnityEngine.Random.Range(0, 2) == 0? 1 : 2;
            }
            else
            {
                winNumber = UnityEngine.Random.Range(0, 2) == 0? 3 : 4;
            }
        }
        else
        {
            winNumber = this.windContainer.GetFinishedPlayerCount();
        }

        // Only rows 0 to 2 advance the race level.
        if (winNumber <= 2)
            WindGameManager.SaveNextLevel();

        int saveMoneyFactor = 1;
        if (winNumber == 0)
        {
            saveMoneyFactor = 2 * 2 * 2;
        }
        else if (winNumber == 1)
        {
            saveMoneyFactor = 2 * 2;
        }
        else if (winNumber == 2)
        {
            saveMoneyFactor = 2;
        }

        this.moneySaveFactor = saveMoneyFactor;

        // Every other row gets a generated name; the integer Random.Range(0, 2) yields 0 or 1,
        // which picks the value passed as Sex.
        MyRandomName randomName = new MyRandomName(new System.Random());
        Transform ranklist = this.RankView.transform.Find("RankListView");
        int childCount = ranklist.childCount;
        for (int i = 0; i < childCount; i++)
        {
            if (i == winNumber)
            {
                ranklist.GetChild(i).Find("Name").GetComponent<Text>().text = "YOU";
                ranklist.GetChild(i).Find("MoneyText").GetComponent<Text>().text = WindGameManager.ConvertMoneyFormat(this.riderScript.GetCurrentLevelMoney());
                ranklist.GetChild(i).GetComponent<Image>().color = ColorTools.HexToColor("C834FF");
            }
            else
            {
                string name = randomName.Generate((Sex)(UnityEngine.Random.Range(0, 2) == 0 ? 1 : 0), 0, false);
                ranklist.GetChild(i).Find("Name").GetComponent<Text>().text = name;

                // Rows above the player get higher multipliers and rows below get lower ones. With
                // winNumber 2, row 0 draws from 1.2 to 1.9 plus an extra 1 to 2, and row 4 draws
                // from 0.4 to 1.1.
                float fullFactor = Mathf.Clamp((winNumber - i) * 0.2f + 0.8f, 0.1f, 3.0f);
                float fullMax = Mathf.Clamp((winNumber - i) * 0.2f + 1.5f, 0.1f, 3.0f);
                float remainFactor = 0.0f;
                if (i < winNumber)
                {
                    if (i == 0)
                    {
                        remainFactor = UnityEngine.Random.Range(1.0f, 2.0f);
                    }
                    else if (i == 1)
                    {
                        remainFactor = UnityEngine.Random.Range(0.5f, 1.0f);
                    }
                    
                }

                int currentLevelMoney = this.riderScript.GetCurrentLevelMoney();
                // The money these rows scale from is at least level × 10 × map count × 5. For
                // example, level 3 with 6 maps gives 900.
                if(currentLevelMoney < WindGameManager.GetCurrentLevel() * 10 * this.windContainer.GetMapCount() * 5)
                {
                    currentLevelMoney = WindGameManager.GetCurrentLevel() * 10 * this.windContainer.GetMapCount() * 5;
                }
                currentLevelMoney = (int)(currentLevelMoney * UnityEngine.Random.Range(fullFactor, fullMax + remainFactor));
                ranklist.GetChild(i).Find("MoneyText").GetComponent<Text>().text = WindGameManager.ConvertMoneyFormat(currentLevelMoney);
            }
        }
    }

    public IEnumerator ShowMoneyDialog(int userMoney, float delay)
    {
        // The multiplied amount is stored so both collect buttons pay what the dialog shows. The
        // five-fold button shows five times that amount.
        userMoney *= this.moneySaveFactor;
        this.dialogMoney = userMoney;
        this.moneyDialog.transform.Find("MoneyText").GetComponent<Text>().text = string.Format("{0}", WindGameManager.ConvertMoneyFormat(userMoney));
        this.moneyDialog.transform.Find("CollectBtn/MoneyText").GetComponent<Text>().text = string.Format("{0}", WindGameManager.ConvertMoneyFormat(userMoney));
        this.moneyDialog.transform.Find("FiveFoldBtn/MoneyText").GetComponent<Text>().text = string.Format("{0}", WindGameManager.ConvertMoneyFormat(userMoney * 5));

        // The five-fold button is recoloured only when an ad is ready, and it keeps its prefab
        // colour otherwise.
        if (UnityEngine.Advertisements.Advertisement.IsReady())
        {
            this.moneyDialog.transform.Find("FiveFoldBtn").GetComponent<Image>().color = ColorTools.HexToColor("0EE300");
        }

        yield return new WaitForSeconds(delay);
        Vector3 originLocalPos = this.moneyDialog.transform.localPosition;
        // The dialog starts below the screen at y -900 and slides up to -100.
        originLocalPos.y = -900;
        this.moneyDialog.transform.localPosition = originLocalPos;
        this.moneyDialog.SetActive(true);

        float startTime = 0;
        // The step is taken from the first frame's delta time and reused each frame. At about 60
        // fps each step is about 40 units, so the 800-unit rise takes about 20 frames. The loop
        // stops on reaching -100 (startTime is set past the limit) or after 0.5 s. The final
        // assignment snaps it to -100 in either case.
        float stepY = -2400 * Time.deltaTime;
        while (startTime < 0.5f)
        {
            originLocalPos.y -= stepY;
            startTime += Time.deltaTime;
            if (originLocalPos.y >= -100)
            {
                originLocalPos.y = -100;
                startTime = 999;
            }
            this.moneyDialog.transform.localPosition = originLocalPos;
            yield return null;
        }

        originLocalPos.y = -100;
        this.moneyDialog.transform.localPosition = originLocalPos;
    }

    public IEnumerator GameViewChanger()
    {
        int currentRaceLevel = WindGameManager.GetCurrentLevel();
        this.GameView.transform.Find("TopBarView/DistanceView/StartImg/Text").GetComponent<Text>().text = currentRaceLevel.ToString();
        this.GameView.transform.Find("TopBarView/DistanceView/EndImg/Text").GetComponent<Text>().text = (currentRaceLevel + 1).ToString();

        this.gameProgressImg.fillAmount = 0;
        Transform playerTrans = this.riderScript.transform;
        Transform ridersParent = this.windContainer.transform.Find("RidersParent");
        while (this.GameView.activeSelf)
        {
            this.gameMoneyText.text = WindGameManager.ConvertMoneyFormat(this.riderScript.GetCurrentLevelMoney());
            // Progress runs from 0 at z = -135 to 1 at the end border. For example, with
            // BorderEndZ 711 a player at z 288 gives 423 / 846 = 0.5.
            this.gameProgressImg.fillAmount = (playerTrans.position.z + 135) / (this.windContainer.BorderEndZ + 135);

            float playerZ = playerTrans.position.z;
            int rankNumber = 1;
            string rankStr = "1ST";
            // Child 0 of RidersParent is skipped. Each other rider with a greater z pushes the
            // player's place down by one, and places beyond 5 are shown as 5TH.
            for(int i = 1, childCount = ridersParent.childCount; i < childCount; i++)
            {
                if (ridersParent.GetChild(i).position.z > playerZ)
                {
                    rankNumber++;
                }
            }

            if(rankNumber == 2)
            {
                rankStr = "2ND";
            }
            else if(rankNumber == 3)
            {
                rankStr = "3RD";
            }
            else if(rankNumber == 4)
            {
                rankStr = "4TH";
            }
            else if(rankNumber >= 5)
            {
                rankStr = "5TH";
            }
            this.gameRankText.text = rankStr;

            // Yielding a plain number waits one frame, so the HUD refreshes every frame.
            yield return 10;
        }
    }
}
