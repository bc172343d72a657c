/*
 * Fixed vectors: the origin, unit scale, and a point 1000 units straight down.
 */
using UnityEngine;

/// <summary>
/// Shared vectors.
/// </summary>
public static class PV {

	public static readonly Vector3 VECTOR_0 = new Vector3(0, 0, 0);
	public static readonly Vector3 VECTOR_1 = new Vector3(1, 1, 1);
	public static readonly Vector3 VECTOR_M1000 = new Vector3(0, -1000, 0);
}
