using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Turns this object on its Y axis from a rotate input.
/// </summary>
public class RotateSphere : MonoBehaviour
{
    private float buff = 0.2f;
    private PlayerInput objectInput;
    private InputAction rotateAction;

    
    // Start is called before the first frame update
    void Start()
    {
        objectInput = GetComponent<PlayerInput>();
        rotateAction = objectInput.actions.FindAction("Rotate");
    }

    // Update is called once per frame
    void Update()
    {
        RotateAction();    
    }

    private void RotateAction(){
        Vector2 readValue = rotateAction.ReadValue<Vector2>();
        // buff 0.2 turns input x of 5 into 1 degree per frame.
        transform.Rotate(0, readValue.x * buff, 0);
    }
}
