/*
 * Drives the circle-pool scene through the shared Game helpers and checks what a player would see:
 * arena tint, pin layout, shots, pin hits, diamonds, win and fail, and ads. StartGame loads the
 * scene and taps past the home view. Shoot presses, drags and releases at one point, so the ball
 * flies the opposite way to the drag. The static properties re-query the scene on each read,
 * because pins are removed and the canvas can be replaced mid-test.
 */
using System.Linq;
using EngineHost;
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static Game;

public class CirclePoolTests
{
    static Transform Ball => Obj("Ball").transform;
    /// <summary>
    /// Direct children of the pin parent in hierarchy order. Because it is read again each time,
    /// its length drops as pins are destroyed.
    /// </summary>
    static Transform[] Pins => Obj("CirclePoolContainer/PinParent").transform.Cast<Transform>().ToArray();
    /// <summary>
    /// A pin counts as hit once its script reports it will blow up, before it is actually removed.
    /// </summary>
    static bool Hit(Transform pin) => pin.GetComponent<BowlingPinScript>().IsGonnaBlowUp();
    static CirclePoolCanvas Canvas => Get<CirclePoolCanvas>("Canvas");

    static void StartGame(params (string, object)[] prefs)
    {
        // Start loads the scene with the given prefs, and the home view must be tapped before
        // pointer input reaches gameplay.
        Start("MyCirclePool", prefs);
        Host.Tap("HomeView");
    }

    static void Shoot(float dragY)
    {
        // A negative dragY pulls toward smaller y; the shot tests use -260, and the short-drag
        // test uses -60 to stay under the firing threshold.
        Host.Pointer("down", new Vector2(540, 960));
        Host.Pointer("drag", new Vector2(540, 960 + dragY));
        Host.Pointer("up", new Vector2(540, 960 + dragY));
    }

    /// <summary>
    /// Carries the rolling ball through every pin, one physics step each.
    /// </summary>
    static void HitAllPins()
    {
        foreach (Transform pin in Pins)
        {
            // Placing the ball on each pin and waiting one step lets the physics contact register
            // without aiming at each pin.
            Ball.position = pin.position;
            Host.Wait(1 / 30f);
        }
    }

    [Fact]
    public void LevelStartTintsTheArenaLaysOutPinsPlacesTheDiamondAndShowsTheTexts()
    {
        Start("MyCirclePool");
        // The inner and outer tube must share one tint while the fog plane gets a different
        // colour.
        Color tube = Get<MeshRenderer>("CirclePoolContainer/TubeInner").material.color;
        Assert.Equal(tube, Get<MeshRenderer>("CirclePoolContainer/TubeOuter").material.color);
        Assert.NotEqual(tube, Get<MeshRenderer>("CirclePoolContainer/FogPlane").material.color);
        float[,] layout = CirclePoolDataFactory.pins_arr0;
        // With empty prefs, level 1 must lay out pins at exactly the rows of the first layout
        // table, in child order.
        Assert.Equal(Enumerable.Range(0, layout.GetLength(0)).Select(i => new Vector3(layout[i, 0], layout[i, 1], layout[i, 2])), Pins.Select(p => p.position));
        // The diamond cube appears after a delay, so the test waits up to two seconds before
        // reading its position.
        Until(() => On("CirclePoolContainer/DiamondCube"), 2f);
        Vector3 diamond = Obj("CirclePoolContainer/DiamondCube").transform.position;
        // The diamond must land more than 1.5 units off the x = 0 line and away from z = -5 on
        // both sides.
        Assert.True(Mathf.Abs(diamond.x) > 1.5f && Mathf.Abs(diamond.z + 5) > 1.5f);
        Assert.Equal("LEVEL 1", Get<TextMeshProUGUI>("Canvas/HomeView/LevelText").text);
        Assert.Equal(("x3", "0", "0"), (Text("Canvas/GameView/BallText"), Text("Canvas/GameView/DiamondText"), Get<TextMeshProUGUI>("Canvas/GameView/ScoreText").text));

        // With an advert ready, the tap on the tip after a fail must show the default advert and
        // clear the fail-ads flag to 0.
        Advertisement.ready = true;
        Canvas.OnLevelFail();
        string output = Output(() => { Host.Tap("TapTipView"); Host.Wait(0.1f); });
        Assert.Contains("[ads] show default advert", output);
        Assert.Equal(0, PlayerPrefs.GetInt(CirclePoolCanvas.SHOW_FAIL_ADS));
    }

