// A plain stand-in for the Unity engine: the frame loop that a host calls, with scripts' Start and
// Update, 2D triggers, coroutines, Invoke, animations, deferred destroys and scene loads; and the
// engine's static services (time, input, saved prefs, scenes, logging).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// The side of the stand-in that a host drives; not part of the engine's own API.
	public static class engine
	{
		// Game time of one frame; frames run as fast as the machine allows.
		public static float step = 0.02f;
		public static double now;
		public static int frames;
		public static Action<string> output = Console.WriteLine;
		public static Action<string> build;
		public static string prefs_file;
		public static bool quit_asked;
		public static List<string> opened = new List<string>();
		public static Vector3 mouse;
		public static bool any_key_down;
		public static HashSet<KeyCode> keys_up = new HashSet<KeyCode>();

		internal static string scene_name = "";
		internal static string pending_scene;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> to_destroy = new List<Object>();
		internal static Dictionary<string, string> prefs = new Dictionary<string, string>();
		static List<routine> routines = new List<routine>();
		static List<invocation> invocations = new List<invocation>();
		static List<(BoxCollider2D, BoxCollider2D)> touching = new List<(BoxCollider2D, BoxCollider2D)>();

		class routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			public double until;
			public int after_frame;
			public bool done;
		}

		class invocation
		{
			public MonoBehaviour owner;
			public string name;
			public double at;
		}

		// Clears everything, then loads the first scene at the end of the next frame.
		public static void reset(string first_scene)
		{
			objects.Clear();
			to_destroy.Clear();
			routines.Clear();
			invocations.Clear();
			touching.Clear();
			prefs.Clear();
			opened.Clear();
			quit_asked = false;
			now = 0;
			frames = 0;
			scene_name = "";
			pending_scene = first_scene;
			if (prefs_file != null && File.Exists(prefs_file))
			{
				foreach (var line in File.ReadAllLines(prefs_file))
				{
					var parts = line.Split('\t');
					if (parts.Length == 2) prefs[parts[0]] = parts[1];
				}
			}
			end_of_frame();
		}

		// Takes a built hierarchy out of the scene: a prefab, which only Instantiate copies.
		public static void asset(GameObject root)
		{
			objects.Remove(root);
			foreach (var child in root.transform.children) asset(child.gameObject);
		}

		public static IEnumerable<KeyValuePair<string, string>> saved_prefs { get { return prefs.OrderBy(p => p.Key); } }

		internal static void save_prefs()
		{
			if (prefs_file != null) File.WriteAllLines(prefs_file, prefs.Select(p => p.Key + "\t" + p.Value));
		}

		public static void frame()
		{
			var behaviours = scene_components<MonoBehaviour>().ToList();
			foreach (var b in behaviours)
			{
				if (!b.started && !b.destroyed && b.isActiveAndEnabled)
				{
					b.started = true;
					call(b, "Start");
				}
			}
			foreach (var b in behaviours)
			{
				if (b.started && !b.destroyed && b.isActiveAndEnabled) call(b, "Update");
			}
			// Triggers are checked after every Update here, while Unity runs physics and sends its
			// trigger messages before Update.
			triggers();
			foreach (var r in routines.ToList())
			{
				if (!r.done && frames > r.after_frame && now >= r.until - 1e-6) advance(r);
			}
			routines.RemoveAll(r => r.done);
			foreach (var i in invocations.Where(i => now >= i.at - 1e-6).ToList())
			{
				invocations.Remove(i);
				if (!i.owner.destroyed) call(i.owner, i.name);
			}
			foreach (var a in scene_components<Animation>().ToList())
			{
				if (a.gameObject.activeInHierarchy) a.advance(step);
			}
			frames++;
			now += step;
			any_key_down = false;
			keys_up.Clear();
			end_of_frame();
		}

		static IEnumerable<T> scene_components<T>() where T : Component
		{
			return objects.ToList().SelectMany(o => o.components.ToList()).OfType<T>();
		}

		internal static void log_exception(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			var at = (e.StackTrace ?? "").Split('\n').FirstOrDefault(l => l.Trim().StartsWith("at "));
			output(e.GetType().Name + ": " + e.Message + (at == null ? "" : " (" + at.Trim() + ")"));
		}

		static MethodInfo method(Type type, string name, int arguments)
		{
			for (; type != null; type = type.BaseType)
			{
				var found = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments);
				if (found != null) return found;
			}
			return null;
		}

		// Calls a method by name, as the engine sends its messages; an exception is logged and the
		// frame goes on.
		internal static object call(object target, string name, params object[] arguments)
		{
			var m = method(target.GetType(), name, arguments.Length);
			if (m == null) return null;
			try
			{
				return m.Invoke(target, arguments);
			}
			catch (Exception e)
			{
				log_exception(e);
				return null;
			}
		}

		internal static Coroutine start_coroutine(MonoBehaviour owner, string name)
		{
			var body = call(owner, name) as IEnumerator;
			if (body == null) return null;
			var r = new routine { owner = owner, name = name, body = body };
			routines.Add(r);
			advance(r);
			return new Coroutine();
		}

		static void advance(routine r)
		{
			try
			{
				if (r.owner.destroyed || !r.body.MoveNext())
				{
					r.done = true;
					return;
				}
			}
			catch (Exception e)
			{
				log_exception(e);
				r.done = true;
				return;
			}
			r.after_frame = frames;
			r.until = 0;
			if (r.body.Current is WaitForSeconds w) r.until = now + w.seconds;
			// WaitForSecondsRealtime counts the same game time as WaitForSeconds in this stub,
			// unlike Unity, where it counts unscaled real time.
			if (r.body.Current is WaitForSecondsRealtime wr) r.until = now + wr.seconds;
		}

		internal static void stop_coroutine(MonoBehaviour owner, string name)
		{
			foreach (var r in routines)
			{
				if (r.owner == owner && r.name == name) r.done = true;
			}
		}

		internal static void stop_coroutines(GameObject root)
		{
			foreach (var r in routines)
			{
				for (var t = r.owner.transform; t != null; t = t.parent)
				{
					if (t.gameObject == root) r.done = true;
				}
			}
		}

		internal static void invoke(MonoBehaviour owner, string name, float delay)
		{
			invocations.Add(new invocation { owner = owner, name = name, at = now + delay });
		}

		static Rigidbody2D body(Component c)
		{
			for (var t = c.transform; t != null; t = t.parent)
			{
				var found = t.GetComponent<Rigidbody2D>();
				if (found != null) return found;
			}
			return null;
		}

		static bool overlap(BoxCollider2D a, BoxCollider2D b)
		{
			Vector3 pa = a.transform.position, pb = b.transform.position;
			Vector3 sa = Vector3.Scale(a.transform.lossyScale, (a.transform as RectTransform).size);
			Vector3 sb = Vector3.Scale(b.transform.lossyScale, (b.transform as RectTransform).size);
			return Math.Abs(pa.x - pb.x) < (Math.Abs(sa.x) + Math.Abs(sb.x)) / 2 && Math.Abs(pa.y - pb.y) < (Math.Abs(sa.y) + Math.Abs(sb.y)) / 2;
		}

		// Boxes at their world positions, of their rect size times their world scale. Colliders on
		// one body don't meet; a message goes to the collider's object and to its body's object.
		// Ended contacts are told before new ones.
		static void triggers()
		{
			var colliders = scene_components<BoxCollider2D>().Where(c => c.enabled && c.gameObject.activeInHierarchy && (body(c) == null || body(c).simulated)).ToList();
			var now_touching = new List<(BoxCollider2D, BoxCollider2D)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					var a = colliders[i];
					var b = colliders[j];
					// Any two BoxCollider2D on different bodies, or with no body at all, get
					// trigger messages here, unlike Unity, which sends OnTriggerEnter2D only when
					// a collider is a trigger and a Rigidbody2D is involved.
					if ((body(a) == null || body(a) != body(b)) && overlap(a, b)) now_touching.Add((a, b));
				}
			}
			foreach (var pair in touching.Where(p => !now_touching.Contains(p) && !now_touching.Contains((p.Item2, p.Item1))))
			{
				send(pair.Item1, "OnTriggerExit2D", pair.Item2);
				send(pair.Item2, "OnTriggerExit2D", pair.Item1);
			}
			foreach (var pair in now_touching.Where(p => !touching.Contains(p) && !touching.Contains((p.Item2, p.Item1))))
			{
				send(pair.Item1, "OnTriggerEnter2D", pair.Item2);
				send(pair.Item2, "OnTriggerEnter2D", pair.Item1);
			}
			touching = now_touching;
		}

		static void send(BoxCollider2D to, string message, BoxCollider2D other)
		{
			if (to.destroyed) return;
			var targets = new List<GameObject> { to.gameObject };
			var b = body(to);
			if (b != null && b.gameObject != to.gameObject) targets.Add(b.gameObject);
			foreach (var target in targets)
			{
				foreach (var script in target.components.OfType<MonoBehaviour>().ToList())
				{
					call(script, message, other);
				}
			}
		}

		static void destroy(GameObject o)
		{
			o.destroyed = true;
			foreach (var c in o.components) c.destroyed = true;
			stop_coroutines(o);
			foreach (var child in o.transform.children.ToList()) destroy(child.gameObject);
			objects.Remove(o);
		}

		static void end_of_frame()
		{
			if (to_destroy.Count > 0)
			{
				foreach (var o in to_destroy.ToList())
				{
					if (o is GameObject g)
					{
						if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
						destroy(g);
					}
					else
					{
						o.destroyed = true;
					}
				}
				to_destroy.Clear();
				// On the engine's runtime, List.Remove(null) finds destroyed objects through
				// Object.Equals; .NET's lists never call Equals for null, so destroyed objects
				// leave the scripts' lists here, at the end of the frame.
				foreach (var b in scene_components<MonoBehaviour>())
				{
					for (var t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
					{
						foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							if (field.GetValue(b) is List<GameObject> list) list.RemoveAll(item => item.destroyed);
						}
					}
				}
			}
			routines.RemoveAll(r => r.done || r.owner.destroyed);
			invocations.RemoveAll(i => i.owner.destroyed);
			if (pending_scene != null)
			{
				foreach (var o in objects.ToList()) destroy(o);
				routines.Clear();
				invocations.Clear();
				touching.Clear();
				scene_name = pending_scene;
				pending_scene = null;
				build?.Invoke(scene_name);
			}
		}
	}

	public class Coroutine { }

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForSecondsRealtime
	{
		internal float seconds;
		public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;
		public Coroutine StartCoroutine(string methodName) { return engine.start_coroutine(this, methodName); }
		public void StopCoroutine(string methodName) { engine.stop_coroutine(this, methodName); }
		public void Invoke(string methodName, float time) { engine.invoke(this, methodName, time); }
		public static void print(object message) { Debug.Log(message); }
	}

	public static class Time
	{
		/// <summary>
		/// A fixed step here, unlike Unity, where deltaTime is the measured time of the last frame.
		/// </summary>
		public static float deltaTime { get { return engine.step; } }
	}

	/// <summary>
	/// Only two key codes exist in this stub, unlike Unity's full list.
	/// </summary>
	public enum KeyCode { Escape, Mouse0 }

	// True for the one frame in which the host presses or releases.
	public static class Input
	{
		public static Vector3 mousePosition { get { return engine.mouse; } }
		public static bool anyKeyDown { get { return engine.any_key_down; } }
		public static bool GetKeyUp(KeyCode key) { return engine.keys_up.Contains(key); }
	}

	public class Camera : Behaviour
	{
		static Camera the_main = new Camera();
		/// <summary>
		/// Always the same new Camera here, unlike Unity, where Camera.main is the enabled camera
		/// tagged MainCamera, or null.
		/// </summary>
		public static Camera main { get { return the_main; } }
		// Screen and world coincide here.
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		/// <summary>
		/// A plain field that changes nothing here, unlike Unity, where it sets the device's sleep
		/// timeout.
		/// </summary>
		public static int sleepTimeout;
	}

	public static class Debug
	{
		public static void Log(object message) { engine.output(message == null ? "Null" : message.ToString()); }
	}

	public static class Application
	{
		/// <summary>
		/// Only sets a flag that the host reads after each frame, unlike Unity, where the player
		/// quits.
		/// </summary>
		public static void Quit() { engine.quit_asked = true; }
		/// <summary>
		/// Only records the address for the host to print, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) { engine.opened.Add(url); }
	}

	public static class Resources
	{
		// The current scene's objects, inactive ones too.
		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			// Only GameObjects in engine.objects are searched, so a component type gives an empty
			// array and prefabs taken out by engine.asset are missed, unlike Unity, which also
			// returns components and loaded assets.
			return engine.objects.Where(o => !o.destroyed).OfType<T>().ToArray();
		}
	}

	// Kept in memory, and written to the host's file where it names one.
	public static class PlayerPrefs
	{
		public static int GetInt(string key, int defaultValue)
		{
			string value;
			int number;
			return engine.prefs.TryGetValue(key, out value) && value.StartsWith("i") && int.TryParse(value.Substring(1), out number) ? number : defaultValue;
		}
		/// <summary>
		/// Every set rewrites the whole file at once here, unlike Unity, which writes on quit or on
		/// PlayerPrefs.Save.
		/// </summary>
		public static void SetInt(string key, int value) { engine.prefs[key] = "i" + value; engine.save_prefs(); }
		public static string GetString(string key, string defaultValue)
		{
			string value;
			return engine.prefs.TryGetValue(key, out value) && value.StartsWith("s") ? value.Substring(1) : defaultValue;
		}
		public static void SetString(string key, string value) { engine.prefs[key] = "s" + value; engine.save_prefs(); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	// A load takes effect at the end of the frame.
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { engine.pending_scene = sceneName; }
		public static Scene GetActiveScene() { return new Scene { name = engine.scene_name }; }
	}
}
