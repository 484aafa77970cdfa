// A plain stand-in for the Unity engine: objects, components, the transform hierarchy and the
// copies that Instantiate makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string own_name;

		public virtual string name { get { return own_name; } set { own_name = value; } }

		static bool alive(Object o) { return (object)o != null && !o.destroyed; }

		// A destroyed object compares equal to null, as in the engine.
		static bool same(Object a, Object b)
		{
			if ((object)a == null && (object)b == null) return true;
			if ((object)b == null) return !alive(a);
			if ((object)a == null) return !alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator ==(Object a, Object b) { return same(a, b); }
		public static bool operator !=(Object a, Object b) { return !same(a, b); }
		public static implicit operator bool(Object o) { return alive(o); }
		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return same(this, other as Object);
		}
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Only the name comes back, while Unity's Object.ToString also adds the type in brackets.
		/// </summary>
		public override string ToString() { return name; }

		// Takes effect at the end of the frame.
		public static void Destroy(Object o)
		{
			if (alive(o)) engine.to_destroy.Add(o);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			var map = new Dictionary<object, object>();
			GameObject copy = copy_hierarchy(source, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform)) copy_fields((Component)pair.Key, (Component)pair.Value, map);
			}
			copy.transform.SetParent(parent, false);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return original is GameObject ? (T)(Object)copy : (T)map[original];
		}

		static GameObject copy_hierarchy(GameObject source, Dictionary<object, object> map)
		{
			var copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.activeSelf = source.activeSelf;
			copy.rect_transform.copy_from(source.rect_transform);
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (var component in source.components)
			{
				if (component is Transform) continue;
				var made = (Component)Activator.CreateInstance(component.GetType());
				made.gameObject = copy;
				copy.components.Add(made);
				map[component] = made;
			}
			foreach (var child in source.transform.children.ToArray())
			{
				copy_hierarchy(child.gameObject, map).transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		// The engine copies what it serializes: the scripts' public fields and all of its own
		// components' state. References into the copied hierarchy point into the copy, and lists
		// become new lists.
		static void copy_fields(Component source, Component target, Dictionary<object, object> map)
		{
			// Private script fields marked SerializeField are skipped by this filter, though Unity
			// copies them into the clone.
			for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsNotSerialized || (!field.IsPublic && t.Assembly != typeof(Object).Assembly)) continue;
					field.SetValue(target, remap(field.GetValue(source), map));
				}
			}
		}

		static object remap(object value, Dictionary<object, object> map)
		{
			object found;
			if (value is Object && map.TryGetValue(value, out found)) return found;
			// An array is not a generic type, so a clone shares the original's array here, while
			// Unity gives the clone its own.
			if (value is IList list && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list) copy.Add(remap(item, map));
				return copy;
			}
			return value;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal RectTransform rect_transform;
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;

		// Every object here is a UI object and gets a RectTransform.
		public GameObject(string name)
		{
			this.name = name;
			rect_transform = new RectTransform();
			rect_transform.gameObject = this;
			components.Add(rect_transform);
			engine.objects.Add(this);
		}

		public Transform transform { get { return rect_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (activeSelf && !value)
			{
				activeSelf = false;
				engine.stop_coroutines(this);
			}
			activeSelf = value;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (var component in components)
			{
				if (component is T found && !component.destroyed) return found;
			}
			return null;
		}

		public T[] GetComponents<T>() where T : class
		{
			return components.Where(c => !c.destroyed).OfType<T>().ToArray();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		// An active object of the current scene with that name.
		public static GameObject Find(string name)
		{
			// A name with slashes is compared whole here, while Unity's GameObject.Find reads it
			// as a path through the hierarchy.
			foreach (var item in engine.objects)
			{
				if (item.name == name && !item.destroyed && item.activeInHierarchy) return item;
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class Transform : Component
	{
		internal Transform parent_transform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent { get { return parent_transform; } }

		public void SetParent(Transform parent) { SetParent(parent, true); }

		// By default the world position, rotation and scale are kept, as in the engine.
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 world = position, scale = lossyScale;
			Quaternion turn = rotation;
			if (parent_transform != null) parent_transform.children.Remove(this);
			parent_transform = parent;
			if (parent != null) parent.children.Add(this);
			if (!worldPositionStays) return;
			position = world;
			rotation = turn;
			localScale = divide(scale, parent == null ? new Vector3(1, 1, 1) : parent.lossyScale);
		}

		static float divide(float a, float b) { return b == 0 ? 0 : a / b; }
		static Vector3 divide(Vector3 a, Vector3 b) { return new Vector3(divide(a.x, b.x), divide(a.y, b.y), divide(a.z, b.z)); }

		public Vector3 lossyScale { get { return parent_transform == null ? localScale : Vector3.Scale(parent_transform.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parent_transform == null ? localPosition : parent_transform.position + parent_transform.rotation * Vector3.Scale(parent_transform.lossyScale, localPosition); }
			set { localPosition = parent_transform == null ? value : divide(Quaternion.Inverse(parent_transform.rotation) * (value - parent_transform.position), parent_transform.lossyScale); }
		}

		public Quaternion rotation
		{
			get { return parent_transform == null ? localRotation : parent_transform.rotation * localRotation; }
			set { localRotation = parent_transform == null ? value : Quaternion.Inverse(parent_transform.rotation) * value; }
		}

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

		// A direct child with that name, inactive ones too.
		public Transform Find(string name)
		{
			// Unity's Transform.Find also follows a slash-separated path; here only the whole name
			// of a direct child matches.
			foreach (var child in children)
			{
				if (child.name == name && !child.destroyed) return child;
			}
			return null;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 size;
		/// <summary>
		/// Plain fields here; in Unity, setting offsetMin or offsetMax moves the rectangle's edges
		/// and so changes its size and anchored position.
		/// </summary>
		public Vector2 offsetMin, offsetMax;

		// The position in the parent's space.
		public Vector2 anchoredPosition
		{
			// Just localPosition here, while Unity measures anchoredPosition from the anchor
			// reference point to the pivot.
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Rect rect { get { return new Rect(size.x, size.y); } }

		internal void copy_from(RectTransform source)
		{
			localPosition = source.localPosition;
			localRotation = source.localRotation;
			localScale = source.localScale;
			size = source.size;
			offsetMin = source.offsetMin;
			offsetMax = source.offsetMax;
		}
	}
}
