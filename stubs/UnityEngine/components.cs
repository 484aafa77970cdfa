// A plain stand-in for the Unity engine: its components as data (UI, sound, 2D colliders), the
// art as named placeholders, and animations whose missing clips are blank and one second long.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public Texture(string name) { this.name = name; }
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class AnimationClip : Object
	{
		public AnimationClip(string name) { this.name = name; }
	}

	public enum TextAnchor { UpperLeft, MiddleCenter }

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D { }

	public class Rigidbody2D : Component
	{
		public bool simulated = true;
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1;
		public float time;
		public float length = 1;
		internal bool playing;
	}

	public class Animation : Behaviour
	{
		[NonSerialized] Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		[NonSerialized] List<string> queued = new List<string>();

		// A state is made on first use.
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				// Unity's indexer gives null for a name with no clip; this stub makes a state
				// instead.
				if (!states.TryGetValue(name, out state)) states[name] = state = new AnimationState { name = name };
				return state;
			}
		}

		public bool isPlaying { get { return states.Values.Any(s => s.playing); } }
		public string playing { get { return string.Join(",", states.Values.Where(s => s.playing).Select(s => s.name)); } }

		// Plays from the state's time, forward or, with a negative speed, backwards.
		public bool Play(string animation)
		{
			foreach (var s in states.Values) s.playing = false;
			this[animation].playing = true;
			// This always returns true, even for a name with no clip. Unity returns false in that
			// case and plays nothing.
			return true;
		}

		public void PlayQueued(string animation)
		{
			if (isPlaying) queued.Add(animation);
			else Play(animation);
		}

		public void Stop()
		{
			foreach (var s in states.Values)
			{
				s.playing = false;
				s.time = 0;
			}
			queued.Clear();
		}

		internal void advance(float step)
		{
			foreach (var s in states.Values.Where(s => s.playing))
			{
				s.time += s.speed * step;
				if (s.time > s.length || s.time < 0)
				{
					s.playing = false;
					s.time = 0;
				}
			}
			if (!isPlaying && queued.Count > 0)
			{
				Play(queued[0]);
				queued.RemoveAt(0);
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
		public TextAnchor alignment;
	}

	public class Button : Behaviour { }

	public class InputField : Behaviour
	{
		string content = "";
		public int characterLimit;

		// Cut to the limit when set, as the engine does.
		public string text
		{
			get { return content; }
			set { content = characterLimit > 0 && value.Length > characterLimit ? value.Substring(0, characterLimit) : value; }
		}
	}
}
