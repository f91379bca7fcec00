/*
 * Front end that player scripts call to steer a camera rig: it retargets the follow object, snaps
 * the camera and yaws the rig from input.
 */
using UnityEngine;

public class CameraRigManager : MonoBehaviour
{
    [SerializeField] private float damping = 0.2f;
    [SerializeField] private CameraFollow cameraFollow;
    [SerializeField] private FollowObject followObject;

    public void SnapToDestination(){
        cameraFollow.SnapToDestination();
    }

    public void SetNewTarget(GameObject newTarget){
        followObject.SetNewTarget(newTarget);
    }

    /// <summary>
    /// Only horizontal input turns the rig, about the Y axis, scaled by damping (0.2 by default).
    /// </summary>
    public void RotateCamera(Vector2 direction){
        followObject.transform.Rotate(0, direction.x * damping, 0);
    }

    public Quaternion GetRigRotation(){
        return followObject.transform.rotation;
    }
}
