/*
 * A clicked dice option sends its index to the piece handler above the option controller's parent,
 * trying the offline PieceHandler first and then the online PieceHandlerOnline.
 */
using UnityEngine;

public class OptionClickManager : MonoBehaviour {

    public int index = 0;
    private Transform grandParent;
	// Use this for initialization
	void Start () {
        // Start must run before any click, since OnMouseDown reads grandParent, which is set here.
        grandParent = GetComponentInParent<DiceOptionController>().transform.parent;
        print("grandParent is: " + grandParent.name);
	}
	
	void OnMouseDown () {
        PieceHandler ph = grandParent.GetComponentInParent<PieceHandler>();
        if (ph == null)
        {
            PieceHandlerOnline pho = grandParent.GetComponentInParent<PieceHandlerOnline>();
            pho.DoTheThing(index);
        }
        else
        {
            ph.DoTheThing(index);
        }
	}

	// Update is called once per frame
	void Update () {
		
	}
}
