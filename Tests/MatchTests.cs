/*
 * Xunit tests that play matches on the scene MatchScene.Build creates, standing in for both
 * players and for physics: they press keys, run frames of 1/60 s each, report contacts and trigger
 * crossings through Host, then read texts, tags, transforms and camera viewports. Xunit makes a
 * new instance for each test, so the field initializer rebuilds the scene every time and the
 * constructor runs its first frame. ToGo and Finish carry a match past its countdown and through a
 * finishing run. Ball is looked up again on each use, because a later attempt can bring a
 * different ball.
 */
using System;
using UnityEngine;
using Xunit;

// The match jobs, on the scene that example/ builds, driven by frames, keys, contacts and crossings.
// Player 1 starts with the ball (W A S D, Q/E, Space); player 2 traps (Enter, right Shift, comma/period).
public class MatchTests : IDisposable
{
    readonly MatchScene scene = MatchScene.Build();

    /// <summary>
    /// The first frame runs the Start methods, after which the ball exists; reporting it on the
    /// floor gives it the floor contact that jumping needs.
    /// </summary>
    public MatchTests()
    {
        Host.Frame();
        Host.Touch(Ball, scene.floor);
    }

    public void Dispose() => Time.timeScale = 1;

    static GameObject Ball => Host.Find("Ball");
    static Vector3 At(string name) => Host.Find(name).transform.position;
    static Rect View(string camera) => Host.Find(camera).GetComponent<Camera>().rect;
    static string Material(GameObject ball) => ball.GetComponent<Renderer>().materials[0].name;

    /// <summary>
    /// A tap inside one frame: Press marks the key pressed until the next Frame ends, while Release
    /// only drops it from the held set, so that frame sees the key go down but not stay down.
    /// </summary>
    static void Key(string key)
    {
        Host.Press(key);
        Host.Release(key);
    }

    void ToGo()
    {
        Host.Frame();
        // At least one frame always runs; the 600-frame cap (10 s) stops a countdown that never
        // shows Go! from looping forever and leaves the failure to the assertions.
        for (int frame = 0; frame < 600 && scene.countdown.text != "Go!"; frame++)
            Host.Frame();
    }

    /// <summary>
    /// With frames = 60 the clock later reads 1.02: the Go! frame plus 60 more is 61 frames, and
    /// 61/60 = 1.0167 s. Unless the match has ended, the ball Host finds after the crossing is put
    /// on the floor, so the next attempt starts grounded like the first.
    /// </summary>
    void Finish(int frames)
    {
        ToGo();
        Host.Frames(frames);
        Host.Enter(Ball, Host.Find("Finish"));
        Host.Frame();
        if (!scene.endMenu.activeSelf)
            Host.Touch(Ball, scene.floor);
    }

    bool Jumps()
    {
        float height = Ball.transform.position.y;
        Key("space");
        Host.Frames(3);
        return Ball.transform.position.y > height;
    }

    [Fact]
    public void Job12_MatchStart_SpawnsBothRolesThenCountsDown()
    {
        Assert.Equal("Player1", Material(Ball));
        Assert.Equal(new Rect(0, 0, 0.5f, 1), View("BallCamera"));
        Assert.Equal(new Rect(0.5f, 0, 0.5f, 1), View("TrapCamera"));
        Assert.Equal(("0", "0"), (scene.scoreP1.text, scene.scoreP2.text));
        Assert.Equal("3", scene.countdown.text);
        // Scaled time is stopped, yet the countdown must still step every 60 frames, which is one
        // second at 1/60 s a frame.
        Time.timeScale = 0;
        Host.Frames(60);
        Assert.Equal("2", scene.countdown.text);
        Host.Frames(60);
        Assert.Equal("1", scene.countdown.text);
        ToGo();
        Assert.Equal("Go!", scene.countdown.text);
    }

    [Fact]
    public void Countdown_BlocksBallAndTrapperUntilGoThenStartsTheClock()
    {
        Vector3 ball = Ball.transform.position, trapCamera = At("TrapCamera");
        Host.Press("w");
        Host.Press("e");
        Key("space");
        Key("enter");
        Key("rightShift");
        Host.Frames(60);
        Assert.Equal(ball, Ball.transform.position);
        Assert.Equal(Quaternion.identity, Host.Find("BallRig").transform.rotation);
        Assert.Equal(trapCamera, At("TrapCamera"));
        Assert.Equal("Floor", Host.Find("TrapdoorFloor").tag);
        Assert.Equal("0.00", scene.clockText.text);
        ToGo();
        // One frame has counted when Go! shows: 1/60 = 0.0167 s, shown as 0.02. The w held since
        // before Go! must then move the ball.
        Assert.Equal("0.02", scene.clockText.text);
        Host.Frames(10);
        Assert.True(Ball.transform.position.z > ball.z);
    }

