using UnityEngine;

namespace Evlelia {
	// Calss that carries the "vector", which is the sum of the object's movement
	// value, the plane normal line (in the case that it is colliding with
	// polygon), and the axis (for elastic collision/rebounding).
	
	public class Vector {
		public float x;
		public float y;
		public float z;
		/// <summary>
		/// Only Normalize sets this; it stays zero until then.
		/// </summary>
		public float n;
		
		public Vector (float vx, float vy, float vz = 0) {
			x = vx;
			y = vy;
			z = vz;
		}
		
		// Normalization.
		
		public void Normalize() {
			// n is the reciprocal length, so (3,4,0) gives n=0.2 and (0.6,0.8,0); a zero vector
			// gives infinity and NaN components.
			n = 1f / Mathf.Sqrt (x * x + y * y + z * z);
			x *= n;
			y *= n;
			z *= n;
		}
		
		// After carrying out the normalization, can be applied to getting
		// the dot product of the relative direction.
		
		public float DotProduct(Vector v) { return x * v.x + y * v.y + z * v.z; }
		public static float DotProduct(Vector va, Vector vb) { return va.x * vb.x + va.y * vb.y + va.z * vb.z; }
	}
}
