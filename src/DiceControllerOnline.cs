/*
 * Drives one player's two online dice. A click rolls two values, either at random or from
 * test-panel fields, and sends them through the CmdUpdateDice of the owning or partner
 * PlayerControllerOnline. SetDice then SetDice1 store a pair, and SetDice1 spins both 3D dice.
 * OnAnimationComplete shows the faces, records them in the history and, for the local player,
 * passes them to GameContollerOnline.Play. The history is preTurns (values) and previousTurns
 * (sprites), kept aligned by index, with turnNum counting the filled slots.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DiceControllerOnline : MonoBehaviour
{
    public Sprite[] diceSides;
    public int num;
    public int num1;
    /// <summary>
    /// Count of filled history slots. A roll adds up to two and each UpdatePreviousTurns match
    /// removes one. Slots in preTurns at or past this index hold 0.
    /// </summary>
    public int turnNum;
    public int[] preTurns;
    private bool isDiceActive;
    private GameObject testPanel;
    public GameObject diceParent;
    public GameObject diceParent1;
    public GameObject dice3D;
    public GameObject dice3d1;
    public GameObject indicator;
    public GameObject[] previousTurns;
    private Text testDice;
    private Text testDice1;
    public GameObject secondDice;
    public bool onsavehouelast;

    void Start()
    {
        testPanel = GameObject.Find("TestPanel");
        if (testPanel != null)
        {
            testDice = GameObject.Find("TestDice").GetComponentInParent<Text>();
        }
        turnNum = 0;
        preTurns = new int[7];
        PlayerPrefs.SetInt("dice", -1);
    }

    public void Vibrate()
    {
        if (SettingsManager.settings.vibrate)
        {
            Handheld.Vibrate();
        }
    }


    public void DummyClearAll()
    {
        // Clears every recorded slot, then empties the count.
        for (int i = 0; i < turnNum; i++)
        {
            previousTurns[i].GetComponent<SpriteRenderer>().sprite = null;
            preTurns[i] = 0;
        }
        turnNum = 0;

    }

    /// <summary>
    /// When active, the dice and their parent renderers are tinted white; when inactive, grey
    /// (100,100,100). All of them use alpha 0. isDiceActive gates DoTheThing.
    /// </summary>
    public void SetDiceInteraction(bool interaction)
    {
        isDiceActive = interaction;
        SpriteRenderer mydiceSpriteRenderer = this.GetComponent<SpriteRenderer>();
        SpriteRenderer mydiceSpriteRenderer1 = secondDice.GetComponent<SpriteRenderer>();
        SpriteRenderer diceparentrenderer = diceParent.GetComponentInParent<SpriteRenderer>();
        SpriteRenderer diceparent1renderer = diceParent1.GetComponentInParent<SpriteRenderer>();
        if (interaction)
        {
            diceparentrenderer.color = mydiceSpriteRenderer.color = new Color32(255, 255, 255, 0);
            diceparent1renderer.color = mydiceSpriteRenderer1.color = new Color32(255, 255, 255, 0);
            Vibrate();
        }
        else
        {
            diceparentrenderer.color = mydiceSpriteRenderer.color = new Color32(100, 100, 100, 0);
            diceparent1renderer.color = mydiceSpriteRenderer1.color = new Color32(100, 100, 100, 0);
        }
    }

    public void SetDice(int dice)
    {
        num = dice;
    }
    /// <summary>
    /// Must follow SetDice, since it spins both dice using the num already stored and this num1.
    /// </summary>
    public void SetDice1(int dice)
    {
        num1 = dice;

        RotateDice(num,num1);

    }

    /// <summary>
    /// Waits one second, then shows and records only the first die, with the slot index wrapping
    /// modulo 3, and reseeds Random from the clock ticks.
    /// </summary>
    IEnumerator LateCall()
    {
        yield return new WaitForSeconds(1);
        if (num < 7 && num > 0)
        {
            GetComponent<SpriteRenderer>().sprite = diceSides[num - 1];
            previousTurns[turnNum].GetComponent<SpriteRenderer>().sprite = diceSides[num - 1];
            preTurns[turnNum] = num;
            turnNum = (turnNum + 1) % 3;
            Random.InitState((int)System.DateTime.Now.Ticks);

        }
    }
    public void DoTheThing()
    {

        if (isDiceActive)
        {
            // Cleared first so that further clicks are ignored until SetDiceInteraction(true)
            // enables the dice again.
            isDiceActive = false;
            SetDiceInteraction(false);
            testPanel = GameObject.Find("TestPanel");
            if (testPanel == null)
            {
                // The int overload excludes the upper bound, so each die is 1 to 6.
                num = UnityEngine.Random.Range(1, 7);
                num1 = UnityEngine.Random.Range(1, 7);

            }
            else
            {

                if (testPanel != null)
                {
                    testDice = GameObject.Find("TestDice").GetComponent<Text>();
                    testDice1 = GameObject.Find("TestDice1").GetComponent<Text>();
                }

                // int.Parse throws on empty or non-numeric text.
                num = int.Parse(testDice.text);
                num1 = int.Parse(testDice1.text);
            }
            // A finished player's roll goes through the partner found by partnerId instead of
            // through its own controller.
            if (GetComponentInParent<PlayerControllerOnline>().isFinished)
            {
                int id = GetComponentInParent<PlayerControllerOnline>().partnerId;
                PlayerControllerOnline partner = GameObject.Find("GameController").GetComponent<GameContollerOnline>().GetPartner(id).GetComponent<PlayerControllerOnline>();
                partner.CmdUpdateDice(num,num1);
            }
            else
            {
                GetComponentInParent<PlayerControllerOnline>().CmdUpdateDice(num,num1);
            }

            PlayerPrefs.SetInt("dice", num);
            PlayerPrefs.SetInt("dice1", num1);

        }
    }
    private void OnMouseDown()
    {
        DoTheThing();

    }

    /// <summary>
    /// Example: with turnNum 0, num 3 and num1 5, sides 2 and 4 are shown, preTurns[0] becomes 3,
    /// preTurns[1] becomes 5, and turnNum ends at 2. Values outside 1..6 are skipped.
    /// </summary>
    public void OnAnimationComplete()
    {
        if (num < 7 && num > 0)
        {
            GetComponent<SpriteRenderer>().sprite = diceSides[num - 1];
            previousTurns[turnNum].GetComponent<SpriteRenderer>().sprite = diceSides[num - 1];
            preTurns[turnNum] = num;
            turnNum++;
        }
        if (num1 < 7 && num1 > 0)
        {
            secondDice.GetComponent<SpriteRenderer>().sprite = diceSides[num1 - 1];
            previousTurns[turnNum].GetComponent<SpriteRenderer>().sprite = diceSides[num1 - 1];
            preTurns[turnNum] = num1;
            turnNum++;
        }

        // Only the local player's copy calls Play, so each roll is played once. A 6 on the first
        // die also vibrates.
        if (GetComponentInParent<PlayerControllerOnline>().isLocalPlayer)
        {
            if (num == 6)
            {
                Vibrate();
            }

            GameObject.Find("GameController").GetComponent<GameContollerOnline>().Play(num,num1);
        }
    }
    /// <summary>
    /// Shows the faces without recording them. Both write the history sprite at turnNum, so with
    /// two valid dice the second face is the one that stays there.
    /// </summary>
    public void OnAnimationComplete1()
    {
        if (num < 7 && num > 0)
        {
            GetComponent<SpriteRenderer>().sprite = diceSides[num - 1];
            previousTurns[turnNum].GetComponent<SpriteRenderer>().sprite = diceSides[num - 1];
        }
        if (num1 < 7 && num1 > 0)
        {
            secondDice.GetComponent<SpriteRenderer>().sprite = diceSides[num1 - 1];
            previousTurns[turnNum].GetComponent<SpriteRenderer>().sprite = diceSides[num1 - 1];
        }
    }
    private void RotateDice(int time, int time1)
    {

        dice3D.GetComponent<Dice3DController>().RotateDice(time, this.gameObject);
        dice3d1.GetComponent<Dice3DController>().RotateDice1(time1, secondDice.gameObject);
    }
    /// <summary>
    /// Returns the array itself, so callers see later changes.
    /// </summary>
    public int[] GetRemainingMoves()
    {
        return preTurns;
    }

    /// <summary>
    /// Removes the first value equal to turnMoved, shifts later values and sprites one slot left,
    /// and clears the freed last slot. Example: [3,5,2] with turnNum 3 and turnMoved 5 gives
    /// [3,2,0] with turnNum 2. If nothing matches, nothing changes.
    /// </summary>
    public void UpdatePreviousTurns(int turnMoved)
    {
        for (int i = 0; i < turnNum; i++)
        {
            if (turnMoved == preTurns[i])
            {
                for (int j = i + 1; j < turnNum; j++)
                {
                    preTurns[j - 1] = preTurns[j];
                    previousTurns[j - 1].GetComponent<SpriteRenderer>().sprite = previousTurns[j].
                        GetComponent<SpriteRenderer>().sprite;

                }

                turnNum--;
                previousTurns[turnNum].GetComponent<SpriteRenderer>().sprite = null;
                preTurns[turnNum] = 0;

                break;
            }
        }
    }


    public void add()
    {
        // Steps the TestDice field found in Start up by one. Its text must parse as an integer.
        int count = int.Parse(testDice.text);
        count++;
        testDice.text = string.Empty + count;
    }

    public void subtract()
    {
        int count = int.Parse(testDice.text);
        // Stops at 0 so the field never goes negative.
        if (count > 0)
        {
            count--;
        }
        testDice.text = string.Empty + count;
    }


    // Update is called once per frame
    void Update()
    {
    }




}