    [Fact]
    public void DragAimsTheDottedLineAndLettingGoShootsTheOtherWayAndSpendsABall()
    {
        StartGame();
        Host.Pointer("down", new Vector2(540, 960));
        Host.Pointer("drag", new Vector2(540, 700));
        Assert.True(On("DottedLine"));
        // Dragging toward smaller y must aim the line more than two units ahead of the ball in +z.
        Assert.True(Get<LineRenderer>("DottedLine").GetPosition(1).z > Ball.position.z + 2);
        Host.Pointer("up", new Vector2(540, 700));
        Assert.False(On("DottedLine"));
        // A shot spends one of the three starting balls, so x3 becomes x2, and the velocity must
        // be almost purely +z.
        Assert.Equal("x2", Text("Canvas/GameView/BallText"));
        Vector3 velocity = Get<Rigidbody>("Ball").velocity;
        Assert.True(velocity.z > 10 && Mathf.Abs(velocity.x) < 0.01f);
    }

    [Fact]
    public void DragShorterThanOneShootsNothing()
    {
        StartGame();
        Shoot(-60);
        Assert.Equal("x3", Text("Canvas/GameView/BallText"));
        Assert.Equal(Vector3.zero, Get<Rigidbody>("Ball").velocity);
        // A 60-pixel drag leaves the ball count, the velocity and the aiming line unchanged.
        Assert.True(On("DottedLine"));
    }

    [Fact]
    public void HitPinsTurnRedSplatterScoreAndBlowUpWhenTheBallStops()
    {
        StartGame();
        Vector3 camera = Camera.main.transform.position;
        Shoot(-260);
        // Output is captured while waiting so the light haptic printed on the first hit can be
        // checked.
        string output = Output(() => Until(() => Pins.Any(Hit), 2f));
        Transform pin = Pins.First(Hit);
        Assert.Equal(Color.red, pin.GetComponent<MeshRenderer>().material.color);
        Assert.Contains("BloodSplatter(Clone)", Names("CirclePoolFX"));
        Assert.StartsWith("+", Get<TextMeshPro>("CirclePoolContainer/PinScoreText(Clone)").text);
        Assert.Contains("[haptic] impact Light", output);
        // After 0.2 s the camera must have moved off its start position and the score must have
        // left 0.
        Host.Wait(0.2f);
        Assert.NotEqual(camera, Camera.main.transform.position);
        Assert.NotEqual("0", Get<TextMeshProUGUI>("Canvas/GameView/ScoreText").text);

        // Hit pins are removed only after the ball stops, so the wait ends when the count equals
        // the number of unhit pins.
        int left = Pins.Count(p => !Hit(p));
        Until(() => Pins.Length == left, 20f);
        Assert.Contains("FireworkYellowSmall(Clone)", Names("CirclePoolFX"));
        // A nonzero y angle on the container shows it is turned after the pins blow up.
        Assert.NotEqual(0f, Obj("CirclePoolContainer").transform.eulerAngles.y);
    }

    [Fact]
    public void ClearingEveryPinWinsSavesTheLevelAndTheTipLoadsTheNextOne()
    {
        StartGame();
        Shoot(-260);
        HitAllPins();
        Until(() => On("WinCube"), 20f);
        // The win text has two spaces before the level number, unlike the home view's "LEVEL 1".
        Assert.Equal("LEVEL  1\nCOMPLETE!", Get<TextMeshPro>("WinCube/Text").text);
        Assert.Equal(1, PlayerPrefs.GetInt(CirclePoolCanvas.LEVEL_COMPLETED));
        Host.Tap("TapTipView");
        Host.Wait(0.1f);
        Assert.Equal("LEVEL 2", Get<TextMeshProUGUI>("Canvas/HomeView/LevelText").text);
        CirclePoolCanvas before = Canvas;
        Host.Tap("RestartBtn");
        Host.Wait(0.1f);
        // The restart button must reload the scene, which yields a new canvas instance.
        Assert.NotSame(before, Canvas);
    }

