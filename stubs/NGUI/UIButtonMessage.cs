// Stands in for NGUI 2.x UIButtonMessage: when its own object gets the NGUI event named by trigger,
// it sends functionName, with its own gameObject as the argument, to target (and with
// includeChildren to every object under target).
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren = false;

	void OnPress(bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
	}

	void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }

	void OnDoubleClick() { if (enabled && trigger == Trigger.OnDoubleClick) Send(); }

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;
		if (!includeChildren) {
			target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
			return;
		}
		foreach (Transform t in target.GetComponentsInChildren<Transform>()) {
			t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
