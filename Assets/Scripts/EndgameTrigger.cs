/*
 * When an object tagged Sphere enters this trigger, the scene's GameplayManager is told to enter
 * the match-point round.
 */
using UnityEngine;

public class EndgameTrigger : MonoBehaviour
{
    GameplayManager gameplayManager;

    void Start()
    {
        gameplayManager = FindObjectOfType<GameplayManager>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Sphere")
        {
            gameplayManager.EnterMatchPointRound();
        }
    }
}
