// Stand-in for the rest of Unity 4's UnityEngine that the scripts call: time, animation, rendering, the camera,
// PlayerPrefs, Application, Debug, coroutine waits and WWW. Not the engine: a plain replacement.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return 0.02f; } }
		public static float time { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public class Animation : Component
	{
		string playing;

		public bool Play(string name)
		{
			playing = name;
			return true;
		}

		public bool IsPlaying(string name) { return playing == name; }
		public void Stop() { playing = null; }
	}

	public class Material : Object
	{
		public Color color = new Color(1, 1, 1, 1);

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
		}
	}

	// As in Unity, reading material gives the renderer its own copy of the one it was given.
	public class Renderer : Component
	{
		Material shared;
		bool own;

		public Material material
		{
			get
			{
				if (!own && shared != null)
				{
					shared = new Material(shared);
					own = true;
				}
				return shared;
			}
			set
			{
				shared = value;
				own = false;
			}
		}
	}

	public class Camera : Component
	{
		public bool orthographic;
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				foreach (GameObject o in Engine.objects)
					if (o.GetComponent<Camera>() is Camera c) return c;
				return null;
			}
		}

		// An orthographic camera: the ray goes straight ahead from the screen point.
		public Ray ScreenPointToRay(Vector3 position)
		{
			float unit = orthographicSize / (Screen.height / 2f);
			Vector3 origin = transform.position + transform.right * ((position.x - Screen.width / 2f) * unit) + transform.up * ((position.y - Screen.height / 2f) * unit);
			return new Ray(origin, transform.forward);
		}
	}

	// Kept in a plain file in the working folder, so that a save outlives the program.
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";

		static Dictionary<string, string> Read()
		{
			Dictionary<string, string> prefs = new Dictionary<string, string>();
			if (File.Exists(file))
				foreach (string line in File.ReadAllLines(file))
				{
					int tab = line.IndexOf('\t');
					prefs[line.Substring(0, tab)] = line.Substring(tab + 1);
				}
			return prefs;
		}

		static void Write(string key, string value)
		{
			Dictionary<string, string> prefs = Read();
			prefs[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pref in prefs) lines.Add(pref.Key + "\t" + pref.Value);
			File.WriteAllLines(file, lines);
		}

		public static string GetString(string key) { return Read().TryGetValue(key, out string value) ? value : ""; }
		public static int GetInt(string key) { return int.TryParse(GetString(key), out int value) ? value : 0; }
		public static void SetString(string key, string value) { Write(key, value); }
		public static void SetInt(string key, int value) { Write(key, value.ToString()); }
	}

	public static class Application
	{
		// The level is built again at the end of the frame, through the builder the host registered.
		public static void LoadLevel(string name) { Engine.level = name; }
		public static void Quit() { Engine.quit = true; }
	}

	public class WaitForSeconds
	{
		public readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// A real GET of its URL.
	public class WWW
	{
		readonly Task<string> request;

		public WWW(string url) { request = new HttpClient().GetStringAsync(url); }

		public string text { get { return request.Result; } }
	}
}
