/*
 * Trap that runs the base cycle with empty movement and completion hooks.
 */
using UnityEngine;

public class TrapTurret : Trap_Base
{
    public override void AttemptMovement()
    {
    }

    protected override void ExecutionComplete()
    {
    }
}
