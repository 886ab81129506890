using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps 20 star objects. The stack holds idle ones and the list holds falling ones.
/// </summary>
public class StarSpawner : MonoBehaviour {
 
	//To keep track of score
 	private int totalStarsSpawned;

 	//The rate of spawning
 	private float starSpawnRate; 
 	private float nextStarSpawn;

	//For star speed, we need to store it so we can pass it to the star instances
 	private float starSpeed;
 	
 	public Transform star_prefab;
 	
 	//List of transforms to refer to at any time
 	private List<Transform> starInstance;
 	
 	//Stack of transforms that are currently unused
 	private Stack<Transform> starStack;
 	
 	//To make sure that we can spawn far enough from the player
 	private Vector3 prevPos;
 	
	//bools for paused state
 	private bool inMainScene;
 	private bool paused;
 	private bool started;
 	
 	//Reference to GameLogic
 	private GameLogic gl;
 	
 	/// <summary>
 	/// Must run before Update, Pause or Unpause, because the collections are created here.
 	/// </summary>
 	public void StartSpawning(float speed, float rate ) {
		//Create the star collections
		starInstance = new List<Transform>();
		starStack = new Stack<Transform>();
		
		Vector3 p = new Vector3(10f, 10f, 10f); //make it way out of view of the camera, so it can't be seen
		
		//Makes 20 stars and puts them on the stack as prefabs
		for(int i = 0; i < 20; i++) {	
			// Pop on an empty stack throws. At rate 0.3 s and a 3.08 s fall, about 11 stars are in
			// flight.
			Transform pInstance = Instantiate(star_prefab, p, Quaternion.identity) as Transform;
			pInstance.gameObject.SetActive(false);
			pInstance.GetComponent<Star>().SetStarSpeed(speed);
			starStack.Push(pInstance);
		}
		// Spawning waits for Unpause, and started lets Unpause take effect.
		paused = true;
		started = true;
		// Spawn height is up to a fifth of the screen height above the top edge.
		prevPos = new Vector3(Random.Range(0, Screen.width), (Screen.height+Random.Range(0,Screen.height/5)), 10f);
		totalStarsSpawned = 0;
		//set variables that dictate star creation  
		starSpeed = speed;
		starSpawnRate = rate;
			
		if(Application.loadedLevelName == "MainScene")
		{
			//set game logic reference
			gl = Camera.main.GetComponent<GameLogic>();
			inMainScene = true;
		}
	}
 	
 	void Update () {
 	
 		//spawning should only occur when star spawner is not paused
		if(!paused) {
			//if main scene, the spawning follows a specific order
			if(inMainScene) {
				//in main scene, highscore star is spawned
				CheckSpawnStar(gl.highScore);
			}
			else {
				CheckSpawnStar();
			}
		}
 	}
 	
 	private void CheckSpawnStar() 
	{
		 // nextStarSpawn starts at 0, so the first unpaused frame spawns a star.
		 if (Time.time > nextStarSpawn)
		 {
			 SpawnStar();
			 //Assign the new star spawn time based on target spawn rate
			 nextStarSpawn = Time.time + starSpawnRate;
		 }
	 }
	 
	private void CheckSpawnStar(int highScore)
	{
		 if (Time.time > nextStarSpawn)
		 {
			 SpawnStar(highScore);
			 nextStarSpawn = Time.time + starSpawnRate;
		 }
	}
	 
	 private Vector3 GetRandomPosition()
	 {
		//We need the star to spawn at a different location compared to the
		//previous star (unless the previous prefab came from a different position)
		
		//get a new position
		Vector3 spawnPos = new Vector3(Random.Range(0, Screen.width), (Screen.height+Random.Range(0,Screen.height/5)), 10f);
		
		//if it is closer than a tenth of the screen width to the last position in the x plane, get a new position 
		while(System.Math.Abs(spawnPos.x - prevPos.x) < Screen.width/10)
			spawnPos = new Vector3(Random.Range(0, Screen.width), (Screen.height+Random.Range(0,Screen.height/5)), 10f);
			
			//set new previous position
			prevPos = spawnPos;
			
			//returns a non-screen coordinate point for a star to spawn at
			return Camera.main.ScreenToWorldPoint(spawnPos);
	 }
 	
	 public void SpawnStar()
	 {
		Vector3 pos = GetRandomPosition();
		
		//Create a new star from the garbage stack
		Transform pInstance = starStack.Pop();
		pInstance.GetComponent<Star>().Init(pos, starSpeed, false);

		//keep track of new instantiated star
		starInstance.Add(pInstance);
		
		totalStarsSpawned++;
	 }
	 
	 private void SpawnStar(int highScore) {
		//We need to make sure that the star instantaited after "highscore" 
		//stars have been spawned equals the star on the line renderer, so 
		//that the player can see it's position
		Vector3 pos;
		
		bool isHighScoreStar = false;
		// The count is zero-based, so highScore 5 marks the sixth star. A highScore of 0 marks
		// none.
		if(highScore != 0 && totalStarsSpawned == highScore) {
			isHighScoreStar =true;
		}
		
		pos = GetRandomPosition();
	
		//Create a new star from the garbage stack
		Transform pInstance = starStack.Pop();
		
		pInstance.GetComponent<Star>().Init(pos, starSpeed, isHighScoreStar);

		//keep track of new instantiated star
		starInstance.Add(pInstance);
		
		totalStarsSpawned++;
	}
	
	//Called by a star when it's time to hide the star
	public void removeStar(Transform t) {
		// The star must be in the active list. It is deactivated and pushed back for reuse.
		starInstance.Remove(t);
		t.gameObject.SetActive(false);
		//add it to stack for future use
		starStack.Push(t);	
	}
	 
	 //Call this once the game is over, in order to remove all stars currently on screen
	 public void DestroyStars() {
		 // removeStar drops index 0 each pass, so the loop ends once the list is empty.
		 while(starInstance.Count != 0) {
			starInstance[0].gameObject.SetActive(false);
			starInstance[0].GetComponent<Star>().Pause();
			starInstance[0].GetComponent<Star>().counted = false;
			starInstance[0].GetComponent<Star>().SetHighScoreStar(false);
	        starInstance[0].GetComponent<Star>().SetStarSpeed(6.5f);
	        starInstance[0].transform.position = new Vector3(10f, 10f, 10f); //set star out of view of the player camera
	       	removeStar(starInstance[0]);
		 }
	 	
	 	// Resets the count so the high-score star lines up again next round.
	 	totalStarsSpawned = 0;
	 }
	
	public void SetStarSpeed(float speed) 
	{
		starSpeed = speed;
	}
	
	public void SetStarSpawnRate(float rate) 
	{
		starSpawnRate = rate;
	}
	
	public float GetStarSpeed() {
		return starSpeed;
	}
	
	public float GetStarSpawnRate() {
		return starSpawnRate;
	}
	
	public void Pause() {
		paused = true;
		// Falling stars move themselves, so each one must be paused as well.
		for(int i = 0; i < starInstance.Count; i++) {
			starInstance[i].GetComponent<Star>().Pause();
		}
	}
	public void Unpause() {
		// Before StartSpawning nothing exists to unpause, so only a message is printed.
		if(started) {
			paused = false;
			
			for(int i = 0; i < starInstance.Count; i++) {
				starInstance[i].GetComponent<Star>().Unpause();
			}
		}
		else
			print("Starspawner not started");
	}
}
