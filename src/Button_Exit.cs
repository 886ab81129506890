/*
 * Quits the application when a touch begins on this button's enabled GUITexture; touches in later
 * phases are ignored.
 */
using UnityEngine;

public class Button_Exit : MonoBehaviour {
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
							Application.Quit();
						}
				}
	}
}
