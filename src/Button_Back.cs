/*
 * Loads the menu scene when a touch begins on this button, but only while its GUITexture is
 * enabled.
 */
using UnityEngine;

public class Button_Back : MonoBehaviour {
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
							Application.LoadLevel("MenuScene");
						}
				}
	}
}
