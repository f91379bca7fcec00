/*
 * Counts elapsed time in a coroutine that adds each frame's delta and shows the total on a text
 * label with two decimals. StartTimer zeroes and restarts the count, and StopTimer halts every
 * coroutine on this component and returns the total.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameClock : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI timertext;
    private IEnumerator timercoru;
    private float timer;

    private IEnumerator runTimer()
    {
        while (true)
        {
            timer = timer + Time.deltaTime;
            timertext.text = timer.ToString("0.00");
            yield return null;
        }
    }

    public void StartTimer()
    {
        // Restarting always counts from zero and ends a timer still running.
        StopAllCoroutines();
        ResetTimer();
        timercoru = runTimer();
        StartCoroutine(timercoru);
    }
    public float StopTimer()
    {
        StopAllCoroutines();
        Debug.Log(timer);
        return timer;
    }
    public void ResetTimer()
    {
        timer = 0;
    }
}
