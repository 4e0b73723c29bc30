/*
 * Runs a deer as a per-frame state machine. From idle it picks a random nearby target and walks
 * until within one unit, eats for the eat clip's length, then returns to idle. StartRuning makes
 * it flee straight ahead for panicDelay seconds, and ChangeDirection sends it to GameMaster's
 * SafePlace. Each live frame it first snaps to the ground and freezes while the shooter watches a
 * bullet. After DealDamage it marks itself dead, reports to GameMaster and is destroyed.
 */
using System;
using UnityEngine;


public class Deer : MonoBehaviour {
	public enum DeerState { 
		idle, walk, eat, run, die };
		
	public bool isDead;
	public DeerState currentState ;
	public float panicDelay;
	public float panicTime;
	private float eatingTime ;
	
	public Vector3 target ;
	public bool isRagDoll ;
	public float speed ;
	private float lastSpeed ;
	public float height ;
	public float randomRange = 5f;
	private Vector3 lookPosition ;
	void Start () {
		lastSpeed = speed;
	}
	
	Vector3 GetRandomPosition(){
		// Offsets x and z by up to randomRange each way, so with 5 the target lies in a 10 by 10
		// square around the deer, at its current height.
		return transform.position + new Vector3(UnityEngine.Random.Range(-randomRange, randomRange), 0, UnityEngine.Random.Range(-randomRange, randomRange));
	}
	void Update () {
		if(!isDead){
			// Ground snap and speed freeze run before the state logic, so MoveTo this frame uses
			// the corrected height and the zero speed while watching.
			CorrectPosition();
			CorrectSpeed();
			
			if(currentState == DeerState.idle){
				target = GetRandomPosition();
				currentState = DeerState.walk;
			}
			
			if(currentState == DeerState.walk){
				if(MoveTo(target)){
					eatingTime = Time.time;
					currentState = DeerState.eat;
				}
				else{
					animation.Play("walk");
				}
			}
			
			if(currentState == DeerState.eat){
				if(Eat()){
					currentState = DeerState.idle;
				}
				else{
					animation.Play("eat");
				}
			}
			if(currentState == DeerState.run){
				if(Time.time - panicTime > panicDelay){
				
					currentState = DeerState.idle;
				}
				else{
					// Aims ten units ahead each frame, so the deer keeps its heading until the
					// panic time runs out.
					MoveTo(transform.position + transform.forward * 10);
					animation.Play("walk");
				}
			}

		}
		else{
			// Needs a first child with its own first child; GetChild throws otherwise.
			GameMaster.Instance.lastHitedDeer = transform.GetChild(0).GetChild(0);
		
			if(isRagDoll){
				animation.enabled = false;
				Destroy(gameObject, 6);
			}
			else{
				animation.Play("die");
				Destroy(gameObject, animation["die"].length);
			}
		}
	}
	
	string GetCurrentAnimationName(){
		if(currentState == DeerState.eat){
			return "eat";
		}
		
		if(currentState == DeerState.walk){
			return "walk";
		}
		
		// Running plays the walk clip.
		if(currentState == DeerState.run){
			return "walk";
		}
		
		return "eat";
	}
	
	public void StartRuning(){
		panicTime = Time.time;
		currentState = DeerState.run;
	}
	
	
	/// <summary>
	/// While the shooter watches a bullet, speed drops to 0 and the current clip nearly stops.
	/// Otherwise speed returns to the value captured in Start, so any other change to speed is
	/// overwritten each frame.
	/// </summary>
	void CorrectSpeed(){
		if(Camera.main.GetComponent<ShooterController>().currentState == ShooterController.shooterState.watching){
			speed = 0;
			animation[GetCurrentAnimationName()].speed = 0.01f;
		}
		else{
			speed = lastSpeed;
			animation[GetCurrentAnimationName()].speed = 1f;
		}
	}
	
	void CorrectPosition(){
		// Casts from 1000 units above; every "Env" hit moves the deer, so the last such hit
		// decides the height. It is set at once, so the move MoveTo makes this frame keeps it.
		RaycastHit[] hits = Physics.RaycastAll(transform.position + Vector3.up * 1000, Vector3.down);
		for(int i = 0; i < hits.Length; i++){
			if(hits[i].transform.tag == "Env" ){
				transform.position = new Vector3(transform.position.x, hits[i].point.y + height, transform.position.z);
			}
		}
	}
	
	bool MoveTo(Vector3 position){
		if(Vector3.Distance(transform.position, position) < 1){
			return true;
		}
		else{
			// The step is speed units per frame, not scaled by time: speed 0.1 at 60 frames a
			// second covers about 6 units a second.
			transform.LookAt(transform.position +  (position - transform.position).normalized * speed);
			
			rigidbody.MovePosition(transform.position + (position - transform.position).normalized * speed);
			
			
			return false;
		}
	}
		
	bool Eat(){
		// eatingTime is set on arrival in Update, so eating lasts one length of the eat clip.
		if(Time.time - eatingTime > animation["eat"].length){
			return true;
		}
		
		return false;
	}
	
	
	void OnDestroy(){
	}

	/// <summary>
	/// Reaching the safe place within one unit leads to eating and then a new random target.
	/// </summary>
	public void ChangeDirection(){
		target = GameMaster.Instance.SafePlace.position;
		currentState = DeerState.walk;
	}
	
	public void DealDamage(){
		// Only the first hit counts: it adds one to the score and sets isDead, which switches
		// Update to its death branch.
		if(!isDead){
			GameMaster.score++;
			isDead = true;
			rigidbody.AddRelativeForce(Vector3.up * -5);
		}
	}
	void OnCollisionEnter(Collision col){
	}
}