    [Fact]
    public void Job13_Ball_RollsAlongTheCameraYawJumpsAndBounces()
    {
        ToGo();
        Host.Press("w");
        Host.Frames(30);
        Host.Release("w");
        Assert.True(Ball.transform.position.z > 1 && Math.Abs(Ball.transform.position.x) < 0.01f);
        Host.Press("e");
        // 450 frames is 7.5 s of turning; afterwards w must carry the ball along +x, so forward
        // follows the camera yaw.
        Host.Frames(450);
        Host.Release("e");
        float x = Ball.transform.position.x;
        Host.Press("w");
        Host.Frames(30);
        Assert.True(Ball.transform.position.x > x + 1);
        Assert.True(Jumps());
        Host.Untouch(Ball, scene.floor);
        float height = Ball.transform.position.y;
        Host.Touch(Ball, Host.Find("BouncePadHigh"));
        Host.Frames(5);
        Assert.True(Ball.transform.position.y > height + 10);
    }

    [Fact]
    public void Jump_NeedsAFloorContactAndEndsOnFloorOrFormerFloorExit()
    {
        ToGo();
        GameObject doorFloor = Host.Find("TrapdoorFloor");
        Host.Untouch(Ball, scene.floor);
        Assert.False(Jumps());
        Host.Touch(Ball, doorFloor);
        Host.Frame();
        // Firing the trapdoor under the ball retags its floor FormerFloor, so leaving that floor
        // must not allow a jump, although the contact began on a Floor.
        Key("rightShift");
        Host.Untouch(Ball, doorFloor);
        Assert.False(Jumps());
        Host.Touch(Ball, scene.floor);
        Host.Frame();
        Assert.True(Jumps());
    }

    [Fact]
    public void Job14_Trapper_StepsWrapsFiresAndTurns()
    {
        ToGo();
        // Trap z positions in trapList order; the trap camera's destination sits 3 up and 6 back
        // from the selected trap, so step 1 expects z = 20 − 6 = 14 and step 4 wraps to 10 − 6 =
        // 4.
        float[] traps = { 10, 20, 30, 40 };
        for (int step = 1; step <= 4; step++)
        {
            Key("enter");
            Host.Frame();
            Assert.Equal(new Vector3(0, 3, traps[step % 4] - 6), At("TrapCamera"));
        }
        Key("rightShift");
        Host.Frame();
        Assert.Equal("FormerFloor", Host.Find("TrapdoorFloor").tag);
        Host.Press("period");
        Host.Frames(10);
        Assert.NotEqual(Quaternion.identity, Host.Find("TrapRig").transform.rotation);
    }

    [Fact]
    public void Job15_Traps_ExecutePauseAndReload()
    {
        ToGo();
        GameObject floor = Host.Find("TrapdoorFloor"), pivot = Host.Find("TrapdoorPivot");
        // Scaled time is stopped again: within 30 frames the pivot must reach −90° on x, at 170
        // frames the floor is still FormerFloor, and by 185 both are back; only the quaternion's x
        // component is compared, to three decimals.
        Time.timeScale = 0;
        Key("rightShift");
        Host.Frames(30);
        Assert.Equal(Quaternion.Euler(-90, 0, 0).x, pivot.transform.rotation.x, 3);
        Host.Frames(140);
        Assert.Equal("FormerFloor", floor.tag);
        Host.Frames(15);
        Assert.Equal("Floor", floor.tag);
        Assert.Equal(0, pivot.transform.rotation.x, 3);

        Time.timeScale = 1;
        Host.Touch(Ball, Host.Find("PaddleFloor"));
        float height = Ball.transform.position.y;
        // One Enter selects the paddle, second in trapList, whose floor the ball now rests on;
        // firing it must lift the ball by 10 to 20 units in five frames.
        Key("enter");
        Key("rightShift");
        Host.Frames(5);
        Assert.InRange(Ball.transform.position.y, height + 10, height + 20);

        Key("enter");
        Assert.Contains("Trapdoor", MenuTests.Printed(() => Key("rightShift")));
    }

    [Fact]
    public void Trap_IgnoresTriggersDuringItsCycleAndRunsAgainAfterReload()
    {
        ToGo();
        GameObject floor = Host.Find("TrapdoorFloor"), pivot = Host.Find("TrapdoorPivot");
        // The second trigger lands 90 frames into the cycle; the door must still be back at rest
        // 185 frames after the first, as in the previous test, so that trigger was ignored.
        Key("rightShift");
        Host.Frames(90);
        Key("rightShift");
        Host.Frames(95);
        Assert.Equal("Floor", floor.tag);
        Assert.Equal(0, pivot.transform.rotation.x, 3);
        Key("rightShift");
        Host.Frames(30);
        Assert.Equal("FormerFloor", floor.tag);
        Assert.Equal(Quaternion.Euler(-90, 0, 0).x, pivot.transform.rotation.x, 3);
    }

    [Fact]
    public void Job16_Finish_StopsTheClockAndGivesTheOtherPlayerALastChance()
    {
        Finish(60);
        Assert.Equal("1.02", scene.bestP1.text);
        Assert.Equal("Last Chance!", scene.countdown.text);
        Assert.Equal("Player2", Material(Ball));
        Assert.Equal(new Rect(0.5f, 0, 0.5f, 1), View("BallCamera"));
        Host.Frames(60);
        Assert.Equal("1.02", scene.clockText.text);
    }

