/*
 * A projectile that plays its optional animation and a shot sound when it starts, then turns to
 * face its flight direction. Each physics step it spins its animation object, and on collision it
 * damages a deer or soldier at the hit object's root before destroying itself.
 */
using UnityEngine;


public class Bullet : MonoBehaviour {
	public Vector3 direction;
	public float speed;
	public Vector3 axis;
	public Animation an;
	
	void Start () {
		if(an){
			an.Play();
		}
		SoundPlayer.PlaySound("shot");
		transform.LookAt(transform.position +  direction);
		
	}
	void Update () {
	}
	
	void FixedUpdate () {	
		// In FixedUpdate, Time.deltaTime gives the fixed step, so this spins at 180 degrees per
		// second per unit of speed: speed 2 with axis (0,0,1) turns 360 degrees a second.
		an.transform.localEulerAngles += axis * 180f * speed * Time.deltaTime;
	}
	
	void  OnCollisionEnter (Collision col){
		if(col.transform.tag == "Deer"){
			col.transform.root.GetComponent<Deer>().DealDamage();
		}
		if(col.transform.tag == "Solder"){
			col.transform.root.GetComponent<Solder>().DealDamage();
		}
		Destroy(gameObject);
	}
}
