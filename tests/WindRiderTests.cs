/*
 * Tests the wind-rider scene: money and upgrade rules, the home and settings views, idle earnings,
 * the race with rivals and rocks, ranking and payouts, and how map count grows with level. Prices
 * and payouts are checked as worked numbers against the WindGameManager helpers. Races run on the
 * host clock until an expected view appears. Steer drags 50 pixels to the right to move the player
 * off the centre line.
 */
using System.Linq;
using EngineHost;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game;

public class WindRiderTests
{
    const string Home = "Canvas/HomeView";
    const string Panel = "Canvas/HomeView/Panel/";
    const string Dialog = "Canvas/MoneyDialog";

    static PlayerRiderScript Player => Get<PlayerRiderScript>("PlayerRider");

    static void Steer()
    {
        Host.Pointer("down", new Vector2(540, 960));
        Host.Pointer("drag", new Vector2(590, 960));
        Host.Pointer("up", new Vector2(590, 960));
    }

    [Fact]
    public void MoneyAndUpgradeRulesStartFromEmptyPrefs()
    {
        Start("MyWindRider");
        WindGameManager.SaveMoney(5000);
        // Negative amounts subtract: 5000 then -1000 leaves 4000.
        WindGameManager.SaveMoney(-1000);
        Assert.Equal(4000, WindGameManager.GetCurrentMoney());
        Assert.Equal((1, 1, 1), (WindGameManager.GetMaxSpeedLevel(), WindGameManager.GetSpeedUpLevel(), WindGameManager.GetMoneyEarningLevel()));
        WindGameManager.SaveNextMaxSpeedLevel();
        WindGameManager.SaveNextSpeedUpLevel();
        WindGameManager.SaveNextMoneyEarningLevel();
        Assert.Equal((2, 2, 2), (WindGameManager.GetMaxSpeedLevel(), WindGameManager.GetSpeedUpLevel(), WindGameManager.GetMoneyEarningLevel()));
        // The max-speed price for level 1 is 1000 and for level 3 is 16000; the speed-up and
        // money-earning prices for level 1 are 1500 and 2500.
        Assert.Equal((1000, 16000), (WindGameManager.GetNextMaxSpeedMoney(1), WindGameManager.GetNextMaxSpeedMoney(3)));
        Assert.Equal((1500, 2500), (WindGameManager.GetNextSpeedUpMoney(1), WindGameManager.GetNextMoneyEarningMoney(1)));
        Assert.Equal((78, 210f), (WindGameManager.GetMaxSpeedValue(5), WindGameManager.GetMoneyEarningValue(2)));
        // Below 1,000,000 the amount is printed in full with commas; from there it is shown in
        // thousands with k, and from 2,000,000,000 in millions with m.
        Assert.Equal(new[] { "$999", "$1,005", "$12,345", "$1,005k", "$1,234k", "$2,000m" },
            new[] { 999, 1005, 12345, 1005000, 1234567, 2000000000 }.Select(WindGameManager.ConvertMoneyFormat));
    }

    [Fact]
    public void HomeScreenShowsSavedMoneyTheMaxSpeedPanelAndAffordableRedPoints()
    {
        Start("MyWindRider", (WindGameManager.PREF_ALL_MONEY_COUNT, 2000));
        Assert.True(On(Home));
        Assert.False(On("Canvas/GameView"));
        Assert.Equal("$2,000", Text(Home + "/MyMoneyText"));
        Assert.Equal(new[] { "MAXSPEED", "LVL.1", "70M/H", "+0.000%", "$1,000" },
            new[] { "PanelTitleText", "PanelLevelText", "PanelValueText", "PanelRateText", "BuyBtn/BuyMoneyText" }.Select(n => Text(Panel + n)));
        // With $2,000 the first two upgrades ($1,000 and $1,500) are affordable and show red
        // points, but money earning at $2,500 does not.
        Assert.True(On(Home + "/BottomView/MaxSpeedBtn/RedPoint"));
        Assert.True(On(Home + "/BottomView/SpeedUpBtn/RedPoint"));
        Assert.False(On(Home + "/BottomView/MoneyEarningBtn/RedPoint"));
    }

