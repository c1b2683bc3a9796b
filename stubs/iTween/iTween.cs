// Stands in for iTween, the tweening plug-in: MoveTo, RotateTo, RotateAdd, ScaleTo, ValueTo, Stop and
// Hash. Each tween is a component on the tweened object that Update advances by Time.deltaTime; the
// onstart/onupdate/oncomplete callbacks go by name through SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	// MoveMode in src/MoveMode.cs is cast by value to this enum, so both keep this member order.
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc, linear, spring,
		easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack,
		easeInElastic, easeOutElastic, easeInOutElastic, punch
	}
	// MoveLoopType in src/MoveMode.cs is cast by value to this enum. Only none is used.
	public enum LoopType { none, loop, pingPong }

	string f_type, f_method;			// "move"/"rotate"/"scale"/"value", "to"/"add"
	Dictionary<string, object> f_args;	// keys in lower case
	float f_time, f_delay, f_waited, f_running;
	EaseType f_ease = EaseType.easeOutExpo;
	bool f_local, f_started;
	float[] f_from, f_to, f_applied;
	object f_kind;						// ValueTo: the "from" value, whose type the updates take

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", "to"); }
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, "rotate", "add"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value", "to"); }

	// Removes the tweens whose type starts with type ("move", "value"...), firing no callback.
	public static void Stop(GameObject target, string type)
	{
		foreach (iTween t in target.GetComponents<iTween>()) {
			if (t.enabled && t.f_type.StartsWith(type.ToLowerInvariant())) t.Dispose();
		}
	}

	static void Launch(GameObject target, Hashtable args, string type, string method)
	{
		iTween t = target.AddComponent<iTween>();
		t.f_type = type;
		t.f_method = method;
		t.f_args = new Dictionary<string, object>();
		foreach (DictionaryEntry e in args) t.f_args[((string)e.Key).ToLowerInvariant()] = e.Value;
		t.f_time = t.Float("time", 1f);
		t.f_delay = t.Float("delay", 0f);
		t.f_local = t.Arg("islocal") is bool b && b;
		object ease = t.Arg("easetype");
		if (ease is string s) t.f_ease = (EaseType)Enum.Parse(typeof(EaseType), s, true);
		else if (ease != null) t.f_ease = (EaseType)ease;
	}

	object Arg(string key) { object v; return f_args.TryGetValue(key, out v) ? v : null; }
	float Float(string key, float def) { object v = Arg(key); return v == null ? def : Convert.ToSingle(v); }

	void Dispose()
	{
		enabled = false;
		Destroy(this);
	}

	void Update()
	{
		if (!f_started) {
			f_waited += Time.deltaTime;
			if (f_waited < f_delay) return;
			TweenStart();
			if (!enabled) return;
		}
		if (f_running < f_time) {
			Apply(f_running / f_time);
			CallBack("onupdate");
			f_running += Time.deltaTime;
		} else {
			Apply(1f);
			if (f_type == "value") CallBack("onupdate");
			Dispose();
			CallBack("oncomplete");
		}
	}

	void TweenStart()
	{
		f_started = true;
		CallBack("onstart");
		// A running tween of the same type and method on this object gives way, without its
		// oncomplete. ValueTo tweens never conflict.
		if (f_type != "value") {
			foreach (iTween t in GetComponents<iTween>()) {
				if (t != this && t.enabled && t.f_started && t.f_type == f_type && t.f_method == f_method) t.Dispose();
			}
		}
		Transform tr = transform;
		if (f_type == "value") {
			f_kind = Arg("from");
			if (!(f_kind is Color || f_kind is Vector2)) f_kind = Convert.ToSingle(f_kind);
			f_from = Parts(f_kind);
			f_to = Parts(Arg("to"));
			return;
		}
		Vector3 v = f_method == "add" ? Vector3.zero
			: f_type == "move" ? (f_local ? tr.localPosition : tr.position)
			: f_type == "rotate" ? (f_local ? tr.localEulerAngles : tr.eulerAngles)
			: tr.localScale;
		f_from = new float[] { v.x, v.y, v.z };
		f_to = new float[3];
		f_applied = new float[3];
		string[] keys = { "x", "y", "z" };
		for (int i = 0; i < 3; i++) {
			f_to[i] = Float(keys[i], f_method == "add" ? 0f : f_from[i]);
			// RotateTo turns the short way round.
			if (f_type == "rotate" && f_method == "to") f_to[i] = f_from[i] + ((f_to[i] - f_from[i]) % 360 + 540) % 360 - 180;
		}
	}

	void Apply(float percentage)
	{
		float[] p = new float[f_from.Length];
		for (int i = 0; i < p.Length; i++) {
			p[i] = percentage >= 1f ? f_to[i] : f_from[i] + (f_to[i] - f_from[i]) * Ease(f_ease, percentage);
		}
		Transform tr = transform;
		Vector3 v = p.Length == 3 ? new Vector3(p[0], p[1], p[2]) : Vector3.zero;
		if (f_type == "value") {
			f_kind = f_kind is Color ? new Color(p[0], p[1], p[2], p[3]) : f_kind is Vector2 ? new Vector2(p[0], p[1]) : (object)p[0];
		} else if (f_type == "move") {
			if (f_local) tr.localPosition = v; else tr.position = v;
		} else if (f_type == "scale") {
			tr.localScale = v;
		} else if (f_method == "add") {
			tr.localRotation = tr.localRotation * Quaternion.Euler(v.x - f_applied[0], v.y - f_applied[1], v.z - f_applied[2]);
			f_applied = p;
		} else if (f_local) {
			tr.localRotation = Quaternion.Euler(v);
		} else {
			tr.rotation = Quaternion.Euler(v);
		}
	}

	static float[] Parts(object v)
	{
		if (v is Color c) return new float[] { c.r, c.g, c.b, c.a };
		if (v is Vector2 v2) return new float[] { v2.x, v2.y };
		return new float[] { Convert.ToSingle(v) };
	}

	// The callback name goes to onupdatetarget (or this object) with its params; the updates of a
	// ValueTo carry the current value instead.
	void CallBack(string key)
	{
		string name = Arg(key) as string;
		if (name == null) return;
		GameObject target = Arg(key + "target") as GameObject ?? gameObject;
		object value = key == "onupdate" && f_type == "value" ? f_kind : Arg(key + "params");
		target.SendMessage(name, value, SendMessageOptions.DontRequireReceiver);
	}

	// The share of the way from start to end at time t (0..1). The eases come in threes (in, out,
	// in-out) built from the ease-in curve of each family.
	static float Ease(EaseType ease, float t)
	{
		int i = (int)ease;
		if (ease == EaseType.linear) return t;
		if (ease == EaseType.spring) return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
		if (ease == EaseType.punch) throw new NotSupportedException("iTween punch");
		int family = i < 21 ? i / 3 : 7 + (i - 23) / 3;
		switch (i < 21 ? i % 3 : (i - 23) % 3) {
		case 0: return In(family, t);
		case 1: return 1f - In(family, 1f - t);
		default: return t < 0.5f ? In(family, 2f * t) / 2f : 1f - In(family, 2f - 2f * t) / 2f;
		}
	}

	static float In(int family, float t)
	{
		switch (family) {
		case 0: return t * t;
		case 1: return t * t * t;
		case 2: return t * t * t * t;
		case 3: return t * t * t * t * t;
		case 4: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
		case 5: return Mathf.Pow(2f, 10f * (t - 1f));
		case 6: return 1f - Mathf.Sqrt(1f - t * t);
		case 7: {	// bounce
			float u = 1f - t;
			if (u < 1f / 2.75f) return 1f - 7.5625f * u * u;
			if (u < 2f / 2.75f) { u -= 1.5f / 2.75f; return 1f - (7.5625f * u * u + 0.75f); }
			if (u < 2.5f / 2.75f) { u -= 2.25f / 2.75f; return 1f - (7.5625f * u * u + 0.9375f); }
			u -= 2.625f / 2.75f; return 1f - (7.5625f * u * u + 0.984375f);
		}
		case 8: return t * t * (2.70158f * t - 1.70158f);	// back
		default:	// elastic
			if (t <= 0f || t >= 1f) return t;
			return -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * 2f * Mathf.PI / 0.3f);
		}
	}
}
