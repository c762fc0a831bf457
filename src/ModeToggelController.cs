/*
 * Makes three mode toggles act as one group and stores the chosen index under the PlayerPrefs key
 * "mode", reset to 0 in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModeToggelController : MonoBehaviour {

	public Toggle[] modes; 
	public GameObject[] panel; 
	public Color notActive;
	public Color active;

	// Use this for initialization
	void Start () {
		PlayerPrefs.SetInt("mode" , 0);
	}
	/// <summary>
	/// Only a toggle that has just turned on does anything: its panel gets the active color and it
	/// is locked so it cannot be turned off directly, while the other two panels get notActive and
	/// are unlocked; e.g. toggle 1 dims panels 0 and 2.
	/// </summary>
	public void UpdateMode(int toggle){
		if(modes[toggle].isOn){
			panel[toggle].GetComponent<Image>().color = active;
			modes[toggle].interactable = false;
			PlayerPrefs.SetInt("mode" , toggle);
			if(toggle == 0){
				panel[1].gameObject.GetComponent<Image>().color = notActive;
				panel[2].gameObject.GetComponent<Image>().color = notActive;
				modes[2].interactable = this.modes[1].interactable = true;
			}
			if(toggle == 1){
				panel[0].gameObject.GetComponent<Image>().color = notActive;
				panel[2].gameObject.GetComponent<Image>().color = notActive;
				modes[2].interactable = this.modes[0].interactable = true;
			}
			if(toggle == 2){
				panel[0].gameObject.GetComponent<Image>().color = notActive;
				panel[1].gameObject.GetComponent<Image>().color = notActive;
				modes[0].interactable = this.modes[1].interactable = true;
			}
		}
	}
	// Update is called once per frame
	void Update () {
		
	}
}
