/*
 * Xunit tests for the scripts outside the match. Each test starts a new empty scene with a
 * three-scene build list, creates its objects, fills their fields by name and calls Host.Play so
 * that Awake and OnEnable run. It then runs frames and checks the active scene's name, object
 * states or console output. Host keeps the scene, keys and frame count in static fields, and
 * Printed swaps the process-wide console writer, so the assembly attribute turns off parallel test
 * runs.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The scripts around the match, each on the object a scene would hold.
public class MenuTests
{
    static readonly AnimationCurve Linear = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

    public MenuTests()
    {
        Host.NewScene();
        // Build index 0 is 00-Intro, which is the active scene before any load.
        SceneManager.SetBuildList("00-Intro", "00-Main Menu", "01-Match");
    }

    static string Active => SceneManager.GetActiveScene().name;

    static T Add<T>(params object[] fields) where T : Component => Host.Fill(new GameObject(typeof(T).Name).AddComponent<T>(), fields);

    internal static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        // The previous writer is put back in finally, so an exception from the action cannot leave
        // the console redirected.
        try { action(); }
        finally { Console.SetOut(console); }
        return printed.ToString();
    }

    [Fact]
    public void Job01_IntroVideo_LoadsMainMenuAfterTheClipAndBuffer()
    {
        GameObject logo = new GameObject("Logo");
        logo.AddComponent<VideoPlayer>().length = 2;
        logo.AddComponent<EvlaNixLogo>();
        Host.Play();
        // The clip is 2 s, 120 frames: at 130 frames the intro is still showing and by 140 the
        // main menu is, so the load comes 10 to 20 frames after the clip ends.
        Host.Frames(130);
        Assert.Equal("00-Intro", Active);
        Host.Frames(10);
        Assert.Equal("00-Main Menu", Active);
    }

    [Fact]
    public void Job02_SceneButtons_LoadTheNamedOrNumberedScene()
    {
        UI_Functions buttons = Add<UI_Functions>();
        SceneLoader loader = Add<SceneLoader>("scenePath", "01-Match");
        Host.Play();
        buttons.loadScene("00-Main Menu");
        Assert.Equal("00-Main Menu", Active);
        // The scene after 00-Main Menu, index 1, is index 2, 01-Match. The asynchronous loads are
        // checked with no frame in between, so they must complete at once here.
        buttons.loadNextScene();
        Assert.Equal("01-Match", Active);
        buttons.loadSceneByIndex(0);
        buttons.loadSceneAsync("00-Main Menu");
        Assert.Equal("00-Main Menu", Active);
        loader.LoadScene();
        Assert.Equal("01-Match", Active);
        buttons.loadSceneByIndex(0);
        loader.LoadSceneAsync();
        Assert.Equal("01-Match", Active);
    }

    [Fact]
    public void Job03_WebLink_OpensItsUrl()
    {
        UI_Functions buttons = Add<UI_Functions>();
        Assert.Contains("https://example.org/game", Printed(() => buttons.loadExternalWebpage("https://example.org/game")));
    }

    [Fact]
    public void Job04_PanelToggle_FlipsTheObject()
    {
        UI_Functions buttons = Add<UI_Functions>();
        GameObject panel = new GameObject("Panel");
        Host.Play();
        buttons.toggleGameObject(panel);
        Assert.False(panel.activeSelf);
        buttons.toggleGameObject(panel);
        Assert.True(panel.activeSelf);
    }

    [Fact]
    public void Job05_Quit_LogsAndAsksToQuit()
    {
        UI_Functions buttons = Add<UI_Functions>();
        Assert.Equal("Quit\nApplication.Quit\n", Printed(buttons.quitGame).Replace("\r", ""));
    }

    [Fact]
    public void Job06_ScreenFade_FadesInThenOutToTheScene()
    {
        GameObject overlay = new GameObject("Overlay");
        Image black = overlay.AddComponent<Image>();
        overlay.SetActive(false);
        UI_Fade fade = Add<UI_Fade>("black", black, "imageObject", overlay);
        Host.Play();
        Host.Frames(30);
        Assert.True(overlay.activeSelf);
        Host.Frames(40);
        Assert.False(overlay.activeSelf);
        fade.fadeOutToScene(2);
        Host.Frames(170);
        // After 170 frames the overlay is nearly opaque and the old scene still active; by 190
        // frames index 2 has loaded.
        Assert.True(overlay.activeSelf && black.color.a > 0.9f);
        Assert.Equal("00-Intro", Active);
        Host.Frames(20);
        Assert.Equal("01-Match", Active);
    }

    [Fact]
    public void Fade_WrapsToSceneZeroOnlyPastTheLastScene()
    {
        // Arguments are evaluated left to right, so the Overlay object exists before Host.Find
        // looks for it; with a fadeOutValue of 0.1, each fade must finish within 10 frames.
        UI_Fade fade = Add<UI_Fade>("black", new GameObject("Overlay").AddComponent<Image>(), "imageObject", Host.Find("Overlay"), "fadeOutValue", 0.1f);
        Host.Play();
        SceneManager.LoadScene(1);
        fade.fadeOutToNextScene();
        Host.Frames(10);
        Assert.Equal("01-Match", Active);
        // From index 2, the last, the next scene wraps to index 0; index 3 is also past the end
        // and must also give 00-Intro.
        fade.fadeOutToNextScene();
        Host.Frames(10);
        Assert.Equal("00-Intro", Active);
        SceneManager.LoadScene(1);
        fade.fadeOutToScene(3);
        Host.Frames(10);
        Assert.Equal("00-Intro", Active);
    }

    [Fact]
    public void Job07_PanelSlide_SlidesInThenAlongItsCurve()
    {
        GameObject panel = new GameObject("Panel", typeof(RectTransform));
        panel.transform.localPosition = new Vector3(10, 0, 0);
        UI_BasicAnimationMove slide = Host.Fill(panel.AddComponent<UI_BasicAnimationMove>(), "animation1", Linear, "transitionTime", 0.5f,
            "startPoint", new Vector3(0, -100, 0), "relativeStartPoint", new Vector3(0, -500, 0));
        Host.Play();
        Assert.True(panel.transform.localPosition.y < -90);
        Host.Frames(30);
        Assert.Equal(new Vector3(10, 0, 0), panel.transform.localPosition);
        slide.basicMove(0);
        Host.Frames(30);
        Assert.Equal(new Vector3(0, -100, 0), panel.transform.localPosition);
        // relativeMove is measured from the panel's placed position, not from where basicMove left
        // it: (10, 0, 0) + (0, −500, 0) = (10, −500, 0), and the move starts near the placed
        // position, above −50.
        slide.relativeMove(2);
        Assert.True(panel.transform.localPosition.y > -50);
        Host.Frames(30);
        Assert.Equal(new Vector3(10, -500, 0), panel.transform.localPosition);
    }

    [Fact]
    public void Job08_PanelScale_GrowsOnEnableAndAShrinkHidesIt()
    {
        GameObject panel = new GameObject("Panel");
        UI_BasicScaleAnimation scale = Host.Fill(panel.AddComponent<UI_BasicScaleAnimation>(), "animation1", Linear, "z", 0f);
        Host.Play();
        Host.Frames(60);
        Assert.Equal(new Vector3(1, 1, 1), panel.transform.localScale);
        // On the linear curve a shrink is about half done at 30 frames, with the panel still
        // shown; after 61 frames x and y have reached 0 and the panel is hidden.
        scale.basicScale(0);
        Host.Frames(30);
        Assert.True(panel.activeSelf && panel.transform.localScale.x < 0.6f);
        Host.Frames(31);
        Assert.False(panel.activeSelf);
        Assert.Equal(new Vector3(0, 0, 1), panel.transform.localScale);
        panel.SetActive(true);
        Host.Frames(60);
        // Once the panel has grown back, basicScale(2) starts from near zero and grows it to full
        // size in 60 frames.
        scale.basicScale(2);
        Assert.True(panel.transform.localScale.x < 0.1f);
        Host.Frames(60);
        Assert.Equal(new Vector3(1, 1, 1), panel.transform.localScale);
    }

    [Fact]
    public void Job09_PauseMenu_EscapeShowsAndHidesIt()
    {
        GameObject menu = new GameObject("PauseMenu");
        menu.SetActive(false);
        Add<UI_PauseMenu>("pauseMenu", menu);
        Host.Play();
        Host.Press("escape");
        Host.Frames(2);
        Assert.True(menu.activeSelf);
        // Release is needed: Host.Press ignores a key that is already held, so a second press
        // without it would not count as new.
        Host.Release("escape");
        Host.Press("escape");
        Host.Frame();
        Assert.False(menu.activeSelf);
    }

    [Fact]
    public void Job10_EndTutorial_EnablingItLoadsSceneOne()
    {
        GameObject end = new GameObject("EndTutorial");
        end.SetActive(false);
        Host.Fill(end.AddComponent<EndTutorial>(), "test", Add<UI_Functions>());
        Host.Play();
        Assert.Equal("00-Intro", Active);
        end.SetActive(true);
        Assert.Equal("00-Main Menu", Active);
    }

    [Fact]
    public void Job11_ControlSets_TwoSwapsComeBackAndTheDisplayFollows()
    {
        InputActionAsset wasd = ScriptableObject.CreateInstance<InputActionAsset>(), arrows = ScriptableObject.CreateInstance<InputActionAsset>();
        MasterInputScript master = Add<MasterInputScript>("favour1", wasd, "favour2", arrows);
        TextMeshProUGUI display = new GameObject("Display").AddComponent<TextMeshProUGUI>();
        Add<DisplayCurrentBind>("masterScript", master, "currentDisplay", display);
        Host.Play();
        Host.Frame();
        Assert.Equal("Current Bind: WASD = Player", display.text);
        // Each swap exchanges the active set with otherControlSet, so two swaps restore the first,
        // and the display follows one frame later.
        master.SwapControls();
        Host.Frame();
        Assert.Equal("Current Bind: ARROW KEYS = Player", display.text);
        Assert.Same(wasd, master.otherControlSet);
        master.SwapControls();
        Host.Frame();
        Assert.Equal("Current Bind: WASD = Player", display.text);
        Assert.Same(arrows, master.otherControlSet);
    }

    [Fact]
    public void Job20_RotateSphere_TurnsFromTheRotateAction()
    {
        InputActionAsset controls = InputActionAsset.FromJson(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Controls.inputactions")));
        controls.FindActionMap("Player1Ball").Enable();
        GameObject sphere = new GameObject("Sphere");
        sphere.AddComponent<PlayerInput>().actions = controls;
        sphere.AddComponent<RotateSphere>();
        Host.Play();
        Host.Frame();
        Host.Press("e");
        Host.Frames(30);
        // Holding e for 30 frames must turn the sphere 6° about y, which is 0.2° a frame or 12° a
        // second; only the quaternion's y component is compared, to four decimals.
        Assert.Equal(Quaternion.Euler(0, 6, 0).y, sphere.transform.rotation.y, 4);
    }
}
