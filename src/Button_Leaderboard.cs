/*
 * Opens the Google Play Games leaderboard when this button is touched, signing the player in first
 * if needed. Start hides the loading message. Update hit-tests touches that begin this frame and
 * either shows the board or starts sign-in, disabling the menu until ProcessAuthentication runs.
 * On success the callback submits the stored HighScore, which is 0 if none was saved, before
 * showing the board. On failure it sets AuthenticatedBefore to 0.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class Button_Leaderboard : MonoBehaviour {
	private const string leaderboardId = "YOUR_LEADERBOARD_ID";
	public Transform loadingMessage;
	
	void Start() 
	{
		loadingMessage.GetComponent<GUIText>().enabled = false;	
		loadingMessage.GetComponent<GUITexture>().enabled = false;
	}
	
	void Update () 
	{
		if(Input.touchCount > 0)
			if(transform.GetComponent<GUITexture>().enabled)
				for(int i = 0; i < Input.touchCount; i++)
				{
					Touch touch = Input.GetTouch(i);
					if(touch.phase == TouchPhase.Began)
						if (guiTexture.HitTest(touch.position))
						{
							if(!Social.localUser.authenticated) 
							{
								//put up a loading message so that people know something is happening
								loadingMessage.GetComponent<GUIText>().enabled = true;
								loadingMessage.GetComponent<GUITexture>().enabled = true;
								
								//disable buttons until authenticated
								Camera.main.GetComponent<GUIController>().Disable();
							
								// authenticate user:
								Social.localUser.Authenticate(ProcessAuthentication);
							}
							else {
								((PlayGamesPlatform) Social.Active).ShowLeaderboardUI(leaderboardId);
								
							}
						}
				}
	}
	
	void ProcessAuthentication (bool success) {	
		loadingMessage.GetComponent<GUIText>().enabled = false;
		loadingMessage.GetComponent<GUITexture>().enabled = false;
		Camera.main.GetComponent<GUIController>().Enable();
		
		if (success) {
			PlayerPrefs.SetInt("AuthenticatedBefore", 1);
			int highScore = PlayerPrefs.GetInt("HighScore", 0);
			// The report's result is ignored, and the board opens right away without waiting for
			// the report to finish.
			Social.ReportScore(highScore, leaderboardId, (bool s) => { });
			((PlayGamesPlatform) Social.Active).ShowLeaderboardUI(leaderboardId);
		}
		else {
			Debug.Log ("Sign-in failed.");
			PlayerPrefs.SetInt("AuthenticatedBefore", 0);
		}
	}
	
	void OnApplicationQuit() 
	{
		loadingMessage.GetComponent<GUIText>().enabled = false;
		loadingMessage.GetComponent<GUITexture>().enabled = false;
		Camera.main.GetComponent<GUIController>().Enable();
		GUI.enabled = true;
	}
}
