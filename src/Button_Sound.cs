/*
 * Toggles sound on touch and keeps the button texture matching the AudioController's mute state,
 * an int where 0 means unmuted and 1 means muted. Start sets the texture from that state. Update
 * either mutes and stops the music or unmutes and starts it.
 */
using UnityEngine;

public class Button_Sound : MonoBehaviour {
	public Texture2D soundOnButton;
	public Texture2D soundOffButton;
	private AudioController ac;
	
	void Start () 
	{
		ac = Camera.main.GetComponent<AudioController>();
		
		// Any other mute value leaves the texture unchanged.
		if(ac.GetMuted() == 0)
			SetSoundButtonMuted(false);
		else if (ac.GetMuted() == 1)
			SetSoundButtonMuted(true);	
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
							if(ac.GetMuted() == 0) {
								ac.Mute();
								ac.StopMusic();
								SetSoundButtonMuted(true);
							}
							else if (ac.GetMuted() == 1) {
								ac.Unmute();
								ac.StartMusic();
								SetSoundButtonMuted(false);
							}
						}
				}
	}
	
	public void SetSoundButtonMuted(bool muted)
	{
		if(muted)
			transform.GetComponent<GUITexture>().texture = soundOffButton;
		else
			transform.GetComponent<GUITexture>().texture = soundOnButton;
			
	}
}
