// Stand-in for UnityEngine.Camera, CameraClearFlags and GUILayer. Nothing is drawn; the camera
// keeps its settings and maps points with an orthographic projection (the only one the game
// reads through).
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor;

		// Kept as assigned, even when it is not normalized; drawing uses it clamped to the screen.
		public Rect rect = new Rect(0, 0, 1, 1);

		public Rect pixelRect
		{
			get {
				float x0 = Mathf.Clamp01(rect.x), y0 = Mathf.Clamp01(rect.y);
				float x1 = Mathf.Clamp01(rect.x + rect.width), y1 = Mathf.Clamp01(rect.y + rect.height);
				return new Rect(x0 * Screen.width, y0 * Screen.height, (x1 - x0) * Screen.width, (y1 - y0) * Screen.height);
			}
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }

		// The first active camera tagged MainCamera.
		public static Camera main
		{
			get {
				foreach (GameObject go in Engine.objects) {
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled && go.tag == "MainCamera" && go.activeInHierarchy) return c;
				}
				return null;
			}
		}

		Vector3 HalfSize()
		{
			Rect p = pixelRect;
			return new Vector3(orthographicSize * p.width / p.height, orthographicSize, 1);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position), h = HalfSize();
			Rect p = pixelRect;
			return new Vector3(p.x + (v.x / h.x + 1) * 0.5f * p.width, p.y + (v.y / h.y + 1) * 0.5f * p.height, v.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 h = HalfSize();
			return transform.position + transform.rotation * new Vector3((position.x * 2 - 1) * h.x, (position.y * 2 - 1) * h.y, position.z);
		}

		// Starts on the near plane and runs along the view direction.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Rect p = pixelRect;
			Vector3 v = ViewportToWorldPoint(new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, nearClipPlane));
			return new Ray(v, transform.rotation * Vector3.forward);
		}
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public sealed class GUILayer : Behaviour { }
}
