/*
 * Loads the scene named by scenePath in the default single mode, either blocking or
 * asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public string scenePath;
    public void LoadScene(){
        SceneManager.LoadScene(scenePath);
    }
    public void LoadSceneAsync(){
        SceneManager.LoadSceneAsync(scenePath);
    }
}
