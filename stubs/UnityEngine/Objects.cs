// A plain stand-in for Unity's engine, not Unity itself: the objects, components and player loop
// that the game's scripts use, with Unity's behaviour only where the scripts rely on it.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }

		/// <summary>
		/// An active copy of the prefab, with copies of its components.
		/// </summary>
		public static GameObject Instantiate(GameObject original)
		{
			GameObject copy = new GameObject(original.name);
			copy.tag = original.tag;
			copy.transform.position = original.transform.position;

			foreach(Component component in original.components.Where(c => !(c is Transform)))
			{
				Component clone = component.Clone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}

			return copy;
		}

		/// <summary>
		/// The components of type T on active objects of the scene.
		/// </summary>
		public static T[] FindObjectsOfType<T>()
		{
			return PlayerLoop.gameObjects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		internal Component Clone()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Transform : Component
	{
		public Vector3 position { get; set; }
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();

		public string tag { get; set; } = "Untagged";

		public bool activeSelf { get; private set; } = true;

		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			PlayerLoop.gameObjects.Add(this);
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken;
		internal bool started;

		/// <summary>
		/// Runs the coroutine at once up to its first yield; the player loop resumes it later.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			PlayerLoop.Resume(routine);
		}

		/// <summary>
		/// Calls the message (Awake, Start, Update) if this script or one it derives from declares it.
		/// </summary>
		internal void SendMessage(string message)
		{
			for(System.Type type = GetType();type != typeof(MonoBehaviour);type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, System.Type.EmptyTypes);

				if(method != null)
				{
					method.Invoke(this, null);
					return;
				}
			}
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
	}

	/// <summary>
	/// The frames that Unity runs: Awake, Start, Update, then the coroutines whose wait is over.
	/// </summary>
	public static class PlayerLoop
	{
		internal static List<GameObject> gameObjects = new List<GameObject>();

		private static List<(IEnumerator routine, float resumeAt)> waiting = new List<(IEnumerator routine, float resumeAt)>();

		/// <summary>
		/// Empties the scene, so a new one can be built.
		/// </summary>
		public static void Clear()
		{
			gameObjects.Clear();
			waiting.Clear();
			Time.time = 0;
			Input.keysDown.Clear();
			SceneManagement.SceneManager.loadedScene = null;
		}

		public static void Frame(float seconds)
		{
			Time.time += seconds;

			MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();

			foreach(MonoBehaviour behaviour in behaviours.Where(b => !b.awoken))
			{
				behaviour.awoken = true;
				behaviour.SendMessage("Awake");
			}

			foreach(MonoBehaviour behaviour in behaviours.Where(b => !b.started))
			{
				behaviour.started = true;
				behaviour.SendMessage("Start");
			}

			foreach(MonoBehaviour behaviour in behaviours.Where(b => b.gameObject.activeSelf))
			{
				behaviour.SendMessage("Update");
			}

			foreach((IEnumerator routine, float resumeAt) in waiting.ToList().Where(w => w.resumeAt <= Time.time))
			{
				waiting.Remove((routine, resumeAt));
				Resume(routine);
			}

			Input.keysDown.Clear();
		}

		internal static void Resume(IEnumerator routine)
		{
			if(routine.MoveNext())
			{
				WaitForSeconds wait = routine.Current as WaitForSeconds;

				waiting.Add((routine, Time.time + (wait == null ? 0 : wait.seconds)));
			}
		}
	}
}
