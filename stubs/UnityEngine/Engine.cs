// Stand-in for the Unity player loop (not the engine): the one driver a host has, to load a level and run frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		// What the GUI drew in the last frame, a line an element: the screen.
		public static readonly List<string> screen = new List<string>();
		internal static readonly Dictionary<Object, float> dying = new Dictionary<Object, float>();
		static readonly List<GameObject> scene = new List<GameObject>();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<Collider, Vector3> moves = new Dictionary<Collider, Vector3>();
		static bool wasHeld;

		// Replaces the level with one made of these objects and their children, at normal speed, then calls Awake on each.
		public static void LoadLevel(int index, params GameObject[] roots) {
			scene.Clear();
			dying.Clear();
			contacts.Clear();
			screen.Clear();
			Time.levelLoadTime = Time.time;
			Time.timeScale = 1;
			Input.mouseHeld = wasHeld = false;
			Application.loadedLevel = index;
			Add(roots);
		}

		// Adds objects and their children to the level, then calls Awake on each.
		internal static void Add(params GameObject[] roots) {
			int first = scene.Count;
			foreach (GameObject g in roots) AddTree(g);
			foreach (GameObject o in scene.GetRange(first, scene.Count - first)) Send(o, "Awake", null);
		}
		static void AddTree(GameObject g) {
			scene.Add(g);
			foreach (Transform c in g.transform.children) AddTree(c.gameObject);
		}

		internal static GameObject[] Live() { return scene.Where(g => g.activeInHierarchy).ToArray(); }

		// One frame of step seconds, scaled by Time.timeScale.
		public static void Frame(float step) {
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.down = Input.mouseHeld && !wasHeld;
			Input.up = !Input.mouseHeld && wasHeld;
			wasHeld = Input.mouseHeld;
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started && b.enabled)) {
				b.started = true;
				Call(b, "Start", null);
			}
			Broadcast("FixedUpdate");
			Step();
			Broadcast("Update");
			Broadcast("LateUpdate");
			screen.Clear();
			Broadcast("OnGUI");
			foreach (GUIText t in Object.FindObjectsOfType(typeof(GUIText))) screen.Add("text " + t.transform.position + ": " + t.text);
			foreach (KeyValuePair<Object, float> d in dying.Where(d => d.Value <= Time.time).ToArray()) {
				dying.Remove(d.Key);
				Kill(d.Key);
			}
		}

		static MonoBehaviour[] Behaviours() { return Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray(); }

		static void Broadcast(string message) {
			foreach (MonoBehaviour b in Behaviours())
				if (b && b.started && b.enabled && b.gameObject.activeInHierarchy) Call(b, message, null);
		}

		static void Send(GameObject g, string message, object arg) {
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray()) Call(b, message, arg);
		}

		// Calls a script's message by name, as Unity does; an exception is logged and the frame goes on.
		static void Call(MonoBehaviour b, string message, object arg) {
			if (!b) return;
			MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			try {
				m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
			}
		}

		// Moves bodies to where MovePosition put them and by their velocity, then sends the enter messages for the pairs that began to touch.
		static void Step() {
			moves.Clear();
			foreach (Rigidbody r in Object.FindObjectsOfType(typeof(Rigidbody))) {
				if (r.moveTo != null) r.transform.position = r.moveTo.Value;
				r.moveTo = null;
				Vector3 d = r.velocity * Time.deltaTime;
				r.transform.position += d;
				foreach (Collider c in r.gameObject.components.OfType<Collider>()) moves[c] = d;
			}
			Collider[] all = Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>().ToArray();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
					if ((all[i].rigidbody || all[j].rigidbody) && (Touches(all[i], all[j]) || Touches(all[j], all[i]))) now.Add((all[i], all[j]));
			foreach ((Collider a, Collider b) in now.Where(p => !contacts.Contains(p))) {
				if (a.isTrigger || b.isTrigger) {
					Send(a.gameObject, "OnTriggerEnter", b);
					Send(b.gameObject, "OnTriggerEnter", a);
				}
				else {
					Send(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
					Send(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
				}
			}
			contacts = now;
		}

		// Whether a, swept along its move in this step, touches b: a fast body does not pass through.
		static bool Touches(Collider a, Collider b) {
			Vector3 d;
			moves.TryGetValue(a, out d);
			Bounds box = a.bounds;
			return new Bounds(b.bounds.center, b.bounds.size + box.size).Cast(box.center - d, d, 1) >= 0;
		}

		static void Kill(Object o) {
			if (!o) return;
			if (o is GameObject g) {
				foreach (Transform c in g.transform.children.ToArray()) Kill(c.gameObject);
				Send(g, "OnDestroy", null);
				foreach (Component c in g.components) c.destroyed = true;
				scene.Remove(g);
			}
			else if (o is MonoBehaviour) Call((MonoBehaviour)o, "OnDestroy", null);
			o.destroyed = true;
		}
	}
}
