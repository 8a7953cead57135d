/*
 * Runs a rock-paper-scissors style minigame over a scripted series of rounds. Start hides the
 * world player, starts the timer and calls PrepareNewRound. PrepareNewRound hides both drawn
 * hands, picks the enemy's hand and shows hint icons for it, then waits for input. In Update, left
 * and right move a selection arrow across the player's icons, and the interact button starts
 * BattleAnimationCoroutine. That coroutine reveals both hands, scores the round, shrinks the
 * loser's hand, then raises round and loops back to PrepareNewRound. The state field locks out
 * input while the coroutine runs.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using com.alvaren.asftu;
using UnityEngine.SceneManagement;

public class MiniGameJankenpon : MonoBehaviour
{
    /// <summary>
    /// WaitingForInput is the only state in which Update reads input or runs down the timer.
    /// </summary>
    enum State
    {
        WaitingForInput,
        BattleAnimation,
    }

    /// <summary>
    /// Indexed both by hand value (0 to 2, for drawn hands and player choices) and by hint icon
    /// index, which reaches 5 in the scripted rounds, so it needs at least six sprites.
    /// </summary>
    public Sprite[] iconArr;
    public MiniGameJankenponHandIcon[] playerHandIconArr;
    /// <summary>
    /// Hint slots are filled from index 0 each round, and the scripted rounds show up to four hints
    /// at once.
    /// </summary>
    public MiniGameJankenponHandIcon[] enemyHandIconArr;
    public SpriteRenderer playerSelectionArrow;
    public SpriteRenderer playerHand;
    public SpriteRenderer enemyHand;

    public int playerSelectedHand;
    public int enemySelectedHand;
    private int numHandIconShowed = 0;
    public float timer;
    /// <summary>
    /// The timer starts at 40 seconds and only counts down while waiting for input; within this
    /// class it only feeds the bar fill.
    /// </summary>
    private float maxTimer = 40f;
    public Image timerBar;
    public int numWin = 0;
    public int round = 0;
    public TextMeshProUGUI winCounterText;

    private State state;
    /// <summary>
    /// Both flags are set by the scoring helpers before the shrink step reads them, and a draw sets
    /// both.
    /// </summary>
    private bool playerLoseRound;
    private bool enemyLoseRound;

    void Start(){
        StartMiniGame();
    }

    public void StartMiniGame(){
        PlayerController.instance.gameObject.SetActive(false);
        timer = maxTimer;

        PrepareNewRound();
    }

    public void PrepareNewRound()
    {
        winCounterText.text = "Win : " + numWin;

        // Random.Range with ints excludes the upper bound, so this yields 0 or 1. Rounds 0 to 9
        // overwrite it with a scripted hand, so the random pick only counts from round 10 on.
        enemySelectedHand = Random.Range(0, 2);
        // Resetting the counter makes ShowEnemyHandIcon fill hint slots from the first one again.
        numHandIconShowed = 0;
        playerHand.gameObject.SetActive(false);
        enemyHand.gameObject.SetActive(false);
        for(int i = 0; i < enemyHandIconArr.Length; i++)
        {
            enemyHandIconArr[i].gameObject.SetActive(false);
        }

        // Each case fixes the enemy hand and shows hint icons by iconArr index. The hints need not
        // match the hand: round 3 shows icons 1 and 0 while the enemy plays 2.
        switch(round)
        {
            case 0: 
                enemySelectedHand = 1; 
                ShowEnemyHandIcon(1);
                break;
            case 1: 
                enemySelectedHand = 0; 
                ShowEnemyHandIcon(0);
                break;
            case 2: 
                enemySelectedHand = 1;
                ShowEnemyHandIcon(1);
                break;
            case 3: 
                enemySelectedHand = 2;
                ShowEnemyHandIcon(1);
                ShowEnemyHandIcon(0);
                break;
            case 4:
                enemySelectedHand = 2;
                ShowEnemyHandIcon(2);
                break;
            case 5:
                enemySelectedHand = 0;
                ShowEnemyHandIcon(1);
                ShowEnemyHandIcon(2);
                break;
            case 6:
                enemySelectedHand = 1;
                ShowEnemyHandIcon(1);
                ShowEnemyHandIcon(3);
                break;
            case 7:
                enemySelectedHand = 2;
                ShowEnemyHandIcon(3);
                ShowEnemyHandIcon(5);
                ShowEnemyHandIcon(2);
                break;
            case 8:
                enemySelectedHand = 0;
                ShowEnemyHandIcon(0);
                ShowEnemyHandIcon(5);
                ShowEnemyHandIcon(0);
                break;
            case 9:
                enemySelectedHand = 2;
                ShowEnemyHandIcon(5);
                ShowEnemyHandIcon(3);
                ShowEnemyHandIcon(2);
                ShowEnemyHandIcon(5);
                break;
        }

        state = State.WaitingForInput;
    }

    void ShowEnemyHandIcon(int index)
    {
        // Each call takes the next unused slot, so a round may show at most
        // enemyHandIconArr.Length hints.
        MiniGameJankenponHandIcon handIcon = enemyHandIconArr[numHandIconShowed];
        handIcon.gameObject.SetActive(true);
        handIcon.icon.sprite = iconArr[index];
        numHandIconShowed++;
    }

    void UpdateTimerBar()
    {
        // Maps the remaining time to a fill fraction; with 10 of 40 seconds left the bar is at
        // 0.25.
        timerBar.fillAmount = timer / maxTimer;
    }

    void UpdatePlayerSelectionArrow()
    {
        Vector3 pos = playerSelectionArrow.transform.position;
        // Only x follows the chosen icon, and the arrow keeps its own height and depth.
        pos.x = playerHandIconArr[playerSelectedHand].transform.position.x;
        playerSelectionArrow.transform.position = pos;
    }

    void Update()
    {
        if(state == State.WaitingForInput)
        {
            timer -= Time.deltaTime;
            UpdateTimerBar();

            if(InputManager.instance.spacejoy.Left.WasPressed)
            {
                // The selection is clamped to the icon row, so presses at either end do nothing.
                if(playerSelectedHand > 0)
                {
                    playerSelectedHand--;
                    UpdatePlayerSelectionArrow();
                }
            }
            else if(InputManager.instance.spacejoy.Right.WasPressed)
            {
                if(playerSelectedHand < playerHandIconArr.Length-1)
                {
                    playerSelectedHand++;
                    UpdatePlayerSelectionArrow();
                }
            }
            else if(InputManager.instance.spacejoy.InteractMove.WasPressed)
            {
                // The coroutine switches state first, so later presses are ignored until the next
                // round is prepared.
                StartCoroutine(BattleAnimationCoroutine());
            }
        }
    }

    IEnumerator BattleAnimationCoroutine()
    {
        state = State.BattleAnimation;

        ShowCharacterHand(playerHand, iconArr[playerSelectedHand]);
        ShowCharacterHand(enemyHand, iconArr[enemySelectedHand]);
        yield return new WaitForSeconds(0.8f);

        // The hands form a cycle in which 1 beats 0, 0 beats 2 and 2 beats 1. For example, player
        // 2 against enemy 1 goes to WinRound.
        if(playerSelectedHand == enemySelectedHand)
        {
            DrawRound();
        }
        else if(playerSelectedHand == 0)
        {
            if(enemySelectedHand == 1)
            {
                LoseRound();
            }
            else
            {
                WinRound();
            }
        }
        else if(playerSelectedHand == 1)
        {
            if(enemySelectedHand == 0)
            {
                WinRound();
            }
            else
            {
                LoseRound();
            }
        }
        else if(playerSelectedHand == 2)
        {
            if(enemySelectedHand == 0)
            {
                LoseRound();
            }
            else
            {
                WinRound();
            }
        }

        // The loser's hand shrinks to zero over 0.5 seconds, and on a draw both hands do.
        if(playerLoseRound)
        {
            playerHand.transform.DOScale(0, 0.5f);
        }

        if(enemyLoseRound)
        {
            enemyHand.transform.DOScale(0, 0.5f);
        }

        yield return new WaitForSeconds(0.8f);

        // PrepareNewRound hides both hands and returns to WaitingForInput, which re-enables input.
        round++;
        PrepareNewRound();
    }

    void LoseRound()
    {
        playerLoseRound = true;
        enemyLoseRound = false;
    }

    void WinRound()
    {
        playerLoseRound = false;
        enemyLoseRound = true;

        // Only wins are counted, and PrepareNewRound displays the new total.
        numWin++;
    }

    void DrawRound()
    {
        playerLoseRound = true;
        enemyLoseRound = true;
    }

    void ShowCharacterHand(SpriteRenderer targetRenderer, Sprite sprite)
    {
        targetRenderer.sprite = sprite;
        targetRenderer.gameObject.SetActive(true);

        // Starting from zero scale makes each reveal pop in with the OutBack overshoot, even after
        // the hand was shrunk last round.
        targetRenderer.transform.localScale = Vector3.zero;
        targetRenderer.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
    }

}
