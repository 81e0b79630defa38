// Stand-in for the Unity engine: the built-in components and the static services the scripts call.
// Nothing is drawn, heard or simulated: a camera keeps its colour, a rigidbody keeps the velocity it
// is given, a collider only answers the 2D hit test.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Color backgroundColor;

		/// <summary>The active camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get { return Array.Find(FindObjectsOfType<Camera>(), c => c.tag == "MainCamera"); }
		}

		// Orthographic, one unit a screen point, the screen's origin at the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position + transform.position; }
	}

	public class GUIText : Behaviour
	{
		public string text;
	}

	public class RuntimeAnimatorController : Object
	{
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		string m_state;
		string m_endMessage;
		int m_endFrame;
		Dictionary<string, string> m_endEvents = new Dictionary<string, string>();

		/// <summary>The host's: the message a state's clip sends when it ends.</summary>
		public void SetEndEvent(string state, string message) { m_endEvents[state] = message; }

		public void Play(string state)
		{
			m_state = state;
			m_endEvents.TryGetValue(state, out m_endMessage);
			m_endFrame = EngineHost.s_frame + 1;
		}

		private void Update()
		{
			if (m_endMessage != null && EngineHost.s_frame >= m_endFrame)
			{
				string message = m_endMessage;
				m_endMessage = null;
				gameObject.SendMessage(message);
			}
		}
	}

	public class AudioSource : Behaviour
	{
		public void Play() { Debug.Log("AudioSource.Play: " + gameObject.name); }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
	}

	public class Collider2D : Behaviour
	{
		/// <summary>The box it covers, centred on its object.</summary>
		public Vector2 size = new Vector2(1, 1);
	}

	public static class Physics2D
	{
		public static Collider2D[] OverlapPointAll(Vector2 point)
		{
			return Array.FindAll(Object.FindObjectsOfType<Collider2D>(), c =>
			{
				Vector3 p = c.transform.position;
				return Math.Abs(point.x - p.x) <= c.size.x / 2 && Math.Abs(point.y - p.y) <= c.size.y / 2;
			});
		}
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			Object asset;
			EngineHost.s_resources.TryGetValue(path, out asset);
			return asset as T;
		}
	}

	/// <summary>Kept in PlayerPrefs.json in the working directory, as a device keeps them.</summary>
	public static class PlayerPrefs
	{
		public class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		const string m_kFile = "PlayerPrefs.json";
		static Store s_store;

		static Store store
		{
			get
			{
				if (s_store == null)
				{
					s_store = File.Exists(m_kFile) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(m_kFile)) : new Store();
				}
				return s_store;
			}
		}

		static void save() { File.WriteAllText(m_kFile, JsonSerializer.Serialize(store)); }

		public static bool HasKey(string key) { return store.Ints.ContainsKey(key) || store.Strings.ContainsKey(key); }

		public static int GetInt(string key)
		{
			int value;
			store.Ints.TryGetValue(key, out value);
			return value;
		}

		public static void SetInt(string key, int value) { store.Ints[key] = value; save(); }

		public static string GetString(string key)
		{
			string value;
			return store.Strings.TryGetValue(key, out value) ? value : string.Empty;
		}

		public static void SetString(string key, string value) { store.Strings[key] = value; save(); }

		public static void DeleteAll() { s_store = new Store(); save(); }
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime;
	}

	public static class Random
	{
		static System.Random s_random = new System.Random();

		public static int Range(int min, int max) { return s_random.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)s_random.NextDouble() * (max - min); }
	}

	public static class Input
	{
		public static Touch[] touches { get { return EngineHost.s_touches.ToArray(); } }
		public static bool GetKey(KeyCode key) { return EngineHost.s_keys.Contains(key); }
	}

	public static class Application
	{
		public static int targetFrameRate;
		/// <summary>Set by the host, as the device would report it.</summary>
		public static RuntimePlatform platform;

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			EngineHost.HasQuit = true;
		}

		public static void LoadLevel(string name) { EngineHost.LoadLevel(name); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}
}
