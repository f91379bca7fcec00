/*
 * Eases the camera toward a destination object each LateUpdate and aims it at a focus object;
 * SnapToDestination makes the next update jump there instead.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    [SerializeField] private float damping = 1.0f;
    [SerializeField] private GameObject cameraDestination;
    [SerializeField] private GameObject cameraFocus;
    private bool snapThisFrame;

    private void LateUpdate()
    {
        MoveCamera();
    }

    private void MoveCamera()
    {
        Vector3 finalPosition;
        if (!snapThisFrame)
        {
            // Closes a deltaTime×damping share of the remaining gap each frame: at 60 fps with
            // damping 1, about 1/60 of it.
            finalPosition = Vector3.Lerp(transform.position, cameraDestination.transform.position, Time.deltaTime * damping);
        }
        else
        {
            finalPosition = cameraDestination.transform.position;
            snapThisFrame = false;
        }

        transform.position = finalPosition;
        transform.LookAt(cameraFocus.transform.position);
    }

    public void SnapToDestination(){
        snapThisFrame = true;
    }
    
}
