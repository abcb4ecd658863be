// Stand-in for the Unity engine's services (it can't run here): time, screen, an orthographic
// camera, input state that the host sets, logging, application and scene loading, resources, player
// prefs kept in memory (the host loads and saves them to a file), blank placeholder sprites and
// their renderers, physics types that carry state only (no simulation), and sound that logs what
// would play.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1, deltaTime, unscaledDeltaTime, time, unscaledTime;
		internal static void advance(float dt)
		{
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
	}

	public static class Screen
	{
		public static int width = 640, height = 1136;
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 2;
		public static Camera main
		{
			get
			{
				GameObject g = Runner.objects.FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy && o.GetComponent<Camera>() != null);
				return g == null ? null : g.GetComponent<Camera>();
			}
		}
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			// Camera rotation is ignored in this stub, unlike Unity, which maps the point through
			// the camera's full transform.
			return new Vector3(p.x + (v.x * 2 - 1) * orthographicSize * aspect, p.y + (v.y * 2 - 1) * orthographicSize, p.z + v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z)); }
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			return new Vector3(((w.x - p.x) / (orthographicSize * aspect) + 1) * 0.5f * Screen.width, ((w.y - p.y) / orthographicSize + 1) * 0.5f * Screen.height, w.z - p.z);
		}
	}

	public enum KeyCode { A, D, F, G, H, J, S, Space }

	public static class Input
	{
		static HashSet<string> _held = new HashSet<string>(), _down = new HashSet<string>(), _up = new HashSet<string>();
		public static Vector3 mousePosition;
		// The host presses and releases keys ("space", "a", "mouse0"); edges last one frame.
		public static void setKey(string key, bool down)
		{
			if (down) { _held.Add(key); _down.Add(key); }
			else { _held.Remove(key); _up.Add(key); }
		}
		internal static void endFrame() { _down.Clear(); _up.Clear(); }
		public static bool GetKey(string key) { return _held.Contains(key); }
		public static bool GetKeyDown(string key) { return _down.Contains(key); }
		public static bool GetKeyUp(string key) { return _up.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return GetKeyUp(key.ToString().ToLowerInvariant()); }
		public static bool GetMouseButton(int b) { return GetKey("mouse" + b); }
		public static bool GetMouseButtonDown(int b) { return GetKeyDown("mouse" + b); }
		public static bool GetMouseButtonUp(int b) { return GetKeyUp("mouse" + b); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		// Lines drawn in the editor only: nothing is drawn here.
		public static void DrawLine(Vector3 from, Vector3 to, Color color) { }
	}

	public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, WindowsEditor, IPhonePlayer, Android, WebGLPlayer }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static int targetFrameRate;
		// The scene is swapped at the end of the frame.
		public static void LoadLevel(string name) { Runner.requestLoad(name); }
		/// <summary>
		/// This only logs in this stub, where Unity opens the URL. Quit below also only logs, where
		/// Unity closes the player.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("[application] open url " + url); }
		public static void Quit() { Debug.Log("[application] quit"); }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			// Reads a file of that name with any extension from a Resources folder beside the
			// program, and gives null for every type but TextAsset. Unity loads any asset type
			// from its built resources.
			if (file == null || typeof(T) != typeof(TextAsset)) return null;
			return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } as T;
		}
		/// <summary>
		/// Does nothing in this stub, while Unity frees unused assets and returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> _values = new Dictionary<string, string>();
		// The file that Save writes to, set by the host (none: kept in memory only).
		public static string file;

		public static void load(string path)
		{
			file = path;
			_values.Clear();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0) _values[line.Substring(0, tab)] = line.Substring(tab + 1);
			}
		}
		public static void Save()
		{
			// Writes every key as a tab-separated text line, and only when the host has set a
			// file. With none, prefs are lost on exit, unlike Unity, which writes to its own
			// store.
			if (file != null) File.WriteAllLines(file, _values.Select(p => p.Key + "\t" + p.Value));
		}
		public static void DeleteAll() { _values.Clear(); }
		public static bool HasKey(string key) { return _values.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? int.Parse(_values[key], CultureInfo.InvariantCulture) : defaultValue; }
		public static void SetInt(string key, int value) { _values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static float GetFloat(string key, float defaultValue = 0) { return HasKey(key) ? float.Parse(_values[key], CultureInfo.InvariantCulture) : defaultValue; }
		public static void SetFloat(string key, float value) { _values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
	}

	// Missing art: a blank placeholder with a size in world units.
	public class Sprite : Object
	{
		public Bounds bounds;
		public Sprite(string name, float width, float height)
		{
			this.name = name;
			bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0));
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		protected virtual Vector3 size { get { return Vector3.zero; } }
		// The box around the renderer in world space.
		public Bounds bounds
		{
			get
			{
				// Assumes the sprite is centred on its transform and flattens z to 0, while
				// Unity's bounds follow the sprite's pivot and keep the object's z.
				Vector3 e = size * 0.5f, min = transform.position, max = min;
				foreach (var c in new[] { new Vector3(-e.x, -e.y), new Vector3(e.x, -e.y), new Vector3(-e.x, e.y), new Vector3(e.x, e.y) })
				{
					Vector3 p = transform.TransformPoint(c);
					min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), 0);
					max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), 0);
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		protected override Vector3 size { get { return sprite == null ? Vector3.zero : sprite.bounds.size; } }
	}

	public class Collider2D : Behaviour
	{
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size;
	}

	public class EdgeCollider2D : Collider2D
	{
		public Vector2[] points;
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public Vector2 velocity;
	}

	public class Collision2D
	{
		public GameObject gameObject;
		public Collider2D collider;
	}

	// A blank clip: it has a name and a length, and no samples.
	public class AudioClip : Object
	{
		public float length;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	// The sound device's stand-in: logs what plays, loops and stops, and at what volume.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop;
		bool _playing;
		float _end;
		public bool isPlaying { get { return _playing && (loop || Time.unscaledTime < _end); } }
		public void Play()
		{
			_playing = true;
			_end = Time.unscaledTime + clip.length / Math.Max(pitch, 0.01f);
			Debug.Log(string.Format(CultureInfo.InvariantCulture, "[sound] {0} {1} volume {2:0.##} pitch {3:0.##}", loop ? "loop" : "play", clip.name, volume, pitch));
		}
		public void PlayOneShot(AudioClip oneShot, float volumeScale = 1)
		{
			Debug.Log(string.Format(CultureInfo.InvariantCulture, "[sound] play {0} volume {1:0.##} pitch {2:0.##}", oneShot.name, volume * volumeScale, pitch));
		}
		public void Stop()
		{
			if (isPlaying) Debug.Log("[sound] stop " + clip.name);
			_playing = false;
		}
	}
}
