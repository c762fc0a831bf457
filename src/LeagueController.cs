using UnityEngine;
using UnityEngine.UI;

//used for showing the league pop up when the player level is below 4
public class LeagueController : MonoBehaviour {

	public float aniTime = 1.0f;
	public GameObject leaguePanel;

	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// Opening scales to one and closing scales to zero over aniTime. The panel stays active at
	/// zero scale instead of being deactivated.
	/// </summary>
	void AnimateWhileEnabeling(GameObject obj)
	{
		iTween.ScaleTo(obj, iTween.Hash(new object[] { 
			"scale",Vector3.one, 
			"time",this.aniTime,
			"easetype",iTween.EaseType.easeOutBounce,
		}));
	}
	void AnimateWhileDisabling(GameObject obj)
	{
		iTween.ScaleTo(obj, iTween.Hash(new object[] { 
			"scale",Vector3.zero, 
			"time",this.aniTime,
			"easetype",iTween.EaseType.easeOutBounce,
		}));
	}

    //these metthods are used for enabling panel for league pop up once player select league from welcome league button
	public void EnterLeague(){
		// Only players below level 4 get the panel. At level 4 or above the call does nothing.
		if (PlayerProfile.pProfile.level < 4) {
			this.AnimateWhileEnabeling (this.leaguePanel);
		}
	}
    //these metthods are used for disabling panel for league pop up once player select close league from welcome league button
	public void CloseLeaguePanel(){
		this.AnimateWhileDisabling (this.leaguePanel);
	}
	// Update is called once per frame
	void Update () {
		
	}
}
