// Stand-in for the Unity engine: assets, PlayerPrefs (in memory, and in a file that the host names), Resources, audio, light, render settings, camera, animator, particles, input, screen, Application, Debug, WWW, NavMeshAgent and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetColor(string name, Color value) { colors[name] = value; }
		public void SetFloat(string name, float value) { floats[name] = value; }
	}

	// Kept in memory, and in the file that the host names (read on first use, written on each change)
	// so that a game goes on from one start to the next; in memory only when no file is named (tests).
	public static class PlayerPrefs
	{
		public static string file;
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				// One value a line: type, key and value, tab-separated.
				if (file != null && File.Exists(file))
					foreach (string[] p in File.ReadAllLines(file).Select(l => l.Split('\t')))
						values[p[1]] = p[0] == "int" ? int.Parse(p[2], CultureInfo.InvariantCulture) : (object)float.Parse(p[2], CultureInfo.InvariantCulture);
				return values;
			}
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			Save();
		}

		static void Save()
		{
			if (file == null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllLines(file, values.Select(v => (v.Value is int ? "int\t" : "float\t") + v.Key + "\t" + Convert.ToString(v.Value, CultureInfo.InvariantCulture)));
		}

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) { Set(key, value); }
		public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static bool HasKey(string key) => Values.ContainsKey(key);

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}
	}

	public static class Resources
	{
		// The file under Resources/ beside the program whose path without extension is path.
		public static T Load<T>(string path) where T : Object
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			if (typeof(T) != typeof(TextAsset) || !Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
			{
				string rel = Path.GetRelativePath(dir, f).Replace('\\', '/');
				if (rel.Substring(0, rel.Length - Path.GetExtension(rel).Length) == path)
					return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileNameWithoutExtension(f) } as T;
			}
			return null;
		}
	}

	public class AudioSource : Behaviour
	{
		// Every clip given to Play and PlayOneShot, in order, heard or not.
		public List<AudioClip> played = new List<AudioClip>();

		public AudioClip clip { get; set; }
		public bool loop { get; set; }

		public void Play() { Speak(clip); }
		public void PlayOneShot(AudioClip clip) { Speak(clip); }

		// The speaker: each clip started is heard as a line, unless the listener is paused.
		void Speak(AudioClip started)
		{
			played.Add(started);
			if (started && !AudioListener.pause) Console.WriteLine("sound " + started.name);
		}
	}

	public static class AudioListener
	{
		public static bool pause { get; set; }
	}

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
	}

	public class LensFlare : Behaviour { }

	public static class RenderSettings
	{
		public static Color fogColor { get; set; }
		public static Material skybox { get; set; }
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; }

		static RenderSettings() { Reset(); }

		internal static void Reset()
		{
			fogColor = Color.grey;
			skybox = new Material { name = "Skybox" };
			fogStartDistance = 0f;
			fogEndDistance = 300f;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView { get; } = 60f;
		public float farClipPlane { get; set; } = 1000f;

		// The first enabled camera of an active object tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (Camera cam in FindObjectsOfType<Camera>())
					if (cam.enabled && cam.CompareTag("MainCamera")) return cam;
				return null;
			}
		}

		// Pixels from the bottom left corner of the screen; z is the depth along the camera's forward.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float k = Screen.height * 0.5f / (p.z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad));
			return new Vector3(Screen.width * 0.5f + p.x * k, Screen.height * 0.5f + p.y * k, p.z);
		}
	}

	public class Animator : Behaviour
	{
		// Every trigger set, in order.
		public List<string> triggers = new List<string>();

		public void SetTrigger(string name) { triggers.Add(name); }
	}

	public class ParticleSystem : Component
	{
		internal float gravityModifierMultiplier;
		internal bool emissionEnabled = true;

		public MainModule main => new MainModule(this);
		public EmissionModule emission => new EmissionModule(this);

		// The modules write through to their system.
		public struct MainModule
		{
			readonly ParticleSystem system;

			internal MainModule(ParticleSystem system) { this.system = system; }

			public float gravityModifierMultiplier { get { return system.gravityModifierMultiplier; } set { system.gravityModifierMultiplier = value; } }
		}

		public struct EmissionModule
		{
			readonly ParticleSystem system;

			internal EmissionModule(ParticleSystem system) { this.system = system; }

			public bool enabled { get { return system.emissionEnabled; } set { system.emissionEnabled = value; } }
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
	}

	public static class Application
	{
		public static bool isMobilePlatform => false;

		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class Input
	{
		public static Vector3 mousePosition { get; set; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	// A real HTTP GET, started by the constructor (the game sends no postData).
	public class WWW
	{
		static readonly HttpClient http = new HttpClient(new HttpClientHandler { UseCookies = false });
		readonly Task task;

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			task = Fetch(url, headers);
		}

		async Task Fetch(string url, Dictionary<string, string> headers)
		{
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, url);
				if (headers != null)
					foreach (KeyValuePair<string, string> h in headers) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
				using (HttpResponseMessage response = await http.SendAsync(request))
				{
					byte[] body = await response.Content.ReadAsByteArrayAsync();
					Dictionary<string, string> found = new Dictionary<string, string>();
					foreach (var h in response.Headers.Concat(response.Content.Headers)) found[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					responseHeaders = found;
					text = Encoding.UTF8.GetString(body);
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public bool isDone => task.IsCompleted;
		public string text { get; private set; } = "";
		public string error { get; private set; }
		public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
	}
}

namespace UnityEngine.AI
{
	public class NavMeshPath
	{
		public Vector3[] corners { get; internal set; } = new Vector3[0];
	}

	// No navigation mesh here: the path to a destination is the straight line to it; the agent does not move by itself.
	public class NavMeshAgent : Behaviour
	{
		Vector3[] corners = new Vector3[0];

		public bool hasPath => corners.Length > 0;
		public NavMeshPath path => new NavMeshPath { corners = (Vector3[])corners.Clone() };

		public bool SetDestination(Vector3 target)
		{
			corners = new[] { transform.position, target };
			return true;
		}
	}
}
