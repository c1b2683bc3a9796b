// Stand-in for UnityEngine.GameObject: name, active state, layer, tag and the component list.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly bool inScene;		// false for a prefab loaded by Resources.Load
		bool f_active;

		public int layer;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject() : this("GameObject") { }
		public GameObject(string name) : this(name, true, true) { }

		internal GameObject(string name, bool inScene, bool active)
		{
			this.name = name;
			this.inScene = inScene;
			f_active = active;
			transform = (Transform)AddComponentRaw(typeof(Transform));
			if (inScene) Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return f_active; } }
		public bool activeInHierarchy
		{
			get { return f_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (f_active == value) return;
			if (!value) Engine.Deactivate(this);
			f_active = value;
			if (value) Engine.Activate(this);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		// Adds without Awake; the caller decides when the component wakes.
		internal Component AddComponentRaw(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb && inScene) Engine.behaviours.Add(mb);
			return c;
		}

		public Component AddComponent(Type type)
		{
			AddRequired(type, true);
			Component c = AddComponentRaw(type);
			if (inScene && activeInHierarchy) Engine.Awake(c);
			return c;
		}

		// The components named by [RequireComponent] that the object lacks.
		internal void AddRequired(Type type, bool awake)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(r.type) != null) continue;
				if (awake) AddComponent(r.type);
				else AddComponentRaw(r.type);
			}
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		// The bare class name, in any namespace; null when no component type has that name.
		public Component AddComponent(string className)
		{
			Type t = Engine.FindType(className, typeof(Component));
			return t == null ? null : AddComponent(t);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string className)
		{
			foreach (Component c in components) if (c.GetType().Name == className) return c;
			return null;
		}
		public T[] GetComponents<T>() where T : Component
		{
			var list = new List<T>();
			foreach (Component c in components) if (c is T t) list.Add(t);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			var list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, List<T> list, bool includeInactive) where T : Component
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components) if (c is T t) list.Add(t);
			foreach (Transform child in go.transform) Collect(child.gameObject, list, includeInactive);
		}

		// Active objects in the scene only; null when none has the name.
		public static GameObject Find(string name)
		{
			// Only names are compared here, whereas Unity reads a name containing '/' as a path
			// down the hierarchy; such a name finds nothing unless an object's own name holds the
			// '/'.
			foreach (GameObject go in Engine.objects) {
				if (go.name == name && !go.destroyed && go.activeInHierarchy) return go;
			}
			return null;
		}

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
