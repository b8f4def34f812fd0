// Stand-in for Unity 4's engine services as the scripts call them: camera, physics (box colliders, raycasts),
// input, time, screen, application, debug log, PlayerPrefs, Resources, audio and the immediate-mode GUI.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>An orthographic camera looking along +z.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 7.2f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Player.objects)
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled && go.Live && go.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		float UnitsPerPixel { get { return orthographicSize * 2 / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward); }
	}

	public class Collider : Component
	{
		internal virtual bool Cast(Ray ray, out RaycastHit hit) { hit = new RaycastHit(); return false; }

		public bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			return Cast(ray, out hit) && gameObject.Live && hit.distance <= distance;
		}
	}

	/// <summary>A box of the given size centred on its object, turned and scaled with it.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override bool Cast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { size.x / 2, size.y / 2, size.z / 2 };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-9f)
				{
					if (os[i] < -hs[i] || os[i] > hs[i]) return false;
					continue;
				}
				float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			// A ray that starts inside the box does not hit it.
			if (near > far || near < 0) return false;
			hit.collider = this;
			hit.distance = near;
			hit.point = ray.GetPoint(near);
			return true;
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			RaycastHit[] hits = RaycastAll(ray, float.PositiveInfinity);
			hit = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		public static bool Raycast(Ray ray, float distance) { return RaycastAll(ray, distance).Length > 0; }

		/// <summary>Every active collider on the ray within the distance, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float distance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (GameObject go in Player.objects)
			{
				// Only the first collider on each object is tested here, and the hits come back
				// sorted nearest first; Unity tests every collider and gives RaycastAll's hits in
				// no set order.
				Collider c = go.GetComponent<Collider>();
				RaycastHit hit;
				if (c != null && go.Live && c.Cast(ray, out hit) && hit.distance <= distance) hits.Add(hit);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
	}

	public static class Input
	{
		internal static bool down, held, up;
		internal static Vector3 position;
		internal static readonly HashSet<string> keys = new HashSet<string>(), keysUp = new HashSet<string>();
		public static Vector3 mousePosition { get { return position; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKey(string name) { return keys.Contains(name); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key.ToString().ToLowerInvariant()); }
		public static bool multiTouchEnabled { get { return false; } }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException("index", "there are no touches"); }
	}

	public static class Time
	{
		/// <summary>
		/// A fixed step each frame, taken from Player, where Unity measures how long the last frame
		/// really took; realtimeSinceStartup likewise reads Player.time rather than the system
		/// clock.
		/// </summary>
		public static float deltaTime { get { return Player.Step; } }
		public static float realtimeSinceStartup { get { return (float)Player.time; } }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1136 by 720 screen, whatever the console; Unity reports the actual window or
		/// display size.
		/// </summary>
		public static int width { get { return 1136; } }
		public static int height { get { return 720; } }
	}

	public static class Application
	{
		/// <summary>The Assets folder copied beside the program.</summary>
		public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }
		/// <summary>The writable folder for the player's data: the working directory.</summary>
		public static string persistentDataPath { get { return Directory.GetCurrentDirectory(); } }
		public static void Quit() { Debug.Log("Application.Quit"); Player.quit = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(ReferenceEquals(message, null) ? "Null" : message.ToString()); }
		/// <summary>Debug lines are drawn only in the editor's scene view.</summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	/// <summary>Integer preferences, kept in PlayerPrefs.txt in the working directory.</summary>
	public static class PlayerPrefs
	{
		const string File = "PlayerPrefs.txt";
		static Dictionary<string, int> _values;

		static Dictionary<string, int> Values
		{
			get
			{
				if (_values == null)
				{
					_values = new Dictionary<string, int>();
					if (System.IO.File.Exists(File))
						foreach (string line in System.IO.File.ReadAllLines(File))
						{
							int eq = line.LastIndexOf('=');
							if (eq > 0) _values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1), CultureInfo.InvariantCulture);
						}
				}
				return _values;
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return Values.TryGetValue(key, out v) ? v : defaultValue; }

		/// <summary>
		/// Each SetInt rewrites the whole file at once, while Unity keeps changes in memory until
		/// PlayerPrefs.Save or quitting.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in Values) lines.Add(pair.Key + "=" + pair.Value);
			System.IO.File.WriteAllLines(File, lines);
		}

		public static void DeleteAll()
		{
			_values = new Dictionary<string, int>();
			System.IO.File.Delete(File);
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class AudioClip : Object { }

	public static class Resources
	{
		/// <summary>A file of that name, any extension, under dataPath/Resources: .xml/.txt give a TextAsset,
		/// sound files an AudioClip; none gives null.</summary>
		public static Object Load(string path)
		{
			string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
			{
				string ext = Path.GetExtension(file).ToLowerInvariant();
				string name = Path.GetFileNameWithoutExtension(file);
				if (ext == ".xml" || ext == ".txt") return new TextAsset { name = name, text = System.IO.File.ReadAllText(file) };
				if (ext == ".wav" || ext == ".ogg" || ext == ".mp3") return new AudioClip { name = name };
			}
			return null;
		}
	}

	/// <summary>Plays nothing audible; keeps the state that the text screen shows.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, playOnAwake = true;
		public float volume = 1;
		bool _playing;
		public bool isPlaying { get { return _playing; } }
		public void Play() { _playing = clip != null; }
		public void Stop() { _playing = false; }
		public void Pause() { _playing = false; }
		public void PlayOneShot(AudioClip oneShot) { }
	}

	public class GUISkin : Object { }

	/// <summary>Immediate-mode GUI; rects have their origin at the top left of the screen.</summary>
	public static class GUI
	{
		public static GUISkin skin { get; set; }

		public static bool Button(Rect position, string text)
		{
			Player.gui.Add("button \"" + text + "\" at " + Place(position));
			// True on the frame the mouse goes down inside the rect; Unity's GUI.Button returns
			// true on release instead.
			return Input.down && position.Contains(new Vector2(Input.position.x, Screen.height - Input.position.y));
		}

		public static void Label(Rect position, string text) { Player.gui.Add("label \"" + text + "\" at " + Place(position)); }

		static string Place(Rect r) { return ((int)(r.x + r.width / 2)) + " " + ((int)(Screen.height - r.y - r.height / 2)); }
	}
}
