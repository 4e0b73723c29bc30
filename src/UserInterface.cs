using UnityEngine;

public enum InterfaceMode { Game, Win, Loose };

/// <summary>
/// Draws the HUD text at the top left and, once the level is won or lost, the win or the lose screen.
/// </summary>
public class UserInterface : MonoBehaviour {
	public static UserInterface Instance;
	public InterfaceMode Mode;
	public string LeftUpText;
	
	void Awake () {
		Instance = this;
	}
	
	void OnGUI () {
		GUI.Label(new Rect(10, 10, Screen.width / 2, Screen.height / 4), LeftUpText);
		if(Mode == InterfaceMode.Win){
			GUI.Label(new Rect(0, Screen.height / 3, Screen.width, Screen.height / 3), "You win!");
		}
		else if(Mode == InterfaceMode.Loose){
			GUI.Label(new Rect(0, Screen.height / 3, Screen.width, Screen.height / 3), "You lose!");
		}
	}
}
