/*
 * Drives the aim-and-shoot loop through three states: preparing, zooming and watching. A tap
 * outside the on-screen buttons zooms from preparing and fires from zooming; the GUI zoom button
 * toggles those two states, and the shoot button fires at once. Firing spawns a bullet, pushes it
 * forward and switches to watching, where time slows and the camera trails the bullet until it is
 * gone or watchDelay passes; EndWatch then returns the camera to the character. Each frame the
 * field of view, rifle visibility and mouse-look are set from the state, which Deer also reads to
 * freeze while watching.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

	
public class ShooterController : MonoBehaviour {
	public enum shooterState{preparing, zooming, watching};
	public GameObject character;
	public GameObject bulletPrefab;
	public GameObject bulletx3Prefab;
	public float bulletForce;
	private float ButtonFastTapDelay = 0.5f;
	public shooterState currentState ;
	private float ButtonDownTime;
	/// <summary>
	/// Set when the zoom button is pressed. A tap released within interfaceIgnoreDelay (0.1 s)
	/// after it neither zooms nor fires, so the button press is not also taken as a screen tap.
	/// </summary>
	public float interfaceIgnoreTime;
	private float interfaceIgnoreDelay = 0.1f;
	private float watchTime;
	public float watchDelay = 5f;
	public Texture2D ShootButton;
	public Texture2D ShootButtonx3;
	public Texture2D ZoomButton;
	public Texture2D scope;
	public Texture2D black ;
	public float zoomFOV = 30;
	public float normFOV = 60;
 	bool drawScope ;
	public GameObject rifle;
	private Vector3 lastMousePosition;
	
	float randomnessX = 0;
	float randomnessY = 0;
	float randomnessTimer;
	public float rand = 0.05f;
	private MouseLook mouseLookScript ;
	private SmoothFollow smoothFollow;
	
	public static ShooterController Instance;
	Rect zoomRect;
	Rect shootRect;
	Rect aboveShootRect;
	/// <summary>
	/// On-screen buttons are drawn at twice the base button size from Interface.
	/// </summary>
	float buttonScale = 2;
	
	GameObject currentBullet ;
	
	public float watchDistance;
	public float watchHeight;
	public float watchTimeScale ;
	
	public GUIStyle buttonStyle ;
	
	void Awake(){
		Instance = this;
	}
	
	
	void Start () {
		mouseLookScript = GetComponent<MouseLook>();
		smoothFollow = Camera.main.GetComponent<SmoothFollow>() ;
		
		// With base size 135 on a 1920 by 1080 screen and no banner, the margin is 27 and the
		// buttons are 270. That puts zoom at (27, 783), shoot at (1623, 783) and the rect above
		// shoot at (1623, 513).
		float margin = Interface.defaultButtonSizeX/5;
		float buttonSize = Interface.defaultButtonSizeX*buttonScale;
		rects = new List<Rect>();
		 // Zoom button bottom left, shoot button bottom right, aboveShootRect one button-height
		 // above it; all sit above the banner with a margin of a fifth of a base button.
		 zoomRect = new Rect(margin, Screen.height - Interface.bannerSizeY - buttonSize - margin, buttonSize, buttonSize);
		shootRect = new Rect (Screen.width - buttonSize - margin,Screen.height - Interface.bannerSizeY - buttonSize - margin,buttonSize, buttonSize);
		 aboveShootRect = new Rect(Screen.width - buttonSize*1 - margin, Screen.height - Interface.bannerSizeY - buttonSize*2 - margin, buttonSize, buttonSize);
		rects.Add(zoomRect);
		rects.Add(shootRect);
		rects.Add(aboveShootRect);
		
		ChooseInputMode();
	}
	
	void ChooseInputMode(){
		if(SystemInfo.supportsAccelerometer){
			mouseLookScript.isAccelUsed = true ;
		}
		else{
			mouseLookScript.isAccelUsed = false ;
		}
	}
	
	List<Rect> rects ;
	
	void Update () {
		
		// On Win any watch ends, restoring time scale and camera, and the state is forced back to
		// preparing every frame.
		if(UserInterface.Instance.Mode == InterfaceMode.Win){
			if(currentState == shooterState.watching){
				EndWatch();
			}
			currentState = shooterState.preparing;
		}
			// These run before the state handling below, so a state change made this frame changes
			// the camera, rifle and look settings next frame.
			CalibrateCameraSettings();
			CalibrateRifle();
			CalibrateMouseLookScript();
		

		if(currentState == shooterState.watching){
			Watch();
		}
		
		if(currentState == shooterState.zooming){
			
			// New sway offsets within plus or minus rand are drawn once a second and applied every
			// frame, so the aim keeps drifting: rand 0.05 at 60 frames a second moves up to 3
			// degrees a second on each axis.
			if(Time.time - randomnessTimer > 1){
					 randomnessX = UnityEngine.Random.Range(-rand, rand);
					 randomnessY = UnityEngine.Random.Range(-rand, rand);
				randomnessTimer = Time.time ;
				}
			
			transform.Rotate(randomnessY, randomnessX , 0f ) ;
		}
		
		if(currentState == shooterState.preparing || currentState == shooterState.zooming ){
			
				// Taps are ignored while time is stopped.
				if(Time.timeScale > 0){
					if(Input.GetMouseButtonDown(0)){
			   			BeginMoving();
					}
				
					if(Input.GetMouseButtonUp(0)){
						
						EndMoving();
					
						// A release outside all three button rects counts as a tap.
						if(!ContainsRect(Input.mousePosition, zoomRect) && !ContainsRect(Input.mousePosition, shootRect) && !ContainsRect(Input.mousePosition, aboveShootRect) && Time.time - interfaceIgnoreTime > interfaceIgnoreDelay){
							if(currentState == shooterState.zooming){
								Shoot(transform.forward , false);
							}
							if(currentState == shooterState.preparing){
								Zoom();
							}
						}
						
						
					}
			}
		}
	}
	
	void CalibrateMouseLookScript(){
		if(currentState == shooterState.watching){
			mouseLookScript.canLook = false ;
		}
		else{
			mouseLookScript.canLook = true ;
		}
	}
	
	
	void CalibrateRifle(){
		if(currentState == shooterState.watching){
			rifle.SetActive(false) ;
		}
		else{
			rifle.SetActive(true);
		}
	}
	
	void CalibrateCameraSettings(){
		if(currentState == shooterState.zooming){
			// The Lerp by smoothDeltaTime eases toward zoomFOV over several frames, while leaving
			// zoom snaps straight back to normFOV.
			Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, zoomFOV, Time.smoothDeltaTime);
			drawScope = true;
			// While zoomed the look sensitivity magnitude is 1, against 5 otherwise.
			mouseLookScript.sensitivityX = -1;
			mouseLookScript.sensitivityY = -1;
		}
		else{
			Camera.main.fieldOfView = normFOV ;
			drawScope = false;
			mouseLookScript.sensitivityX = -5;
			mouseLookScript.sensitivityY = -5;
		}
	}
	
	
	
	
	void BeginMoving(){
		ButtonDownTime = Time.time ;
	}
	
	void Move(float dx, float dy){
		transform.Rotate(new Vector3(0, dx, 0));
		transform.localEulerAngles = new Vector3( transform.localEulerAngles.x + dy, transform.localEulerAngles.y,  transform.localEulerAngles.z);
	}
	
	void EndMoving(){
	}
	
	void Zoom(){
		currentState = shooterState.zooming ;
	}
	
	/// <summary>
	/// Fires only from preparing or zooming. x3 selects the triple-bullet prefab, and both paths
	/// spawn at this object's position and push with an impulse of bulletForce along direction.
	/// </summary>
	void Shoot(Vector3 direction, bool x3 = false){
			if(currentState == shooterState.preparing || currentState == shooterState.zooming ){
				if(x3){
						currentBullet = (GameObject)Instantiate(bulletx3Prefab, transform.position, Quaternion.identity);
						// The bullet faces this direction in its own Start.
						currentBullet.GetComponent<Bullet>().direction = direction ;
						currentBullet.rigidbody.AddForce(direction*bulletForce, ForceMode.Impulse) ;
						// Starts the watchDelay countdown that Watch checks.
						currentState = shooterState.watching;
						watchTime = Time.time ;
				}
				else{
					currentBullet = (GameObject)Instantiate(bulletPrefab, transform.position, Quaternion.identity);
					
					currentBullet.GetComponent<Bullet>().direction = direction ;
					
					currentBullet.rigidbody.AddForce(direction*bulletForce, ForceMode.Impulse) ;
					currentState = shooterState.watching;
					watchTime = Time.time ;
				}
			}
	}
	
	
	void Watch(){
		if(Time.time - watchTime > watchDelay){
			EndWatch();
		}
		else{
			if(currentBullet != null){
				// Time.time is scaled too, so watchDelay counts slowed seconds: a watchTimeScale
				// of 0.2 with a watchDelay of 5 lasts 25 real seconds.
				Time.timeScale = watchTimeScale ;
				
				// Places this object 2 units behind and half a unit above the bullet, facing it,
				// and hands the bullet to SmoothFollow with the watch distance and height.
				transform.position = currentBullet.transform.position - currentBullet.transform.forward * 2 + currentBullet.transform.up * .5f;
				transform.LookAt(currentBullet.transform);
				smoothFollow.Target = currentBullet.transform ;
				smoothFollow.Distance = watchDistance ;
				smoothFollow.Height = watchHeight ;
			
			}
			else{
				// A destroyed bullet ends the watch early, and the follow distance and height go
				// back to 3 and 2.
				EndWatch();	
				smoothFollow.Distance = 3 ;
				smoothFollow.Height = 2;				
			}
		}
	}
	
	void EndWatch(){
			// Restores normal time, clears the follow target and moves the main camera onto the
			// character's position and rotation.
			Time.timeScale = 1 ;
				
				Camera.main.GetComponent<SmoothFollow>().Target = null ;
				Camera.main.transform.position = character.transform.position ;
				Camera.main.transform.rotation = character.transform.rotation ;
				
			
			
			currentState = shooterState.preparing ;
	}
	
	bool ContainsRect(Vector2 position, Rect rect){
		position = ConvertCoords(position);
		if(rect.Contains(position)){
			return true;
		}
		return false;
	}
	
	Vector2 ConvertCoords(Vector2 source){
		// Mouse y counts up from the bottom while GUI rects count down from the top: with a screen
		// height of 1080, mouse y 100 becomes 980.
		return new Vector2(source.x, Mathf.Abs(Screen.height - source.y));
	}
	
	void OnGUI(){
		// The buttons and scope exist only outside watching, so no button input is taken while a
		// bullet is followed.
		if(currentState == shooterState.preparing || currentState == shooterState.zooming ){
			if(drawScope){
				// The scope texture extends one pixel past each screen edge.
				GUI.DrawTexture(new Rect(-1,-1,  Screen.width+2, Screen.height+2), scope, ScaleMode.ScaleAndCrop);
			}
			
			if(GUI.Button(zoomRect, ZoomButton, buttonStyle)){
				if(currentState == shooterState.zooming){
					currentState = shooterState.preparing ; 
				}
				else if (currentState == shooterState.preparing){
					currentState = shooterState.zooming ;
				}
				// Records the press time for the tap guard in Update.
				interfaceIgnoreTime = Time.time ;
			}
			
			if(GUI.Button(shootRect, ShootButton, buttonStyle)){
				Shoot(transform.forward, false);
			}
		}
	}
}
