using System.Collections.Generic;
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
    private HashSet<GameObject> launchedObjects = new HashSet<GameObject>();

    protected override void ExecuteAnimation(float curveValue)
    {
        base.ExecuteAnimation(curveValue);

        // Each touching object gets one impulse per swing, whatever the frame rate.
        foreach(GameObject gameObject in collisionTracker.GetCurrentCollisions()){
            if (!launchedObjects.Add(gameObject))
                continue;
            Debug.Log(gameObject);
            // Every tracked object needs a Rigidbody in its children or this throws.
            gameObject.GetComponentInChildren<Rigidbody>().AddForce(0, paddleForce, 0, ForceMode.Impulse);
        }
    }

    protected override void ExecutionComplete()
    {
        launchedObjects.Clear();
    }
}
