/*
 * Opens the app's store listing through a market link when a touch begins on this button's enabled
 * GUITexture.
 */
using UnityEngine;

public class Button_Rate : MonoBehaviour {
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
							Application.OpenURL("market://details?id=nl.BeldaNix.ToonRocket");
						}
				}
	}
}
