/*
 * Adds up frame time and destroys its game object once more than LifeTime seconds have passed.
 */
using UnityEngine;

	
public class LifetimeDestroyer : MonoBehaviour {
	public float LifeTime;
	private float timer;
	
	void Start () {
		
	}
	
	void Update () {
		if(timer > LifeTime){
			Destroy(gameObject);
		}
		else{
			timer += Time.deltaTime;
		}
	}
}