    [Fact]
    public void TabsSwitchThePanelAndBuyTakesTheCostAndRaisesTheLevel()
    {
        Start("MyWindRider", (WindGameManager.PREF_ALL_MONEY_COUNT, 20000));
        Host.Tap("SpeedUpBtn");
        Assert.Equal(("SPEED UP", "6.00G"), (Text(Panel + "PanelTitleText"), Text(Panel + "PanelValueText")));
        Host.Tap("BuyBtn");
        // Buying speed up at level 1 costs 1500: 20000 - 1500 = 18500.
        Assert.Equal((18500, 2), (WindGameManager.GetCurrentMoney(), WindGameManager.GetSpeedUpLevel()));
        Assert.Equal(("LVL.2", "$18,500"), (Text(Panel + "PanelLevelText"), Text(Home + "/MyMoneyText")));
        Host.Tap("MoneyEarningBtn");
        Assert.Equal("MONEY EARNING", Text(Panel + "PanelTitleText"));
        Host.Tap("SettingsBtn");
        Assert.True(On(Home + "/SettingsView"));
        Host.Tap("MaxSpeedBtn");
        Assert.False(On(Home + "/SettingsView"));
        Assert.Equal("MAXSPEED", Text(Panel + "PanelTitleText"));
    }

    [Fact]
    public void BuyThatTheMoneyDoesNotCoverChangesNothing()
    {
        Start("MyWindRider", (WindGameManager.PREF_ALL_MONEY_COUNT, 999));
        Host.Tap("BuyBtn");
        // $999 is below the $1,000 max-speed price, so money and level stay the same.
        Assert.Equal((999, 1), (WindGameManager.GetCurrentMoney(), WindGameManager.GetMaxSpeedLevel()));
        Assert.Equal("LVL.1", Text(Panel + "PanelLevelText"));
    }

    [Fact]
    public void VibrationButtonFlipsTheSavedFlagItsColourAndTheHaptics()
    {
        // A saved flag of 1 means vibration is off: the button is grey and haptic calls print
        // nothing.
        Start("MyWindRider", (WindGameManager.CURRENT_CLOSE_VIBRATE_FLAG, 1));
        Image button = Get<Image>(Home + "/SettingsView/VibrateBtn");
        Assert.Equal(ColorTools.HexToColor("8C8C8C"), button.color);
        Assert.Equal("", Output(MyGameManager.TriggerLightImpact));
        Host.Tap("SettingsBtn");
        Host.Tap("VibrateBtn");
        Assert.False(WindGameManager.IsRemoveVibrate());
        Assert.Equal(ColorTools.HexToColor("FF7F00"), button.color);
        Assert.Contains("[haptic] LightImpact", Output(MyGameManager.TriggerLightImpact));
        Host.Tap("VibrateBtn");
        Assert.True(WindGameManager.IsRemoveVibrate());
        Assert.Equal("", Output(MyGameManager.TriggerSuccess));
    }

    [Fact]
    public void IdleTimeOfTenMinutesOrMorePaysTheEarningValuePerTenMinutesOnCollect()
    {
        // The last-open time is 1500 s ago, which must pay $25 in the dialog.
        Start("MyWindRider", (WindGameManager.LAST_OPEN_TIMESTAMP, (DateTools.GetTimeStamp(true) - 1500).ToString()));
        Host.Wait(1f);
        Assert.True(On(Dialog));
        Assert.Equal("$25", Text(Dialog + "/MoneyText"));
        Host.Tap("CollectBtn");
        Assert.Equal(25, WindGameManager.GetCurrentMoney());
        Assert.False(On(Dialog));
        Assert.True(On(Home));
        Assert.Equal("$25", Text(Home + "/MyMoneyText"));

        Start("MyWindRider", (WindGameManager.LAST_OPEN_TIMESTAMP, (DateTools.GetTimeStamp(true) - 1500).ToString()));
        Host.Wait(1f);
        Advertisement.ready = true;
        Host.Tap("FiveFoldBtn");
        // Five-fold with an advert ready pays 5 × 25 = 125 and closes the dialog.
        Assert.Equal(125, WindGameManager.GetCurrentMoney());
        Assert.False(On(Dialog));

        // 590 s is under ten minutes, so no dialog opens.
        Start("MyWindRider", (WindGameManager.LAST_OPEN_TIMESTAMP, (DateTools.GetTimeStamp(true) - 590).ToString()));
        Host.Wait(1f);
        Assert.False(On(Dialog));
    }

