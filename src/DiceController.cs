/*
 * Runs a two-dice roll: it picks two values, at random or from test text fields, hands them to two
 * 3D dice for animation, and shows them on sprites once the first die reports back. OnMouseDown,
 * ComputerPlayer and forOfflinePlayer1 share the same roll steps; only ComputerPlayer also writes
 * totals into GameManager. SetDiceInteraction gates all three through isDiceActive, and each roll
 * turns it off. Shown values stay in the preTurns/previousTurns history, indexed by turnNum, until
 * UpdatePreviousTurns removes a used value or ClearPreviousTurns empties it.
 */
using System;
using System.Collections;
using UnityEngine;

public class DiceController : MonoBehaviour
{
    public Sprite[] diceSides;

    private int num;
    /// <summary>
    /// Next free slot in preTurns and previousTurns; a completed roll advances it by up to two.
    /// </summary>
    private int turnNum;

    private int num1;
    private int turnNum1;


    /// <summary>
    /// Values still shown in the history, in roll order; Start sizes it to 7.
    /// </summary>
    public int[] preTurns;
    /// <summary>
    /// Changed only through SetDiceInteraction; while false, the roll methods do nothing.
    /// </summary>
    private bool isDiceActive;
    public GameObject SecondDice;
    public GameObject testPanel;
    public GameObject diceParent;
    public GameObject diceParent1;
    public GameObject dice3D;
    public GameObject indicator;
    public GameObject dice3d1;
    public GameObject[] previousTurns;

    public UnityEngine.UI.Text testDice;
    public UnityEngine.UI.Text testDice1;



    /// <summary>
    /// When this and GameManager's onsavehouelastP are both true, the second 3D die is sent a 6.
    /// </summary>
    public bool onsavehouelast=false;

    // Use this for initialization
    void Start() {
        turnNum = 0;
        preTurns = new int[7];
        // Holds -1 until a roll stores a real value.
        PlayerPrefs.SetInt("dice", -1);
        // previousTurns must hold at least six objects for this call.
        ClearPreviousTurns();
    }

    public void Vibrate()
    {
        if (SettingsManager.settings.vibrate)
        {
            Handheld.Vibrate();
        }
    }

    public void SetDiceInteraction(bool interaction)
    {

        SpriteRenderer mydiceSpriteRenderer = GetComponent<SpriteRenderer>();
        SpriteRenderer mydiceSpriteRenderer1 = SecondDice.GetComponent<SpriteRenderer>();
        // GetComponentInParent checks the object itself before its parents.
        SpriteRenderer diceparentrenderer = diceParent.GetComponentInParent<SpriteRenderer>();
        SpriteRenderer diceparent1renderer = diceParent1.GetComponentInParent<SpriteRenderer>();
        isDiceActive = interaction;
        // Rebind resets the indicator animation to its start before it is enabled or stopped.
        indicator.GetComponent<Animator>().Rebind();
        indicator.GetComponent<Animator>().enabled = interaction;
        GameManager.Instance.animationStop = interaction;
        if (interaction)
        {
            // Active dice get a white tint and inactive ones grey (100,100,100); alpha is 0 in
            // both.
            mydiceSpriteRenderer.color = diceparentrenderer.color = new Color32(255, 255, 255, 0);
            mydiceSpriteRenderer1.color = diceparent1renderer.color = new Color32(255, 255, 255, 0);
        }
        else
        {
            mydiceSpriteRenderer.color = diceparentrenderer.color = new Color32(100, 100, 100, 0);
            mydiceSpriteRenderer1.color = diceparent1renderer.color = new Color32(100, 100, 100, 0);
        }
    }

