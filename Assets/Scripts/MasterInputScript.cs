/*
 * Holds two input action assets and tracks which is current; Awake selects the first, and
 * SwapControls toggles between them.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;


public class MasterInputScript : MonoBehaviour
{
    // common varibles along all scenes

    [SerializeField] public InputActionAsset favour1;
    [SerializeField] public InputActionAsset favour2;
    public InputActionAsset currentControlSet = null; 
    public InputActionAsset otherControlSet = null;

    void Awake()
    {
        currentControlSet = favour1;
        otherControlSet = favour2;
    }
    void Start()
    {

    }

    public void SwapControls(){
        Debug.Log("Swapping Controls: " + currentControlSet);
        // The old current becomes otherControlSet before the toggle, so after swapping from
        // favour1 it holds favour1.
        this.otherControlSet = currentControlSet;
        if(currentControlSet == favour1){
            currentControlSet =favour2;
        }else{
            currentControlSet =favour1;
        }
    }
}
