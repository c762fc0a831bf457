/*
 * Animates a 3D die for one roll and reports back when it lands. A caller passes the rolled value
 * and itself to RotateDice or RotateDice1. The die spins while it scales up, scales back down,
 * then snaps to the face rotation for that value and calls the caller's completion method. The two
 * entry points keep separate value and caller fields, each ending in its own completion method.
 */
using UnityEngine;

public class Dice3DController : MonoBehaviour {

    private GameObject notDice;
    private GameObject notDice1;
    private Vector3[] rotations;
    private int dice;
    private int dice1;

	// Use this for initialization
	void Start () {
        transform.eulerAngles = Vector3.zero;
        InitRotations();
    }

    void InitRotations()
    {
        // The index is the die value minus one. Index 3 is never set, so value 4 uses the zero
        // rotation.
        rotations = new Vector3[6];
        rotations[0].x = -90f;
        rotations[1].y = -90f;
        rotations[2].y = 180f;
        rotations[4].y = 90f;
        rotations[5].x = 90f;
    }


    public void RevertBack()
    {
        {
            // iTween calls OnCompleteAnimation on this object when the scale-down ends.
            iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(190f, 190f, 190f), "easetype", iTween.EaseType.linear, "time",  0.5f, "oncomplete", "OnCompleteAnimation"));
            
        }
    }

    public void RevertBack1()
    {
        {
            iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(190f, 190f, 190f), "easetype", iTween.EaseType.linear, "time", 0.5f, "oncomplete", "OnCompleteAnimation1"));
            
        }
    }

    public void OnCompleteAnimation()
    {
        // dice must be 1 to 6 here; for example, 3 reads rotations[2], a 180 degree turn about y,
        // replacing whatever angle the spin ended on.
        transform.eulerAngles = rotations[dice - 1];
        if(notDice.GetComponent<DiceController>()!=null)
        {
            notDice.GetComponent<DiceController>().OnAnimationComplete();
        }
        else
        {
            // This falls back to the online controller when the caller has no offline
            // DiceController.
            notDice.GetComponent<DiceControllerOnline>().OnAnimationComplete();
        }
    }

    public void OnCompleteAnimation1()
    {
        transform.eulerAngles = rotations[dice1 - 1];
        if (notDice1.GetComponent<DiceController>() != null)
        {
            notDice1.GetComponent<DiceController>().OnAnimationComplete1();
        }
        else
        {
            notDice1.GetComponent<DiceControllerOnline>().OnAnimationComplete1();
        }
    }

    public void RotateDice(int num, GameObject caller)
    {
        int temp = 5;
        notDice = caller;
        dice = num;
        // Random.Range with ints gives 5 to 9, so x ends between 2250 and 4050 degrees in steps of
        // 450. The y term is multiplied by 0, so it is always 0.
        iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(Random.Range(5, 10) * temp * 90, Random.Range(5, 10) * temp * 0, 45f), "time", 1f, "easetype", iTween.EaseType.linear));
        // The 0.5 s scale-up chains to RevertBack, whose 0.5 s scale-down finishes with the 1 s
        // spin, so the face snap comes after the spin.
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(300f,300f,300f), "time", 0.5f, "easetype", iTween.EaseType.linear, "oncomplete", "RevertBack"));
    }

    public void RotateDice1(int num, GameObject caller)
    {
        int temp = 5;
        notDice1 = caller;
        dice1 = num;
        iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(Random.Range(5, 10) * temp * 90, Random.Range(5, 10) * temp * 0, 45f), "time", 1f, "easetype", iTween.EaseType.linear));
        // Same timing as RotateDice, but the chain ends in OnCompleteAnimation1, which uses dice1
        // and notDice1.
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(300f, 300f, 300f), "time", 0.5f, "easetype", iTween.EaseType.linear, "oncomplete", "RevertBack1"));
    }

    // Update is called once per frame
    void Update () {
	}

 
}
