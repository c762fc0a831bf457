/*
 * Pulses the object's scale back and forth between change and change1 while
 * GameManager.Instance.animationStop is true. Animate and Animate1 call each other through
 * iTween's oncomplete, each passing the other's target, so once the flag is false the chain stops
 * at its next step and only restarts if Animate is called again.
 */
using UnityEngine;
using UnityEngine.UI;

//used for showing the wating for other player animation in online version
public class IndicatorController : MonoBehaviour {

	public Vector3 change;
	public Vector3 change1;    
	/// <summary>
	/// Passed as iTween "speed", not as a duration.
	/// </summary>
	public float RTTime;

	// Use this for initialization
	void Start () {
		Animate(change);
	}
	public void Animate(Vector3 inc){
        if (GameManager.Instance.animationStop)
        {
            iTween.ScaleTo(gameObject, iTween.Hash(new object[] { 
                "Scale" , inc, 
                "speed",
                RTTime,
                "easetype", iTween.EaseType.linear,
                "islocal",true,
                "oncomplete",
                "Animate1",
                "oncompleteparams",
                change1,

            }));
        }
	}
	public void Animate1(Vector3 inc){
        if (GameManager.Instance.animationStop)
        {
            iTween.ScaleTo(gameObject, iTween.Hash(new object[] { 
                "Scale" , inc, 
                "speed",
                RTTime,
                "easetype", iTween.EaseType.linear,
                "islocal",true,
                "oncomplete",
                "Animate",
                "oncompleteparams",
                change,

            }));
        }
	}
	// Update is called once per frame
	void Update () {
		
	}
}
