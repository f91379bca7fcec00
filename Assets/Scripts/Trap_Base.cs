/*
 * Base for traps: TriggerTrap starts a chain of three coroutines (execution animation driven by
 * executionCurve, a pause, then reload animation driven by reloadCurve) and ignores triggers until
 * EndTrap clears the busy flag. Subclasses override the animation hooks, ExecutionComplete and
 * EndTrap; all timing uses unscaled time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Trap_Base : MonoBehaviour
{
    [Header("Base")]
    [SerializeField] protected float executionTime = 0.5f;
    [SerializeField] protected float pauseTime = 0.5f;
    [SerializeField] protected float reloadTime = 2f;

    [SerializeField] protected AnimationCurve executionCurve;
    [SerializeField] protected AnimationCurve reloadCurve;

    bool isCoroutineRunning = false;

    public virtual void AttemptMovement()
    {
    }

    public virtual void TriggerTrap()
    {
        if (!isCoroutineRunning)
        {
            StartCoroutine(ExecuteTrap());
            // The flag blocks re-triggers for the whole cycle; an EndTrap override must call the
            // base or the trap never fires again.
            isCoroutineRunning = true;
        }
    }

    protected virtual void EndTrap()
    {
        isCoroutineRunning = false;
    }

    protected virtual IEnumerator ExecuteTrap()
    {
        float timer = 0;
        float timerOffset;
        while (timer < executionTime)
        {
            timer += Time.unscaledDeltaTime;
            // Normalized progress; the last frame can pass 1, e.g. 0.52 / 0.5 = 1.04, so curves
            // are sampled slightly past their end.
            timerOffset = timer / executionTime;
            ExecuteAnimation(executionCurve.Evaluate(timerOffset));
            yield return null;
        }

        ExecutionComplete();
        // ExecutionComplete runs after the final execution frame and before the pause starts.
        StartCoroutine(InBetweenPause());
    }

    protected virtual void ExecutionComplete(){}

    protected virtual IEnumerator InBetweenPause()
    {
        float timer = 0;
        // One cycle lasts execution + pause + reload (0.5 + 0.5 + 2 by default).
        while (timer < pauseTime)
        {
            timer += Time.unscaledDeltaTime;
            yield return null;
        }
        StartCoroutine(ReloadTrap());
    }

    protected virtual IEnumerator ReloadTrap()
    {
        float timer = 0;
        float timerOffset;
        while (timer < reloadTime)
        {
            timer += Time.unscaledDeltaTime;
            timerOffset = timer / reloadTime;
            ReloadAnimation(reloadCurve.Evaluate(timerOffset));
            yield return null;
        }
        EndTrap();
    }

    protected virtual void ExecuteAnimation(float curveValue){}

    protected virtual void ReloadAnimation(float curveValue){ }
}
