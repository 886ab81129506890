using UnityEngine;
using GooglePlayGames;

/// <summary>
/// The Android side: activates Play Games before any Social call, and shows or hides the ad banner.
/// </summary>
public class AndroidPlugin : MonoBehaviour {
	void Awake () 
	{
		PlayGamesPlatform.Activate();
		AdBanner.Show();
	}
	
	// Reached through SendMessage
	void HideBanner () 
	{
		AdBanner.Hide();
	}
	
	void ShowBanner () 
	{
		AdBanner.Show();
	}
}
