using UnityEngine;

/// <summary>
/// While Target is set, moves the camera smoothly to Distance behind and Height above it, looking at it.
/// </summary>
public class SmoothFollow : MonoBehaviour {
	public Transform Target;
	public float Distance = 3;
	public float Height = 2;
	float damping = 3;
	
	void LateUpdate () {
		if(Target == null){
			return;
		}
		Vector3 wanted = Target.position - Target.forward * Distance + Vector3.up * Height;
		transform.position = Vector3.Lerp(transform.position, wanted, damping * Time.deltaTime);
		transform.LookAt(Target);
	}
}
