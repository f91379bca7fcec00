/*
 * Each frame rewrites a label from which input asset the master input script has selected: the
 * first asset means WASD, any other means arrow keys.
 */
using UnityEngine;
using TMPro;

public class DisplayCurrentBind : MonoBehaviour
{
    [SerializeField] private MasterInputScript masterScript;
    [SerializeField] private TextMeshProUGUI currentDisplay;

    void Start()
    {

    }

    void Update()
    {
        if(masterScript.currentControlSet == masterScript.favour1){
            currentDisplay.text = "Current Bind: WASD = Player";
            return;
        }
        currentDisplay.text = "Current Bind: ARROW KEYS = Player";
    }
}
