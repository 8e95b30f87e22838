/*
 * Checks the dance scene, where dancers on a grid follow whistled commands and touch input
 * selects, pans and scales them. It also checks the ragdoll built at start and the x-ray scene's
 * model toggle and material copies. Dancers are read as children of the human container in order,
 * and a dancer's current move is its animator state. Touch is read from the touch manager's shared
 * instance.
 */
using System;
using System.Linq;
using EngineHost;
using UnityEngine;
using Xunit;
using static Game;

public class MainGameTests
{
    static Transform[] Dancers => Obj("HumanContainer").transform.Cast<Transform>().ToArray();
    static string[] Moves => Dancers.Select(d => d.GetComponent<Animator>().state).ToArray();
    static GlobalTouchManager Touch => GlobalTouchManager.GetInstance();

    static void TapDancer(string name)
    {
        // The dancer's world position is projected to screen pixels so the tap lands on it.
        Vector2 pixel = Camera.main.WorldToScreenPoint(Obj("HumanContainer/" + name).transform.position);
        Host.Pointer("down", pixel);
        Host.Pointer("up", pixel);
    }

    static void Pinch(float fromSpread, float toSpread)
    {
        // Two pinch events, first at fromSpread and then at toSpread, define one pinch gesture
        // before the final pointer-up ends it.
        Host.Pinch(new Vector2(540 - fromSpread / 2, 960), new Vector2(540 + fromSpread / 2, 960));
        Host.Pinch(new Vector2(540 - toSpread / 2, 960), new Vector2(540 + toSpread / 2, 960));
        Host.Pointer("up", new Vector2(540, 960));
    }

    [Fact]
    public void WhistleBlowsAfterTwoSecondsThenEverySixAndEveryDancerDancesTheSameMove()
    {
        Start("MainGame");
        // No whistle may sound in the first 1.8 s; by 2.0 s the first whistle must have sounded.
        Assert.DoesNotContain("Whistle", Output(() => Host.Wait(1.8f)));
        Assert.Contains("[audio] Whistle2", Output(() => Host.Wait(0.2f)));
        Assert.Single(Moves.Distinct());
        Assert.NotEqual("", Moves[0]);
        // A further 6 s must produce the repeating whistle and not the first one again.
        string next = Output(() => Host.Wait(6f));
        Assert.Contains("[audio] Whistle1", next);
        Assert.DoesNotContain("Whistle2", next);
    }

    [Fact]
    public void NewDancerTakesTheNextFreeCellAndDancesWithTheRest()
    {
        Start("MainGame");
        Host.Tap("AddHumanBtn");
        Assert.Equal(7, Dancers.Length);
        // With six starting dancers, the seventh must go to cell (3, 0) in local x and z.
        Assert.Equal(new Vector3(3, 0, 0), Dancers[6].localPosition);
        Host.Wait(2f);
        Assert.Single(Moves.Distinct());
        Assert.NotEqual("", Moves[6]);
    }

    [Fact]
    public void GridGrowsRowsThenColumnsAndFillsTheFreeCells()
    {
        Start("MainGame");
        for (int i = 0; i < 7; i++)
        {
            Get<MainGameController>("MainGameController").CreateNewHuman();
        }
        // Seven extra dancers must fill (3,0) and (3,1), then row z = 2 from x = 0 to 3, and only
        // then start a new column at (4,0).
        Assert.Equal(new[] { (3, 0), (3, 1), (0, 2), (1, 2), (2, 2), (3, 2), (4, 0) },
            Dancers.Skip(6).Select(d => ((int)d.localPosition.x, (int)d.localPosition.z)));
    }

    [Fact]
    public void TapSelectsADancerDragOnTheGroundPansAndPinchScalesTheDancer()
    {
        Start("MainGame");
        // Frames and physics steps are in step here, so the tap's first frame runs no physics step.
        Assert.Equal(Time.time, Time.fixedTime, 4);
        TapDancer("Human_3");
        Assert.Equal("Human_3", Touch.SelectedModelName);
        Vector3 camera = Camera.main.transform.position;
        Host.Pointer("down", new Vector2(540, 400));
        Host.Pointer("drag", new Vector2(540, 100));
        Host.Pointer("up", new Vector2(540, 100));
        // A 300-pixel upward drag that starts off the dancer must move the camera back by one unit
        // in z.
        Assert.Equal(camera.z - 1, Camera.main.transform.position.z, 3);
        Pinch(200, 400);
        // Doubling the spread from 200 to 400 must scale the selected dancer to 1.4.
        Assert.Equal(1.4f, Obj("HumanContainer/Human_3").transform.localScale.x, 3);
        Assert.False(Touch.IsDoubleClick());
        Host.Wait(0.2f);
        // A call made right after the pinch returns false, and one 0.2 s later returns true.
        Assert.True(Touch.IsDoubleClick());
    }

