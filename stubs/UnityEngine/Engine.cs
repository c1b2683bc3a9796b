// Stand-in for the Unity player loop: the scene list, message dispatch, coroutines, the frame
// step, input injection and Reset. Program.cs and the tests drive the game through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(string, Type), Type> types = new Dictionary<(string, Type), Type>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		// Set by Application.Quit; the start ends the run when it sees it.
		public static bool quitRequested;

		// ---- input for the next frames ----
		public static void Press(float x, float y) { Input.SetTouch(x, y, TouchPhase.Began); }
		public static void Move(float x, float y) { Input.SetTouch(x, y, TouchPhase.Moved); }
		public static void Release() { Input.EndTouch(); }
		// The Escape (Android back) key, held for the next frame.
		public static void Back() { Input.escape = true; }

		// One frame: pending Starts, Update, coroutines, LateUpdate, OnRenderImage on cameras,
		// then the destroys with OnDestroy. Web requests made earlier end before it starts.
		public static void Step()
		{
			WWW.WaitPending();
			Time.Advance();
			for (int i = 0; i < behaviours.Count; i++) {
				MonoBehaviour b = behaviours[i];
				if (!b.started && b.awoken && Live(b)) { b.started = true; Send(b, "Start", null); }
			}
			MonoBehaviour[] all = behaviours.ToArray();
			foreach (MonoBehaviour b in all) if (b.started && Live(b)) Send(b, "Update", null);
			RunCoroutines();
			foreach (MonoBehaviour b in all) if (b.started && Live(b)) Send(b, "LateUpdate", null);
			var source = new RenderTexture(Screen.width, Screen.height, 24);
			foreach (GameObject go in objects.ToArray()) {
				Camera cam = go.GetComponent<Camera>();
				if (cam == null || !cam.enabled || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) {
					if (c is MonoBehaviour mb && mb.started && Live(mb)) Send(mb, "OnRenderImage", new object[] { source, null });
				}
			}
			DestroyPending();
			Input.NextFrame();
		}

		static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabledRaw && b.gameObject.activeInHierarchy; }

		// Destroys every object (with OnDestroy), drops queued work and sets time, input and
		// loaded assets back. The game's own static fields (Task's first-wake flag, the
		// PrefabDatabase instance, Work) are not the engine's and keep their values.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) destroyQueue.Add(go);
			DestroyPending();
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			WWW.pending.Clear();
			quitRequested = false;
			Time.Reset();
			Input.Reset();
			Resources.cache.Clear();
			Application.targetFrameRate = -1;
		}

		// ---- components ----
		// A class by its bare name, in any namespace, deriving from baseType; null if none.
		internal static Type FindType(string name, Type baseType)
		{
			var key = (name, baseType);
			if (!types.TryGetValue(key, out Type found)) {
				foreach (Type t in typeof(Engine).Assembly.GetTypes()) {
					if (t.Name == name && baseType.IsAssignableFrom(t) && !t.IsAbstract) { found = t; break; }
				}
				types[key] = found;
			}
			return found;
		}

		// Awake (and OnEnable) on a component whose object is active in the scene.
		internal static void Awake(Component c)
		{
			if (!(c is MonoBehaviour mb) || mb.awoken) return;
			mb.awoken = true;
			Send(mb, "Awake", null);
			if (mb.enabledRaw && !mb.destroyed) Send(mb, "OnEnable", null);
		}

		// The object became active: components that never woke get Awake, the others OnEnable.
		internal static void Activate(GameObject go)
		{
			if (!go.inScene || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour mb) {
					if (!mb.awoken) Awake(mb);
					else if (mb.enabledRaw) Send(mb, "OnEnable", null);
				}
			}
			foreach (Transform child in go.transform) Activate(child.gameObject);
		}

		// The object is about to become inactive: OnDisable to its live behaviours.
		internal static void Deactivate(GameObject go)
		{
			if (!go.inScene || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour mb && mb.awoken && mb.enabledRaw) Send(mb, "OnDisable", null);
			}
			foreach (Transform child in go.transform) Deactivate(child.gameObject);
		}

		static void DestroyPending()
		{
			while (destroyQueue.Count > 0) {
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (o.destroyed) continue;
				if (o is GameObject go) {
					DestroyTree(go);
					go.transform.SetParentRaw(null);
				} else if (o is Component c && !(c is Transform)) {
					DestroyComponent(c);
					c.gameObject.components.Remove(c);
				} else {
					o.destroyed = true;
				}
			}
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform) DestroyTree(child.gameObject);
			foreach (Component c in go.components.ToArray()) DestroyComponent(c);
			go.destroyed = true;
			objects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb) {
				if (mb.awoken) Send(mb, "OnDestroy", null);
				behaviours.Remove(mb);
				coroutines.RemoveAll(r => r.owner == mb);
			}
			c.destroyed = true;
		}

		// ---- messages ----
		// The most derived instance method of that name (public or not) taking the arguments, or
		// fewer: a parameterless method also takes a message sent with a value.
		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= argCount).ToList();
				found = candidates.FirstOrDefault(m => m.GetParameters().Length == argCount) ?? candidates.FirstOrDefault();
			}
			methods[key] = found;
			return found;
		}

		// Sends to every behaviour of an active object; true when one had the method.
		internal static bool Send(GameObject go, string name, object value)
		{
			if (!go.activeInHierarchy) return false;
			bool received = false;
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour mb) received |= Send(mb, name, new object[] { value }, value != null);
			}
			return received;
		}

		internal static bool Send(MonoBehaviour mb, string name, object[] args) { return Send(mb, name, args, args != null); }

		static bool Send(MonoBehaviour mb, string name, object[] args, bool hasArgs)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, hasArgs ? args.Length : 0);
			if (m == null) return false;
			try {
				ParameterInfo[] ps = m.GetParameters();
				object[] pass = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++) pass[i] = Convert(args[i], ps[i].ParameterType);
				m.Invoke(mb, pass);
			} catch (Exception e) {
				LogException(e is TargetInvocationException ? e.InnerException : e);
			}
			return true;
		}

		static object Convert(object value, Type type)
		{
			if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value)) return value;
			if (type.IsEnum) return Enum.ToObject(type, value);
			return System.Convert.ChangeType(value, type);
		}

		// As Unity does, an exception in a script is logged and the frame goes on.
		internal static void LogException(Exception e)
		{
			Console.WriteLine(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
		}

		// ---- coroutines ----
		// Runs the routine up to its first yield at once.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(c);
			Resume(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine c in coroutines) {
				if (c.owner == owner && c.methodName == methodName) c.done = true;
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				if (c.resumeFrame > Time.frameCount) continue;
				if (c.waitFor is Coroutine inner && !inner.done) continue;
				if (c.waitFor is WWW www && !www.isDone) continue;
				Resume(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// A yielded IEnumerator runs as a nested coroutine (as Unity 5.3 and later do; whether
		// Unity 4 did is not known); anything else but a Coroutine or a WWW waits one frame.
		static void Resume(Coroutine c)
		{
			bool more;
			try {
				more = c.routine.MoveNext();
			} catch (Exception e) {
				LogException(e);
				more = false;
			}
			if (!more) { c.done = true; return; }
			object y = c.routine.Current;
			if (y is IEnumerator nested) y = StartCoroutine(c.owner, nested, null);
			c.waitFor = y is Coroutine || y is WWW ? y : null;
			c.resumeFrame = Time.frameCount + 1;
		}
	}
}
