// Stands in for NGUI 2.x UIPanel: it holds the clip window (clipRange: centre x, y and size in
// its local space) and the clip softness. Nothing is clipped or drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
	public Vector2 clipSoftness;
}
