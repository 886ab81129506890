using UnityEngine;

public class Button_Start : MonoBehaviour {
	private int gameCounter;

	// Use this for initialization
	void Start () 
	{
		//we need to know if the player already played a game
		gameCounter = PlayerPrefs.GetInt("GameCounter");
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
							if(gameCounter == 0)
								Application.LoadLevel("TutorialScene");
							else
								Application.LoadLevel("MainScene");
						}
				}
	}
}
