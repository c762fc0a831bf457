using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using Facebook.MiniJSON;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;

public class FacebookScript : MonoBehaviour
{

	//UI Elements to edit
	public Text loginResult;
	public Text buttonText;
	public Text feedback;
	public GameObject comingSoon;
	public GameObject blockinPanel;

	private void Awake()
	{
		//check if FB is already initialized
		if (!FB.IsInitialized)
		{
			FB.Init(InitCallback,OnHideUnity);
		}
		else
		{
			//already Initialized so, ActivateApp
			FB.ActivateApp();
		}

	}

	private void Start()
	{
		// Update loads the online scene whenever this flag is 1. Resetting it here keeps a stale
		// value from skipping login.
		PlayerPrefs.SetInt("shouldmove", 0); //do not move to player welocome screen until login is done
	}

	private void InitCallback()
	{
		if (FB.IsInitialized)
		{
			//Activate the FB SDK
			//Then check if user is already logged, then retrive info
			//After retriveing info, load scene for playing online
			FB.ActivateApp();

			//if logged in, then that means scene is loaded from another so retrive info 
			//and load scene for online play, ProfilePic is handled in scene Manager
			if (FB.IsLoggedIn && PlayerProfile.pProfile.Load())
			{
				// Blocks input while the online scene loads.
				blockinPanel.SetActive(true);
				feedback.text = "Loading game...";
				SceneManager.LoadScene("OnlineWelcomeScene");
			}
		}
		else
		{
			Debug.Log("Failed to Initialize the Facebook SDK");
		}
	}

	public void PlayAsGuest()
	{
		print("Will this be peinted");
	}
	private void OnHideUnity(bool isGameShown)
	{
		if (!isGameShown)
		{
			//Pause the game
			Time.timeScale = 0;

		}
		else
		{
			//Resume the Game
			Time.timeScale = 1;
		}
	}

	public void LoginWithFacebook()
	{
		SoundManager.buttonAudioSource.Play();
		GameManager.Instance.offlinePopUp = false;

		feedback.gameObject.SetActive(true);
		feedback.text = "Loading...";
		blockinPanel.SetActive(true);

		// The same button toggles between logging in and logging out.
		if (!FB.IsLoggedIn)
		{
			var perms = new List<string>() { "public_profile", "email", "user_friends" };
			FB.LogInWithReadPermissions(perms, AuthCallback);
		}
		else
		{
			//Already Logged in so, Log the user Out
			LogOut();
			feedback.text = string.Empty;
			blockinPanel.SetActive(false);
		}
	}

	private void AuthCallback(ILoginResult result)
	{
		if (FB.IsLoggedIn)
		{
			// AccessToken class will have session details
			var aToken = Facebook.Unity.AccessToken.CurrentAccessToken;

			// Print current access token's User ID
				Debug.Log(aToken.UserId);

			//requesting for user info and delegating call to ShowUserInfo Method
			FB.API("/me?fileds=email,name,id", HttpMethod.GET,
						 ShowUserInfo);
			feedback.text = "Login Successful! Loading Game...";
			blockinPanel.SetActive(true); //dont allow to touch until move to another screen
		}
		else
		{
			feedback.text = "User Cancelled Login!";
			blockinPanel.SetActive(false);
			Debug.Log("User cancelled login");
			StartCoroutine(LateCall(feedback.gameObject, 3));
		}
		//login error
		if(result.Error != null)
		{
			feedback.text = "Please check yor internet connection and Try again";
			blockinPanel.SetActive(false);
			Debug.Log(result.Error);
			StartCoroutine(LateCall(feedback.gameObject, 3));
		}
	}

	private void ShowUserInfo(IGraphResult result)
	{
		//Start a coroutine becase we want this to happened before moving on to another scene
		StartCoroutine(RetriveProfile(result));
	}

	IEnumerator RetriveProfile(IGraphResult result)
	{

		// Parsed before the error check, but obj is only read when there is no error. The string
		// casts need "id" and "name" in the response.
		var obj = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
		//continue only with no error
		if (result.Error == null)
		{
			// Try to retrive locally saved user profile, dont do anything if found else request make server request
			if (PlayerProfile.pProfile.Load())
			{

				
				PlayerPrefs.SetString("playerName", "" + PlayerProfile.pProfile.name); //necessary if user had already login for this game
				print("id is: " + obj["id"] + " Name is: " + obj["name"]);

				//Load Welcome scene for online game
				SceneManager.LoadScene("OnlineWelcomeScene");
			}
			else
			{
				PlayerProfile.pProfile.RetriveLocalPlayerInfo((string)obj["id"], (string)obj["name"]);
			}
		}
		else
		{
			feedback.text = "Login error! Please try again";
			blockinPanel.SetActive(false);
		}

		yield return new WaitForSeconds(0);

	}
	/// <summary>
	/// The default "hide" deactivates obj. Any other text replaces its Text, so obj then needs a
	/// Text component.
	/// </summary>
	IEnumerator LateCall(GameObject obj, float time, string text = "hide")
	{
		yield return new WaitForSeconds(time);
		if (text == "hide")
		{
			obj.SetActive(false);
		}
		else
		{
			obj.GetComponent<Text>().text = text;
		}
	}
	void LogOut()
	{
		SoundManager.buttonAudioSource.Play();
		FB.LogOut();
	}

	public void Open()
	{
		comingSoon.SetActive(true);
	}

	public void Close()
	{
		comingSoon.SetActive(false);
	}

	public void PlayOffline()
	{
		SceneManager.LoadScene("GameConfiguration");
		// These writes still apply, because LoadScene switches scenes at the end of the frame.
		PlayerPrefs.SetInt("isTeamMode", 0);
		PlayerPrefs.SetInt("previousScene", 0);
	}

	//In InitCallback state change is done in different thread which not allowed by unity
	private void Update()
	{
		if (PlayerPrefs.GetInt("shouldmove") == 1)
		{
			SceneManager.LoadScene("OnlineWelcomeScene");
			// Reset right after loading so the switch happens once.
			PlayerPrefs.SetInt("shouldmove", 0);
		}
			
	}
}
