/*
 * Keeps a quadratic Bezier arc from a start point to a target point, raised over the midpoint by
 * half their distance, and can show it as a row of spheres. Start and target can follow
 * transforms. Update refreshes their positions, rebuilds the curve when the target has moved and
 * repositions the spheres while the preview is on. ShowPreview and HidePreview toggle the preview
 * at runtime; hidden spheres are parked at -9999 on each axis.
 */
using UnityEngine;


public class SplineMove : MonoBehaviour {
	public Transform start ;
	public Vector3 startPos;
	public Transform target ;
	public Vector3 targetPos ;
	
	public int SpheresCount ;
	private Vector3 targetLastPosition;
	private Vector3 center ;
	
	public Bezier3 curve;
	float timer;
	
	private bool isPreviewEnabled ;
	public GameObject spherePrefab;
	public bool displayPreview;
	private GameObject[] spheres;
	void Start () {
		// Scenes with a build index of 5 or higher use 40 spheres, whatever SpheresCount was set
		// to.
		if(Application.loadedLevel >= 5){
			SpheresCount = 40; 
		}
		
		if(start != null){
			startPos = start.position;
			
		}
		else if(startPos == Vector3.zero){
			startPos = transform.position ;
		}
		
		if(target != null){
			targetPos = target.position;
		}
		
		changeBezier();
		
		if(!displayPreview){
			isPreviewEnabled = false;
		}
		
		else{
			
			isPreviewEnabled = true;
			spheres = new GameObject[SpheresCount];
		
			
			for(int i = 0; i < SpheresCount; i++){
				// Spheres start on the curve; Update moves them when the target moves.
				spheres[i] = (GameObject)Instantiate(spherePrefab, curve.GetPoint((float)i / SpheresCount), Quaternion.identity);
			}
		}
		
		// Recorded so that Update rebuilds the curve only after the target moves.
		if(target != null){
		targetLastPosition = target.position ;
		}
		else{
			
		targetLastPosition = targetPos ;
		}
	}
	
	void Update () {
		if(target != null){
			targetPos = target.position;
		}
		
		// A start change alone does not rebuild the curve; the new startPos is used at the next
		// rebuild.
		if(start != null && start.position != startPos){
			startPos = start.position;
		}
		
		if(targetPos != targetLastPosition){
			changeBezier();
		}
			
		if(isPreviewEnabled)
		{
			if(targetPos != targetLastPosition){
				
				
				
				for(int i = 0; i < spheres.Length; i++){
					// Spreads spheres from t 0 toward 1: with 40 spheres the step is 1/40 =
					// 0.025, so the last sits at t 0.975.
					spheres[i].transform.position = curve.GetPoint((float)i / spheres.Length);
				}
			
			
			}
			
			// The last position is updated only while the preview is on, so with the preview off a
			// target that has moved once rebuilds the curve every frame.
			if(target != null){
				targetLastPosition = target.position ;
			}
			else{
				targetLastPosition = targetPos ;
			}
		}
	}
	
	void changeBezier(){
		// The arc's height comes from this object's position, not startPos. With this object at
		// the origin and the target at (10,0,0), the distance is 10, the midpoint is (5,0,0) and
		// the control point is (5,5,0).
		Vector3 direction = targetPos - transform.position;
		
		// Moving half the distance from this position toward the target lands exactly on their
		// midpoint.
		Vector3 midpoint = Vector3.MoveTowards(transform.position, targetPos, direction.magnitude / 2);
		
		center = midpoint + Vector3.up * direction.magnitude / 2;
		
		curve = new Bezier3(startPos, center, targetPos);
	}
	
	
	public void ShowPreview(){
			// Creates the spheres on first use if Start did not, parking them before they are
			// placed on the curve.
			if(spheres == null){
			spheres = new GameObject[SpheresCount];
		
			for(int i = 0; i < SpheresCount; i++){
				spheres[i] = (GameObject)Instantiate(spherePrefab, new Vector3(-9999, -9999, -9999), Quaternion.identity);
			}
			}
		
		for(int i = 0; i < spheres.Length; i++){
			spheres[i].transform.position = curve.GetPoint((float)i / spheres.Length);
		}
		isPreviewEnabled = true;
	}
	
	public void HidePreview(){
		isPreviewEnabled = false;
		
		// Needs the spheres to exist, either from Start with displayPreview or from ShowPreview;
		// otherwise spheres is null.
		for(int i = 0; i < spheres.Length; i++){
			spheres[i].transform.position = new Vector3(-9999, -9999, -9999);
		}
	}
}


/// <summary>
/// Quadratic Bezier curve with endpoints a and c and control point b.
/// </summary>
public class Bezier3 {
    public Vector3 a;
    public Vector3 b;
    public Vector3 c;
    
    
    public Bezier3(Vector3 a, Vector3 b, Vector3 c){
    	this.a = a;
    	this.b= b;
    	this.c = c;
    }
    
    /// <summary>
    /// Returns (1-t)²a + 2t(1-t)b + t²c, so t 0 gives a and t 1 gives c. For a (0,0,0), b (5,5,0)
    /// and c (10,0,0), t 0.5 gives (5,2.5,0): the top of the arc sits at half the control point's
    /// height.
    /// </summary>
    public virtual Vector3 GetPoint ( float t) {
            float diff = 1 - t;
           
            float tdiff = diff * diff;
            float twod = 2 * t * diff;
            float tt = t*t;
            return new Vector3 (
                a.x *tdiff + b.x * twod + c.x * tt,
                a.y *tdiff + b.y * twod + c.y * tt,
                a.z *tdiff + b.z * twod + c.z * tt
            );
			}
}