    [Fact]
    public void PinchScaleStaysWithinItsBounds()
    {
        Start("MainGame");
        TapDancer("Human_1");
        Transform dancer = Obj("HumanContainer/Human_1").transform;
        for (int i = 0; i < 5; i++)
        {
            Pinch(20, 1060);
        }
        // Five wide pinches must push the scale into 1.9 to 2, and a closing pinch after that must
        // leave it unchanged.
        Assert.InRange(dancer.localScale.x, 1.9f, 2f);
        float scale = dancer.localScale.x;
        Pinch(1060, 20);
        Assert.Equal(scale, dancer.localScale.x);
    }

    [Fact]
    public void DoubleClickCountsOnlyASecondCallInsideItsWindowAndOnlyOnce()
    {
        Start("MainGame");
        Assert.False(Touch.IsDoubleClick());
        Host.Wait(1 / 60f);
        // Calls 1/60 s apart and 0.7 s apart return false; a call 0.2 s later returns true, and
        // the next call 0.2 s after a true returns false, so each pair counts once.
        Assert.False(Touch.IsDoubleClick());
        Host.Wait(0.7f);
        Assert.False(Touch.IsDoubleClick());
        Host.Wait(0.2f);
        Assert.True(Touch.IsDoubleClick());
        Host.Wait(0.2f);
        Assert.False(Touch.IsDoubleClick());
    }

    [Fact]
    public void NextCommandNeverRepeatsTheLastOne()
    {
        Start("MainGame");
        string last = null;
        for (int i = 0; i < 100; i++)
        {
            string command = Get<MainGameController>("MainGameController").GetNextCommand();
            // An empty command may repeat; any other command must differ from the one before.
            Assert.True(command == "" || command != last);
            last = command;
        }
    }

    [Fact]
    public void DancerPlaysEachNamedMoveOnItsAnimator()
    {
        Start("MainGame");
        MyHumanController human = Get<MyHumanController>("HumanContainer/Human_1");
        var moves = new (Action play, string state)[]
        {
            (human.PlayTurnLeft, "Idle90DegTurnLeft"), (human.PlayTurnRight, "Idle90DegTurnRight"), (human.PlayTurnBack, "Idle180_Right"),
            (human.PlayWalk, "IdleWalk"), (human.PlayStandToCrouch, "stand_to_crouch"), (human.PlayCrouchToStand, "crouch_to_stand"),
        };
        foreach (var move in moves)
        {
            move.play();
            Assert.Equal(move.state, Get<Animator>("HumanContainer/Human_1").state);
        }
    }

    [Fact]
    public void RagdollIsBuiltFromTheCharactersAnimatorAtStart()
    {
        // The log line is captured from inside Start because the ragdoll is built while the scene
        // loads.
        Assert.Contains("A ragdoll was successfully created.", Output(() => Start("MainGame")));
        foreach (string bone in new[] { "Hips", "Hips/Spine", "Hips/Spine/Head", "Hips/LeftLeg", "Hips/RightLeg" })
        {
            Assert.NotNull(Get<Rigidbody>("Character/" + bone));
            Assert.NotNull(Get<SphereCollider>("Character/" + bone));
        }
        // Only the bones get bodies and colliders; the character root gets no Rigidbody.
        Assert.Null(Get<Rigidbody>("Character"));
    }

    [Fact]
    public void XRayToggleSwitchesModelsTheFirstInputRemovesTheInfoAndCopiesFollowTheRoot()
    {
        Start("XRay");
        Assert.True(On("BasicModel") && !On("XRayModel"));
        Host.Tap("XRayToggle");
        Host.Wait(0.1f);
        Assert.True(On("XRayModel") && !On("BasicModel"));
        Assert.Null(Obj("Canvas/InfoText"));
        Material root = Get<MeshRenderer>("XRayModel").sharedMaterial;
        // After one frame, edits to the root material must reach every copy on the inner model,
        // and the copies must stay separate objects.
        MKXRayMaterialHelper.SetXRayRimSize(root, 0.9f);
        root.DisableKeyword("_MK_NOISE");
        Host.Wait(1 / 60f);
        Assert.All(Get<MeshRenderer>("XRayModel/Inner").sharedMaterials, copy =>
        {
            Assert.NotSame(root, copy);
            Assert.Equal(0.9f, MKXRayMaterialHelper.GetXRayRimSize(copy));
            Assert.Equal(MKXRayMaterialHelper.GetEmissionColor(root), MKXRayMaterialHelper.GetEmissionColor(copy));
            Assert.False(copy.IsKeywordEnabled("_MK_NOISE"));
        });

        Start("XRay");
        // A fresh scene checks that any key press, not just the toggle, removes the info text.
        Host.Key();
        Assert.Null(Obj("Canvas/InfoText"));
    }
}
