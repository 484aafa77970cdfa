// The host example does the engine's part: it loads the scenes, runs the frames, and turns typed
// gestures into the calls that the engine's UI would make.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class host
{
	public const string site = "https://example.com/";
	public List<string> printed = new List<string>();
	public bool ended;
	bool loaded;
	TextWriter output;
	int opened_seen;
	Dictionary<GameObject, Dictionary<string, Action>> events = new Dictionary<GameObject, Dictionary<string, Action>>();

	// Starts the first scene, levels; with a prefs file, saved progress outlives a restart.
	public host(TextWriter output = null, string prefs_file = null)
	{
		this.output = output ?? TextWriter.Null;
		engine.output = write;
		engine.build = build;
		engine.prefs_file = prefs_file;
		engine.reset("levels");
		loaded = false;
		engine.frame();
	}

	void write(string line)
	{
		printed.Add(line);
		output.WriteLine(line);
	}

	void on(GameObject o, string name, Action handler)
	{
		if (handler == null) return;
		if (!events.ContainsKey(o)) events[o] = new Dictionary<string, Action>();
		events[o][name] = handler;
	}

	public void frames(int count)
	{
		for (int i = 0; i < count && !ended; i++)
		{
			engine.frame();
			// The frame after a load, in which the new scene's scripts start.
			if (loaded) engine.frame();
			loaded = false;
			for (; opened_seen < engine.opened.Count; opened_seen++) write("open " + engine.opened[opened_seen]);
			if (engine.quit_asked)
			{
				write("quit");
				ended = true;
			}
		}
	}

	public void wait(float seconds) { frames((int)Math.Ceiling(seconds / engine.step - 1e-3)); }

	// Loads a scene as the scripts do, and runs the frame in which its scripts start.
	public void open(string scene)
	{
		SceneManager.LoadScene(scene);
		frames(1);
	}

	// NAME is an active object's name, #N for the Nth of that name, and /CHILD for a child.
	public static GameObject find(string spec)
	{
		var parts = spec.Split('/');
		var first = parts[0].Split('#');
		int nth = first.Length > 1 ? int.Parse(first[1]) : 1;
		var found = Resources.FindObjectsOfTypeAll<GameObject>().Where(o => o.name == first[0] && o.activeInHierarchy).Skip(nth - 1).FirstOrDefault();
		foreach (var child in parts.Skip(1))
		{
			var t = found == null ? null : found.transform.Find(child);
			found = t == null ? null : t.gameObject;
		}
		return found;
	}

	// Where the pointer can reach: the screen, the 1920 x 1080 Canvas.
	static bool on_screen(GameObject o)
	{
		var p = o.transform.position;
		return p.x >= 0 && p.x <= 1920 && p.y >= 0 && p.y <= 1080;
	}

	// What the pointer can hit: shown on the screen, not squashed to nothing, its image taking
	// raycasts and its button enabled.
	static bool hittable(GameObject o)
	{
		if (o == null || !o.activeInHierarchy || !on_screen(o)) return false;
		for (var t = o.transform; t != null; t = t.parent)
		{
			if (t.localScale.x == 0 || t.localScale.y == 0) return false;
		}
		var graphic = o.GetComponent<Graphic>();
		var button = o.GetComponent<Button>();
		return (graphic == null || graphic.enabled && graphic.raycastTarget) && (button == null || button.enabled);
	}

	// The handler of an event on the object or, as the engine's events bubble, on a parent; the
	// blocks and board pieces carry theirs in their own scripts.
	Action handler(GameObject o, string name)
	{
		for (var t = o.transform; t != null; t = t.parent)
		{
			var g = t.gameObject;
			Dictionary<string, Action> bound;
			if (events.TryGetValue(g, out bound) && bound.ContainsKey(name)) return bound[name];
			var clicks = g.GetComponent<timeline_clicks>();
			if (name == "click" && clicks != null)
			{
				if (g.name.StartsWith("forward")) return clicks.forwardclick;
				if (g.name.StartsWith("turnleft")) return clicks.turnclick;
				if (g.name.StartsWith("repeat")) return clicks.repeatclick;
				if (g.name.StartsWith("checkforward")) return clicks.chkforwardclick;
			}
			var piece = g.GetComponent<gp_chinesh>();
			if (piece != null && name == "press") return piece.jesmpress;
			if (piece != null && name == "drag") return piece.jesmdrag;
			if (piece != null && name == "drop") return piece.jesmdrop;
			if (name == "endedit" && g.GetComponent<repeat_handler>() != null) return g.GetComponent<repeat_handler>().chknum;
		}
		return null;
	}

	// Hovering calls the enter or exit of the object and of each of its parents.
	void hover(GameObject o, bool enter)
	{
		for (var t = o.transform; t != null; t = t.parent)
		{
			var g = t.gameObject;
			Dictionary<string, Action> bound;
			if (events.TryGetValue(g, out bound) && bound.ContainsKey(enter ? "enter" : "exit")) call(bound[enter ? "enter" : "exit"]);
			if (g.GetComponent<repeat_handler>() != null)
			{
				if (enter) g.GetComponent<repeat_handler>().repeatenter(); else g.GetComponent<repeat_handler>().repeatexit();
			}
			if (g.GetComponent<chkforward_handler>() != null)
			{
				if (enter) g.GetComponent<chkforward_handler>().chkenter(); else g.GetComponent<chkforward_handler>().chkexit();
			}
			if (g.name == "chknot" && t.parent != null && t.parent.GetComponent<chkforward_handler>() != null)
			{
				if (enter) t.parent.GetComponent<chkforward_handler>().chknotenter(); else t.parent.GetComponent<chkforward_handler>().chknotexit();
			}
		}
	}

	static void call(Action action)
	{
		if (action == null) return;
		try
		{
			action();
		}
		catch (Exception e)
		{
			engine.output(e.GetType().Name + ": " + e.Message);
		}
	}

	static float number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	// A point given on game_pad, in the world.
	static Vector3 on_board(string x, string y)
	{
		var pad = find("game_pad").transform;
		return pad.position + pad.rotation * Vector3.Scale(pad.lossyScale, new Vector3(number(x), number(y), 0));
	}

	// Runs one gesture line; false once the program has quit.
	public bool run(string line)
	{
		var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return !ended;
		GameObject target = words.Length > 1 ? find(words[1]) : null;
		switch (words[0])
		{
			case "tap":
				press(target);
				if (hittable(target)) call(handler(target, "click"));
				frames(1);
				break;
			case "drag":
				drag(target, words[2] == "onto" ? find(words[3]) : null, words[2] == "onto" ? new Vector3(0, 0, 0) : on_board(words[3], words[4]));
				break;
			case "hold":
				if (!hittable(target)) break;
				call(handler(target, "down"));
				wait(number(words[2]));
				call(handler(target, "up"));
				frames(1);
				break;
			case "type":
				target.GetComponent<InputField>().text = string.Join(" ", words.Skip(2));
				call(handler(target, "endedit"));
				frames(1);
				break;
			case "key":
				engine.any_key_down = true;
				frames(1);
				KeyCode key;
				if (Enum.TryParse(words[1], out key)) engine.keys_up.Add(key);
				frames(1);
				break;
			case "wait":
				wait(number(words[1]));
				break;
			case "put":
				var pad = find("game_pad");
				if (words[1] == "inja") marker(pad, number(words[2]), number(words[3]));
				else wall(words[1], pad, number(words[2]), number(words[3]));
				frames(1);
				break;
			case "show":
				show(target, words[1]);
				break;
			case "prefs":
				foreach (var pair in engine.saved_prefs) write(pair.Key + " = " + pair.Value.Substring(1));
				break;
			default:
				write("unknown gesture: " + line);
				break;
		}
		return !ended;
	}

	void press(GameObject target)
	{
		if (target != null) engine.mouse = target.transform.position;
		engine.any_key_down = true;
		frames(1);
		engine.keys_up.Add(KeyCode.Mouse0);
	}

	// Press, drag over some frames, enter the target, drop with the mouse release, then leave.
	void drag(GameObject source, GameObject onto, Vector3 point)
	{
		if (!hittable(source)) return;
		Vector3 from = source.transform.position, to = onto != null ? onto.transform.position : point;
		engine.mouse = from;
		engine.any_key_down = true;
		call(handler(source, "press"));
		frames(1);
		// A drag lasts longer than the 0.2 s in which a palette button stays marked as dragged.
		for (int i = 1; i <= 15; i++)
		{
			engine.mouse = from + Vector3.Scale(new Vector3(i / 15f, i / 15f, i / 15f), to - from);
			call(handler(source, "drag"));
			frames(1);
		}
		// The pointer enters the target only where it lies on the screen.
		bool enters = onto != null && on_screen(onto);
		if (enters) hover(onto, true);
		frames(1);
		engine.keys_up.Add(KeyCode.Mouse0);
		call(handler(source, "drop"));
		frames(1);
		if (enters) hover(onto, false);
		frames(1);
	}

	void show(GameObject o, string name)
	{
		if (o == null)
		{
			write(name + ": none");
			return;
		}
		var rect = (RectTransform)o.transform;
		write(name + ": active " + o.activeInHierarchy + ", at " + rect.anchoredPosition + ", world " + rect.position + ", turned " + rect.rotation.eulerz.ToString("0") + ", scale " + rect.localScale);
		foreach (var c in o.GetComponents<Component>())
		{
			if (c is Transform) continue;
			var text = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Select(f => f.Name + "=" + describe(f.GetValue(c)));
			if (c is Animation a) text = text.Append("playing=" + a.playing);
			if (c is AudioSource s) text = text.Append("isPlaying=" + s.isPlaying);
			if (c is InputField field) text = text.Append("text=" + field.text);
			write("  " + c.GetType().Name + ": " + string.Join(", ", text));
		}
	}

	static string describe(object value)
	{
		if (value is System.Collections.IList list) return "[" + string.Join(", ", list.Cast<object>().Select(describe)) + "]";
		if (value is UnityEngine.Object o) return o == null ? "null" : o.name;
		return value == null ? "null" : value.ToString();
	}
}
