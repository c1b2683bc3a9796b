// The start: does the scene's part (the objects the scene held), then runs frames and feeds
// input from typed commands, one a line (see the README): wait N, tap NAME, tap X Y, press X Y,
// move X Y, release, back, screen, quit.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using Evlelia;

public class Program
{
	public static void Main(string[] args)
	{
		Run(Console.In);
	}

	// Boots the game and plays the commands; returns at quit, at Application.Quit or at the end
	// of the input.
	public static void Run(TextReader input)
	{
		CreateScene();
		string line;
		while (!Engine.quitRequested && (line = input.ReadLine()) != null) {
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			float x = 0, y = 0;
			bool point = w.Length == 3 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
				&& float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
			switch (w[0]) {
			case "wait": Frames(int.Parse(w[1])); break;
			case "tap":
				if (!point) {
					GameObject go = GameObject.Find(line.Substring(4).Trim());
					if (go == null) { Console.WriteLine("tap: no active object " + line.Substring(4).Trim()); break; }
					// A button's root may stand apart from what shows it (a menu can move the offset
					// onto its children): aim at its first collider, its own or a child's.
					BoxCollider[] boxes = go.GetComponentsInChildren<BoxCollider>();
					Vector3 p = ScreenPoint(go, boxes.Length == 0 ? go.transform.position : boxes[0].transform.TransformPoint(boxes[0].center));
					x = p.x; y = p.y;
				}
				Engine.Press(x, y); Frames(1);
				Engine.Release(); Frames(1);
				break;
			case "press": Engine.Press(x, y); Frames(1); break;
			case "move": Engine.Move(x, y); Frames(1); break;
			case "release": Engine.Release(); Frames(1); break;
			case "back": Engine.Back(); Frames(1); break;
			case "screen": PrintScreen(); break;
			case "quit": return;
			default: Console.WriteLine("unknown command: " + line); break;
			}
		}
	}

	// The menu camera (orthographic, one unit a pixel, drawing the menu layer, clip planes as
	// GameCamera sets them for 2D) with Panel under it, the analytics and ad objects, and the
	// object holding Main, which wakes last.
	static void CreateScene()
	{
		var cameraObject = new GameObject("Camera");
		cameraObject.layer = SystemWork.RENDER_TARGET_2D;
		Camera camera = cameraObject.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 568;
		camera.nearClipPlane = -1000;
		camera.farClipPlane = 1000;
		camera.cullingMask = 1 << SystemWork.RENDER_TARGET_2D;
		camera.clearFlags = CameraClearFlags.Depth;
		cameraObject.AddComponent<GameCamera>();
		cameraObject.AddComponent<UICamera>();
		var panel = new GameObject("Panel");
		panel.layer = SystemWork.RENDER_TARGET_2D;
		panel.transform.parent = cameraObject.transform;
		new GameObject("GoogleAnalyticsManager").AddComponent<CGoogleAnalytics>();
		new GameObject("NendAdIconObject").AddComponent<NendUnityPlugin.AD.NendAdIcon>();
		new GameObject("Main").AddComponent<Main>();
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count && !Engine.quitRequested; i++) Engine.Step();
	}

	// A world point on the screen, through the camera that draws the object's layer (or the first
	// camera).
	static Vector3 ScreenPoint(GameObject go, Vector3 world)
	{
		Camera found = null;
		foreach (GameObject o in Engine.objects) {
			Camera c = o.GetComponent<Camera>();
			if (c == null || !c.enabled || !o.activeInHierarchy) continue;
			if ((c.cullingMask & (1 << go.layer)) != 0) return c.WorldToScreenPoint(world);
			if (found == null) found = c;
		}
		return found == null ? Vector3.zero : found.WorldToScreenPoint(world);
	}

	// Each active object on the screen that shows something: its path, screen position and the
	// label's text or the sprite's name.
	static void PrintScreen()
	{
		foreach (GameObject go in Engine.objects) {
			Vector3 size = go.transform.lossyScale;
			if (!go.activeInHierarchy || size.x == 0 || size.y == 0) continue;	// scaled to nothing
			string shown = null;
			UILabel label = go.GetComponent<UILabel>();
			UISprite sprite = go.GetComponent<UISprite>();
			tk2dSprite tk = go.GetComponent<tk2dSprite>();
			if (label != null && label.enabled) shown = "\"" + label.text + "\"";
			else if (sprite != null && sprite.enabled) shown = sprite.spriteName;
			else if (tk != null && (go.renderer == null || go.renderer.enabled)) shown = tk.spriteName;
			Vector3 p = ScreenPoint(go, go.transform.position);
			if (shown == null || p.x < 0 || p.x > Screen.width || p.y < 0 || p.y > Screen.height) continue;
			var path = new StringBuilder(go.name);
			for (Transform t = go.transform.parent; t != null; t = t.parent) path.Insert(0, t.gameObject.name + "/");
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} ({1:0}, {2:0}) {3}", path, p.x, p.y, shown));
		}
	}
}
