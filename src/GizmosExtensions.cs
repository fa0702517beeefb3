/*
 * Draws a three-axis cross of gizmo rays centered on a point, each arm reaching scale units in
 * both directions.
 */
using UnityEngine;

public static class GizmosExtensions
{
	public static void DrawPivot(Vector3 position, float scale = 1)
	{
		Gizmos.DrawRay(position - (Vector3.up * scale), Vector3.up * scale * 2);
		Gizmos.DrawRay(position - (Vector3.right * scale), Vector3.right * scale * 2);
		Gizmos.DrawRay(position - (Vector3.forward * scale), Vector3.forward * scale * 2);
	}
}
