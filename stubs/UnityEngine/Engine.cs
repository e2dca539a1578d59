// Stand-in of the Unity engine's loop (the host's side of the engine stand-in): scenes built by
// name, frames that run Awake, Start and Update, key presses, triggers, and the main thread that
// takes the callbacks of work done elsewhere.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>The code that builds each scene, by the name Application.LoadLevel uses.</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		/// <summary>The objects in the scene, oldest first; prefabs are not among them.</summary>
		public static readonly List<GameObject> Objects = new List<GameObject>();
		public static bool HasQuit;
		internal static string nextScene;
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static readonly HashSet<(Collider, Collider)> inside = new HashSet<(Collider, Collider)>();
		static readonly MainThread mainThread = new MainThread();

		/// <summary>Clears everything, kept objects too, and builds the named scene.</summary>
		public static void Start(string scene)
		{
			SynchronizationContext.SetSynchronizationContext(mainThread);
			Objects.Clear();
			inside.Clear();
			pressed.Clear();
			HasQuit = false;
			nextScene = null;
			Scenes[scene]();
		}

		/// <summary>Takes the object and its children out of the scene, to be copied in by Instantiate.</summary>
		public static void Prefab(GameObject prefab)
		{
			Objects.Remove(prefab);
			foreach (Transform child in prefab.transform.children) {
				Prefab(child.gameObject);
			}
		}

		/// <summary>The key is down in the next frame only.</summary>
		public static void Press(KeyCode key)
		{
			pressed.Add(key);
		}

		/// <summary>The components of the active objects in the scene, oldest first.</summary>
		public static List<T> Find<T>()
		{
			return Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
		}

		/// <summary>Runs one frame of the given seconds.</summary>
		public static void Step(float seconds)
		{
			SynchronizationContext.SetSynchronizationContext(mainThread);
			Time.deltaTime = seconds;
			down = pressed;
			pressed = new HashSet<KeyCode>();
			mainThread.Run();
			foreach (MonoBehaviour behaviour in Find<MonoBehaviour>()) {
				if (!behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy) {
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in Find<MonoBehaviour>()) {
				if (behaviour.enabled && behaviour.gameObject.activeInHierarchy) {
					Call(behaviour, "Update");
				}
			}
			Triggers();
			if (nextScene != null) {
				string scene = nextScene;
				nextScene = null;
				Objects.RemoveAll(o => !Root(o).kept);
				Scenes[scene]();
			}
		}

		/// <summary>An enabled CharacterController standing, on x and z, inside another object's
		/// enabled Collider sends OnTriggerEnter to its own behaviours, once each time it enters.</summary>
		static void Triggers()
		{
			foreach (CharacterController controller in Find<CharacterController>().Where(c => c.enabled)) {
				foreach (Collider collider in Find<Collider>().Where(c => c.enabled && c.gameObject != controller.gameObject)) {
					Vector3 at = controller.transform.position, centre = collider.transform.position, size = collider.transform.localScale;
					if (Math.Abs(at.x - centre.x) > size.x / 2 || Math.Abs(at.z - centre.z) > size.z / 2) {
						inside.Remove((controller, collider));
					} else if (inside.Add((controller, collider))) {
						foreach (MonoBehaviour behaviour in controller.gameObject.components.OfType<MonoBehaviour>().ToList()) {
							Call(behaviour, "OnTriggerEnter", collider);
						}
					}
				}
			}
		}

		static GameObject Root(GameObject o)
		{
			return o.transform.parent == null ? o : Root(o.transform.parent.gameObject);
		}

		/// <summary>Calls a script's method by name, private or not; what it throws is logged and the frame goes on.</summary>
		internal static void Call(object target, string method, params object[] arguments)
		{
			MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				info?.Invoke(target, arguments);
			} catch (TargetInvocationException e) {
				Debug.Log(e.InnerException);
			}
		}

		/// <summary>Work posted from other threads runs on the thread of the frames, at the start of the next one.</summary>
		class MainThread : SynchronizationContext
		{
			readonly ConcurrentQueue<(SendOrPostCallback, object)> posted = new ConcurrentQueue<(SendOrPostCallback, object)>();

			public override void Post(SendOrPostCallback callback, object state)
			{
				posted.Enqueue((callback, state));
			}

			public void Run()
			{
				while (posted.TryDequeue(out var work)) {
					try {
						work.Item1(work.Item2);
					} catch (Exception e) {
						Debug.Log(e);
					}
				}
			}
		}
	}
}
