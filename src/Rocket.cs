using UnityEngine;

/// <summary>
/// The player's rocket. Flies sideways while a half of the screen is touched and tells the main
/// camera when a star hits it.
/// </summary>
public class Rocket : MonoBehaviour {
	//sideways speed, kept after a crash to tilt the falling rocket
	public Vector3 velocity;
	
	public void MovePlayer(StarSpawner ss, bool throughWalls)
	{
		//fly towards the touched half of the screen, as fast as the stars fall
		velocity = Vector3.zero;
		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).position.x > Screen.width/2)
				velocity.x = ss.GetStarSpeed();
			else
				velocity.x = -ss.GetStarSpeed();
		}
		transform.position += velocity * Time.deltaTime;
		
		//at a side edge stop, or come in at the other edge
		Vector3 p = Camera.main.WorldToScreenPoint(transform.position);
		if(p.x < 0)
			p.x = throughWalls ? Screen.width : 0;
		else if(p.x > Screen.width)
			p.x = throughWalls ? 0 : Screen.width;
		else
			return;
		transform.position = Camera.main.ScreenToWorldPoint(p);
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		//reaches TutorialLogic or GameLogic
		Camera.main.SendMessage("StarCollision");
	}
}
