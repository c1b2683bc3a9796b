// Stands in for NGUI 2.x UISlider (horizontal): a press or drag on its collider sets sliderValue
// from where the touch lies along the BoxCollider's width, and each change is sent as
// functionName(float) to eventReceiver. The thumb, if given, is put at the value along that width.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public Transform thumb;
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	public int numberOfSteps = 0;
	public float rawValue = 1f;

	// 0..1; with two or more steps, rounded to the nearest step.
	public float sliderValue
	{
		get {
			if (numberOfSteps > 1) return Mathf.Round(rawValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return rawValue;
		}
		set {
			float before = sliderValue;
			rawValue = Mathf.Clamp01(value) < 0.001f ? 0f : Mathf.Clamp01(value);
			float after = sliderValue;
			BoxCollider box = GetComponent<BoxCollider>();
			if (thumb != null && box != null) {
				Vector3 pos = thumb.localPosition;
				pos.x = box.center.x + box.size.x * (after - 0.5f);
				thumb.localPosition = pos;
			}
			if (before != after && eventReceiver != null && !string.IsNullOrEmpty(functionName)) {
				eventReceiver.SendMessage(functionName, after, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void OnPress(bool pressed) { if (pressed) UpdateDrag(); }

	void OnDrag(Vector2 delta) { UpdateDrag(); }

	void UpdateDrag()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null || UICamera.currentTouch == null) return;
		Vector3 local = transform.InverseTransformPoint(UICamera.TouchOnPlane(transform));
		sliderValue = (local.x - (box.center.x - box.size.x * 0.5f)) / box.size.x;
	}
}
