/*
 * Uses SendMessage to run Reset on the main camera's object when a touch begins on this enabled
 * button.
 */
using UnityEngine;

public class Button_Restart : MonoBehaviour {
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
							Camera.main.GetComponent<GameLogic>().SendMessage("Reset");
						}
				}
	}
}
