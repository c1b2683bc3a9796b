// Stands in for NGUI 2.x NGUITools: GetActive only.
using UnityEngine;

public static class NGUITools
{
	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }
}
