// Stands in for NGUI 2.x UIDraggablePanel: presses and drags on the colliders under it (passed on
// by UICamera) move this transform along scale, keep the UIPanel's clipRange in step and build
// currentMomentum, which carries the panel on after the finger lifts and dies away. No spring back
// into the panel's bounds is modelled.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public Vector3 scale = new Vector3(1f, 0f, 0f);
	public float momentumAmount = 35f;
	public Vector3 currentMomentum = Vector3.zero;

	bool f_pressed;
	Vector3 f_lastPos;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	public void Press(bool pressed)
	{
		if (!enabled || !NGUITools.GetActive(gameObject)) return;
		f_pressed = pressed;
		if (pressed) {
			currentMomentum = Vector3.zero;
			f_lastPos = UICamera.TouchOnPlane(transform);
		}
	}

	public void Drag()
	{
		if (!enabled || !NGUITools.GetActive(gameObject)) return;
		Vector3 pos = UICamera.TouchOnPlane(transform);
		Vector3 offset = pos - f_lastPos;
		f_lastPos = pos;
		Quaternion r = transform.rotation;
		offset = r * Vector3.Scale(Quaternion.Inverse(r) * offset, scale);
		currentMomentum += offset * (0.01f * momentumAmount * 0.67f);
		MoveAbsolute(offset);
	}

	// Nothing springs back in this stand-in, so there is nothing to stop.
	public void DisableSpring() { }

	public void Scroll(float delta)
	{
		if (enabled && NGUITools.GetActive(gameObject)) currentMomentum -= scale * (delta * 0.05f);
	}

	// Puts the clip window at the point of the contents' bounds given by x (0 left .. 1 right)
	// and y (0 top .. 1 bottom); unless updateScrollbars, the panel moves so the window stays put.
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, 0f), max = -min;
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return;
		foreach (UIWidget w in widgets) {
			for (int i = 0; i < 4; i++) {
				Vector3 p = transform.InverseTransformPoint(w.transform.TransformPoint(new Vector3(i < 2 ? -0.5f : 0.5f, i % 2 == 0 ? -0.5f : 0.5f, 0f)));
				min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), 0f);
				max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), 0f);
			}
		}
		Vector4 cr = panel.clipRange;
		float ox = Mathf.Lerp(min.x + cr.z * 0.5f, max.x - cr.z * 0.5f, x);
		float oy = Mathf.Lerp(max.y - cr.w * 0.5f, min.y + cr.w * 0.5f, y);
		if (!updateScrollbars) {
			Vector3 pos = transform.localPosition;
			if (scale.x != 0f) pos.x += cr.x - ox;
			if (scale.y != 0f) pos.y += cr.y - oy;
			transform.localPosition = pos;
		}
		cr.x = ox;
		cr.y = oy;
		panel.clipRange = cr;
	}

	public void ResetPosition() { SetDragAmount(0f, 0f, false); }

	void LateUpdate()
	{
		// The momentum fades by 0.9% a millisecond; released, it carries the panel 6% of it a
		// millisecond.
		bool move = !f_pressed && currentMomentum.magnitude > 0.0001f;
		Vector3 offset = Vector3.zero;
		int ms = Mathf.RoundToInt(Mathf.Min(Time.deltaTime, 1f) * 1000f);
		for (int i = 0; i < ms; i++) {
			offset += currentMomentum * 0.06f;
			currentMomentum *= 0.991f;
		}
		if (move) MoveAbsolute(offset);
	}

	void MoveAbsolute(Vector3 absolute)
	{
		Vector3 relative = transform.InverseTransformPoint(absolute) - transform.InverseTransformPoint(Vector3.zero);
		transform.localPosition += relative;
		Vector4 cr = panel.clipRange;
		cr.x -= relative.x;
		cr.y -= relative.y;
		panel.clipRange = cr;
	}
}
