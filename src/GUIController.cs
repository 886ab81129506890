/*
 * Switches a menu on or off at once by setting GUI.enabled and every listed GUITexture and
 * GUIText. The sign-in buttons call Disable, then Enable afterwards.
 */
using UnityEngine;

public class GUIController : MonoBehaviour {
	public GUITexture[] textureList;
	public GUIText[] textList;
	
	public void Enable()
	{
		GUI.enabled = true;
		for(int i = 0; i < textureList.Length; i++) {
			textureList[i].enabled = true;	
		}
		for(int i = 0; i < textList.Length; i++) {
			textList[i].enabled = true;	
		}
		
	}
	public void Disable()
	{
		GUI.enabled = false;
		for(int i = 0; i < textureList.Length; i++) {
			textureList[i].enabled = false;	
		}
		for(int i = 0; i < textList.Length; i++) {
			textList[i].enabled = false;	
		}
	}
}
