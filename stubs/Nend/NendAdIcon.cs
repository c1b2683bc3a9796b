// Stand-in for the Nend ad SDK's icon ad: NendUtils.GetIconComponent, the NendAdIcon component
// (on the scene object "NendAdIconObject") and its layout builder. Calls are printed.
using System.Text;
using UnityEngine;
using NendUnityPlugin.AD;

namespace NendUnityPlugin.Common
{
	public enum Orientation
	{
		Portrait,
		Landscape,
	}

	public enum Gravity
	{
		CENTER_HORIZONTAL = 1,
	}

	public static class NendUtils
	{
		public static NendAdIcon GetIconComponent(string name)
		{
			GameObject obj = GameObject.Find(name);
			return obj == null ? null : obj.GetComponent<NendAdIcon>();
		}
	}
}

namespace NendUnityPlugin.Layout
{
	using NendUnityPlugin.Common;

	/// <summary>Records the layout calls as text.</summary>
	public class NendAdIconLayoutBuilder
	{
		private StringBuilder f_text = new StringBuilder();

		private NendAdIconLayoutBuilder Add(string call)
		{
			f_text.Append(f_text.Length == 0 ? "" : ".").Append(call);
			return this;
		}

		public NendAdIconLayoutBuilder Orientation(Orientation o) { return Add("Orientation(" + o + ")"); }
		public NendAdIconLayoutBuilder Size(Orientation o, int width, int height) { return Add("Size(" + o + "," + width + "," + height + ")"); }
		public NendAdIconLayoutBuilder SpaceEnabled(Orientation o, bool enabled) { return Add("SpaceEnabled(" + o + "," + enabled + ")"); }
		public NendAdIconLayoutBuilder MarginRight(Orientation o, float margin) { return Add("MarginRight(" + o + "," + margin + ")"); }
		public NendAdIconLayoutBuilder MarginLeft(Orientation o, float margin) { return Add("MarginLeft(" + o + "," + margin + ")"); }
		public NendAdIconLayoutBuilder Gravity(int gravity) { return Add("Gravity(" + gravity + ")"); }
		public NendAdIconLayoutBuilder MarginTop(float margin) { return Add("MarginTop(" + margin + ")"); }
		public NendAdIconLayoutBuilder MarginRight(float margin) { return Add("MarginRight(" + margin + ")"); }

		public override string ToString() { return f_text.ToString(); }
	}
}

namespace NendUnityPlugin.AD
{
	using NendUnityPlugin.Layout;

	public class NendAdIcon : MonoBehaviour
	{
		/// <summary>
		/// Show, Hide, Pause, Resume and Layout only log here, while the Nend SDK shows, hides and
		/// places real icon ads on screen.
		/// </summary>
		public void Show() { Debug.Log("NendAdIcon.Show"); }
		public void Hide() { Debug.Log("NendAdIcon.Hide"); }
		public void Pause() { Debug.Log("NendAdIcon.Pause"); }
		public void Resume() { Debug.Log("NendAdIcon.Resume"); }
		public void Layout(NendAdIconLayoutBuilder builder) { Debug.Log("NendAdIcon.Layout " + builder); }
	}
}
