using UnityEngine;

/// <summary>
/// Paddle trap that launches touching objects upward during the swing.
/// </summary>
public class Trapdoor_Reverse : Trapdoor
{
    // TrapDoor_Reverse: Issue with exact shape of rotation obstacle, so I implemented a trigger to control the launching force
    // For later also, collisions currently occur when sphere is around the middle but not when either edge. Moving physical collider to
    // top of pivot would probably be best option

    [SerializeField] private float paddleForce = 200.0f;
    [SerializeField] private CollisionTracker collisionTracker;

    protected override void ExecuteAnimation(float curveValue)
    {
        base.ExecuteAnimation(curveValue);

        // Adds an impulse every frame of the swing, so the total launch depends on frame rate.
        foreach(GameObject gameObject in collisionTracker.GetCurrentCollisions()){
            Debug.Log(gameObject);
            // Every tracked object needs a Rigidbody in its children or this throws.
            gameObject.GetComponentInChildren<Rigidbody>().AddForce(0, paddleForce, 0, ForceMode.Impulse);
        }
    }
}
