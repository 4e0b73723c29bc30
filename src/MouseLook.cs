using UnityEngine;

/// <summary>
/// Turns the camera by the mouse axes, or by the accelerometer when isAccelUsed, while canLook.
/// </summary>
public class MouseLook : MonoBehaviour {
	public bool isAccelUsed;
	public bool canLook = true;
	public float sensitivityX = 5;
	public float sensitivityY = 5;
	
	void Update () {
		if(canLook){
			float x = isAccelUsed ? Input.acceleration.x : Input.GetAxis("Mouse X");
			float y = isAccelUsed ? Input.acceleration.y : Input.GetAxis("Mouse Y");
			// Adds to the current angles, so the sway ShooterController adds while zoomed stays.
			transform.localEulerAngles += new Vector3(-y * sensitivityY, x * sensitivityX, 0);
		}
	}
}
