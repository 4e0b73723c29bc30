/*
 * Counts tagged objects that hit this body, destroying each one and spawning an optional
 * explosion. Once the count reaches the number of tagged objects found at start, it switches the
 * shared interface to Win.
 */
using UnityEngine;


public class Collectioner : MonoBehaviour {
	public GameObject Explosion;
	public string ObjectTag;
	public bool ShowInfo;
	public int TotalCount;
	public int CurrentCount;
	
	void Start () {
		// Counted once at start; if no object carries the tag, TotalCount is 0 and the first
		// Update already switches to Win.
		TotalCount = GameObject.FindGameObjectsWithTag(ObjectTag).Length;
	}
	
	void Update () {
		if (ShowInfo) {
			UserInterface.Instance.LeftUpText = CurrentCount + "/" + TotalCount;
		}
	
		if (CurrentCount >= TotalCount && UserInterface.Instance.Mode != InterfaceMode.Win) {
			UserInterface.Instance.Mode = InterfaceMode.Win;
		}
	}

	void OnCollisionEnter(Collision other) {
		if (other.gameObject.tag == ObjectTag) {
			if (Explosion != null) {
				Instantiate(Explosion, other.transform.position, other.transform.rotation);
			}
			
			CurrentCount++;
			Destroy(other.gameObject);
		}
	}
}
