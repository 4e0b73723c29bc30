using UnityEngine;

/// <summary>
/// Turns a tagged deer back on contact; handles both solid collisions and trigger volumes, so
/// either collider setup works.
/// </summary>
public class Bound : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter(Collision col)
	{
		if(col.transform.tag == "Deer")
		{
			// Looks up Deer on the root because the tagged collider may sit on a child object.
			col.transform.root.GetComponent<Deer>().ChangeDirection();
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.transform.tag == "Deer")
		{
			col.transform.root.GetComponent<Deer>().ChangeDirection();
		}
	}

}
