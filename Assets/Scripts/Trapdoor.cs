/*
 * Swings a pivot from its starting rotation to endRotation on execution and back on reload,
 * tagging the floor "FormerFloor" for the whole cycle so the ball can't count it as ground.
 */
using UnityEngine;

public class Trapdoor : Trap_Base
{
    [Header("TrapDoor")]
    [SerializeField] private GameObject pivot;
    [SerializeField] private GameObject floor;
    [SerializeField] private Vector3 endRotation = new Vector3(-90, 0, 0);
    private Quaternion startQuat;
    private Quaternion endQuat;

    // Start is called before the first frame update
    void Start()
    {
        // Captured once, so reload returns the pivot to its scene rotation; endRotation is an
        // absolute world rotation, not an offset.
        startQuat = pivot.transform.rotation;
        endQuat = Quaternion.Euler(endRotation);
    }

    public override void TriggerTrap()
    {
        floor.tag = "FormerFloor";
        base.TriggerTrap();
    }

    protected override void EndTrap()
    {
        base.EndTrap();
        floor.tag = "Floor";
    }

    protected override void ExecuteAnimation(float curveValue)
     {
        pivot.transform.rotation = Quaternion.Lerp(startQuat, endQuat, curveValue);
    }


    protected override void ReloadAnimation(float curveValue)
    {
        pivot.transform.rotation = Quaternion.Lerp(endQuat, startQuat, curveValue);
    }

}
