// Stands in for NGUI 2.x UIGrid, a single horizontal row: Reposition puts the active children
// cellWidth apart from x = 0.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;

	public void Reposition()
	{
		int x = 0;
		foreach (Transform t in transform) {
			if (!t.gameObject.activeSelf) continue;
			t.localPosition = new Vector3(cellWidth * x++, 0f, t.localPosition.z);
		}
	}
}
