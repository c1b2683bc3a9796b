// Stands in for NGUI 2.x UIGrid, a single horizontal row: Reposition puts the active children
// cellWidth apart from x = 0. It does so once at Start, as NGUI's grid does.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;

	void Start()
	{
		Reposition();
	}

	public void Reposition()
	{
		int x = 0;
		foreach (Transform t in transform) {
			if (!t.gameObject.activeSelf) continue;
			t.localPosition = new Vector3(cellWidth * x++, 0f, t.localPosition.z);
		}
	}
}
