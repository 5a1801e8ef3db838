// Stand-in for the Unity engine's services (Unity is not on this machine): time, input, screen, camera,
// assets, saved values, sound and GUI, with no device and no renderer. Sound and GUI draws are recorded
// so that the start program can print what was heard and shown.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime;
		/// <summary>
		/// Here this returns the summed frame time, while in Unity it is real time since startup.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static void Quit() { PlayerLoop.quitting = true; }
	}

	public static class Debug
	{
		/// <summary>
		/// Messages are written to standard error here instead of Unity's log.
		/// </summary>
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public static class Screen
	{
		public static int width = 720, height = 1280;
	}

	public enum KeyCode { None, Escape, F1 }
	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>What the start program sets for the next frame.</summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		public static bool mouseHeld, mouseUp;
		public static KeyCode keyDown;
		public static int touchCount { get { return touches.Length; } }
		/// <summary>
		/// The button number is ignored here, while Unity reports each mouse button separately.
		/// </summary>
		public static bool GetMouseButton(int button) { return mouseHeld; }
		public static bool GetMouseButtonUp(int button) { return mouseUp; }
		public static bool GetKeyDown(KeyCode key) { return keyDown == key; }
	}

	public class Camera : Behaviour
	{
		public float aspect = (float)Screen.width / Screen.height, orthographicSize = 5f;

		public static Camera main
		{
			get { return PlayerLoop.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / (2f * orthographicSize * aspect) * Screen.width + Screen.width / 2f, (p.y - c.y) / (2f * orthographicSize) * Screen.height + Screen.height / 2f, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) / Screen.width * 2f * orthographicSize * aspect, c.y + (p.y - Screen.height / 2f) / Screen.height * 2f * orthographicSize, p.z);
		}
	}

	public class AudioClip : Object { }
	public class Texture2D : Object { }
	public class Sprite : Object { }
	public class TextAsset : Object { public string text; }

	public class AudioSource : Behaviour
	{
		public static readonly List<string> heard = new List<string>();
		public float volume = 1f;
		public void PlayOneShot(AudioClip clip) { if (volume > 0f) heard.Add(clip.name); }
	}

	public class SpriteRenderer : Component
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>Registers an asset; a prefab leaves the scene until it is instantiated.</summary>
		public static void Add(string path, Object asset)
		{
			assets[path] = asset;
			if (asset is GameObject prefab)
			{
				prefab.Tree().ToList().ForEach(o => PlayerLoop.objects.Remove(o));
			}
		}

		public static Object Load(string path, Type type = null)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			// The type argument is ignored here, while Unity returns only an asset of the
			// requested type.
			return assets.TryGetValue(path, out Object o) ? o : File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
		}
	}

	/// <summary>Saved values, kept in a file between runs; path is a setting.</summary>
	public static class PlayerPrefs
	{
		public static string path = "playerprefs.txt";
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values
		{
			get { return values = values ?? (File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>()); }
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out int v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
	}

	/// <summary>Records the frame's draws.</summary>
	public static class GUI
	{
		public static readonly List<string> labels = new List<string>();
		public static int textures;
		public static Color color;
		/// <summary>
		/// The position and style are ignored; only the text is kept.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style = null) { labels.Add(text); }
		public static void DrawTexture(Rect position, Texture2D image) { textures++; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { PlayerLoop.sceneToLoad = sceneName; }
	}
}
