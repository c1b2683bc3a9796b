// Stands in for the SysFont plug-in (native system-font text): SysFontText and SysFont.Alignment,
// declared with the members Text.cs calls. Nothing in the game creates a Text, so they only hold
// their values.
using UnityEngine;

public class SysFont
{
	public enum Alignment { AlignLeft, AlignCenter, AlignRight }
}

[RequireComponent(typeof(Renderer))]
public class SysFontText : MonoBehaviour
{
	public enum PivotAlignment { LeftTop, Top, RightTop, Left, Center, Right, LeftBottom, Bottom, RightBottom }

	public string Text = "";
	public PivotAlignment Pivot = PivotAlignment.Center;
	public Color FontColor = Color.white;
	public int FontSize;
	public bool IsBold, IsItalic;
	public SysFont.Alignment Alignment;

	public void ForceUpdate() { }
}
