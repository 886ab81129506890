using UnityEngine;

/// <summary>
/// Runs the tutorial as phases: 0 waits for the rocket to reach the right quarter, 1 waits for the
/// left third, 2 is dodging until a crash, 3 waits for every finger to lift, and 4 loads MainScene
/// on the next touch.
/// </summary>
public class TutorialLogic : MonoBehaviour {
	private bool paused;
	private bool collisionOccured;
	private int score;
	private int phase;
	public Transform player_prefab;
	public Transform score_prefab;
	public Transform leftarrow;
	public Transform rightarrow;
	public Transform pausedText;
	private Transform scoreText;
	public Transform rocketInstance;
	public Transform background;
	private Camera cam;
	private bool throughWalls;
	
	//external script references
	private StarSpawner ss;
	private AudioController ac;
	
	void Start () {
		phase = 0;
		score = 0;
		throughWalls = false;
		
		//set up external script pointers
		ac = Camera.main.GetComponent<AudioController>();
		
		//setPause menu initially off
		setPauseMenuEnabled(false);
		
		//Hiding AdMob banner!
		Camera.main.GetComponent<AndroidPlugin>().SendMessage("HideBanner");
		
		//set background color
		background.renderer.material.color = new Color(39f/256f,136f/256f,255f/256f);
	
		//camera
		cam = Camera.main;
		
		leftarrow.GetComponent<GUITexture>().enabled = false;
		rightarrow.GetComponent<GUITexture>().enabled = false;
		
		paused = false;
		collisionOccured = false;
	
		// Rocket starts at the horizontal centre, a quarter up the screen, 10 units in front of
		// the camera. On a 1080x1920 screen that is screen point (540, 480).
		Vector3 p = cam.ScreenToWorldPoint(new Vector3(Screen.width/2,Screen.height/4,10f));
		rocketInstance = Instantiate(player_prefab, p, Quaternion.identity) as Transform;
			
		//We only need to make the score text once, or else we'll make the same label multiple times
 		p = new Vector3(0.5f,0.75f,10f);        
        if(scoreText == null)
        {
        	scoreText = Instantiate(score_prefab, p, Quaternion.identity) as Transform;
			// Font scales with screen width: 1080 px gives size 54.
			scoreText.GetComponent<GUIText>().fontSize = Screen.width/20;
			scoreText.GetComponent<GUIText>().alignment = TextAlignment.Center;
			scoreText.GetComponent<GUIText>().text = "Touch the right side of the screen\n to fly to the right!";
			rightarrow.GetComponent<GUITexture>().enabled = true;
		}
		
		//set up star spawner
		ss = this.GetComponent<StarSpawner>();
		// The spawner starts paused, so no stars fall until phase 1 ends and calls Unpause.
		ss.StartSpawning(6.5f, 0.3f);
	}
	
	
	void Update () {
		// Android's back key
		if(Input.GetKeyDown(KeyCode.Escape))
			Pause();
		
		if(!paused && !collisionOccured)
		{
			//move the player
			rocketInstance.GetComponent<Rocket>().MovePlayer(ss, throughWalls);
			
			//move phases for the tutorial
			if(phase == 0)
			{
				// Integer division, so 3*1080/4 = 810 px.
				if(Camera.main.WorldToScreenPoint(rocketInstance.position).x > (3*Screen.width/4))
				{
					scoreText.GetComponent<GUIText>().text = "Touch the left side of the screen\n to fly to the left!";		
					rightarrow.GetComponent<GUITexture>().enabled = false;
					leftarrow.GetComponent<GUITexture>().enabled = true;
					phase++;
				}
			}
			else if(phase == 1)
			{
				// Screen.width/3 is 360 px on a 1080 px screen. The gap from the 810 px mark makes
				// the player cross most of the screen.
				if(Camera.main.WorldToScreenPoint(rocketInstance.position).x < (Screen.width/3))
				{
					scoreText.GetComponent<GUIText>().text = "Good job!\n Now dodge the stars.\n You can fly through the edges now.";
					leftarrow.GetComponent<GUITexture>().enabled = false;
					// Edge wrapping is allowed only after both directions have been practised.
					throughWalls = true;
					ss.Unpause();
					phase++;
				}
			}
		}
		
		else if(collisionOccured)
		{
			//rotate the player towards travel direction
			float angle;
			// Tilts the falling rocket toward its travel direction. Atan2(x, y) in degrees is
			// negated to give a z rotation.
			if(rocketInstance.GetComponent<Rocket>().velocity.x != 0)
				angle = Mathf.Atan2(rocketInstance.GetComponent<Rocket>().velocity.x, rocketInstance.rigidbody2D.velocity.y) * (180/Mathf.PI);
			else
				angle = 0;
            rocketInstance.rotation = Quaternion.Slerp(rocketInstance.rotation, Quaternion.AngleAxis(-angle, rocketInstance.forward), 5f*Time.deltaTime);
	        
	       	// This block runs every frame while crashed, so it keeps overriding the score label
	       	// layout.
	       	scoreText.position = new Vector3(0.5f, 0.5f, 0f);
	       	scoreText.GetComponent<GUIText>().fontSize = Screen.width/12;
			scoreText.GetComponent<GUIText>().text = "Well done!\n Click to continue..";
			// Only phase 2 advances here, so repeating this block each frame cannot skip ahead.
			if(phase == 2){
				phase++;
			}
		}
		
		//go to menu after tutorial ends
		if(phase == 3) {
			// Waiting for zero touches stops the finger held during the crash from counting as
			// "continue".
			if(Input.touchCount == 0) {
				phase++;
			}
		}
		
		if(phase == 4) {
			if(Input.touchCount > 0) {
				// Pauses the camera's second AudioSource. There must be at least two sources.
				Camera.main.GetComponents<AudioSource>()[1].Pause();
				Application.LoadLevel("MainScene");
			}
		}
	}
	
