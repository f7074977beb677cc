// A plain stand-in for Unity's engine, not Unity itself: the values, input, audio, UI and scene
// members that the game's scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public record struct Vector2(float x, float y)
	{
		public static Vector2 right
		{
			get { return new Vector2(1, 0); }
		}
	}

	public record struct Vector3(float x, float y, float z);

	public record struct Color(float r, float g, float b, float a)
	{
		public static Color white
		{
			get { return new Color(1, 1, 1, 1); }
		}

		public static Color yellow
		{
			get { return new Color(1, 0.92f, 0.016f, 1); }
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public static class Random
	{
		private static System.Random generator = new System.Random();

		public static void InitState(int seed)
		{
			generator = new System.Random(seed);
		}

		/// <summary>
		/// A whole number from min up to, not including, max.
		/// </summary>
		public static int Range(int min, int max)
		{
			return generator.Next(min, max);
		}
	}

	public static class Mathf
	{
		public static int Abs(int value)
		{
			return Math.Abs(value);
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Unity's log, on standard error rather than the screen.
		/// </summary>
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	public static class Resources
	{
		private static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>
		/// Stands for the asset that a Resources folder holds under that path.
		/// </summary>
		public static void Register(string path, Object asset)
		{
			assets[path] = asset;
		}

		public static T Load<T>(string path) where T : Object
		{
			return assets[path] as T;
		}
	}

	public enum KeyCode
	{
		Alpha1,
		Alpha2,
		Alpha3,
		Alpha4,
		Alpha5,
		UpArrow,
		DownArrow,
		LeftArrow,
		RightArrow,
		Return
	}

	public static class Input
	{
		internal static List<KeyCode> keysDown = new List<KeyCode>();

		/// <summary>
		/// Presses the key for the next frame.
		/// </summary>
		public static void SetKeyDown(KeyCode key)
		{
			keysDown.Add(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public void PlayOneShot(AudioClip clip)
		{
			Debug.Log("Sound played: " + clip.name);
		}
	}

	public class SpriteRenderer : Component
	{
		public Color color { get; set; } = Color.white;
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text { get; set; } = "";
	}

	public class Button : Component
	{
		public static Button selected { get; private set; }

		public void Select()
		{
			selected = this;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static string loadedScene { get; internal set; }

		public static void LoadScene(string sceneName)
		{
			loadedScene = sceneName;
		}
	}
}
