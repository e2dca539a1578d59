// Stand-in of the Unity engine (the host program), not Unity itself: the classes and members that
// the scripts in src/ call, doing plainly what the scripts rely on. Engine.cs runs its loop.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>Copies the object with its components and children; a copied component returns its own copy.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = GameObject.Copy(source, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return original is Component c ? copy.components[source.components.IndexOf(c)] : copy;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return Engine.Find<T>().FirstOrDefault();
		}

		public static void DontDestroyOnLoad(Object target)
		{
			(target as GameObject ?? ((Component)target).gameObject).kept = true;
		}
	}

	public class GameObject : Object
	{
		/// <summary>
		/// A new object's tag is null here, where Unity gives "Untagged".
		/// </summary>
		public string tag;
		public bool activeSelf = true;
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool kept;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = Attach(new Transform());
			Engine.Objects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		/// <summary>Adds a component; a behaviour's Awake runs at once.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = Attach(new T());
			// Awake runs here even on an inactive object; Unity waits until the object is first
			// active.
			Engine.Call(component, "Awake");
			return component;
		}

		T Attach<T>(T component) where T : Component
		{
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>The object itself first, then its active children, depth first.</summary>
		public T GetComponentInChildren<T>()
		{
			return components.OfType<T>().Concat(transform.children.Where(t => t.gameObject.activeSelf)
				.Select(t => t.gameObject.GetComponentInChildren<T>()).Where(c => c != null)).FirstOrDefault();
		}

		/// <summary>Calls the method, by name, on every behaviour of this object and of its children.</summary>
		public void BroadcastMessage(string methodName)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) {
				Engine.Call(behaviour, methodName);
			}
			foreach (Transform child in transform.children.ToList()) {
				child.gameObject.BroadcastMessage(methodName);
			}
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined gives null here, where Unity throws.
			return Engine.Objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		}

		internal static GameObject Copy(GameObject source, Transform parent)
		{
			// The copy keeps the source's name, where Unity adds "(Clone)" to it.
			GameObject copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
			copy.components.Clear();
			foreach (Component component in source.components) {
				// Copied components get no Awake here, unlike Unity. A copy also keeps its
				// source's started flag, so Start runs for it only if the source had not started.
				copy.Attach(component.Copy());
			}
			copy.transform = (Transform)copy.components[0];
			if (parent != null) {
				copy.transform.parentTransform = parent;
				parent.children.Add(copy.transform);
			}
			foreach (Transform child in source.transform.children) {
				Copy(child.gameObject, copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual Component Copy()
		{
			// The clone is shallow: fields that point at objects or lists are shared with the
			// source. Unity copies serialised lists and remaps references inside the copied
			// hierarchy to the copies.
			return (Component)MemberwiseClone();
		}
	}

	/// <summary>Positions move with the parent; its rotation and scale are not applied to children.</summary>
	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>Setting it makes the object a child, keeping its world position.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set {
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		internal override Component Copy()
		{
			Transform copy = (Transform)base.Copy();
			copy.parentTransform = null;
			copy.children = new List<Transform>();
			return copy;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
	}

	public class Collider : Behaviour
	{
	}

	public class CharacterController : Collider
	{
	}

	public class Light : Behaviour
	{
		public float range = 10;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

		public static Vector3 one { get { return new Vector3(1, 1, 1); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		/// <summary>A vector too short to have a direction normalises to zero.</summary>
		public Vector3 normalized { get { return magnitude > 1e-5f ? this * (1 / magnitude) : zero; } }

		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		/// <summary>Equal within a tiny tolerance, as Unity compares them.</summary>
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }

		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public override bool Equals(object other) { return other is Vector3 v && this == v; }

		public override int GetHashCode() { return (x, y, z).GetHashCode(); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
		}
	}

	/// <summary>A rotation kept as its Euler angles in degrees.</summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion identity { get { return new Quaternion(); } }

		public static Quaternion Euler(float x, float y, float z)
		{
			return new Quaternion { eulerAngles = new Vector3(x, y, z) };
		}

		/// <summary>Turns the forward axis (z) toward the direction.</summary>
		public static Quaternion LookRotation(Vector3 forward)
		{
			// Asin expects a unit-length direction, so a longer one can give NaN; Unity accepts
			// any non-zero length.
			return Euler((float)(-Math.Asin(forward.y) * 180 / Math.PI), (float)(Math.Atan2(forward.x, forward.z) * 180 / Math.PI), 0);
		}
	}

	public enum KeyCode { Escape, RightControl }

	public enum CursorLockMode { None, Locked, Confined }

	public static class Cursor
	{
		public static bool visible = true;
		public static CursorLockMode lockState;
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.down.Contains(key);
		}
	}

	public static class Application
	{
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(string name)
		{
			Engine.nextScene = name;
		}

		public static void Quit()
		{
			Engine.HasQuit = true;
		}
	}
}

namespace UnityEngine.VR
{
	public static class VRSettings
	{
		public static bool enabled;
	}
}
