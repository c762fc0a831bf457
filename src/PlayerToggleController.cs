/*
 * Maps three toggles to a count of 2, 3 or 4 players stored under "playerCount" (2 from Start).
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerToggleController : MonoBehaviour {

	public Toggle[] toggles; 
	public GameObject[] players; 
	public int red;
	public int blue;
	public int green;
	public int yellow;
	
	// Use this for initialization
	void Start () {
		PlayerPrefs.SetInt("playerCount" , 2);
	}
	/// <summary>
	/// Stores toggle+2 and shows only the extra players needed, e.g. toggle 1 stores 3, shows
	/// players[2], hides players[3]; the chosen toggle is locked and the others unlocked.
	/// </summary>
	public void UpdateSelection(int toggle){
		if(toggles[toggle].isOn){
			toggles[toggle].interactable = false;
			PlayerPrefs.SetInt("playerCount" , toggle+2);
			if(toggle == 0){
				players[2].SetActive(false);
				players[3].SetActive(false);
				toggles[2].interactable = this.toggles[1].interactable = true;
			}
			if(toggle == 1){
				players[2].SetActive(true);
				players[3].SetActive(false);
				toggles[2].interactable = this.toggles[0].interactable = true;
			}
			if(toggle == 2){
				players[2].SetActive(true);
				players[3].SetActive(true);
				toggles[0].interactable = this.toggles[1].interactable = true;
			}
		}
	}
	// Update is called once per frame
	void Update () {
		
	}
}
