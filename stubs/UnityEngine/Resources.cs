// Stand-in for UnityEngine.Resources, TextAsset, ScriptableObject and AssetBundle. Assets are
// read from the Resources folder beside the program, in the format of the project's brief:
// name.json (a GameObject prefab, or a ScriptableObject when it has "type"), name.txt (a
// TextAsset), name.wav (an AudioClip); anything else is not found (null).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		// One object per path, as Unity hands out the same asset on every load.
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			if (!cache.TryGetValue(path, out Object asset)) cache[path] = asset = Read(path);
			return asset;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = Load(path);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			// Unity refuses GameObjects and components here with an error; this stub drops any
			// cached object, prefabs included, so the next Load reads the file again.
			foreach (var pair in new List<KeyValuePair<string, Object>>(cache)) {
				if (pair.Value == assetToUnload) cache.Remove(pair.Key);
			}
		}

		/// <summary>
		/// Empty in this stub: Unity frees assets nothing refers to, but here every cached asset
		/// stays until UnloadAsset.
		/// </summary>
		public static void UnloadUnusedAssets() { }

		static Object Read(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string name = Path.GetFileName(file);
			if (File.Exists(file + ".json")) {
				JObject json = JObject.Parse(File.ReadAllText(file + ".json"));
				if (json["components"] != null || json["children"] != null || json["name"] != null) return Prefab(json, name);
				var so = (ScriptableObject)Activator.CreateInstance(Engine.FindType((string)json["type"], typeof(ScriptableObject)), true);
				so.name = name;
				foreach (JProperty p in json.Properties()) {
					if (p.Name != "type") SetMember(so, p.Name, p.Value, null);
				}
				return so;
			}
			if (File.Exists(file + ".txt")) return new TextAsset { name = name, bytes = File.ReadAllBytes(file + ".txt") };
			if (File.Exists(file + ".wav")) return new AudioClip { name = name };
			return null;
		}

		// A template outside the scene: nothing wakes, GameObject.Find does not see it.
		static GameObject Prefab(JObject json, string name)
		{
			var links = new List<(Component, MemberInfo, string)>();
			GameObject root = Build(json, null, links);
			root.name = (string)json["name"] ?? name;
			foreach (var (c, m, target) in links) {
				Transform t = target == "" ? root.transform : root.transform.Find(target);
				Type type = m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType;
				object value = t == null ? null : type == typeof(GameObject) ? t.gameObject : (object)t.gameObject.GetComponent(type);
				Set(c, m, value);
			}
			return root;
		}

		static GameObject Build(JObject json, Transform parent, List<(Component, MemberInfo, string)> links)
		{
			var go = new GameObject((string)json["name"] ?? "GameObject", false, (bool?)json["active"] ?? true);
			go.layer = (int?)json["layer"] ?? 0;
			Transform t = go.transform;
			t.SetParentRaw(parent);
			if (json["position"] != null) t.localPosition = (Vector3)ToValue(json["position"], typeof(Vector3));
			if (json["rotation"] != null) t.localRotation = (Quaternion)ToValue(json["rotation"], typeof(Quaternion));
			if (json["scale"] != null) t.localScale = (Vector3)ToValue(json["scale"], typeof(Vector3));
			if (json["components"] is JArray components) {
				foreach (JObject spec in components) {
					Type type = Engine.FindType((string)spec["type"], typeof(Component));
					if (type == null) { Debug.LogError("Resources: no component type " + spec["type"]); continue; }
					Component c = typeof(MonoBehaviour).IsAssignableFrom(type) ? null : go.GetComponent(type);
					c = c ?? go.AddComponentRaw(type);
					foreach (JProperty p in spec.Properties()) {
						if (p.Name != "type") SetMember(c, p.Name, p.Value, links);
					}
				}
				foreach (Component c in go.components.ToArray()) go.AddRequired(c.GetType(), false);
			}
			if (json["children"] is JArray children) {
				foreach (JObject child in children) Build(child, t, links);
			}
			return go;
		}

		// Sets a field (public or not) or a settable property; a GameObject or Component given
		// as a path string is linked once the whole tree exists.
		static void SetMember(object target, string name, JToken value, List<(Component, MemberInfo, string)> links)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType) {
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				MemberInfo m = t.GetField(name, flags);
				if (m == null) {
					PropertyInfo p = t.GetProperty(name, flags);
					if (p == null || p.GetSetMethod(true) == null) continue;
					m = p;
				}
				Type type = m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType;
				if (links != null && value.Type == JTokenType.String && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))) {
					links.Add(((Component)target, m, (string)value));
				} else {
					Set(target, m, ToValue(value, type));
				}
				return;
			}
			Debug.LogError("Resources: " + target.GetType().Name + " has no member " + name);
		}

		static void Set(object target, MemberInfo m, object value)
		{
			if (m is FieldInfo f) f.SetValue(target, value);
			else ((PropertyInfo)m).SetValue(target, value);
		}

		static object ToValue(JToken token, Type type)
		{
			if (token is JArray a && (type.IsValueType && type.Namespace == "UnityEngine")) {
				float[] v = a.ToObject<float[]>();
				float At(int i, float d) { return i < v.Length ? v[i] : d; }
				if (type == typeof(Vector2)) return new Vector2(At(0, 0), At(1, 0));
				if (type == typeof(Vector3)) return new Vector3(At(0, 0), At(1, 0), At(2, 0));
				if (type == typeof(Vector4)) return new Vector4(At(0, 0), At(1, 0), At(2, 0), At(3, 0));
				if (type == typeof(Color)) return new Color(At(0, 0), At(1, 0), At(2, 0), At(3, 1));
				if (type == typeof(Rect)) return new Rect(At(0, 0), At(1, 0), At(2, 0), At(3, 0));
				if (type == typeof(Quaternion)) return Quaternion.Euler(At(0, 0), At(1, 0), At(2, 0));
			}
			if (type.IsEnum && token.Type == JTokenType.String) return Enum.Parse(type, (string)token);
			return token.ToObject(type);
		}
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text { get { return new StreamReader(new MemoryStream(bytes)).ReadToEnd(); } }
	}

	public class ScriptableObject : Object { }

	// No asset bundles exist.
	public class AssetBundle : Object
	{
		public Object Load(string name, Type type) { return null; }
	}
}
