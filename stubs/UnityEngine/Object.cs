// Stand-in for UnityEngine.Object: names, Unity's "== null" for destroyed objects, deferred
// Destroy and Instantiate (a deep copy of a GameObject tree).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string f_name = "";
		internal bool destroyed;

		public virtual string name { get { return f_name; } set { f_name = value; } }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		// Carried out at the end of the frame (Engine.Step).
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj)) Engine.destroyQueue.Add(obj);
		}

		// The stand-in has one scene and loads no other, so every object already outlives a load.
		public static void DontDestroyOnLoad(Object target) { }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>();
			GameObject copy = Clone(src, null, map);
			copy.name = src.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (var pair in map) {
				if (pair.Value is Component c && !(c is Transform)) CopyFields((Component)pair.Key, c, map);
			}
			Engine.Activate(copy);
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject Clone(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, true, src.activeSelf);
			map[src] = go;
			map[src.transform] = go.transform;
			go.layer = src.layer;
			go.tag = src.tag;
			Transform t = go.transform, s = src.transform;
			t.SetParentRaw(parent);
			t.localPosition = s.localPosition;
			t.localRotation = s.localRotation;
			t.localScale = s.localScale;
			foreach (Component c in src.components) {
				if (c is Transform) continue;
				map[c] = go.AddComponentRaw(c.GetType());
			}
			foreach (Transform child in s) Clone(child.gameObject, t, map);
			return go;
		}

		// Copies the component's own fields (not the engine's bookkeeping): values, strings,
		// engine objects (those in the copied tree become their copies), arrays and lists (as
		// new ones). Other objects, such as dictionaries, are not data Unity copies: the copy
		// keeps its own.
		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).enabledRaw = b.enabledRaw;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(from);
					if (v == null || v is Object || v is string || v is Array || v is IList || v.GetType().IsValueType) f.SetValue(to, CopyValue(v, map));
				}
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (map.TryGetValue(v, out object mapped)) return mapped;
			if (v is Array a) {
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) copy.Add(CopyValue(e, map));
				return copy;
			}
			return v;
		}
	}
}
