/*
 * Copies the target's position, not its rotation, onto this object every Update; SetNewTarget
 * switches which object it tracks.
 */
using UnityEngine;

public class FollowObject : MonoBehaviour
{
    [SerializeField] private GameObject followTarget;

    // Update is called once per frame
    void Update()
    {
        transform.position = followTarget.transform.position;
    }

    public void SetNewTarget(GameObject newTarget){
        this.followTarget = newTarget;
    }
}
