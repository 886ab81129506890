using UnityEngine;

/// <summary>
/// Runs the main game: the rocket dodges falling stars until one hits it; once it has fallen off
/// the screen the round is over and the game-over menu shows.
/// </summary>
public class GameLogic : MonoBehaviour {
	private bool paused;
	private bool collisionOccured;
	private bool gameOver;
	private int score;
	public int highScore;
	public Transform player_prefab;
	public Transform score_prefab;
	public Transform pausedText;
	private Transform scoreText;
	public Transform rocketInstance;
	public Transform background;
	private Camera cam;
	private Vector3 startPosition;
	
	//external script references
	private StarSpawner ss;
	private AudioController ac;
	private GUIController gc;
	
	void Start () {
		//set up external script pointers
		ac = Camera.main.GetComponent<AudioController>();
		gc = Camera.main.GetComponent<GUIController>();
		cam = Camera.main;
		
		highScore = PlayerPrefs.GetInt("HighScore", 0);
		
		//set background color
		background.renderer.material.color = new Color(39f/256f,136f/256f,255f/256f);
		
		//the rocket starts as in the tutorial; stars read its height as they wake
		startPosition = cam.ScreenToWorldPoint(new Vector3(Screen.width/2,Screen.height/4,10f));
		rocketInstance = Instantiate(player_prefab, startPosition, Quaternion.identity) as Transform;
		
		scoreText = Instantiate(score_prefab, new Vector3(0.5f,0.75f,10f), Quaternion.identity) as Transform;
		scoreText.GetComponent<GUIText>().alignment = TextAlignment.Center;
		
		//set up star spawner
		ss = this.GetComponent<StarSpawner>();
		ss.StartSpawning(6.5f, 0.3f);
		
		Reset();
	}
	
	void Update () {
		// Android's back key
		if(Input.GetKeyDown(KeyCode.Escape) && !collisionOccured)
			Pause();
		
		if(!paused && !collisionOccured)
		{
			//move the player
			rocketInstance.GetComponent<Rocket>().MovePlayer(ss, true);
		}
		else if(collisionOccured && !gameOver)
		{
			//rotate the player towards travel direction
			float angle;
			if(rocketInstance.GetComponent<Rocket>().velocity.x != 0)
				angle = Mathf.Atan2(rocketInstance.GetComponent<Rocket>().velocity.x, rocketInstance.rigidbody2D.velocity.y) * (180/Mathf.PI);
			else
				angle = 0;
			rocketInstance.rotation = Quaternion.Slerp(rocketInstance.rotation, Quaternion.AngleAxis(-angle, rocketInstance.forward), 5f*Time.deltaTime);
			
			//the round is over once the rocket has left the bottom of the screen
			if(cam.WorldToScreenPoint(rocketInstance.position).y < 0)
				GameOver();
		}
	}
	
	private void GameOver()
	{
		gameOver = true;
		ss.DestroyStars();
		
		if(score > highScore) {
			highScore = score;
			PlayerPrefs.SetInt("HighScore", highScore);
		}
		//Button_Start skips the tutorial once a game was played
		PlayerPrefs.SetInt("GameCounter", PlayerPrefs.GetInt("GameCounter") + 1);
		
		scoreText.GetComponent<GUIText>().fontSize = Screen.width/12;
		scoreText.GetComponent<GUIText>().text = "Score: " + score + "\n Best: " + highScore;
		
		//game over menu on
		gc.Enable();
		Camera.main.GetComponent<AndroidPlugin>().SendMessage("ShowBanner");
	}
	
	//a new round in the same scene; Button_Restart sends it by name
	private void Reset()
	{
		setPauseMenuEnabled(false);
		gc.Disable();
		Camera.main.GetComponent<AndroidPlugin>().SendMessage("HideBanner");
		
		rocketInstance.position = startPosition;
		rocketInstance.rotation = Quaternion.identity;
		rocketInstance.rigidbody2D.gravityScale = 0f;
		rocketInstance.rigidbody2D.velocity = Vector2.zero;
		rocketInstance.GetComponent<PolygonCollider2D>().enabled = true;
		rocketInstance.GetChild(0).GetComponent<ParticleSystem>().Play();
		
		score = 0;
		UpdateScore(0);
		
		paused = false;
		collisionOccured = false;
		gameOver = false;
		ss.Unpause();
	}
	
	private void Pause()
	{
		if(!paused)
		{
			setPauseMenuEnabled(true);
			
			paused = true;
			ss.Pause();
			rocketInstance.GetChild(0).GetComponent<ParticleSystem>().Pause();
			rocketInstance.GetChild(1).GetComponent<AudioSource>().Pause();
			
			Camera.main.GetComponent<AndroidPlugin>().SendMessage("ShowBanner");
		}
	}
	
	public void Unpause()
	{
		if(paused)
		{
			setPauseMenuEnabled(false);
			
			paused = false;
			ss.Unpause();
			rocketInstance.GetChild(0).GetComponent<ParticleSystem>().Play();
			rocketInstance.GetChild(1).GetComponent<AudioSource>().Play();
			
			Camera.main.GetComponent<AndroidPlugin>().SendMessage("HideBanner");
		}
	}
	
	private void setPauseMenuEnabled(bool enabled)
	{
		//background, label, sound button, resume and back
		for(int i = 0; i < 5; i++) {
			pausedText.GetChild(i).GetComponent<GUITexture>().enabled = enabled;
		}
		
		//get mute state and set proper button texture
		pausedText.GetChild(1).GetChild(0).GetComponent<GUIText>().enabled = enabled;
		pausedText.GetChild(2).GetComponent<Button_Sound>().SetSoundButtonMuted(ac.GetMuted() == 1);
	}
	
	public void StarCollision()
	{
		//stop the spawner
		ss.Pause();
		//play a crash sound
		ac.PlayCrashSound();
		//let the rocket fall
		rocketInstance.rigidbody2D.gravityScale = 1f;
		rocketInstance.GetComponent<PolygonCollider2D>().enabled = false;
		rocketInstance.GetChild(0).GetComponent<ParticleSystem>().Stop();
		
		collisionOccured = true;
	}
	
	public void UpdateScore(int s)
	{
		score += s;
		scoreText.GetComponent<GUIText>().fontSize = Screen.width/5;
		scoreText.GetComponent<GUIText>().text = score.ToString();
	}
}
