/*
 * Fades a full-screen image out when the scene starts and fades it in again before loading another
 * scene. The image object is switched on for each fade and switched off after the opening fade, so
 * it covers the screen only during transitions. Each fade-out loads its target build index once
 * the timer passes zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class UI_Fade : MonoBehaviour
{
    [SerializeField] private float fadeInValue = 1;
    [SerializeField] private float fadeOutValue = 3;
    [SerializeField] private Image black;
    [SerializeField] private int nextSceneIndex = 1;

    public GameObject imageObject;

    void Start()
    {
        imageObject.SetActive(true);
        StartCoroutine(fadeIn());
    }

    IEnumerator fadeOut()
    {
        float timerFade = fadeOutValue;

        while(timerFade > 0)
        {
            timerFade -= Time.deltaTime;

            black.color = new Color(255,255,255, 1 - (timerFade / fadeOutValue));

            yield return null;
        }
        SceneManager.LoadScene(nextSceneIndex);
    }
    public void fadeOutToScene(int index)
    {
        imageObject.SetActive(true);

        // Out-of-range indexes wrap to the first scene. With 3 build scenes, index 3 gives 3+1 >
        // 3, so scene 0 loads.
        if (index+1 > SceneManager.sceneCountInBuildSettings)
            index = 0;
        StartCoroutine(fadeOutToIndex(index));
    }

    public void fadeOutToNextScene()
    {
        imageObject.SetActive(true);

        int actIndex = SceneManager.GetActiveScene().buildIndex;
        actIndex = actIndex + 1;
        Debug.Log(actIndex + " : " + SceneManager.sceneCountInBuildSettings);
        // Wraps to 0 when the next index is past the last build scene.
        if ((actIndex + 1) > SceneManager.sceneCountInBuildSettings)
            actIndex = 0;
        StartCoroutine(fadeOutToIndex(actIndex));
    }
    IEnumerator fadeOutToIndex(int index)
    {
        float timerFade = fadeOutValue;

        while (timerFade > 0)
        {
            timerFade -= Time.deltaTime;

            // Alpha rises from 0 to about 1 as the timer drains, darkening the screen before the
            // load.
            black.color = new Color(255, 255, 255, 1 - (timerFade / fadeOutValue));

            yield return null;
        }
        SceneManager.LoadScene(index);

    }
    IEnumerator fadeIn()
    {
        float timerFade = fadeInValue;

        while (timerFade > 0)
        {
            timerFade -= Time.deltaTime;

            // Alpha falls from 1 toward 0, revealing the scene.
            black.color = new Color(255, 255, 255, (timerFade / fadeInValue));

            yield return null;
        }
        imageObject.SetActive(false);

    }
}
