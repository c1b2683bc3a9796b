// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour and Coroutine.
using System;
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// Components reach their object, transform and sibling components through gameObject.
	/// Behaviour holds the enabled flag that the Engine loop checks. MonoBehaviour holds the awoken
	/// and started flags that Engine sets, and the coroutine entry points that hand work to Engine.
	/// </summary>
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public Renderer renderer { get { return gameObject.GetComponent<Renderer>(); } }
		public Camera camera { get { return gameObject.GetComponent<Camera>(); } }
		public Collider collider { get { return gameObject.GetComponent<Collider>(); } }
		public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string className) { return gameObject.GetComponent(className); }
		public T[] GetComponents<T>() where T : Component { return gameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool enabledRaw = true;

		// A disabled behaviour gets no Update, LateUpdate or OnRenderImage.
		public bool enabled
		{
			get { return enabledRaw; }
			set {
				if (enabledRaw == value) return;
				enabledRaw = value;
				if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy) {
					Engine.Send(mb, value ? "OnEnable" : "OnDisable", null);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		// A parameterless IEnumerator method of this class, public or not.
		public Coroutine StartCoroutine(string methodName)
		{
			var m = Engine.FindMethod(GetType(), methodName, 0);
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
		}
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object waitFor;		// a Coroutine, a WWW, or null for the next frame
		internal int resumeFrame;
		internal bool done;
	}
}
