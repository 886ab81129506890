using UnityEngine;

/// <summary>
/// A pooled star. StarSpawner reuses it through Init rather than instantiating a new one.
/// </summary>
public class Star : MonoBehaviour {
	
	//internal variables
	private GameLogic gl;
	private TutorialLogic tl;
	private StarSpawner ss;
	private int scene;
	private bool paused;
	
	//star speed
	public float starSpeed;
	
	//counted : if the star has added the score
	public bool counted;
	
	//Move Variables
	private float distance_to_move = 20.0f;
    private float start_time;
    private float timeSinceStarted;
    private Vector3 start_position;
    private Vector3 end_position;
    
    //for checking if we scored
    private float rocketposition;
	
	void Awake () 
	{
		counted = false;
		// Stays still until Init unpauses it.
		paused = true; 			//start in paused state
		if(Application.loadedLevelName == "TutorialScene")
		{
			tl = Camera.main.GetComponent<TutorialLogic>();
			// The rocket height is read once here, and every pass check compares against this
			// value.
			rocketposition = tl.rocketInstance.position.y;
			scene = 1;
		}
		else if (Application.loadedLevelName == "MainScene")
		{
			gl = Camera.main.GetComponent<GameLogic>();
			rocketposition = gl.rocketInstance.position.y;
			scene = 2;
		}
		else
			scene = 0;
		ss = Camera.main.GetComponent<StarSpawner>();
	}
	
	public void Init(Vector3 currentPosition, float starSpeed, bool isHighscoreStar)
	{
		//set active before moving star, or nothing will happen!
		gameObject.SetActive(true);
		
		transform.position = currentPosition;
        
        timeSinceStarted = 0.0f;
        start_position = transform.position;
        // Each fall covers 20 units downward from the spawn point.
        end_position = transform.position + Vector3.down * distance_to_move;
        SetStarSpeed(starSpeed);
        
        if(isHighscoreStar) {
        	SetHighScoreStar(true);
        }
        
        Unpause();
	}
	
	void Update () 
	{	
		if(!paused) 
		{	
			//Check if it will outrun the rocket and add to the count only once
			if(scene == 1 && !counted) {
				// counted makes each star score only once per fall.
				if(transform.position.y <= rocketposition) {     //if it gets passed the player
					//Update score
		            tl.UpdateScore(1);
		            //set that the star has been crossed
		            counted = true;
	        	}
			}
			else if(scene == 2 && !counted) {
				if(transform.position.y <= rocketposition) {     //if it gets passed the player
		            //Update score
		            gl.UpdateScore(1);
		            //set that the star has been crossed  
		            counted = true;
	        	}
			}
			
			// Reset the star before removeStar returns it to the pool, so the next Init starts
			// clean.
			if(transform.position.y <= -10f) 
			{      //if it goes off-screen
		        Pause();
		        //set that the star has been crossed and reset to false	
		        counted = false;
		        SetHighScoreStar(false);
		        SetStarSpeed(6.5f);
		        transform.position = new Vector3(10f, 10f, 10f); //set star out of view of the player camera
		        ss.removeStar(transform);
	     	}
		}
	}
	
	void LateUpdate () 
	{
		//Interpolate downwards
		if(!paused)
		{
			timeSinceStarted += Time.deltaTime;
         	// The fall duration in seconds: 20 / 6.5 ≈ 3.08 s.
         	float fall_duration = distance_to_move/starSpeed;
         	transform.position = Vector3.Lerp(start_position, end_position, timeSinceStarted / fall_duration);
         	// Lerp clamps at end_position, so past t = 1 the star stops moving.
         	if (timeSinceStarted/fall_duration >= 1.0f)
         	{
         		paused = true;
         	}	
		}
	}
	
	public void SetStarSpeed(float s) 
	{
  		starSpeed = s;
  	}
  
  	public float GetStarSpeed() 
  	{
  		return starSpeed;
  	}
  	
  	public void SetHighScoreStar(bool hs) 
  	{
  		transform.GetComponent<LineRenderer>().enabled = hs;
  	}
  
  	public void Pause() 
  	{
  		paused = true;
  	}
  	public void Unpause() 
  	{
  		paused = false;
  	}
}
