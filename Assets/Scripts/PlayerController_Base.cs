/*
 * Shared input-blocking flag for controllers; it starts true, so input stays off until
 * SetIsBlockingInput(false).
 */
using UnityEngine;


public class PlayerController_Base : MonoBehaviour
{
    protected bool isBlockingInput = true;
    public void SetIsBlockingInput(bool state){
        isBlockingInput = state;
    }
}
