/*
 * Grows a UI object from zero to its set scale along an animation curve, or shrinks it back and
 * deactivates it. A positive target plays the curve forward. Zero or a negative target plays it
 * backward, so only the sign of the value matters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Diagnostics;
using UnityEngine.UI;

public class UI_BasicScaleAnimation : MonoBehaviour
{
    public bool animateOnEnable = true;
    public float transitionTime = 1.0f;
    public float x = 1f;
    public float y = 1f;
    public float z = 1f;
    public float optionalTransitionTimeOut = 0f;
    public AnimationCurve animation1;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    void OnEnable()
    {
        if(animateOnEnable)
            StartCoroutine(scaleAnimation(1));
    }
    public void basicScale(float resultingSize)
    {
        StartCoroutine(scaleAnimation(resultingSize));
    }
    private IEnumerator scaleAnimation(float resultingSize)
    {
        float chosenTime = transitionTime;
        // The separate duration applies only when the target is exactly zero, not when it is
        // negative.
        if (optionalTransitionTimeOut != 0 && resultingSize == 0)
            chosenTime = optionalTransitionTimeOut;

        if (resultingSize > 0)
        {
            float timerX = 0f;

            while (timerX < chosenTime)
            {
                timerX += Time.deltaTime;
                if (timerX >= chosenTime)
                    timerX = chosenTime;
                float animationOut = animation1.Evaluate(timerX / chosenTime);

                transform.localScale = calculateScale(animationOut);

                yield return null;
            }
        }
        else if (resultingSize <= 0)
        {
            // The timer counts down, so the curve is sampled from 1 to 0 and the shrink mirrors
            // the grow.
            float timerX = chosenTime;
            while (timerX > 0)
            {
                timerX -= Time.deltaTime;
                if (timerX <= 0)
                    timerX = 0;
                float animationOut = animation1.Evaluate(timerX / chosenTime);
                transform.localScale = calculateScale(animationOut);

                yield return null;
            }
            // Once deactivated, the object replays the grow through OnEnable on its next
            // activation if animateOnEnable is set.
            gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Multiplies each axis by the curve value, but an axis set to 0 is held at 1 so it is not
    /// animated. For example, x=1, y=1, z=0 and a curve value of 0.5 give (0.5, 0.5, 1).
    /// </summary>
    private Vector3 calculateScale(float scalar)
    {
        float xOut = x * scalar;
        float yOut = y * scalar;
        float zOut = z * scalar;

        if (x == 0)
            xOut = 1f;
        if (y == 0)
            yOut = 1f;
        if (z == 0)
            zOut = 1f;

        return new Vector3(xOut, yOut, zOut);
    }
}
