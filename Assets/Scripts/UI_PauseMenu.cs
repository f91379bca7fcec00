/*
 * Each press of the Escape key shows the pause menu if it is hidden, or hides it if it is shown.
 */
using UnityEngine;

public class UI_PauseMenu : MonoBehaviour
{
    [SerializeField] private GameObject pauseMenu;


    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            pauseMenu.SetActive(!pauseMenu.activeSelf);
        }
    }
}
