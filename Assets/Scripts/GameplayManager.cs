/*
 * Runs a two-player match where one player steers a sphere and the other fires traps, with roles
 * swapping between rounds. Start looks up four input maps and calls SetupNewRound, which spawns
 * both prefabs at the spawn point, binds each to its player's map and screen half, and starts a
 * countdown coroutine that unblocks input and starts the clock. EnterMatchPointRound times a
 * finish against bestTime, TriggerRoundSwap swaps roles, and the matchPointRound flag decides when
 * either ends the match and shows the end menu. Scores live in ScoreData assets mirrored to
 * labels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using TMPro;

public class GameplayManager : MonoBehaviour
{
    int rawscoreP1 = 0;
    int rawscoreP2 = 0;

    [Header("Prefabs")]
    [SerializeField] GameObject spherePrefab;
    [SerializeField] GameObject trapperPrefab;
    /// <summary>
    /// Instances for the current round; destroyed when a round ends and replaced by the next
    /// SetupNewRound.
    /// </summary>
    GameObject activeSphere;
    GameObject activeTrapper;
    [SerializeField] GameObject spawnLocation;

    [Header("Traps")]
    [SerializeField] Trap_Base[] trapList;

    [Header("UI")]
    [SerializeField] GameClock clock;
    [SerializeField] TextMeshProUGUI ScoreDisplayP1;
    [SerializeField] TextMeshProUGUI ScoreDisplayP2;
    [SerializeField] TextMeshProUGUI BestTimeP1;
    [SerializeField] TextMeshProUGUI BestTimeP2;

    [Header("UI / Countdown")]
    [SerializeField] TextMeshProUGUI countdown;

    [Header("UI / End")]
    [SerializeField] GameObject endMenu;
    [SerializeField] TextMeshProUGUI endScreenText;

    [Header("Input")]
    [SerializeField] InputActionAsset inputActionAsset;
    InputActionMap map_player1Ball;
    InputActionMap map_player1Trap;
    InputActionMap map_player2Ball;
    InputActionMap map_player2Trap;

    [Header("Scoring")]
    [SerializeField] ScoreData player1Data;
    [SerializeField] ScoreData player2Data;
    /// <summary>
    /// -1 means no finish yet, so the first finish counts as best; later ones must be strictly
    /// lower.
    /// </summary>
    float bestTime = -1;
    /// <summary>
    /// 1 or 2; this player gets the sphere and the other the trapper, and a swap flips it.
    /// </summary>
    [SerializeField] int activePlayerIndex = 1;

    [SerializeField] Color player1FontColor = Color.cyan;
    [SerializeField] Color player2FontColor = Color.red;

    int roundWinnerIndex;
    /// <summary>
    /// Rises by 0.5 per round set up, so two rounds (one per player) make one attempt; three rounds
    /// give 1.5, which the end screen rounds to 2.
    /// </summary>
    float attemptCount;

    /// <summary>
    /// Set by the first finish to give the other player one last run against bestTime; it changes
    /// how both round-ending methods resolve.
    /// </summary>
    bool matchPointRound = false;

    // Start is called before the first frame update
    void Start()
    {
        map_player1Ball = inputActionAsset.FindActionMap("Player1Ball");
        map_player1Trap = inputActionAsset.FindActionMap("Player1Trap");

        map_player2Ball = inputActionAsset.FindActionMap("Player2Ball");
        map_player2Trap = inputActionAsset.FindActionMap("Player2Trap");

        // These states are replaced each round by the Setup methods, which leave one ball map and
        // one trap map enabled.
        map_player1Ball.Enable();
        map_player1Trap.Disable();
        map_player2Ball.Disable();
        map_player2Trap.Enable();

        SetupNewRound();
    }

    private void SetupNewRound()
    {
        SetupSpherePrefab(activePlayerIndex);
        SetupTrapperPrefab(OtherPlayerIndex());
        SyncScoreData();
        // The clock stays stopped through the countdown; UnlockMovementAndStartRound starts it.
        clock.StopTimer();

        attemptCount += .5f;

        // Input stays blocked until the countdown ends, since PlayerController_Base starts with
        // input blocked.
        StartCoroutine(RunCountdown());
    }

    private void UnlockMovementAndStartRound()
    {
        BlockInput(false);
        clock.StartTimer();
    }

    private void BlockInput(bool isBlocked)
    {
        activeSphere.GetComponentInChildren<PlayerController_Base>().SetIsBlockingInput(isBlocked);
        activeTrapper.GetComponentInChildren<PlayerController_Base>().SetIsBlockingInput(isBlocked);
    }

    #region Character Setup
    private void SetupSpherePrefab(int playerIndex)
    {
        // Parented to the spawn point and placed at its position with no rotation; the trapper
        // spawns at the same point.
        activeSphere = Instantiate(spherePrefab, spawnLocation.transform.position, Quaternion.identity, spawnLocation.transform);

        if (playerIndex == 1)
        {
            map_player1Ball.Enable();
            map_player2Ball.Disable();
        }        
        else
        {
            map_player1Ball.Disable();
            map_player2Ball.Enable();
        }

        // Setup also enables the given map and disables any map this controller held before.
        PlayerControl playerControl = activeSphere.GetComponentInChildren<PlayerControl>();

        if (playerIndex == 1)
        {
            playerControl.Setup(map_player1Ball);
        }
        else
        {
            playerControl.Setup(map_player2Ball);
        }
        // Material and split-screen half follow the player index, not the role.
        activeSphere.GetComponentInChildren<SwapMaterial>().SetPlayerColor(playerIndex);
        SetPlayerCamera(activeSphere, playerIndex);
    }

    private void SetupTrapperPrefab(int playerIndex)
    {
        activeTrapper = Instantiate(trapperPrefab, spawnLocation.transform.position, Quaternion.identity, spawnLocation.transform);

        if (playerIndex == 1)
        {
            map_player1Trap.Enable();
            map_player2Trap.Disable();
        }
        else
        {
            map_player1Trap.Disable();
            map_player2Trap.Enable();
        }

        TrapManager trapManager = activeTrapper.GetComponentInChildren<TrapManager>();
        // The scene's trap array replaces the prefab's before TrapManager.Start indexes it to
        // focus the first trap.
        trapManager.SetTrapList(trapList);

        if (playerIndex == 1)
        {
            trapManager.SetupActionMap(map_player1Trap);
        }
        else
        {
            trapManager.SetupActionMap(map_player2Trap);
        }

        SetPlayerCamera(activeTrapper, playerIndex);
    }

    private void SetPlayerCamera(GameObject gameObject, int playerIndex){
        gameObject.GetComponentInChildren<MultipleCameraSettings>().SetCamera(playerIndex);
    }
    #endregion


    #region Swapping and Ending the Round
    public void TriggerRoundSwap()
    {
        Destroy(activeSphere);
        Destroy(activeTrapper);

        // In the last-chance run the other player holds the best time, so a swap here gives them
        // the point and ends the match.
        if (matchPointRound)
        {
            UpdateScores(OtherPlayerIndex());
            TriggerRoundEnd();
        }
        else
        {
            activePlayerIndex = OtherPlayerIndex();
            SetupNewRound();
        }
    }

    private void TriggerRoundEnd()
    {
        Debug.Log("TriggerRoundEnd");
        Destroy(activeSphere);
        Destroy(activeTrapper);

        clock.StopTimer();

        endMenu.SetActive(true);
        // With winner 2, bestTime 12.3 and attemptCount 3 this reads "Player 2 won with a time of
        // 12.30 after 3 attempts".
        string endText = "Player " + roundWinnerIndex + " won with a time of " + bestTime.ToString("0.00") + " after " + Mathf.Round(attemptCount) + " attempts";
        endScreenText.text = endText;
    }

    /// <summary>
    /// Maps 1 to 2 and any other value to 1.
    /// </summary>
    private int OtherPlayerIndex()
    {
        if (activePlayerIndex == 1)
        {
            return 2;
        }
        else
        {
            return 1;
        }
    }

    public void EnterMatchPointRound()
    {
        Destroy(activeSphere);
        Destroy(activeTrapper);

        // StopTimer's return value is taken as this player's finish time.
        float finishTime = clock.StopTimer();
        clock.StopTimer();

        // compare time
        if (CompareTimes(finishTime))
        {
            // if better add to new score board
            if (activePlayerIndex == 1)
            {
                // bestTime already holds finishTime here, set by CompareTimes.
                BestTimeP1.text = bestTime.ToString("0.00");
            }
            else if (activePlayerIndex == 2)
            {
                BestTimeP2.text = bestTime.ToString("0.00");
            }

            // A better time in the last-chance run wins; a first better time instead opens the
            // last-chance run.
            if (matchPointRound)
            {
                UpdateScores(activePlayerIndex);
            }
            else
            {
                //last chance start stage
                matchPointRound = true;
                // The other player gets one run to beat bestTime; returning skips the end screen.
                activePlayerIndex = OtherPlayerIndex();
                SetupNewRound();
                return;
            }
        }
        else
        {
            // A finish no better than bestTime gives the point to the other player.
            UpdateScores(OtherPlayerIndex());
        }

        TriggerRoundEnd();
    }

    private bool CompareTimes(float finishTime)
    {
        if (finishTime < bestTime || bestTime == -1)
        {
            bestTime = finishTime;
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion

    #region Countdown
    /// <summary>
    /// Runs on unscaled time: an optional two-second "Last Chance!" banner, a 3-2-1 count, then
    /// "Go!" fading out over 1.2 s after input is unlocked.
    /// </summary>
    IEnumerator RunCountdown()
    {
        float timer = 0;
        countdown.gameObject.SetActive(true);
        countdown.color = GetPlayerFontColor();

        float tmpFontSize = countdown.fontSize;

        // last chance stage
        if (matchPointRound)
        {
            countdown.text = "Last Chance!";

            while (timer <= 2)
            {
                // Unscaled time keeps the countdown at real speed when time is scaled or paused.
                timer += Time.unscaledDeltaTime;
                yield return null;
            }
        }

        timer = 3;
        countdown.fontSize += 150;

        while (timer >= 0)
        {
            timer -= Time.unscaledDeltaTime;

            if (Math.Ceiling(timer) != 0)
            {
                // Each digit starts at full size and shrinks over its second: at timer 2.75 the
                // scale is 1 - (3 - 2.75) = 0.75.
                countdown.gameObject.transform.localScale = Vector3.one * (float)(1 - (Math.Ceiling(timer) - timer));
            }
            countdown.text = Math.Ceiling(timer).ToString();

            yield return null;
        }

        // Once timer is done, spawn object, unlock input
        UnlockMovementAndStartRound();
        timer = 0;
        countdown.text = "Go!";
        countdown.gameObject.transform.localScale = Vector3.one;
        // "Go!" is 50 points above the original size, after the count used +150.
        countdown.fontSize = tmpFontSize + 50;

        float timerMax = 1.2f;
        while (timer <= timerMax)
        {
            timer += Time.unscaledDeltaTime;

            // Alpha falls linearly from 1 to about 0 over timerMax; at 0.6 s it is 0.5.
            float alpha = (timerMax - timer) / timerMax;
            countdown.color = new Color(countdown.color.r, countdown.color.g, countdown.color.b, alpha);
            yield return null;
        }

        countdown.gameObject.SetActive(false);
        // Font size is restored here; the faded alpha is replaced by the colour set at the next
        // countdown's start.
        countdown.fontSize = tmpFontSize;

    }

    private Color GetPlayerFontColor()
    {
        if (activePlayerIndex == 1)
        {
            return player1FontColor;
        }
        else
        {
            return player2FontColor;
        }
    }
    #endregion

    #region Score Data
    private void UpdateScores(int playerIndex)
    {
        // The winner is recorded for the end screen before the score changes.
        roundWinnerIndex = playerIndex;
        if (playerIndex == 1)
        {
            player1Data.Score += 1;
        }
        else if (playerIndex == 2)
        {
            player2Data.Score += 1;
        }
        SyncScoreData();
    }

    private void SyncScoreData()
    {
        ScoreDisplayP1.text = player1Data.Score.ToString();
        ScoreDisplayP2.text = player2Data.Score.ToString();
    }
    #endregion
}
