/*
 * Plays the attached video on start and, after its length plus a small buffer, loads the
 * configured scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class EvlaNixLogo : MonoBehaviour
{
    [SerializeField] string sceneToLoad = "00-Main Menu";
    [SerializeField] float buffer = 0.25f;
    VideoPlayer video;
    bool isPlaying = false;
    void Start()
    {
        video = GetComponent<VideoPlayer>();
        video.Play();
        // video.length is in seconds; with buffer 0.25, a 5 s clip loads the scene 5.25 s after
        // Start.
        StartCoroutine(WaitTillEndOfVideo((float)video.length, buffer));
    }

    IEnumerator WaitTillEndOfVideo(float length, float buffer){
        yield return new WaitForSeconds(length);
        yield return new WaitForSeconds(buffer);
        SceneManager.LoadScene(sceneToLoad);
    }
}
