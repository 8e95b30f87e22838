using System.Linq;
using EngineHost;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Kit;

/// <summary>
/// The ball arena scene MyCirclePool.
/// </summary>
public static class CirclePoolScene
{
    public static void Build()
    {
        Camera camera = MainCamera(0, 18, -12, 55);
        camera.gameObject.Add<EZCameraShake.CameraShaker>();
        Node("MyAdsHelper").Add<MyAdsHelper>();
        Music("PoolMusic1", "PoolMusic2");

        GameObject fxGo = Node("CirclePoolFX");
        CirclePoolFX fx = fxGo.Add<CirclePoolFX>().Set("fxParent", fxGo.transform)
            .Set("fireworkYellowSmall", Effect("FireworkYellowSmall")).Set("fireworkYellowLarge", Effect("FireworkYellowLarge"))
            .Set("bloodSplatter", Effect("BloodSplatter")).Set("fireworkDiamondCube", Effect("FireworkDiamondCube"));

        GameObject canvasGo = Node("Canvas");
        CirclePoolCanvas canvas = canvasGo.Add<CirclePoolCanvas>();
        GameObject containerGo = Node("CirclePoolContainer");
        CirclePoolContainer container = containerGo.Add<CirclePoolContainer>();

        // The pin prefab, its "+N" popup, and the diamond cube, placed by the container at start.
        GameObject pin = Host.AsPrefab(Node("Pin"));
        pin.tag = "Pin";
        pin.Sphere(0.6f);
        pin.Add<BowlingPinScript>().Set("meshRenderer", pin.Mesh(new Material("PinWhite")))
            .Set("circlePoolFX", fx).Set("circlePoolContainer", container);
        GameObject popup = Host.AsPrefab(Node("PinScoreText", null, 0, 1.5f, 0));
        popup.Add<TextMeshPro>();
        Node("Shadow", popup.transform).Add<TextMeshPro>();
        GameObject diamond = Node("DiamondCube", containerGo.transform, active: false);
        diamond.Sphere(0.8f, true);
        diamond.Add<DiamondCubeScript>().Set("circlePoolFX", fx);

        Material black = new Material("PlatformBlack");
        container.Set("pinParent", Node("PinParent", containerGo.transform).transform).Set("ballPrefab", pin)
            .Set("platformBottomRender", Node("PlatformBottom", containerGo.transform).Mesh(black))
            .Set("pbBlack", black).Set("pbOrange", new Material("PlatformOrange")).Set("pinScoreTextPrefab", popup)
            .Set("circlePoolCanvas", canvas).Set("diamondCube", diamond.transform)
            .Set("fogPlaneRender", Node("FogPlane", containerGo.transform, 0, -2, 0).Mesh())
            .Set("platformTubeRenders", new[] { Node("TubeInner", containerGo.transform).Mesh(), Node("TubeOuter", containerGo.transform).Mesh() });

        // The ball at the start of its lane, with its aiming line and trail.
        GameObject ball = Node("Ball", null, 0, 0.95f, -5);
        ball.tag = "Ball";
        ball.Body();
        ball.Sphere(0.5f);
        ball.Mesh(new Material("BallNormal"));
        GameObject line = Node("DottedLine");
        line.Add<LineRenderer>().sharedMaterial = new Material("Dots");
        DottedLineScript dotted = line.Add<DottedLineScript>().Set("shooterTrans", ball.transform);
        CirclePoolBallScript ballScript = ball.Add<CirclePoolBallScript>().Set("normalBallMat", new Material("BallNormal"))
            .Set("purpleBallMat", new Material("BallPurple")).Set("circlePoolContainer", container)
            .Set("Fx_BallSplatter", Node("Fx_BallSplatter", ball.transform, active: false)).Set("dottedLineScript", dotted);
        CirclePoolCameraFollow follow = camera.gameObject.Add<CirclePoolCameraFollow>().Set("playerTrans", ball.transform);
        ballScript.Set("cameraFollowScript", follow);
        GameObject trail = Node("BallTrail");
        trail.Add<WeaponTrail>();
        trail.Add<BallTrailScript>().ballTrans = ball.transform;

        GameObject home = Node("HomeView", canvasGo.transform);
        home.Add<Button>().onClick.AddListener(canvas.TapToStartGame);
        GameObject game = Node("GameView", canvasGo.transform, active: false);
        EventTrigger touch = Node("TouchPanel", game.transform).Add<EventTrigger>();
        touch.pointerDown.AddListener(ballScript.TouchDown);
        touch.drag.AddListener(ballScript.TouchMove);
        touch.pointerUp.AddListener(ballScript.TouchUp);
        GameObject tip = Node("TapTipView", canvasGo.transform, active: false);
        tip.Add<Button>().onClick.AddListener(canvas.TapToLoadNewLevel);
        GameObject win = Node("WinCube", null, 0, 3, 0, active: false);
        Node("Text", win.transform).Add<TextMeshPro>();

        canvas.Set("homeView", home).Set("gameView", game).Set("tapTipView", tip).Set("winCube", win)
            .Set("failCube", Node("FailCube", null, 0, 3, 0, active: false))
            .Set("levelBgText", Node("LevelBgText", home.transform).Add<TextMeshProUGUI>())
            .Set("levelText", Node("LevelText", home.transform).Add<TextMeshProUGUI>())
            .Set("scoreBgText", Node("ScoreBgText", game.transform).Add<TextMeshProUGUI>())
            .Set("scoreText", Node("ScoreText", game.transform).Add<TextMeshProUGUI>())
            .Set("ballBgText", Label(game.transform, "BallBgText")).Set("ballText", Label(game.transform, "BallText"))
            .Set("diamondBgText", Label(game.transform, "DiamondBgText")).Set("diamondText", Label(game.transform, "DiamondText"))
            .Set("restartBtn", Btn(canvasGo.transform, "RestartBtn"));

        Shown.Views("HomeView", "GameView", "TapTipView", "WinCube", "FailCube", "DiamondCube", "DottedLine");
        Rigidbody body = ball.GetComponent<Rigidbody>();
        Shown.Bodies = () => new[]
        {
            $"ball at {ball.transform.position} speed {body.velocity.magnitude:0.0}, {ball.GetComponent<MeshRenderer>().sharedMaterial.name}",
            $"pins: {string.Join(" ", container.transform.Find("PinParent").Cast<Transform>().Select(p => p.position + (p.GetComponent<BowlingPinScript>().IsGonnaBlowUp() ? " hit" : "")))}",
            $"diamond cube at {diamond.transform.position}, trail of {trail.GetComponent<WeaponTrail>().Points.Count()} points",
        };
    }
}
