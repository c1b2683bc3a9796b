/*
 * Drives an Android web view through a Java plugin object held in a static field, creating it when
 * the task wakes and releasing it when the task is destroyed. Each setter forwards one call to the
 * Java side and does nothing while the object is missing. Layout inputs are in a 640-unit design
 * space and are converted to device pixels here.
 */
using UnityEngine;
using JsonFx.Json;

namespace Evlelia
{
public class InformationObject : Task
{
	/// <summary>
	/// Static, so every instance shares one Java object and the latest Initialize replaces it.
	/// </summary>
	private static AndroidJavaObject	plugin;
	private static AndroidJavaClass		unityPlayer;

	public InformationObject(){}

	public override void OnAwake()
	{
		base.OnAwake();

		Initialize();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		Destroy();
	}

	public void Initialize()
	{
		plugin = new AndroidJavaObject("net.gree.unitywebview.WebViewPlugin");
		plugin.Call("Init", "WebView");
	}

	public void Destroy()
	{
		plugin.CallStatic("Destroy");
	}

	public void SetURL(string url)
	{
		if(plugin == null) return;

		plugin.Call("LoadURL", url);
		// Loading a page also shows the view, so callers need no separate visibility call.
		SetVisibility(true);
	}

	public void SetVisibility(bool visibility)
	{
		if(plugin == null) return;

		plugin.Call("SetVisibility", visibility);
	}

	public void SetMargins(int left, int top, int right, int bottom, bool land = false)
	{
		if(plugin == null) return;

		float w;
		// Scales by the shorter screen side; e.g. 1080x1920 gives w = 1.6875, so a left margin of
		// 40 becomes 67 pixels after truncation.
		if( Screen.width < Screen.height )
		{
			w = Screen.width/640f;
		}
		else
		{
			w = Screen.height/640f;
		}
		float pl = left * w;
		float pt = top * w;
		float pr = right * w;
		float pb = bottom * w;

		plugin.Call("SetMargins",
			(int)pl, (int)pt, (int)pr, (int)pb
			);
	}

	public void ArrangeScreen(int left, int top, int right, int bottom,
		float scale
		)
	{
		if(plugin == null) return;

		// Inputs are offsets from the screen centre divided by scale; e.g. width 1280, left -200,
		// scale 2 gives 640 - 100 = 540.
		left = (int)(Screen.width / 2 + left / scale);
		top = (int)(Screen.height / 2 + top / scale);
		right = (int)(Screen.width / 2 + right / scale);
		bottom = (int)(Screen.height / 2 + bottom / scale);


		plugin.Call("ArrangeScreen",
			left, top, right - left, bottom - top		//Javaコードがwidthとheightを要求しているため
			);
	}

	public void SetBaseColor(float red, float green, float blue, float alpha)
	{
		if(plugin == null) return;

		// Channels from 0 to 1 become 0 to 255 by truncation, so 0.5 maps to 127.
		plugin.Call("SetBaseColor",
			(int)(red * 255f), (int)(green * 255f), (int)(blue * 255f), (int)(alpha * 255f));
	}
}

}
