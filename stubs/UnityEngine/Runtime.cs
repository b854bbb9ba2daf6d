// Stand-in for the rest of the Unity 4 engine that the scripts call: camera, sound and looks kept as
// state only, the host-set input, time, screen, levels, the debug log, PlayerPrefs and attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public class SerializeField : Attribute { }
	public class HideInInspector : Attribute { }
	public class ExecuteInEditMode : Attribute { }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	/// <summary>
	/// Unity adds the named component when the script is added; this attribute stores nothing and
	/// does nothing.
	/// </summary>
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

	public class Texture : Object { }
	public class Texture2D : Texture { public Texture2D(string name) { this.name = name; } }
	public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }

	public class Collider : Component { public bool enabled = true; }
	public class Light : Behaviour { public Color color = Color.white; }
	public class Projector : Behaviour { public Material material; }
	public class Renderer : Component { public Material material = new Material(); }

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureScale = new Vector2(1, 1);
		public Vector2 mainTextureOffset;
		public Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTextureScale = source.mainTextureScale;
			mainTextureOffset = source.mainTextureOffset;
			textures = new Dictionary<string, Texture>(source.textures);
		}
		/// <summary>
		/// Answers from the property name alone: true for _Color or for a texture set through
		/// SetTexture, whatever the shader, unlike Unity, where the shader decides.
		/// </summary>
		public bool HasProperty(string property) { return property == "_Color" || textures.ContainsKey(property); }
		public void SetTexture(string property, Texture texture) { textures[property] = texture; }
	}

	public class AudioListener : Behaviour { public static float volume = 1; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float time;
		public bool isPlaying;
		/// <summary>How many one-shot sounds were started, the last of them in lastOneShot.</summary>
		public int oneShots;
		public AudioClip lastOneShot;
		public void Play() { isPlaying = true; }
		/// <summary>
		/// The delay is ignored and the source counts as playing at once, unlike Unity.
		/// </summary>
		public void PlayDelayed(float delay) { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; time = 0; }
		public void PlayOneShot(AudioClip clip) { oneShots++; lastOneShot = clip; }
	}

	public class Camera : Behaviour
	{
		public float fov = 60;
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5;

		/// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
		public static Camera main
		{
			get {
				foreach (GameObject go in Engine.objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy) {
						Camera c = go.GetComponent<Camera>();
						if (c && c.enabled) return c;
					}
				return null;
			}
		}

		/// <summary>A perspective projection from the camera's pose and fov; z is the depth in front of it.</summary>
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = 2 * v.z * (float)Math.Tan(fov * Math.PI / 360);
			float aspect = Screen.width * rect.width / (Screen.height * rect.height);
			return new Vector3(0.5f + v.x / (h * aspect), 0.5f + v.y / h, v.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3((rect.x + v.x * rect.width) * Screen.width, (rect.y + v.y * rect.height) * Screen.height, v.z);
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	/// <summary>Input as the host sets it for each frame.</summary>
	public static class Input
	{
		public static bool anyKey;
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static bool[] mouseButton = new bool[3];
		public static bool[] mouseButtonUp = new bool[3];
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
		public static bool GetMouseButton(int button) { return mouseButton[button]; }
		public static bool GetMouseButtonUp(int button) { return mouseButtonUp[button]; }
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed size, unlike Unity, which reports the real screen; Camera's aspect and screen
		/// points here use 1366 by 768 unless a test changes these fields.
		/// </summary>
		public static int width = 1366;
		public static int height = 768;
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static int loadedLevel = -1;
		/// <summary>Level n replaces the scene's objects at the start of the next frame.</summary>
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
	}

	/// <summary>Kept in memory and written to the file at path by Save, so the values survive a restart.</summary>
	public static class PlayerPrefs
	{
		static string mPath = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs;

		/// <summary>Setting another file reads that file at the next access.</summary>
		public static string path { get { return mPath; } set { mPath = value; prefs = null; } }

		static Dictionary<string, string> Prefs
		{
			get {
				if (prefs == null) {
					prefs = new Dictionary<string, string>();
					if (File.Exists(mPath))
						foreach (string line in File.ReadAllLines(mPath)) {
							int tab = line.IndexOf('\t');
							if (tab > 0) prefs[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return prefs;
			}
		}

		static string Get(string key) { string v; return Prefs.TryGetValue(key, out v) ? v : null; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static int GetInt(string key) { string v = Get(key); return v == null ? 0 : int.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key) { string v = Get(key); return v == null ? 0 : float.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key) { return Get(key) ?? ""; }
		public static void SetInt(string key, int value) { Prefs[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Prefs[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		/// <summary>
		/// Line breaks become spaces so that each entry stays on one line of the file; Unity keeps
		/// them.
		/// </summary>
		public static void SetString(string key, string value) { Prefs[key] = value.Replace('\n', ' '); }
		public static void DeleteAll() { Prefs.Clear(); }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Prefs) lines.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(mPath, lines);
		}
	}
}