    [Fact]
    public void UsedUpBallsFailButAClearedArenaWinsEvenOnTheLastBall()
    {
        // A saved score of 12 must be wiped to 0 by the fail, and the fail must set SHOW_FAIL_ADS
        // to 1.
        StartGame((CirclePoolCanvas.SCORE_CURRENT, 12));
        Canvas.UpdateScoreText(3);
        for (int i = 0; i < 3; i++)
        {
            // Three reductions take the ball count from 3 to 0, so the pins blowing up ends in a
            // fail.
            Canvas.ReducePlayerBallsCount();
        }
        Get<CirclePoolContainer>("CirclePoolContainer").BlowUpAllPins();
        Assert.True(On("FailCube"));
        Host.Wait(0.5f);
        Assert.Equal((0, 1), (PlayerPrefs.GetInt(CirclePoolCanvas.SCORE_CURRENT), PlayerPrefs.GetInt(CirclePoolCanvas.SHOW_FAIL_ADS)));

        StartGame();
        Shoot(-260);
        // One shot plus two reductions also leaves 0 balls, but clearing every pin must still win
        // rather than fail.
        Canvas.ReducePlayerBallsCount();
        Canvas.ReducePlayerBallsCount();
        HitAllPins();
        Until(() => On("WinCube") || On("FailCube"), 20f);
        Assert.False(On("FailCube"));
    }

    [Fact]
    public void LayoutIsKeptAfterAFailAndDrawnAgainAfterAWin()
    {
        Start("MyCirclePool", (CirclePoolCanvas.LEVEL_COMPLETED, 1));
        int seed = PlayerPrefs.GetInt(CirclePoolCanvas.LAST_MAP_SEED);
        // After a completed level the layout comes from a saved seed between 1 and 9.
        Assert.InRange(seed, 1, 9);
        Vector3[] layout = Pins.Select(p => p.position).ToArray();
        Canvas.OnLevelFail();
        Host.Tap("TapTipView");
        Host.Wait(0.1f);
        Assert.Equal(seed, PlayerPrefs.GetInt(CirclePoolCanvas.LAST_MAP_SEED));
        Assert.Equal(layout, Pins.Select(p => p.position));
        Canvas.OnLevelWin();
        // A win marks the seed as -1 so the next level draws a new one, which the tip tap then
        // saves.
        Assert.Equal(-1, PlayerPrefs.GetInt(CirclePoolCanvas.LAST_MAP_SEED));
        Host.Tap("TapTipView");
        Host.Wait(0.1f);
        Assert.InRange(PlayerPrefs.GetInt(CirclePoolCanvas.LAST_MAP_SEED), 1, 9);
    }

    [Fact]
    public void BallThroughTheDiamondCubeAddsADiamondAndTurnsPurpleAndFaster()
    {
        StartGame();
        Until(() => On("CirclePoolContainer/DiamondCube"), 2f);
        // Moving the cube to (0, 0, -2) puts it in the straight path of a -260 shot.
        Obj("CirclePoolContainer/DiamondCube").transform.position = new Vector3(0, 0, -2);
        Shoot(-260);
        Until(() => PlayerPrefs.GetInt(CirclePoolCanvas.DIAMOND_COUNT) == 1, 2f);
        Assert.Equal("1", Text("Canvas/GameView/DiamondText"));
        Assert.Equal("BallPurple", Get<MeshRenderer>("Ball").sharedMaterial.name);
        Assert.True(On("Ball/Fx_BallSplatter"));
        Assert.Contains("FireworkDiamondCube(Clone)", Names("CirclePoolFX"));
        // Passing the cube turns the ball purple, and its speed must then exceed 30.
        Assert.True(Get<Rigidbody>("Ball").velocity.magnitude > 30);
        Host.Wait(0.4f);
        Assert.Null(Obj("CirclePoolContainer/DiamondCube"));
    }

    [Fact]
    public void PurpleStateDoublesTheSpeedOnlyOnce()
    {
        Start("MyCirclePool");
        Rigidbody body = Get<Rigidbody>("Ball");
        body.velocity = new Vector3(0, 0, 5);
        Get<CirclePoolBallScript>("Ball").SetPurpleState();
        Get<CirclePoolBallScript>("Ball").SetPurpleState();
        // 5 in z doubles to 10 on the first call; the second call must leave it unchanged.
        Assert.Equal(new Vector3(0, 0, 10), body.velocity);
    }

    [Fact]
    public void TrailFollowsTheBall()
    {
        StartGame();
        Shoot(-260);
        Host.Wait(0.5f);
        Vector3[] points = Get<WeaponTrail>("BallTrail").Points.ToArray();
        // The trail's newest point sits within 0.5 of a spot 0.625 below the ball, and its oldest
        // point lies more than 3 units behind in z.
        Assert.True(Vector3.Distance(points.Last(), Ball.position + Vector3.down * 0.625f) < 0.5f);
        Assert.True(points.First().z < points.Last().z - 3);
    }
}
