/*
 * Drives the ball: FixedUpdate pushes the Rigidbody along the move input, turned by the camera
 * rig's yaw so input follows the view, plus a constant extra downward force; LateUpdate yaws the
 * rig from rotate input. Jumps need floor contact, and bounce pads add upward impulses. Setup must
 * run with an action map before the first FixedUpdate, since it caches the Rigidbody and the
 * actions.
 */
using UnityEngine;
using UnityEngine.InputSystem;

[RequireComponent(typeof(Rigidbody))]
public class PlayerControl : PlayerController_Base
{
    [SerializeField] private float moveSpeed = 35f;
    Rigidbody rb;
    [SerializeField] private CameraRigManager cameraRig;
    [SerializeField] private float jumpForce = 100f;
    [SerializeField] private float gravity = 24f;
    private bool isGrounded;
    private InputActionMap currentActionMap;
    private InputAction moveAction, rotateAction;

    private float bouncePadForceHigh = 240f;
    private float bouncePadForceMedium = 100f;

    public void Setup(InputActionMap actionMap){
        rb = GetComponent<Rigidbody>();
        
        // Disabling the previous map keeps two maps from driving this ball when it is set up
        // again.
        if(currentActionMap != null){
            currentActionMap.Disable();
        }

        actionMap.Enable();
        currentActionMap = actionMap;
        moveAction = currentActionMap.FindAction("Move");
        rotateAction = currentActionMap.FindAction("Rotate");
    }

    void FixedUpdate()
    {
        MoveAction();

        // Sets sphere to made heavier so higher the launch the more the sphere will slow down
        rb.AddForce(0, -gravity, 0, ForceMode.Force);
    }

    private void LateUpdate() {
        if(isBlockingInput){
            return;
        }
        
        Vector2 rotateRead = rotateAction.ReadValue<Vector2>();
        cameraRig.RotateCamera(rotateRead);
    }

    private void MoveAction(){
        // Read and Move the physical object
        Vector2 moveRead = moveAction.ReadValue<Vector2>();

        // Input is zeroed rather than returning early; the extra gravity in FixedUpdate applies
        // either way.
        if(isBlockingInput){
            moveRead = Vector2.zero;
        }

        Vector3 force = new Vector3(moveRead.x * moveSpeed, 0, moveRead.y * moveSpeed);
        // With the rig yawed 90° about Y, pressing forward (0,1) gives a force of 35 along world
        // +X instead of +Z.
        rb.AddForce(cameraRig.GetRigRotation() * force);
    }

    public void OnJump(){
        if(isBlockingInput){
            return;
        }

        if(isGrounded){
            isGrounded = false;

            // A Force-mode push acts over one physics step; scaled by 10 it gives 1000 with the
            // default jumpForce of 100.
            rb.AddForce(0, 10 * jumpForce, 0, ForceMode.Force);
        }
    }

    /// <summary>
    /// Only "Floor" grounds the ball; a trapdoor retagged "FormerFloor" while it swings can't
    /// re-ground it.
    /// </summary>
    private void OnCollisionStay(Collision collision) {
        if(collision.gameObject.tag == "Floor"){
            isGrounded = true;
        }    
    }

    private void OnCollisionExit(Collision collision) {
        // Both tags clear grounding, since a floor may be retagged while the ball is still
        // touching it.
        if(collision.gameObject.tag == "Floor" || collision.gameObject.tag == "FormerFloor"){
            isGrounded = false;
        } 
    }

    private void OnCollisionEnter(Collision collision) {
        if(collision.gameObject.tag == "BouncePadHigh"){
            rb.AddForce(0, bouncePadForceHigh, 0, ForceMode.Impulse);
        } else if(collision.gameObject.tag == "BouncePadMedium"){
            rb.AddForce(0, bouncePadForceMedium, 0, ForceMode.Impulse);
        }
    }
}
