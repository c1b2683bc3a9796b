// Stands in for NGUI 2.x UIButtonColor, UIButton and UIButtonOffset. The colour or offset of a
// press is applied at once (NGUI tweens it over duration); the colour goes to the first widget at
// or under tweenTarget.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = new Color(0.6f, 1f, 0.2f, 1f);
	public Color pressed = new Color(0.5f, 0.5f, 0.5f, 1f);
	public float duration = 0.2f;

	Color f_color;
	bool f_started;

	// The widget's colour when the button is first used, unless set.
	public Color defaultColor
	{
		get { Init(); return f_color; }
		set { Init(); f_color = value; }
	}

	void Init()
	{
		if (f_started) return;
		f_started = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget widget = Widget();
		f_color = widget != null ? widget.color : Color.white;
	}

	UIWidget Widget()
	{
		UIWidget[] widgets = tweenTarget.GetComponentsInChildren<UIWidget>();
		return widgets.Length > 0 ? widgets[0] : null;
	}

	protected void SetColor(Color color)
	{
		Init();
		UIWidget widget = Widget();
		if (widget != null) widget.color = color;
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (enabled) SetColor(isPressed ? pressed : defaultColor);
	}
}

public class UIButton : UIButtonColor
{
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	// False when this component or the collider is off; setting it switches the collider.
	public bool isEnabled
	{
		get { Collider c = collider; return enabled && c != null && c.enabled; }
		set {
			Collider c = collider;
			if (c == null || c.enabled == value) return;
			c.enabled = value;
			UpdateColor(value, false);
		}
	}

	protected override void OnPress(bool isPressed)
	{
		if (isEnabled) base.OnPress(isPressed);
	}

	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		SetColor(shouldBeEnabled ? defaultColor : disabledColor);
	}
}

public class UIButtonOffset : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 pressed = new Vector3(2f, -2f, 0f);

	Vector3 f_pos;
	bool f_started;

	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if (!f_started) {
			f_started = true;
			if (tweenTarget == null) tweenTarget = transform;
			f_pos = tweenTarget.localPosition;
		}
		tweenTarget.localPosition = isPressed ? f_pos + pressed : f_pos;
	}
}
