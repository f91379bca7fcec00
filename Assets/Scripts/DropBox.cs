/*
 * Trap that logs when triggered and then runs the base trap cycle; its execution and reload
 * animation steps do nothing.
 */
using UnityEngine;

public class DropBox : Trap_Base
{
    private void Start() {
        
    }
    public override void TriggerTrap()
    {
        Debug.Log("Trapdoor");
        base.TriggerTrap();
    }

    protected override void ExecuteAnimation(float curveValue)
    {
        
    }

    protected override void ReloadAnimation(float curveValue)
    {
    }
}
