/*
 * Shows a score as floating text that rises at Speed units per second and is destroyed after
 * Lifetime seconds.
 */
using UnityEngine;

	[RequireComponent(typeof(GUIText))]
public class ScoresTextScript : MonoBehaviour {
	public float Speed ;
	public float Lifetime ;
	public int Scores ;
	private float currentLifetime;
	void Start () {
		currentLifetime = 0;
		string text = string.Empty;
		// Only positive values get a plus: 5 shows "+5", -3 shows "-3" and 0 shows "0".
		if(Scores >  0){
			text += "+";
		}
		
		text += Scores.ToString();
		
		GetComponent<GUIText>().text = text;
	}
	
	void Update () {
		if(currentLifetime > Lifetime){
			Destroy(this);
			Destroy(gameObject);
		}
		else{
			currentLifetime += Time.deltaTime;
			transform.position += new Vector3(0, Speed * Time.deltaTime, 0);
		}
	}
}
