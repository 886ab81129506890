using UnityEngine;

/// <summary>
/// Keeps the mute setting and plays the camera's sounds: AudioSource 0 is the crash, 1 the music.
/// </summary>
public class AudioController : MonoBehaviour {
	private AudioSource[] sources;
	
	void Awake () 
	{
		sources = GetComponents<AudioSource>();
	}
	
	void Start () 
	{
		//the music starts with each scene
		StartMusic();
	}
	
	// 0 means sound on and 1 means muted, the same key that TutorialLogic reads
	public int GetMuted()
	{
		return PlayerPrefs.GetInt("Muted", 0);
	}
	
	public void Mute()
	{
		PlayerPrefs.SetInt("Muted", 1);
	}
	
	public void Unmute()
	{
		PlayerPrefs.SetInt("Muted", 0);
	}
	
	public void StartMusic()
	{
		if(GetMuted() == 0)
			sources[1].Play();
	}
	
	public void StopMusic()
	{
		sources[1].Stop();
	}
	
	public void PlayCrashSound()
	{
		if(GetMuted() == 0)
			sources[0].Play();
	}
}
