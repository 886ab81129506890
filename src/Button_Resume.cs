/*
 * Unpauses the game through the main camera's GameLogic when a touch begins on this enabled
 * button. The reference is looked up once, in Start.
 */
using UnityEngine;

public class Button_Resume : MonoBehaviour {
	private GameLogic gl;
	
	void Start () 
	{
		gl = Camera.main.GetComponent<GameLogic>();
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
						  gl.Unpause();
						}
				}
		
	}
}
