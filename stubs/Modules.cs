// Stand-in for Unity's modules and packages (SceneManagement, UI, Video, Diagnostics, TextMesh Pro):
// the members the game's scripts call, written plainly. It is not the engine.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static string[] buildList = new string[0];
        static int activeIndex;

        // The host sets the build list, as the build settings do; scene 0 is the active one.
        public static void SetBuildList(params string[] sceneNames)
        {
            buildList = sceneNames;
            activeIndex = 0;
        }

        public static int sceneCountInBuildSettings => buildList.Length;

        public static Scene GetActiveScene() => new Scene { name = buildList[activeIndex], buildIndex = activeIndex };

        public static void LoadScene(string sceneName) =>
            Load(Array.IndexOf(buildList, sceneName), "Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");

        public static void LoadScene(int sceneBuildIndex) =>
            Load(sceneBuildIndex, "Cannot load scene: Invalid scene with build index " + sceneBuildIndex);

        public static void LoadSceneAsync(string sceneName) => LoadScene(sceneName);

        static void Load(int index, string error)
        {
            if (index < 0 || index >= buildList.Length)
            {
                Console.WriteLine(error);
                return;
            }
            activeIndex = index;
            Console.WriteLine("Loaded scene " + buildList[index]);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color;
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Component
    {
        // The clip's length in seconds, set by the host.
        public double length;

        // Nothing is shown on a console host.
        public void Play()
        {
        }
    }
}

namespace UnityEngine.Diagnostics
{
    // Nothing of this namespace is called; the type only lets the namespace be named.
    internal static class Utils
    {
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TextMeshProUGUI : Component
    {
        public string text;
        public Color color;
        public float fontSize = 36;
    }
}
