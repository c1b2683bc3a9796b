/*
 * Relays click, press and drag events from a UICamera-driven button to its parent by SendMessage,
 * storing the touch position and drag delta for the parent to read back. parentGameObject must be
 * set before any event arrives, because every handler dereferences it.
 */
using UnityEngine;

namespace Evlelia
{
public class DebugButtonEvent : MonoBehaviour
{
	GameObject	f_parentObject;
	Vector2		f_lastDragDelta;
	Vector2		f_lastTouchPosition;

	public DebugButtonEvent()
	{
	}

	public GameObject parentGameObject
	{
		get { return f_parentObject; }
		set { f_parentObject = value; }
	}

	public Vector2 LastDragDelta
	{
		get { return f_lastDragDelta; }
	}

	public Vector2 LastTouchPos
	{
		get { return f_lastTouchPosition; }
	}

	void OnClick()
	{
		f_lastTouchPosition = UICamera.currentTouch.pos;
		// The button's own GameObject is passed, so one parent can tell its buttons apart.
		f_parentObject.SendMessage("OnClick", gameObject, SendMessageOptions.DontRequireReceiver);
	}

	void OnPress( bool isDown )
	{
		f_lastTouchPosition = UICamera.currentTouch.pos;
		if( isDown )
		{
			f_parentObject.SendMessage("OnPressDown", gameObject, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			f_parentObject.SendMessage("OnPressUp", gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnDrag( Vector2 delta )
	{
		f_lastDragDelta = delta;
		f_parentObject.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
	}
};
}
