// Stand-in for UnityEngine.Input, Touch, TouchPhase, KeyCode and Gyroscope. Input comes from the
// start's commands through Engine: one finger (id 0) and the Escape key.
namespace UnityEngine
{
	public static class Input
	{
		static bool f_touching;
		static Touch f_touch;
		internal static bool escape;
		static readonly Gyroscope f_gyro = new Gyroscope();

		public static int touchCount { get { return f_touching ? 1 : 0; } }
		public static Touch GetTouch(int index) { return f_touch; }

		public static bool GetKey(KeyCode key) { return key == KeyCode.Escape && escape; }

		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static Gyroscope gyro { get { return f_gyro; } }

		// A move without a finger down starts a touch.
		internal static void SetTouch(float x, float y, TouchPhase phase)
		{
			if (!f_touching) phase = TouchPhase.Began;
			f_touching = true;
			f_touch.position = new Vector2(x, y);
			f_touch.phase = phase;
		}

		internal static void EndTouch()
		{
			if (f_touching) f_touch.phase = TouchPhase.Ended;
		}

		// After a frame: a new or moved finger rests, a lifted one is gone, the key is up.
		internal static void NextFrame()
		{
			if (f_touch.phase == TouchPhase.Ended || f_touch.phase == TouchPhase.Canceled) f_touching = false;
			else f_touch.phase = TouchPhase.Stationary;
			escape = false;
		}

		internal static void Reset() { f_touching = false; f_touch = new Touch(); escape = false; }
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Escape = 27 }

	// No gyroscope on the stand-in's device: every value stays zero.
	public class Gyroscope
	{
		public bool enabled;
		public Quaternion attitude { get { return Quaternion.identity; } }
		public Vector3 gravity { get { return Vector3.zero; } }
		public Vector3 rotationRate { get { return Vector3.zero; } }
		public Vector3 userAcceleration { get { return Vector3.zero; } }
	}
}
