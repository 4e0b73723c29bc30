/*
 * Scrolls its material's main texture by offestValue on each physics step, animating the surface.
 */
using UnityEngine;

public class WaterSimple : MonoBehaviour {
	
	private Renderer rend;
	
	public Vector2 offestValue;
	
	void Start () {
		rend = renderer;
	}
	
	void FixedUpdate () {
		rend.material.mainTextureOffset += offestValue;
	}
}