	private void Pause()
	{
		// The guard keeps a repeated call from pausing twice or re-showing the banner.
		if(!paused)
		{
			//set puase menu on
			setPauseMenuEnabled(true);
			
			paused = true;
			ss.Pause();
			rocketInstance.GetChild(0).GetComponent<ParticleSystem>().Pause();
			rocketInstance.GetChild(1).GetComponent<AudioSource>().Pause();
			
			//Showing AdMob banner!
			Camera.main.GetComponent<AndroidPlugin>().SendMessage("ShowBanner");
		}	
	}
	
	private void setPauseMenuEnabled(bool enabled)
	{
		//set up pause menu
		//establish mute state
		int muted = PlayerPrefs.GetInt("Muted", 0);
		
		//background box
		for(int i = 0; i < 4; i++) {
			// Children 0 to 3 of pausedText must all carry a GUITexture.
			pausedText.GetChild(i).GetComponent<GUITexture>().enabled = enabled;
		}
		
		//get mute state and set proper button texture
		pausedText.GetChild(1).GetChild(0).GetComponent<GUIText>().enabled = enabled;	
		pausedText.GetChild(2).GetComponent<Button_Sound>().SetSoundButtonMuted(muted == 1);		
	}
	
	public void StarCollision()
	{
		//stop the spawner
		ss.Pause();
		//play a crash sound
		ac.PlayCrashSound();
		//convert rocket to endless stage
		rocketInstance.rigidbody2D.gravityScale = 1f;			
		rocketInstance.GetComponent<PolygonCollider2D>().enabled = false;
		rocketInstance.GetChild(0).GetComponent<ParticleSystem>().Stop();
		
		collisionOccured = true;					
	}
	
	public void UpdateScore(int s)
	{	
		score += s;
		// The first scored star swaps the instruction text for a large score: 1080/5 = 216.
		scoreText.GetComponent<GUIText>().fontSize = Screen.width/5;
		scoreText.GetComponent<GUIText>().text = score.ToString();
	}
}
