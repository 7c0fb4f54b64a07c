// Stand-in for the Unity engine (not Unity's code): time, plain sphere physics, and the data-only
// parts of a renderer, a sound system, the immediate-mode GUI, input and saved preferences.
// Nothing is drawn and nothing sounds: what would be is kept for the host to read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using StandIn;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		public static float realtimeSinceStartup { get; internal set; }
	}

	// Every collider is a sphere of its radius, scaled with its object.
	public class Collider : Behaviour
	{
		public float radius = 1;
		internal float worldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true, isKinematic;

		/// <summary>
		/// Adds force times falloff straight to velocity and ignores mass; Unity's default mode
		/// applies it as a force over one physics step, divided by mass.
		/// </summary>
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier = 0)
		{
			Vector3 away = transform.position - (position - Vector3.up * upwardsModifier);
			float falloff = radius > 0 ? Mathf.Clamp01(1 - away.magnitude / radius) : 1;
			velocity += away.normalized * force * falloff;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Host.Live(typeof(Collider)).Cast<Collider>().Where(c => c.enabled && Vector3.Distance(c.transform.position, position) <= radius + c.worldRadius).ToArray();
		}

		// The nearest sphere the ray enters; spheres that hold its origin are passed over.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			Vector3 d = direction.normalized;
			foreach (Collider c in OverlapSphere(origin, float.PositiveInfinity))
			{
				Vector3 o = origin - c.transform.position;
				float r = c.worldRadius, b = Vector3.Dot(o, d), disc = b * b - (o.sqrMagnitude - r * r);
				float t = -b - (float)Math.Sqrt(Math.Max(disc, 0));
				if (o.sqrMagnitude > r * r && disc >= 0 && t >= 0 && t < hit.distance)
					hit = new RaycastHit { point = origin + d * t, distance = t, collider = c };
			}
			return hit.collider != null;
		}

		internal static void Step(float dt)
		{
			foreach (Rigidbody body in Host.Live(typeof(Rigidbody)).Cast<Rigidbody>().Where(b => !b.isKinematic))
			{
				if (body.useGravity) body.velocity += gravity * dt;
				body.transform.position += body.velocity * dt;
			}
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public static Camera main { get { return Host.Live(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }

		public Vector3 WorldToScreenPoint(Vector3 point)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (point - transform.position);
			float f = Screen.height / 2 / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) / Math.Max(Math.Abs(p.z), 1e-3f);
			return new Vector3(Screen.width / 2 + p.x * f, Screen.height / 2 + p.y * f, p.z);
		}
	}

	public class Light : Behaviour { public float intensity = 1; }
	public class Canvas : Behaviour { }
	public class MeshRenderer : Component { }
	public class AudioListener : Behaviour { }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; } = true;
		public bool isStopped { get { return !isPlaying; } }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Texture : Object { public int width = 32, height = 32; }
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class AudioClip : Object
	{
		// Unity makes clips from sound files; a blank one only has a name.
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop, isPlaying;
		public void Play() { isPlaying = true; Host.Sound(clip); }
		/// <summary>
		/// The delay is ignored and the clip starts at once; Unity starts it after delay seconds.
		/// </summary>
		public void PlayDelayed(float delay) { Play(); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Host.Sound(clip); }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public static class RenderSettings
	{
		public static float ambientIntensity = 1;
	}

	public enum TextAnchor { UpperLeft }
	public class GUIStyle { public TextAnchor alignment; }
	public class GUISkin : Object { public GUIStyle label = new GUIStyle(); }

	// What is drawn in a frame is kept as text: labels as they are, textures as (name) and
	// buttons as [caption]. A button returns true in the frame after the host clicked it.
	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		public static Color color = Color.white;
		public static Matrix4x4 matrix;
		public static void Label(Rect position, string text) { Host.Draw(text); }
		public static void DrawTexture(Rect position, Texture image) { Host.Draw("(" + image.name + ")"); }
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { DrawTexture(position, image); }
		public static bool Button(Rect position, string text) { Host.Draw("[" + text + "]"); return Host.Clicked(text); }
	}

	public static class GUIUtility
	{
		/// <summary>
		/// Empty, so GUI.matrix is left as it is; in Unity this call rotates GUI.matrix about the
		/// pivot.
		/// </summary>
		public static void RotateAroundPivot(float angle, Vector2 pivot) { }
	}

	public static class Input
	{
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static HashSet<string> down = new HashSet<string>(), next = new HashSet<string>();
		public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0; }
		public static bool GetButtonDown(string name) { return down.Contains(name); }
	}

	// Kept in a JSON file, so values outlive a run.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static Dictionary<string, string> Values
		{
			get { return values ??= File.Exists(Host.PrefsFile) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Host.PrefsFile)) : new Dictionary<string, string>(); }
		}
		internal static void Reload() { values = null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return int.TryParse(GetString(key), out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
		public static void SetString(string key, string value)
		{
			Values[key] = value;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(Host.PrefsFile)));
			// Every set rewrites the file at once; Unity's PlayerPrefs keeps changes in memory
			// until Save is called or the game quits.
			File.WriteAllText(Host.PrefsFile, JsonSerializer.Serialize(Values));
		}
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Gives the machine's name, where Unity gives an identifier taken from the device.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}
}
