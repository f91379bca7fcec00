/*
 * Logs the tag of each collider leaving this trigger and, for an object tagged Sphere, asks the
 * scene's GameplayManager to swap rounds.
 */
using UnityEngine;

public class NoScoreTrigger : MonoBehaviour
{
    GameplayManager gameplayManager;

    void Start()
    {
        gameplayManager = FindObjectOfType<GameplayManager>();
    }

    private void OnTriggerExit(Collider other)
    {
        Debug.Log("other.gameObject.tag: " + other.gameObject.tag, other.gameObject);

        if (other.gameObject.tag == "Sphere")
        {
            gameplayManager.TriggerRoundSwap();
        }
    }
}
