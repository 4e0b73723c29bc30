/*
 * Holds shared level state: a static score, the list of enabled soldiers found in Awake, and the
 * level timer. Each frame it shows kills out of the starting count along with the seconds left. It
 * sets Loose when time runs out unless the level is already won, and Win once the soldier list is
 * empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

	

public class GameMaster : MonoBehaviour {
	public static float score;
	int timer ;
	public static GameMaster Instance;
	public float LevelTimer = 60;
	public GameObject scoresPrefab;
	public Transform lastHitedDeer ;
	public List<Solder> animals;
	public Transform SafePlace;
	private int maxAnimals ;
	void Awake () {
		Instance = this;
		UnityEngine.Object[] objects = GameObject.FindObjectsOfType(typeof(Solder) );
		for( int i = 0; i < objects.Length; i++){
			
			// Soldiers remove themselves from this list when destroyed, so the list's count tracks
			// the survivors.
			if((objects[i] as Solder).enabled){
				animals.Add(objects[i] as Solder);
			}
		}
		maxAnimals = animals.Count ;
	}
	
	void Start () {
		score = 0;
	}
	
	
	void Update () {
			// With LevelTimer 60 and 12.4 s elapsed, this rounds 47.6 to 48.
			timer =  Mathf.RoundToInt( LevelTimer - Time.timeSinceLevelLoad );
		if((LevelTimer - Time.timeSinceLevelLoad) <= 0 && UserInterface.Instance.Mode != InterfaceMode.Win){
			timer = 0;
			UserInterface.Instance.Mode = InterfaceMode.Loose;
		}
		
		UserInterface.Instance.LeftUpText = (maxAnimals - animals.Count) + "/" + maxAnimals + "\n" + timer;
		// Checked after the timeout, so if both happen in one frame Win is written last and
		// stands.
		if(animals.Count == 0){
			UserInterface.Instance.Mode = InterfaceMode.Win ;
		}
	}
}