    [Fact]
    public void RaceFliesOverTheTrackWithRivalsAGameViewSteeringAndAFollowingCamera()
    {
        Start("MyWindRider");
        Host.Tap("StartArea");
        Assert.True(On("Canvas/GameView"));
        Assert.False(On(Home));
        // Rider_1 is inactive while the race runs, and the track is built from four maps.
        Assert.False(On("WindContainer/RidersParent/Rider_1"));
        Assert.Equal(4, Count("WindContainer/MapParent"));
        Host.Wait(2f);
        Assert.True(Player.transform.position.z > -110);
        Assert.All(new[] { 2, 3, 4, 5 }, i => Assert.True(Obj("WindContainer/RidersParent/Rider_" + i).transform.position.z > -125));
        Assert.Contains(Text("Canvas/GameView/RankText"), new[] { "1ST", "2ND", "3RD", "4TH", "5TH" });
        Assert.True(Get<Image>("Canvas/GameView/TopBarView/DistanceView/ProgressImg").fillAmount > 0.02f);
        // Until anything disturbs it, the camera sits at exactly (0, 4, -12) from the player.
        Assert.Equal(Player.transform.position + new Vector3(0, 4, -12), Camera.main.transform.position);
        Steer();
        Host.Wait(0.5f);
        Assert.True(Player.transform.position.x > 0.5f);
    }

    [Fact]
    public void RingBoostsRiderAndRivalsAndARockPassingClosePaysNearMoney()
    {
        Start("MyWindRider");
        Host.Tap("StartArea");
        // By z = -48 the player must have passed the first ring, so boost, speed warp, confetti
        // and a light haptic are expected.
        string output = Output(() => Until(() => Player.transform.position.z > -48));
        Assert.True(Field<bool>(Player, "IsSpeedUp"));
        Assert.True(On("Main Camera/SpeedWarp"));
        Assert.Contains("ConfettiBlast(Clone)", Names("WindFXHelper"));
        Assert.Contains("[haptic] LightImpact", output);
        int ringMoney = Player.GetCurrentLevelMoney();
        // The ring pays between 6 and 15.
        Assert.InRange(ringMoney, 6, 15);
        Host.Wait(0.1f);
        Assert.True(Get<CameraFollowScript>("Main Camera").speedUpOffset.z < 0);
        // At least one rival must also boost within three seconds.
        Until(() => new[] { 2, 3, 4, 5 }.Any(i => Field<bool>(Get<AIRiderScript>("WindContainer/RidersParent/Rider_" + i), "IsSpeedUp")), 3f);

        Until(() => Player.transform.position.z > -22);
        Assert.True(On("PlayerRider/Rider/MoneySphere/NearText"));
        Assert.Equal("$10", Get<TMPro.TextMeshPro>("PlayerRider/Rider/MoneySphere/MoneyTextMesh(Clone)").text);
        // Passing close to a rock by z = -22 shows the near text and pays $10 on top of the ring
        // money.
        Assert.True(Player.GetCurrentLevelMoney() >= ringMoney + 10);
    }

    [Fact]
    public void HittingARockDropsTheBroomShakesTheCameraAndOpensFailViewAfterASecond()
    {
        Start("MyWindRider");
        Host.Tap("StartArea");
        Host.Wait(2f);
        Steer();
        // Steering after two seconds leads into a rock; the money sphere turning off marks the
        // hit.
        string output = Output(() => Until(() => !On("PlayerRider/Rider/MoneySphere"), 5f));
        Assert.Contains("[haptic] MediumImpact", output);
        Transform broom = Obj("PlayerRider/Rider/Broom").transform;
        float y = broom.position.y;
        Host.Wait(0.5f);
        Assert.True(broom.position.y < y - 0.5f);
        Assert.NotEqual(Player.transform.position + new Vector3(0, 4, -12), Camera.main.transform.position);
        // The fail view must still be hidden 0.5 s after the hit and shown by 1.1 s, with the
        // money dialog one second later.
        Assert.False(On("Canvas/FailView"));
        Host.Wait(0.6f);
        Assert.True(On("Canvas/FailView"));
        Assert.False(On("Canvas/GameView"));
        Host.Wait(1f);
        Assert.True(On(Dialog));
        Assert.Equal(WindGameManager.ConvertMoneyFormat(Player.GetCurrentLevelMoney()), Text(Dialog + "/MoneyText"));
    }

