/*
 * Orbits its object around RotatePoint about RotateVector at Speed degrees per second.
 */
using UnityEngine;

	
public class RotateAroundScript : MonoBehaviour {
	public float Speed = 1;
	public Vector3 RotateVector = Vector3.up;
	public Transform RotatePoint;
	
	void Start () {
		
	}
	
	void Update () {
		transform.RotateAround(RotatePoint.position, RotateVector, Speed * Time.deltaTime);
	}
}