    private void OnMouseDown()
    {
        print("Dice Clicked");
        { 
            if (isDiceActive)
            {
                
                if (SettingsManager.settings.sound)
                {
                    SoundManager.diceAudioSource.Play();
                }
                // Switching interaction off first makes repeat clicks do nothing until something
                // switches it on again.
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
                        testDice = GameObject.Find("TestDice").GetComponent<UnityEngine.UI.Text>();
                        testDice1 = GameObject.Find("TestDice1").GetComponent<UnityEngine.UI.Text>();
                    }
                    // Test values are used as typed; int.Parse throws on text that is not a whole
                    // number.
                    num = int.Parse(testDice.text);
                    num1 = int.Parse(testDice1.text);
                }
            PlayerPrefs.SetInt("dice", num);
            PlayerPrefs.SetInt("Dice1", num1);
            StartCoroutine(ForWaiting());
            if (onsavehouelast && GameManager.Instance.onsavehouelastP)
            {
                // Only the second 3D die is given 6; num1, PlayerPrefs and the later Play call
                // keep the rolled value.
                RotateDice(num,6);
            }
            else
            {
                RotateDice(num, num1);
            }
            }
      
        }

    }
    public void ComputerPlayer()
    {
        print("Dice Clicked");
        { 
            if (isDiceActive)
            {
                GameManager.Instance.oneTimePostionsCheck = true;
                if (SettingsManager.settings.sound)
                {
                    SoundManager.diceAudioSource.Play();
                }
                SetDiceInteraction(false);
                testPanel = GameObject.Find("TestPanel");
                if (testPanel == null)
                {
                    num = UnityEngine.Random.Range(1, 7);
                    num1 = UnityEngine.Random.Range(1, 7);
                }
                else
                {
                    if (testPanel != null)
                    {
                        testDice = GameObject.Find("TestDice").GetComponent<UnityEngine.UI.Text>();
                        testDice1 = GameObject.Find("TestDice1").GetComponent<UnityEngine.UI.Text>();
                    }
                    num = int.Parse(testDice.text);
                    num1 = int.Parse(testDice1.text);
                }
                // With both flags set, againDice is taken first and doubleAgainDice on the next roll.
                if (GameManager.Instance.againDice == false && GameManager.Instance.doubleAgainDice == false)
                {
                    
                    // Plain roll: the total is 2 to 12.
                    GameManager.Instance.diceNumbers = num + num1;
                    GameManager.Instance.dice1Num = num;
                    GameManager.Instance.dice2Num = num1;
                }
                else if (GameManager.Instance.againDice == true)
                {
                    GameManager.Instance.againDice = false;
                    // The offset of 12 keeps repeat-roll totals (14 to 24) apart from plain ones;
                    // dice of 3 and 4 give 19.
                    GameManager.Instance.diceNumbers = 12 + num + num1;
                    GameManager.Instance.dice1Num = num;
                    GameManager.Instance.dice2Num = num1;
                }
                else if (GameManager.Instance.doubleAgainDice == true)
                {

                    GameManager.Instance.doubleAgainDice = false;
                    // The offset of 24 gives totals of 26 to 36.
                    GameManager.Instance.diceNumbers = 24 + num + num1;
                    GameManager.Instance.dice1Num = num;
                    GameManager.Instance.dice2Num = num1;
                }
                PlayerPrefs.SetInt("dice", num);
                PlayerPrefs.SetInt("Dice1", num1);
                StartCoroutine(ForWaiting());
                if (onsavehouelast && GameManager.Instance.onsavehouelastP)
                {
                    RotateDice(num,6);
                }
                else
                {
                    RotateDice(num, num1);
                }
            }

        }

    }
    /// <summary>
    /// Same roll as OnMouseDown, started from code rather than a click; GameManager totals are not
    /// touched.
    /// </summary>
    public void forOfflinePlayer1()
    {
        print("Dice Clicked");
        {
            if (isDiceActive)
            {
                if (SettingsManager.settings.sound)
                {
                    SoundManager.diceAudioSource.Play();
                }
                SetDiceInteraction(false);
                testPanel = GameObject.Find("TestPanel");
                if (testPanel == null)
                {
                    num = UnityEngine.Random.Range(1, 7);
                    num1 = UnityEngine.Random.Range(1, 7);
                }
                else
                {
                    if (testPanel != null)
                    {
                        testDice = GameObject.Find("TestDice").GetComponent<UnityEngine.UI.Text>();
                        testDice1 = GameObject.Find("TestDice1").GetComponent<UnityEngine.UI.Text>();
                    }
                    num = int.Parse(testDice.text);
                    num1 = int.Parse(testDice1.text);
                }

                PlayerPrefs.SetInt("dice", num);
                PlayerPrefs.SetInt("Dice1", num1);

                StartCoroutine(ForWaiting());

                if (onsavehouelast && GameManager.Instance.onsavehouelastP)
                {
                    RotateDice(num,6);
                }
                else
                {
                    RotateDice(num, num1);
                }
            }

        }

    }
    public IEnumerator ForWaiting()
    {
        yield return new WaitForSeconds(2.0f);
    }
    /// <summary>
    /// The first Dice3DController calls this when its die lands. Values outside 1 to 6, which the
    /// test panel can produce, skip the sprite and history update, yet Play still gets them.
    /// </summary>
    public void OnAnimationComplete()
    {
        if (num < 7 && num > 0)
        {
            GetComponent<SpriteRenderer>().sprite = diceSides[num - 1];
            // Each recorded die takes the slot at turnNum and advances it, so two valid dice fill
            // two consecutive slots.
            previousTurns[turnNum].GetComponent<SpriteRenderer>().sprite = diceSides[num - 1];
            preTurns[turnNum] = num;
            turnNum++;
        }
        
        if (num1 < 7 && num1 > 0)
        {
            SecondDice.GetComponent<SpriteRenderer>().sprite = diceSides[num1 - 1];
            previousTurns[turnNum].GetComponent<SpriteRenderer>().sprite = diceSides[num1 - 1];
            preTurns[turnNum] = num1;
            turnNum++;
        }
        GameObject.Find("GameController").GetComponent<GameContoller>().Play(num,num1);
    }

    /// <summary>
    /// The second Dice3DController calls this on the object RotateDice passed as its caller. It
    /// sets sprites but records nothing and leaves turnNum alone, so its history write lands in the
    /// next free slot.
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
            SecondDice.GetComponent<SpriteRenderer>().sprite = diceSides[num1 - 1];
            previousTurns[turnNum].GetComponent<SpriteRenderer>().sprite = diceSides[num1 - 1];
        }
        
    }

    void RotateDice(int time,int time1)
    {
         
        // This object is the caller, so its OnAnimationComplete runs when this die lands and
        // starts Play.
        dice3D.GetComponent<Dice3DController>().RotateDice(time, gameObject);
        dice3d1.GetComponent<Dice3DController>().RotateDice1(time1, SecondDice.gameObject);
    }

    //Clear prev generated turns
    public void ClearPreviousTurns()
    {
        // Clears six slots; index 6 of preTurns is left as it is.
        for (int i = 0; i < 6; i++)
        {
            previousTurns[i].GetComponent<SpriteRenderer>().sprite = null;
            preTurns[i] = 0;
        }

        turnNum = 0;
    }

    public void UpdatePreviousTurns(int turnMoved)
    {
        // Removes the first recorded value equal to turnMoved, shifting later entries left in both
        // arrays and clearing the vacated last sprite. With preTurns 3,5,2 and turnNum 3, moving 5
        // leaves 3,2 and turnNum 2. No match changes nothing, and of duplicates only one goes.
        for (int i = 0; i < turnNum; i++)
        {
            if (turnMoved == preTurns[i])
            {
                for (int j = i + 1; j < turnNum; j++)
                {
                    preTurns[j - 1] = preTurns[j];
                    previousTurns[j - 1].GetComponent<SpriteRenderer>().sprite = previousTurns[j].GetComponent<SpriteRenderer>().sprite;
                }

                turnNum--;
                previousTurns[turnNum].GetComponent<SpriteRenderer>().sprite = null;

                return;
            }
        }
    }


    /// <summary>
    /// Test helper that raises both test values by one, with no upper limit.
    /// </summary>
    public void add()
    {
        int Count = int.Parse(testDice.text);
        Count++;
        testDice.text = "" + Count;
        int Count1 = int.Parse(testDice1.text);
        Count1++;
        testDice1.text = "" + Count1;
    }


    public void subtract()
    {
        int Count = int.Parse(testDice.text);
        // Values stop at 0 and never go negative.
        if ( Count>0)
        {
            Count--;
        }
        testDice.text = "" + Count;
        int Count1 = int.Parse(testDice1.text);
        if (Count1 > 0)
        {
            Count1--;
        }
        testDice1.text = "" + Count1;
    }


    // Update is called once per frame
    void Update() {

    }


}