    [Fact]
    public void FinishRanksThePlayerPaysByPlaceAndCollectSavesAndReloads()
    {
        Start("MyWindRider");
        Host.Tap("StartArea");
        Until(() => On(Dialog));
        string[] names = Enumerable.Range(1, 5).Select(i => Text($"Canvas/RankView/RankListView/Row{i}/Name")).ToArray();
        int place = System.Array.IndexOf(names, "YOU");
        Assert.All(names.Where(n => n != "YOU"), n => Assert.Equal(2, n.Split(' ').Length));
        int earned = int.Parse(Text($"Canvas/RankView/RankListView/Row{place + 1}/MoneyText").Trim('$').Replace(",", ""));
        // The payout multiplier by place is 8, 4, 2, 1, 1; for example second place with $12
        // earned pays 48.
        int paid = earned * new[] { 8, 4, 2, 1, 1 }[place];
        // Only a top-three finish advances to level 2.
        int level = place <= 2 ? 2 : 1;
        Assert.Equal((level, "RACE 1"), (WindGameManager.GetCurrentLevel(), Text("Canvas/RankView/RaceLevelText")));
        Assert.Equal(WindGameManager.ConvertMoneyFormat(paid), Text(Dialog + "/CollectBtn/MoneyText"));

        Host.Tap("FiveFoldBtn");
        // Five-fold with no advert ready pays nothing and leaves the rank view open.
        Assert.Equal(0, WindGameManager.GetCurrentMoney());
        Assert.True(On("Canvas/RankView"));

        Host.Tap("CollectBtn");
        Host.Wait(0.1f);
        Assert.Equal(paid, WindGameManager.GetCurrentMoney());
        Assert.True(On(Home));
        Assert.False(On("Canvas/RankView"));
    }

    [Fact]
    public void FiveFoldPaysFiveTimesAndShowsARewardedAdvertWhenOneIsReady()
    {
        Start("MyWindRider");
        Host.Tap("StartArea");
        Player.AddLevelMoney(30);
        Player.CollideGameOver();
        Until(() => On(Dialog), 3f);
        Advertisement.ready = true;
        // A skipped advert pays nothing and keeps the dialog; a finished one pays 5 × 30 = 150.
        Advertisement.shownResult = ShowResult.Skipped;
        Host.Tap("FiveFoldBtn");
        Assert.Equal(0, WindGameManager.GetCurrentMoney());
        Assert.True(On(Dialog));

        Advertisement.shownResult = ShowResult.Finished;
        string output = Output(() => Host.Tap("FiveFoldBtn"));
        Assert.Equal(150, WindGameManager.GetCurrentMoney());
        Assert.Contains("[ads] show rewardedVideo: Finished", output);
        Host.Wait(0.1f);
        Assert.True(On(Home));
    }

    [Fact]
    public void RankPlaceComesFromRidersFinishedFirstAndSetsMultiplierAndNextLevel()
    {
        // One rider finished first puts YOU in row 2 with factor 4 and level 2; three put YOU in
        // row 4 with factor 1 and level 1.
        foreach (var (finished, factor, level) in new[] { (1, 4, 2), (3, 1, 1) })
        {
            Start("MyWindRider");
            for (int i = 0; i < finished; i++)
            {
                Get<WindContainerController>("WindContainer").AddFinishedPlayer();
            }
            Player.AddLevelMoney(100);
            Get<WindCanvasController>("Canvas").ShowRankView(100);
            Assert.Equal("YOU", Text($"Canvas/RankView/RankListView/Row{finished + 1}/Name"));
            Assert.Equal(WindGameManager.ConvertMoneyFormat(100 * factor), Text(Dialog + "/MoneyText"));
            Assert.Equal(level, WindGameManager.GetCurrentLevel());
        }
    }

    [Fact]
    public void MapCountGrowsWithTheLevelUpToEighteenAndARetryRebuildsTheSameSequence()
    {
        Start("MyWindRider", (WindGameManager.PREF_CURRENT_LEVEL, 25));
        Host.Wait(0.5f);
        string[] maps = Names("WindContainer/MapParent");
        Assert.Equal(WindContainerController.last_map_numbers.Split(',').Select(n => $"Map{n}(Clone)"), maps);
        Assert.Equal(10, maps.Length);
        // With ten maps the border ends at 10 × 150 - 200 = 1300.
        Assert.Equal(10 * 150 - 200, Get<WindContainerController>("WindContainer").BorderEndZ);
        // Reloading through SceneManager, not Start, leaves the static race state in place, so the
        // same map sequence must be rebuilt.
        SceneManager.LoadScene("MyWindRider");
        Host.Wait(0.5f);
        Assert.Equal(maps, Names("WindContainer/MapParent"));

        Start("MyWindRider", (WindGameManager.PREF_CURRENT_LEVEL, 70));
        Host.Wait(0.5f);
        // At level 70 the map count stops at 18.
        Assert.Equal(18, Count("WindContainer/MapParent"));
    }
}
