/*
 * Slides a UI element's local position along an animation curve, one coroutine per call. Awake
 * records where the element was placed as endPoint, so it finishes at its layout position.
 * OnEnable then plays a move into that point, either from startPoint or from an offset added to
 * endPoint. Index 1 moves toward endPoint, 0 moves away from it, and any other index repeats the
 * forward move (except index 2 in the relative version).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_BasicAnimationMove : MonoBehaviour
{
    public AnimationCurve animation1;
    public float transitionTime = 1.0f;
    public Vector3 startPoint;
    public Vector3 endPoint;
    public float optionalTransitionTimeOut = 0f;
    [SerializeField] private bool relativeAnimation;
    [SerializeField] private Vector3 relativeStartPoint;

    private RectTransform rect;

    private void Awake()
    {
        rect = GetComponent<RectTransform>();
        // Replaces any inspector value, so endPoint is the element's position at Awake.
        endPoint = rect.localPosition;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }
    void OnEnable()
    {
        if (!relativeAnimation)
            StartCoroutine(moveAnimation(1));
        else
            StartCoroutine(relativeAnimationCoRu(1));
    }
    public void basicMove(int index)
    {
        StartCoroutine(moveAnimation(index));
    }
    public void relativeMove(int index)
    {
        StartCoroutine(relativeAnimationCoRu(index));
    }
    private IEnumerator moveAnimation(int index)
    {
        float timerX = 0;
        while (timerX < transitionTime)
        {
            timerX += Time.deltaTime;
            // Clamping the timer makes the last frame evaluate the curve at exactly 1, so the
            // element stops on its target rather than just short of it.
            if (timerX >= transitionTime)
                timerX = transitionTime;
            if (index == 1)
                rect.localPosition = Vector3.LerpUnclamped(startPoint, endPoint, animation1.Evaluate(timerX / transitionTime));
            else if (index == 0)
                rect.localPosition = Vector3.LerpUnclamped(endPoint, startPoint, animation1.Evaluate(timerX / transitionTime));
            else
                rect.localPosition = Vector3.LerpUnclamped(startPoint, endPoint, animation1.Evaluate(timerX / transitionTime));

            yield return null;
        }
    }

    private IEnumerator relativeAnimationCoRu(int index)
    {
        float timerX = 0;
        float chosenTime = transitionTime;
        // The separate duration applies only to the outgoing move (index 0), and only when it is
        // set to a non-zero value.
        if (optionalTransitionTimeOut != 0 && index == 0)
            chosenTime = optionalTransitionTimeOut;
        // The start point is an offset from the resting position. For example, endPoint (0,0,0)
        // and relativeStartPoint (0,-200,0) give (0,-200,0), so the element rises into place from
        // below.
        var relative = new Vector3(endPoint.x + relativeStartPoint.x, endPoint.y + relativeStartPoint.y, endPoint.z + relativeStartPoint.z);
        while (timerX < chosenTime)
        {
            timerX += Time.deltaTime;
            if (timerX >= chosenTime)
                timerX = chosenTime;
            if (index == 1)
                rect.localPosition = Vector3.LerpUnclamped(relative, endPoint, animation1.Evaluate(timerX / chosenTime));
            else if (index == 0)
                rect.localPosition = Vector3.LerpUnclamped(endPoint, relative, animation1.Evaluate(timerX / chosenTime));
            else if (index == 2)
                rect.localPosition = Vector3.LerpUnclamped(relative, endPoint, animation1.Evaluate(1 - timerX / chosenTime));
            else
                rect.localPosition = Vector3.LerpUnclamped(relative, endPoint, animation1.Evaluate(timerX / chosenTime));
            yield return null;
        }
    }
}
