/*
 * A soldier that waits until a set fraction of the level has passed, then runs to a target picked
 * at random from reachableTargets. Once within distanceToReach it keeps turning to face Player
 * while playing its shoot clip. Each DealDamage takes 10 health. At 0 or below it dies, is
 * recorded as the last hit and is destroyed after 2 seconds; on destruction it leaves GameMaster's
 * list, which drives the win count.
 */
using System;
using UnityEngine;

[RequireComponent (typeof (Rigidbody))]
public class Solder : MonoBehaviour {
	public enum solderState {idle, run, shoot, dead};
	public solderState currentState;
	public bool isRagDoll ;
	public Animation an ;
	public Transform target;
	public Transform[] reachableTargets ;
	public float distanceToReach ;
	public float speed;
	public float delay;
	public float health;
	private float maxhealth;
	public GameObject Player ;
	public string animationNameModifier ;
	void Start () {
		maxhealth = health ;
	}
	
	void Update () {
		
		// Runs before the animation and movement steps, so a soldier that dies this frame neither
		// replays a run or shoot clip nor moves.
		if(health <= 0 && currentState != solderState.dead){
			health = 0;
			Die();
		}
		
		if(currentState == solderState.shoot){
			an.Play(animationNameModifier+"_shoot");
		
		}
		else if(currentState == solderState.run || currentState == solderState.idle){
			an.Play(animationNameModifier+"_run");
		}
		
		// The start delay is a fraction of the level length: LevelTimer 60 and delay 0.5 start
		// after 30 s, counted from the level load.
		if(Time.timeSinceLevelLoad > GameMaster.Instance.LevelTimer * delay ){
			switch(currentState){
			case solderState.idle:
				if(target == null){
					// An assigned target is kept; otherwise one is drawn from reachableTargets,
					// which then needs at least one entry.
					target = reachableTargets[UnityEngine.Random.Range(0 ,reachableTargets.Length)];
				}
				currentState = solderState.run;
				break;
			case solderState.run:
				if(Vector3.Distance(transform.position, target.position) < distanceToReach){
					currentState = solderState.shoot ;
				}
				else{
				
					transform.LookAt(target);
		
					// Scaled by deltaTime, so speed is in units per second.
					rigidbody.MovePosition(transform.position + transform.forward * speed * Time.deltaTime);
				}
				break ;
			case solderState.shoot:
				
    			rigidbody.MoveRotation(Quaternion.LookRotation(Player.transform.position - transform.position));
				break;
			case solderState.dead:
			
				break;
			}
		}
		
	}
	
	void Die(){
		if(isRagDoll){
			an.enabled = false ;
		}
		else{
			an.Play(animationNameModifier+"_die");
		}
		GameMaster.Instance.lastHitedDeer = transform ;
			Destroy(gameObject, 2);
			
			currentState = solderState.dead;
	}
	
	public void DealDamage(){
		// A soldier with health 30 dies on the third hit.
		health-=10;
	}
	
	void OnDestroy(){
		GameMaster.Instance.animals.Remove(this);
	}
}
