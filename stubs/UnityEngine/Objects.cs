// Stand-in for the Unity engine's objects (not the engine): GameObject, components, behaviours and Transform.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		// As in Unity, a destroyed object compares equal to null and converts to false.
		public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (!a && !b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		// Clones a GameObject with its children and components; references to its own parts point at the clone's parts.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			// The original is cast to GameObject, so passing a component throws in this stub.
			// Unity clones the component's GameObject and returns the copied component.
			GameObject clone = Clone((GameObject)original, null, map);
			clone.name += "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						Object v = f.GetValue(c) as Object;
						if (!ReferenceEquals(v, null) && map.ContainsKey(v)) f.SetValue(c, map[v]);
					}
			// Engine.Add sends Awake to the clone's scripts even when the clone is inactive. Unity
			// waits until the object is active.
			Engine.Add(clone);
			return clone;
		}

		static GameObject Clone(GameObject o, Transform parent, Dictionary<Object, Object> map) {
			GameObject c = new GameObject(o.name) { tag = o.tag, activeSelf = o.activeSelf };
			map[o] = c;
			map[o.transform] = c.transform;
			c.transform.parent = parent;
			c.transform.localPosition = o.transform.localPosition;
			c.transform.localRotation = o.transform.localRotation;
			foreach (Component k in o.components.Skip(1)) {
				// A shallow copy, so arrays and lists held in fields stay shared with the
				// original. Unity gives the clone its own copies of serialized arrays.
				Component copy = (Component)k.MemberwiseClone();
				if (copy is MonoBehaviour) ((MonoBehaviour)copy).started = false;
				c.components.Add(copy);
				map[k] = copy;
			}
			foreach (Transform child in o.transform.children) Clone(child.gameObject, c.transform, map);
			return c;
		}

		public static void Destroy(Object o) { Destroy(o, 0); }
		// Called again, a delayed Destroy keeps the earliest time.
		public static void Destroy(Object o, float t) {
			float due;
			Engine.dying[o] = Engine.dying.TryGetValue(o, out due) ? Math.Min(due, Time.time + t) : Time.time + t;
		}

		public static Object[] FindObjectsOfType(Type type) {
			// Only components are searched in this stub, so typeof(GameObject) finds nothing,
			// unlike Unity.
			return Engine.Live().SelectMany(g => g.components).Where(c => c && type.IsInstanceOfType(c)).ToArray();
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only the flag changes in this stub. Unity also sends OnEnable or OnDisable to the
		/// object's scripts.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		Component AddComponent(Type type) {
			// No Awake is sent when a component is added in this stub. Unity calls it at once on
			// an active object.
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			// A saved scene holds an empty list (or a style) where the script declares one.
			foreach (FieldInfo f in type.GetFields())
				if (f.GetValue(c) == null && !typeof(Object).IsAssignableFrom(f.FieldType) && f.FieldType.GetConstructor(Type.EmptyTypes) != null)
					f.SetValue(c, Activator.CreateInstance(f.FieldType));
			foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			return c;
		}
		Component GetComponent(Type type) { return components.FirstOrDefault(c => c && type.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.Live().Where(g => g.tag == tag).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		// As in Unity, a new parent keeps the world position and rotation.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}
		public Transform root { get { return parent == null ? this : parent.root; } }
		public Transform GetChild(int i) { return children[i]; }

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}
		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}
		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public void LookAt(Vector3 point) {
			if (point != position) rotation = Quaternion.LookRotation(point - position);
		}
		public void LookAt(Transform target) { LookAt(target.position); }
		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
		public void Rotate(Vector3 eulers) { Rotate(eulers.x, eulers.y, eulers.z); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}
}
