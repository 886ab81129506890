/*
 * Opens the achievements screen when this button is touched, signing the player in first if
 * needed. Update hit-tests touches that begin this frame. If the local user isn't authenticated,
 * it shows loadingMessage, disables the menu through GUIController and starts sign-in with
 * ProcessAuthentication as the callback. That callback hides the message and re-enables the menu
 * whatever the outcome, and only on success records AuthenticatedBefore and opens the screen.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class Button_Achievement : MonoBehaviour {
	public GUIText loadingMessage;
	
	void Update () 
	{
		if(Input.touchCount > 0)
			if(transform.GetComponent<GUITexture>().enabled)
				for(int i = 0; i < Input.touchCount; i++)
				{
					Touch touch = Input.GetTouch(i);
					// Only touches in their Began phase count, so a finger held on the button
					// fires once rather than every frame.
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
								
								Social.ShowAchievementsUI();
							}
						}
				}
	}
	
	void ProcessAuthentication (bool success) {	
		loadingMessage.GetComponent<GUIText>().enabled = false;
		loadingMessage.GetComponent<GUITexture>().enabled = false;
		Camera.main.GetComponent<GUIController>().Enable();
		GUI.enabled = true;
		
		if (success) {
			PlayerPrefs.SetInt("AuthenticatedBefore", 1);
			Social.ShowAchievementsUI();
		}
		else {
			Debug.Log ("Sign-in failed.");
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
