// Stand-in for the Unity engine's player loop and for the host side that Unity itself plays (not
// Unity's code): a loaded scene's objects, the frame and fixed steps with their messages, delayed
// destruction, cloning, and the host's input, clicks and reading of the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
	public static class Host
	{
		public const float FrameTime = 0.02f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(Object target, float at)> destroying = new List<(Object, float)>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static List<string> drawing = new List<string>(), drawn = new List<string>(), sounds = new List<string>();
		static HashSet<string> clicks = new HashSet<string>(), clicked = new HashSet<string>();
		static float fixedTime;
		static string prefsFile = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Program", "PlayerPrefs.json");

		// The file that keeps PlayerPrefs; a test points it elsewhere.
		public static string PrefsFile
		{
			get { return prefsFile; }
			set { prefsFile = value; PlayerPrefs.Reload(); }
		}

		// Unloads the scene, as before another is loaded.
		public static void Reset()
		{
			objects.Clear();
			destroying.Clear();
			drawn.Clear();
			sounds.Clear();
			Input.axes.Clear();
			Input.next.Clear();
			Time.time = Time.realtimeSinceStartup = fixedTime = 0;
			Time.timeScale = 1;
			clicks.Clear();
		}

		// A prefab: an object that is kept out of the scene, for Instantiate to copy.
		public static GameObject Prefab(string name)
		{
			return new GameObject(name) { asset = true };
		}

		internal static IEnumerable<GameObject> Scene() { return objects.Where(o => o.activeInHierarchy).ToList(); }
		internal static IEnumerable<Component> Live(Type type) { return Scene().SelectMany(o => o.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed); }
		static List<MonoBehaviour> Scripts() { return Live(typeof(MonoBehaviour)).Cast<MonoBehaviour>().ToList(); }

		// Unity finds a message by name at any access level, the most derived first.
		internal static void Call(MonoBehaviour target, string message, object value = null)
		{
			Type type = target.GetType();
			if (!methods.TryGetValue((type, message), out MethodInfo method))
			{
				for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == message);
				methods[(type, message)] = method;
			}
			if (method == null) return;
			try { method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value }); }
			catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
		}

		static bool Alive(MonoBehaviour m) { return m.enabled && !m.destroyed && m.gameObject.activeInHierarchy; }
		static void Send(string message) { foreach (MonoBehaviour m in Scripts()) if (m.started && Alive(m)) Call(m, message); }

		internal static void Wake(GameObject root)
		{
			foreach (MonoBehaviour m in root.GetComponentsInChildren<MonoBehaviour>().Where(m => !m.awakened && m.gameObject.activeInHierarchy))
			{
				m.awakened = true;
				Call(m, "Awake");
			}
		}

		public static void Step(float seconds)
		{
			for (int i = Mathf.RoundToInt(seconds / FrameTime); i > 0; i--) Frame();
		}

		public static void Frame()
		{
			Time.realtimeSinceStartup += FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.down = Input.next;
			Input.next = new HashSet<string>();
			clicked = clicks;
			clicks = new HashSet<string>();
			foreach (MonoBehaviour m in Scripts().Where(m => !m.started && Alive(m)))
			{
				m.started = true;
				Call(m, "Start");
			}
			float frameDelta = Time.deltaTime;
			Time.deltaTime = Time.fixedDeltaTime;
			for (fixedTime += frameDelta; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
			{
				Send("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = frameDelta;
			Send("Update");
			drawing = new List<string>();
			Send("OnGUI");
			drawn = drawing;
			foreach (var d in destroying.Where(d => d.at <= Time.time).ToList())
			{
				destroying.Remove(d);
				Kill(d.target);
			}
		}

		static void Kill(Object target)
		{
			if (target.destroyed) return;
			GameObject o = target as GameObject;
			if (o != null)
			{
				foreach (Transform child in o.transform) Kill(child.gameObject);
				foreach (Component c in o.components.ToList()) Kill(c);
				o.destroyed = true;
				o.transform.Attach(null);
				objects.Remove(o);
				return;
			}
			Component component = (Component)target;
			MonoBehaviour m = component as MonoBehaviour;
			if (m != null && m.awakened) Call(m, "OnDestroy");
			component.destroyed = true;
			if (!(component is Transform)) component.gameObject.components.Remove(component);
		}

		// Instantiate: copies a whole hierarchy with its components and their public fields;
		// references into the copied hierarchy point into the copy.
		internal static GameObject Clone(GameObject original, Vector3? position, Quaternion? rotation)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy(original, null, map);
			copy.name = original.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
			{
				for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).Where(f => !typeof(Delegate).IsAssignableFrom(f.FieldType)))
						f.SetValue(pair.Value, Map(f.GetValue(pair.Key), map));
				if (pair.Key is Behaviour b) ((Behaviour)pair.Value).enabled = b.enabled;
			}
			Wake(copy);
			return copy;
		}

		static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag, active = original.active };
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.Attach(parent);
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components.Where(c => !(c is Transform)))
			{
				Component made = (Component)Activator.CreateInstance(c.GetType());
				made.gameObject = copy;
				copy.components.Add(made);
				map[c] = made;
			}
			foreach (Transform child in original.transform) Copy(child.gameObject, copy.transform, map);
			return copy;
		}

		static object Map(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
			if (!(value is Array a)) return value;
			Array copy = (Array)a.Clone();
			for (int i = 0; i < copy.Length; i++) copy.SetValue(Map(copy.GetValue(i), map), i);
			return copy;
		}

		internal static void Draw(string text) { drawing.Add(text); }
		internal static bool Clicked(string caption) { return clicked.Contains(caption); }
		internal static void Sound(AudioClip clip) { if (clip != null) sounds.Add(clip.name); }

		public static void SetAxis(string name, float value) { Input.axes[name] = value; }
		public static void Press(string button) { Input.next.Add(button); }

		// Clicks a GUI button drawn in the last frame (it answers in the next frame), or else the
		// active UI button of that name at once. Says whether there was one.
		public static bool Click(string caption)
		{
			if (drawn.Contains("[" + caption + "]"))
			{
				clicks.Add(caption);
				return true;
			}
			UnityEngine.UI.Button button = Live(typeof(UnityEngine.UI.Button)).Cast<UnityEngine.UI.Button>().FirstOrDefault(b => b.name == caption && b.enabled);
			button?.onClick.Invoke();
			return button != null;
		}

		// What the screen shows: what the GUI drew in the last frame, then the active UI's texts
		// and buttons.
		public static List<string> Screen()
		{
			List<string> shown = drawn.ToList();
			foreach (Component c in Live(typeof(Behaviour)).Where(c => ((Behaviour)c).enabled))
			{
				if (c is UnityEngine.UI.Text text && text.text != string.Empty) shown.Add(text.text);
				if (c is UnityEngine.UI.Button) shown.Add("[" + c.name + "]");
			}
			return shown;
		}

		// The names of the clips played since the last call.
		public static List<string> Sounds()
		{
			List<string> played = sounds.ToList();
			sounds.Clear();
			return played;
		}
	}
}
