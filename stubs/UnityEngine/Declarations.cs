// Stand-in for the UnityEngine types the game only names or calls from code that never runs
// (3D model animation, the FPS counter's GUI), and for the attributes it uses.
using System;
using System.Collections;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationState
	{
		public string name = "";
		public float length, speed = 1, time;
		public WrapMode wrapMode;
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		public AnimationState this[string name] { get { return null; } }
		public IEnumerator GetEnumerator() { return new AnimationState[0].GetEnumerator(); }
		public bool IsPlaying(string name) { return false; }
		public bool Play(string animation, PlayMode mode) { return false; }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { }
		public void Blend(string animation, float targetWeight, float fadeLength) { }
		public void Stop() { }
		public void Stop(string name) { }
	}

	public sealed class Animator : Behaviour { }

	public sealed class GUILayoutOption { }

	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { }
	}

	public sealed class ExecuteInEditMode : Attribute { }

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	// AddComponent adds the named component first when the object lacks it.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}
}

// Named by a using directive only.
namespace UnityEngine.Serialization { }
