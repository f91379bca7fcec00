/*
 * Lets the trapper player cycle through traps and fire the selected one. SetupActionMap subscribes
 * the next and activate actions to handlers that do nothing while input is blocked; each trap
 * change retargets the camera rig to that trap and snaps the camera there. SetTrapList must supply
 * the array before Start, which focuses the first trap.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class TrapManager : PlayerController_Base
{
    [SerializeField] private CameraRigManager cameraRig;
    [SerializeField] private Trap_Base[] trapList;
    int currentTrap;

    private InputActionMap currentActionMap;
    InputAction IA_nextTrap, IA_triggerTrap, IA_rotate;

    // Start is called before the first frame update
    void Start()
    {
        SetTrap(currentTrap);
    }

    private void LateUpdate() {
        if(isBlockingInput){
            return;
        }
        
        Vector2 rotateRead = IA_rotate.ReadValue<Vector2>();
        cameraRig.RotateCamera(rotateRead);
    }

    public void SetupActionMap(InputActionMap actionMap){
        // Removing the old handlers first keeps a second setup from firing each handler twice.
        if(IA_nextTrap != null){
            IA_nextTrap.started -= EventNextTrap;
        }
        
        if(IA_triggerTrap != null){
            IA_triggerTrap.started -= EventActivateTrap;
        }
        
        currentActionMap = actionMap;
        IA_nextTrap = currentActionMap.FindAction("Next Trap");
        IA_nextTrap.started += EventNextTrap;

        IA_triggerTrap = currentActionMap.FindAction("Activate Trap");
        IA_triggerTrap.started += EventActivateTrap;

        IA_rotate = currentActionMap.FindAction("Rotate");
    }

    private void EventNextTrap(InputAction.CallbackContext context){
        if(isBlockingInput){
            return;
        }

        NextTrap();
    }

    private void EventActivateTrap(InputAction.CallbackContext context){
        if(isBlockingInput){
            return;
        }

        TriggerCurrentTrap();
    }

    public void TriggerCurrentTrap(){
        // A trap already in its cycle ignores this.
        trapList[currentTrap].TriggerTrap();
    }

    public void NextTrap(){
        // Wraps around: with 3 traps, index 2 goes back to 0.
        currentTrap = (currentTrap + 1) % trapList.Length;
        SetTrap(currentTrap);
    }

    private void SetTrap(int index){
        cameraRig.SetNewTarget(trapList[index].gameObject);
        cameraRig.SnapToDestination();
    }

    public void SetTrapList(Trap_Base[] trapList){
        this.trapList = trapList;
    }
}
