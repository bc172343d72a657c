/*
 * Gives smooth value noise in 0..1 for a 3D point: GetNoise takes the eight whole-number lattice
 * corners around it, gets each corner's value from Lattice, eases the fractional offsets with
 * Smooth and blends the corners along x, then y, then z.
 */
using UnityEngine;

namespace Util
{
	/// <summary>
	/// Smooth 3D value noise in 0..1: random values on the whole-number lattice, blended with a
	/// smoothstep between them.
	/// </summary>
	public static class Noise
	{
		public static float GetNoise(float x, float y, float z)
		{
			// Floor rather than a cast, so negative coordinates round down: x = -0.3 gives x0 = -1
			// and an offset of 0.7.
			int x0 = (int)System.Math.Floor(x), y0 = (int)System.Math.Floor(y), z0 = (int)System.Math.Floor(z);
			float fx = Smooth(x - x0), fy = Smooth(y - y0), fz = Smooth(z - z0);
			float c00 = Mathf.Lerp(Lattice(x0, y0, z0), Lattice(x0 + 1, y0, z0), fx);
			float c10 = Mathf.Lerp(Lattice(x0, y0 + 1, z0), Lattice(x0 + 1, y0 + 1, z0), fx);
			float c01 = Mathf.Lerp(Lattice(x0, y0, z0 + 1), Lattice(x0 + 1, y0, z0 + 1), fx);
			float c11 = Mathf.Lerp(Lattice(x0, y0 + 1, z0 + 1), Lattice(x0 + 1, y0 + 1, z0 + 1), fx);
			return Mathf.Lerp(Mathf.Lerp(c00, c10, fy), Mathf.Lerp(c01, c11, fy), fz);
		}

		static float Smooth(float t)
		{
			return t * t * (3f - 2f * t);
		}

		static float Lattice(int x, int y, int z)
		{
			uint h = (uint)(x * 374761393 + y * 668265263 + z * 1274126177);
			h = (h ^ (h >> 13)) * 1274126177;
			h ^= h >> 16;
			// The low 24 bits are scaled by their maximum, so both 0 and 1 can come out.
			return (h & 0xFFFFFF) / (float)0xFFFFFF;
		}
	}
}
