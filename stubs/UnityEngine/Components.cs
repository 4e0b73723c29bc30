// Stand-in for the Unity engine's components and assets (not the engine): plain physics, animation, camera, audio.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum ForceMode { Force, Impulse }

	// No gravity and no collision response: a body moves by its velocity in each physics step.
	// As in Unity, MovePosition takes effect at the next step, so the last call before it wins.
	public class Rigidbody : Component {
		public Vector3 velocity;
		internal Vector3? moveTo;
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) {
			velocity += mode == ForceMode.Impulse ? force : force * Time.deltaTime;
		}
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.rotation * force, mode); }
		public void MovePosition(Vector3 position) { moveTo = position; }
		public void MoveRotation(Quaternion rotation) { transform.rotation = rotation; }
	}

	// An axis-aligned box around its object's position.
	public class Collider : Component {
		public bool isTrigger;
		public Vector3 center, size = Vector3.one;
		public Bounds bounds { get { return new Bounds(transform.position + transform.rotation * center, size); } }
	}
	public class BoxCollider : Collider { }

	public class Collision {
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics {
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction) {
			Vector3 d = direction.normalized;
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider))) {
				float t = c.bounds.Cast(origin, d, float.PositiveInfinity);
				if (t >= 0) hits.Add(new RaycastHit { collider = c, point = origin + d * t });
			}
			return hits.ToArray();
		}
	}

	public class AnimationClip : Object {
		public float length;
	}
	public class AnimationState {
		public string name;
		public float length, speed = 1;
	}

	public class Animation : Behaviour {
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState playing;
		public AnimationState this[string name] { get { AnimationState s; return states.TryGetValue(name, out s) ? s : null; } }
		public void AddClip(AnimationClip clip, string name) { states[name] = new AnimationState { name = name, length = clip.length }; }
		public void Play() { Play(states.Keys.FirstOrDefault() ?? ""); }
		public void Play(string name) { playing = this[name] ?? playing; }
		public bool IsPlaying(string name) { return playing != null && playing.name == name; }
	}

	public class Material {
		public Vector2 mainTextureOffset;
	}
	public class Renderer : Component {
		public Material material = new Material();
		public Vector3 center, size;
		public Bounds bounds { get { return new Bounds(transform.position + transform.rotation * center, size); } }
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;
		// The first live camera tagged "MainCamera".
		public static Camera main {
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}
	}

	public class GUIText : Behaviour {
		public string text;
	}

	public class AudioClip : Object { }
	// Writes the name of the clip it plays.
	public class AudioSource : Behaviour {
		public void PlayOneShot(AudioClip clip) { Console.WriteLine("[sound] " + clip.name); }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class TextAsset : Object {
		public string text;
	}
}
