using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds scene names set in the inspector.
/// </summary>
public class SceneLoaderSystem : MonoBehaviour
{
    public  string scenePath;
    public string[] scenePaths;

    void Start()
    {
        
    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
