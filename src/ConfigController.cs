/*
 * Button handlers that load scenes by build index: PlayGame loads 2, Quit loads 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ConfigController : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	public void PlayGame(){
        SceneManager.LoadScene(2);
	}
	public void Quit(){
        SceneManager.LoadScene(0);
	}
	void Update () {
		
	}
}
