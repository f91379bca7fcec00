using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads build scene 1 as soon as this object is enabled, so enabling it ends the tutorial.
/// </summary>
public class EndTutorial : MonoBehaviour
{
    public UI_Functions test;

    private void OnEnable(){
        test.loadSceneByIndex(1);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