    [Fact]
    public void LastChance_FasterFinishWinsForTheChallenger()
    {
        Finish(60);
        Finish(30);
        Assert.True(scene.endMenu.activeSelf);
        Assert.Equal("Player 2 won with a time of 0.52 after 1 attempts", scene.endText.text);
        Assert.Equal("0.52", scene.bestP2.text);
        Assert.Equal((0, 1), (scene.player1Data.Score, scene.player2Data.Score));
        Assert.Equal(("0", "1"), (scene.scoreP1.text, scene.scoreP2.text));
    }

    [Fact]
    public void LastChance_EqualTimeWinsForTheHolder()
    {
        // A tie at 61 frames each goes to player 1, and player 2's best stays -: an equal time is
        // not kept as a best.
        Finish(60);
        Finish(60);
        Assert.Equal("Player 1 won with a time of 1.02 after 1 attempts", scene.endText.text);
        Assert.Equal("-", scene.bestP2.text);
        Assert.Equal((1, 0), (scene.player1Data.Score, scene.player2Data.Score));
        Assert.Equal(("1", "0"), (scene.scoreP1.text, scene.scoreP2.text));
    }

    [Fact]
    public void Job17_FallOut_SwapsTheRolesAndTheirKeys()
    {
        ToGo();
        Host.Exit(Ball, Host.Find("Course"));
        Host.Frame();
        Host.Touch(Ball, scene.floor);
        Assert.Equal("Player2", Material(Ball));
        Assert.Equal(new Rect(0.5f, 0, 0.5f, 1), View("BallCamera"));
        Assert.Equal(new Rect(0, 0, 0.5f, 1), View("TrapCamera"));
        Assert.Equal("3", scene.countdown.text);
        ToGo();
        Host.Press("w");
        // Both forward keys are held, so whichever one now drives the ball moves it; tab must then
        // select the second trap, 20 − 6 = 14, as the trapper's key after the swap.
        Host.Press("upArrow");
        Host.Frames(30);
        Assert.True(Ball.transform.position.z > 1);
        Key("tab");
        Host.Frame();
        Assert.Equal(new Vector3(0, 3, 14), At("TrapCamera"));
        Assert.False(scene.endMenu.activeSelf);
    }

    [Fact]
    public void LastChance_FallGivesTheWinToTheOtherPlayer()
    {
        Finish(60);
        ToGo();
        Host.Exit(Ball, Host.Find("Course"));
        Host.Frame();
        Assert.Null(Ball);
        Assert.Equal("Player 1 won with a time of 1.02 after 1 attempts", scene.endText.text);
        Assert.Equal((1, 0), (scene.player1Data.Score, scene.player2Data.Score));
    }

    [Fact]
    public void Job18_Clock_CountsFromGoAndStopsOnTheFinish()
    {
        // Frames before Go! add nothing; the Go! frame plus 29 gives 30 frames, 30/60 = 0.50 s,
        // and the Finish crossing freezes that value and records it as player 1's best.
        Host.Frames(60);
        Assert.Equal("0.00", scene.clockText.text);
        ToGo();
        Host.Frames(29);
        Assert.Equal("0.50", scene.clockText.text);
        Host.Enter(Ball, Host.Find("Finish"));
        Host.Frames(30);
        Assert.Equal("0.50", scene.clockText.text);
        Assert.Equal("0.50", scene.bestP1.text);
    }

    [Fact]
    public void Job19_Cameras_EaseFollowAndLookAtTheBall()
    {
        Vector3 camera = At("BallCamera"), destination = At("BallCameraDestination");
        Host.Frame();
        Assert.Equal(camera.z + (destination.z - camera.z) / 60, At("BallCamera").z, 3);
        // The camera's unit forward, dotted with the vector to the ball and divided by its length,
        // gives the cosine of the angle to the ball, which must be 1: the camera looks straight at
        // it.
        Vector3 look = Host.Find("BallCamera").transform.rotation * new Vector3(0, 0, 1), toBall = Ball.transform.position - At("BallCamera");
        float length = MathF.Sqrt(toBall.x * toBall.x + toBall.y * toBall.y + toBall.z * toBall.z);
        Assert.Equal(1, (look.x * toBall.x + look.y * toBall.y + look.z * toBall.z) / length, 3);
        ToGo();
        Host.Press("w");
        Host.Frames(60);
        Assert.Equal(Ball.transform.position, At("BallRig"));
        Host.Find("TrapCamera").GetComponent<MultipleCameraSettings>().SetPlayerCameraSettings(MultipleCameraSettings.PlayerCameraSettings.Sideways);
        Host.Find("BallCamera").GetComponent<MultipleCameraSettings>().SetPlayerCameraSettings(MultipleCameraSettings.PlayerCameraSettings.Sideways);
        Assert.Equal(new Rect(0, 0.5f, 1, 0.5f), View("BallCamera"));
        Assert.Equal(new Rect(0, 0, 1, 0.5f), View("TrapCamera"));
    }
}
