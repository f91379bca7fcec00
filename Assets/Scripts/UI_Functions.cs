/*
 * Offers scene loading, URL opening, object toggling and quitting as public methods that each take
 * at most one argument, so they can be bound directly to UI events.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UI_Functions : MonoBehaviour
{
    public void loadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
    public void loadSceneByIndex(int index)
    {
        SceneManager.LoadScene(index);
    }
    public void loadSceneAsync(string sceneName)
    {
        SceneManager.LoadSceneAsync(sceneName);
    }
    public void loadNextScene()
    {
        // Unlike UI_Fade, this does not wrap back to index 0 after the last build scene.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
    public void loadExternalWebpage(string url)
    {
        Application.OpenURL(url);
    }

    public void toggleGameObject(GameObject go)
    {
        if (go.activeSelf)
            go.SetActive(false);
        else
            go.SetActive(true);
    }
    public void quitGame()
    {
        Debug.Log("Quit");
        Application.Quit();
    }

}
