using UnityEngine;

/*
Sets the material of the relavent object for the given player
object needs to have material in first position
*/

public class SwapMaterial : MonoBehaviour
{
// materials 
    [SerializeField] private Material player1;

    [SerializeField] private Material player2;

    [SerializeField] private Renderer r;

    /// <summary>
    /// Replaces only slot 0; the renderer needs at least one material.
    /// </summary>
    public void SetPlayerColor(int playerIndex){
        Material[] tempMaterials = r.materials;

        Debug.Log("tempMaterials: " + tempMaterials.Length);
        Debug.Log("tempMaterials[0]: " + tempMaterials[0].name);

        if(playerIndex == 1){
            tempMaterials[0] = player1;
        } else{
            tempMaterials[0] = player2;
        }

        Debug.Log("tempMaterials[0]: " + tempMaterials[0].name);

        Debug.Log("Color: " + playerIndex);
        // Reading r.materials gives a copy, so the array has to be written back to take effect.
        r.materials = tempMaterials;
    }
}
