/*
 * Spins its object at Speed degrees per second about RotateVector. It pivots on the renderer's
 * bounds centre when BoundsCenterMode is set, otherwise on its own position.
 */
using UnityEngine;

	
public class RotatorScript : MonoBehaviour {
	public float Speed = 1;
	public Vector3 RotateVector = Vector3.up;
	public bool BoundsCenterMode;
	
	void Start () {
		
	}
	
	void Update () {
		if (BoundsCenterMode) {
			transform.RotateAround(renderer.bounds.center, RotateVector, Speed * Time.deltaTime);
		}
		else {
			transform.RotateAround(transform.position, RotateVector, Speed * Time.deltaTime);
		}
	}
}
