/*
 * Drives a candle-and-flame puzzle through a Fungus flowchart. The player carries one fire color
 * at a time, kept in carryingFireColor and copied to the flowchart's carryingcolor integer.
 * Picking the first candle starts with yellow. LightCandle moves the carried color into a mini
 * fire and GetLight takes it back out, each keeping the flowchart's candle integers and the fire's
 * animation in step. The CheckCake methods read pairs of those integers and set a puzzle flag when
 * both hold allowed colors.
 */
using UnityEngine;
using Fungus;

public class ErikDungeon : MonoBehaviour
{
    [SerializeField] Flowchart fl;
    [SerializeField] ErikDungeon_MiniFire[] miniFires;
    [SerializeField] ErikDungeon_BigFlame[] bigFlame;
    [SerializeField] Animator candleUI;
    [SerializeField] GameObject candleUICanvas;


    const string CARRY = "carryingcandle";
    const string PUZZLE1 = "candle1true";
    const string PUZZLE2 = "candle2true";
    const string PUZZLE3 = "candle3true";
    const string CANDLE1 = "candle1";
    const string CANDLE2 = "candle2";
    const string CANDLE3 = "candle3";
    const string CANDLE4 = "candle4";
    const string CANDLE5 = "candle5";
    const string CANDLE6 = "candle6";

    int carryingFireColor = 0;

    [SerializeField] SpriteRenderer candle1Fire;
    [SerializeField] SpriteRenderer c1_1;
    [SerializeField] SpriteRenderer c1_2;
    [SerializeField] SpriteRenderer c1_3;

    public void PickFirstCandle()
    {
        // Hides the parent object of the first mini fire.
        miniFires[0].transform.parent.gameObject.SetActive(false);

        carryingFireColor = ErikDungeon_MiniFire.YELLOW;
        fl.SetIntegerVariable("carryingcolor", ErikDungeon_MiniFire.YELLOW);

        ShowCandleCanvas();

        UpdateCarryingCandle();
    }

    public void LightCandle(int candleIndex)
    {
        miniFires[candleIndex].currentColor = carryingFireColor;
        // The same candleIndex selects miniFires[candleIndex] and the flowchart integer named
        // candle plus that index, e.g. 2 writes candle2, so array positions must match the
        // variable names.
        fl.SetIntegerVariable("candle" + candleIndex, carryingFireColor);

        // The carried fire is used up, so the carried color becomes EMPTY and the UI shows that
        // state.
        carryingFireColor = ErikDungeon_MiniFire.EMPTY;
        miniFires[candleIndex].UpdateFire();
        fl.SetIntegerVariable("carryingcolor", carryingFireColor);

        UpdateCarryingCandle();
        return;
    }

    public void GetLight(int candleIndex)
    {
        // Takes whatever color the fire holds, EMPTY included, replacing the carried one.
        carryingFireColor = miniFires[candleIndex].currentColor;

        miniFires[candleIndex].currentColor = ErikDungeon_MiniFire.EMPTY;
        miniFires[candleIndex].UpdateFire();
        fl.SetIntegerVariable("candle" + candleIndex, ErikDungeon_MiniFire.EMPTY);
        fl.SetIntegerVariable("carryingcolor", carryingFireColor);

        UpdateCarryingCandle();
        return;
    }

    public void GetBigFlame(int candleIndex)
    {
        UpdateCarryingCandle();
        return;
    }

    /// <summary>
    /// Sets candle1true only when candle1 and candle2 each hold yellow or red; the two need not
    /// differ, so two reds also pass.
    /// </summary>
    public void CheckCake1()
    {
        int[] checker =
        {
            fl.GetIntegerVariable(CANDLE1),
            fl.GetIntegerVariable(CANDLE2)
        };

        foreach (var item in checker)
        {
            if (item != ErikDungeon_MiniFire.YELLOW && item != ErikDungeon_MiniFire.RED)
            {
                return;
            }
        }

        fl.SetBooleanVariable(PUZZLE1, true);
    }

    /// <summary>
    /// Same test on candle3 and candle4, accepting blue or red.
    /// </summary>
    public void CheckCake2()
    {
        int[] checker =
        {
            fl.GetIntegerVariable(CANDLE3),
            fl.GetIntegerVariable(CANDLE4)
        };

        foreach (var item in checker)
        {
            if (item != ErikDungeon_MiniFire.BLUE && item != ErikDungeon_MiniFire.RED)
            {
                return;
            }
        }

        fl.SetBooleanVariable(PUZZLE2, true);
    }

    /// <summary>
    /// Same test on candle5 and candle6, accepting orange or purple.
    /// </summary>
    public void CheckCake3()
    {
        int[] checker =
        {
            fl.GetIntegerVariable(CANDLE5),
            fl.GetIntegerVariable(CANDLE6)
        };

        foreach (var item in checker)
        {
            if (item != ErikDungeon_MiniFire.ORANGE && item != ErikDungeon_MiniFire.PURPLE)
            {
                return;
            }
        }

        fl.SetBooleanVariable(PUZZLE3, true);
    }

    void UpdateCarryingCandle()
    {
        // Animator states are named by the color number as text, e.g. YELLOW plays state 4.
        candleUI.Play(carryingFireColor + "");
    }

    public void ShowCandleCanvas()
    {
        // Toggles the animator's own object, not candleUICanvas.
        candleUI.gameObject.SetActive(true);
    }

    public void HideCandleCanvas()
    {
        candleUI.gameObject.SetActive(false);
    }
}
