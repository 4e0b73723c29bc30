using UnityEngine;

/// <summary>
/// Plays the sounds of the level by name through its AudioSource.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundPlayer : MonoBehaviour {
	public static SoundPlayer Instance;
	public AudioClip[] sounds;
	
	void Awake () {
		Instance = this;
	}
	
	public static void PlaySound(string name){
		foreach(AudioClip clip in Instance.sounds){
			if(clip.name == name){
				Instance.audio.PlayOneShot(clip);
			}
		}
	}
}
