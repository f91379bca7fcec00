/*
 * Sets the attached camera's viewport to one player's half of a split screen. The layout defaults
 * to Vertical; SetCamera stores the player number and picks the rect, and SetPlayerCameraSettings
 * reapplies it for a new layout.
 */
using UnityEngine;

public class MultipleCameraSettings : MonoBehaviour
{
    public enum PlayerCameraSettings {
        Sideways, // player 1 up, player 2 down
        Vertical // player 1 left and player 2 right
    }

    PlayerCameraSettings setting = PlayerCameraSettings.Vertical;
    Camera c;
    [SerializeField] private int playerNumber;

    private void Awake() {
        // Cached in Awake so SetCamera works when called right after instantiation, before Start.
        c = GetComponent<Camera>();
    }

    private void Start() {
        // Reapplies the stored number, so a player set by an earlier SetCamera call is kept.
        SetCamera(playerNumber);
    }

    public void SetCamera(int player){
        float width = 0f, height = 0f;
        playerNumber = player;
        if(setting == PlayerCameraSettings.Sideways){
            width = 1f; height = 0.5f;
        }else if(setting == PlayerCameraSettings.Vertical){
            width = 0.5f; height = 1f;
        }

        // Sideways puts player 1 on the top half (y 0.5) and player 2 on the bottom; Vertical puts
        // player 1 left and player 2 right (x 0.5). Other numbers leave the rect unchanged.
        switch(setting){
            case PlayerCameraSettings.Sideways:
                if(player == 1){
                    c.rect = new Rect(0f, 0.5f, width, height);
                }else if(player == 2){
                    c.rect = new Rect(0f, 0f, width, height);
                }
                break;
            case PlayerCameraSettings.Vertical:
                if(player == 1){
                    c.rect = new Rect(0f, 0f, width, height);
                }else if(player == 2){
                    c.rect = new Rect(0.5f, 0f, width, height);
                }
                break;
        }
    }

    public void SetPlayerCameraSettings(PlayerCameraSettings newSetting){
        setting = newSetting;
        SetCamera(playerNumber);
    }
}
