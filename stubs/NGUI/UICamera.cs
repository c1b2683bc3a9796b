// Stands in for NGUI 2.x UICamera: on the camera's object, it turns the Input touches of each frame
// into NGUI events on the collider that a ray from the camera hits: OnPress(true/false), OnClick,
// OnDoubleClick and OnDrag(delta), sent by name to the object first pressed. Presses and drags also
// reach the UIDraggablePanel above that object, as NGUI's drag-panel contents pass them on.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos, delta, totalDelta;
		public GameObject pressed, current;
		public bool dragStarted, click;
	}

	public static MouseOrTouch currentTouch;
	public static Camera currentCamera;
	public int eventReceiverMask = -1;
	public float touchDragThreshold = 40f;		// screen pixels a finger moves before OnDrag starts
	public float touchClickThreshold = 40f;		// screen pixels of dragging that cancel the click

	readonly Dictionary<int, MouseOrTouch> f_touches = new Dictionary<int, MouseOrTouch>();
	GameObject f_lastClicked;
	float f_lastClickTime = -1f;

	void Update()
	{
		currentCamera = GetComponent<Camera>();
		for (int i = 0; i < Input.touchCount; i++) {
			Touch input = Input.GetTouch(i);
			MouseOrTouch touch;
			if (!f_touches.TryGetValue(input.fingerId, out touch)) f_touches[input.fingerId] = touch = new MouseOrTouch();
			bool pressed = input.phase == TouchPhase.Began;
			bool unpressed = input.phase == TouchPhase.Ended || input.phase == TouchPhase.Canceled;
			touch.delta = pressed ? Vector2.zero : input.position - touch.pos;
			touch.pos = input.position;
			touch.current = Raycast(input.position);
			currentTouch = touch;
			ProcessTouch(touch, pressed, unpressed);
			if (unpressed) f_touches.Remove(input.fingerId);
			currentTouch = null;
		}
	}

	// The nearest collider on a layer that this camera draws and takes events from.
	GameObject Raycast(Vector2 pos)
	{
		Camera cam = currentCamera;
		RaycastHit hit;
		Ray ray = cam.ScreenPointToRay(pos);
		if (Physics.Raycast(ray, out hit, cam.farClipPlane - cam.nearClipPlane, cam.cullingMask & eventReceiverMask)) {
			return hit.collider.gameObject;
		}
		return null;
	}

	void ProcessTouch(MouseOrTouch touch, bool pressed, bool unpressed)
	{
		if (pressed) {
			touch.pressed = touch.current;
			touch.totalDelta = Vector2.zero;
			touch.dragStarted = false;
			touch.click = true;
			Notify(touch.pressed, "OnPress", true);
		} else if (touch.pressed != null && touch.delta.magnitude != 0f) {
			touch.totalDelta += touch.delta;
			float mag = touch.totalDelta.magnitude;
			if (!touch.dragStarted && mag > touchDragThreshold) {
				touch.dragStarted = true;
				touch.delta = touch.totalDelta;
			}
			if (touch.dragStarted) {
				Notify(touch.pressed, "OnDrag", touch.delta);
				if (mag > touchClickThreshold) touch.click = false;
			}
		}
		if (unpressed && touch.pressed != null) {
			GameObject go = touch.pressed;
			Notify(go, "OnPress", false);
			if (touch.click) {
				Notify(go, "OnClick", null);
				// A second click on the same object within a quarter second is a double click.
				float time = Time.realtimeSinceStartup;
				if (go == f_lastClicked && time - f_lastClickTime < 0.25f) {
					Notify(go, "OnDoubleClick", null);
					go = null;
				}
				f_lastClicked = go;
				f_lastClickTime = time;
			}
			touch.pressed = null;
		}
	}

	static void Notify(GameObject go, string funcName, object obj)
	{
		if (!NGUITools.GetActive(go)) return;
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		if (funcName != "OnPress" && funcName != "OnDrag") return;
		for (Transform t = go.transform; t != null; t = t.parent) {
			UIDraggablePanel panel = t.GetComponent<UIDraggablePanel>();
			if (panel == null) continue;
			if (funcName == "OnPress") panel.Press((bool)obj); else panel.Drag();
			break;
		}
	}

	// Where the current touch's ray crosses the plane of t, in world space.
	internal static Vector3 TouchOnPlane(Transform t)
	{
		Ray ray = currentCamera.ScreenPointToRay(currentTouch.pos);
		Vector3 normal = t.rotation * new Vector3(0f, 0f, -1f);
		return ray.GetPoint(Vector3.Dot(t.position - ray.origin, normal) / Vector3.Dot(ray.direction, normal));
	}
}
