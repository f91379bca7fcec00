/*
 * Builds the match for the tests and the console program. It resets Host to a new scene with
 * 01-Match as the only build entry and loads the Controls input asset from the output folder. It
 * makes the course, traps, triggers, texts, menus, score data and two prefabs, and hands them all
 * to a GameplayManager by field name. Everything is created before Host.Play, so Awake and
 * OnEnable run on return and Start waits for the first frame. The public fields let callers report
 * contacts and read the displays.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds the match scene as its scene file would hold it, fills the fields, and starts it.
/// </summary>
public class MatchScene
{
    public GameObject floor, pauseMenu, endMenu;
    public TextMeshProUGUI countdown, clockText, scoreP1, scoreP2, bestP1, bestP2, endText;
    public ScoreData player1Data, player2Data;

    public static MatchScene Build()
    {
        Host.NewScene();
        SceneManager.SetBuildList("01-Match");
        InputActionAsset controls = InputActionAsset.FromJson(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Controls.inputactions")));
        MatchScene scene = new MatchScene();

        scene.floor = Make("Floor", null, Vector3.zero, "Floor");
        // The paddle is made first so that its PaddleFloor, made inside Door, can get the
        // CollisionTracker before the trap list is built.
        Trapdoor_Reverse paddle = Door<Trapdoor_Reverse>("Paddle", 20);
        Host.Fill(paddle, "collisionTracker", Host.Find("PaddleFloor").AddComponent<CollisionTracker>());
        // The order in trapList matches z: 10, 20, 30, 40, which is the order the trapper steps
        // through.
        Trap_Base[] traps = new Trap_Base[] { Door<Trapdoor>("Trapdoor", 10), paddle, Trap<DropBox>("DropBox", 30), Trap<TrapTurret>("Turret", 40) };
        Make("Finish", null, new Vector3(0, 0, 50)).AddComponent<EndgameTrigger>();
        // The Course is given no position; a fall is reported as leaving its trigger.
        Make("Course").AddComponent<NoScoreTrigger>();
        Make("BouncePadHigh", null, new Vector3(5, 0, 10), "BouncePadHigh");
        Make("BouncePadMedium", null, new Vector3(-5, 0, 10), "BouncePadMedium");
        GameObject spawn = Make("Spawn", null, new Vector3(0, 0.5f, 0));

        scene.clockText = Text("ClockText", "0.00");
        GameClock clock = Host.Fill(Make("Clock").AddComponent<GameClock>(), "timertext", scene.clockText);
        scene.scoreP1 = Text("ScoreP1", "0");
        scene.scoreP2 = Text("ScoreP2", "0");
        scene.bestP1 = Text("BestTimeP1", "-");
        scene.bestP2 = Text("BestTimeP2", "-");
        scene.countdown = Text("Countdown", "");
        scene.endMenu = Make("EndMenu");
        // EndText is made as the menu's child before the menu is deactivated, so it hides with the
        // menu.
        scene.endText = Text("EndText", "", scene.endMenu);
        scene.endMenu.SetActive(false);
        scene.pauseMenu = Make("PauseMenu");
        scene.pauseMenu.SetActive(false);
        Host.Fill(Make("PauseControl").AddComponent<UI_PauseMenu>(), "pauseMenu", scene.pauseMenu);
        scene.player1Data = ScriptableObject.CreateInstance<ScoreData>();
        scene.player2Data = ScriptableObject.CreateInstance<ScoreData>();

        // Each name must match a field of GameplayManager or of a base class; Host.Fill throws
        // ArgumentException otherwise.
        Host.Fill(Make("GameplayManager").AddComponent<GameplayManager>(),
            "spherePrefab", BallPrefab(controls), "trapperPrefab", TrapperPrefab(), "spawnLocation", spawn,
            "trapList", traps, "clock", clock, "countdown", scene.countdown,
            "ScoreDisplayP1", scene.scoreP1, "ScoreDisplayP2", scene.scoreP2, "BestTimeP1", scene.bestP1, "BestTimeP2", scene.bestP2,
            "endMenu", scene.endMenu, "endScreenText", scene.endText, "inputActionAsset", controls,
            "player1Data", scene.player1Data, "player2Data", scene.player2Data);
        Host.Play();
        return scene;
    }

    static GameObject BallPrefab(InputActionAsset controls)
    {
        // The root holds the ball, its rig and its camera, so every copy of the prefab brings its
        // own camera rig.
        GameObject root = Make("BallPrefab");
        GameObject ball = Make("Ball", root.transform, Vector3.zero, "Sphere");
        ball.AddComponent<Rigidbody>();
        Renderer renderer = ball.AddComponent<Renderer>();
        renderer.materials = new[] { new Material("Default") };
        // SwapMaterial gets the same renderer the ball draws with, so the name of the first
        // material tells which player holds the ball.
        Host.Fill(ball.AddComponent<SwapMaterial>(), "player1", new Material("Player1"), "player2", new Material("Player2"), "r", renderer);
        ball.AddComponent<PlayerInput>().actions = controls;
        Host.Fill(ball.AddComponent<PlayerControl>(), "cameraRig", Rig(root, "Ball", ball));
        // Host.Prefab takes the hierarchy out of the scene, so none of these scripts run until a
        // copy is made.
        return Host.Prefab(root);
    }

    static GameObject TrapperPrefab()
    {
        GameObject root = Make("TrapperPrefab");
        Host.Fill(Make("Trapper", root.transform).AddComponent<TrapManager>(), "cameraRig", Rig(root, "Trap", null));
        return Host.Prefab(root);
    }

    // A rig that follows the target, and a camera that eases to a point on the rig and looks at
    // the target, or at the rig when it has none yet.
    static CameraRigManager Rig(GameObject root, string prefix, GameObject target)
    {
        GameObject rig = Make(prefix + "Rig", root.transform);
        // The camera's destination sits 3 up and 6 back from the rig; the camera is a child of the
        // root, not of the rig, so the rig does not carry it and it eases toward that point.
        GameObject destination = Make(prefix + "CameraDestination", rig.transform, new Vector3(0, 3, -6));
        GameObject camera = Make(prefix + "Camera", root.transform);
        camera.AddComponent<Camera>();
        camera.AddComponent<MultipleCameraSettings>();
        CameraFollow follow = Host.Fill(camera.AddComponent<CameraFollow>(), "cameraDestination", destination, "cameraFocus", target ?? rig);
        FollowObject followObject = Host.Fill(rig.AddComponent<FollowObject>(), "followTarget", target);
        return Host.Fill(rig.AddComponent<CameraRigManager>(), "cameraFollow", follow, "followObject", followObject);
    }

    static T Trap<T>(string name, float z) where T : Trap_Base
    {
        AnimationCurve curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        return Host.Fill(Make(name, null, new Vector3(0, 0, z)).AddComponent<T>(), "executionCurve", curve, "reloadCurve", curve);
    }

    static T Door<T>(string name, float z) where T : Trapdoor
    {
        T door = Trap<T>(name, z);
        // The floor hangs under the pivot, so turning the pivot swings the floor; for the trapdoor
        // the names become TrapdoorPivot and TrapdoorFloor, which the tests look up.
        GameObject pivot = Make(name + "Pivot", door.transform);
        return Host.Fill(door, "pivot", pivot, "floor", Make(name + "Floor", pivot.transform, Vector3.zero, "Floor"));
    }

    static TextMeshProUGUI Text(string name, string text, GameObject parent = null)
    {
        TextMeshProUGUI label = Make(name, parent?.transform).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static GameObject Make(string name, Transform parent = null, Vector3 position = default, string tag = "Untagged")
    {
        GameObject made = new GameObject(name) { tag = tag };
        // Parenting with false keeps the local values, and the position is then set as local,
        // relative to the parent.
        made.transform.SetParent(parent, false);
        made.transform.localPosition = position;
        return made;
    }
}
