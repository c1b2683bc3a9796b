// Stand-in for the UnityEngine colliders and Physics.Raycast (against box colliders only; there
// is no simulation), with the types that only appear in declarations.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class SphereCollider : Collider { }
	public class CapsuleCollider : Collider { }
	public class Rigidbody : Component { }
	public class PhysicMaterial : Object { }

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, float.PositiveInfinity, -1);
		}

		// The nearest enabled box collider of an active object on the layers of the mask that
		// the ray enters within the distance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = distance;
			foreach (GameObject go in Engine.objects) {
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (BoxCollider box in go.GetComponents<BoxCollider>()) {
					if (!box.enabled) continue;
					Transform t = go.transform;
					Vector3 o = t.InverseTransformPoint(ray.origin) - box.center;
					Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - box.center - o;
					float near = 0, far = float.PositiveInfinity;
					if (!Slab(o.x, d.x, box.size.x, ref near, ref far) || !Slab(o.y, d.y, box.size.y, ref near, ref far) ||
						!Slab(o.z, d.z, box.size.z, ref near, ref far) || near >= best) continue;
					best = near;
					hitInfo.collider = box;
					hitInfo.distance = near;
					hitInfo.point = ray.GetPoint(near);
				}
			}
			return hitInfo.collider != null;
		}

		// Narrows [near, far] to where the ray is inside the box along one axis.
		static bool Slab(float o, float d, float size, ref float near, ref float far)
		{
			if (float.IsNaN(o) || float.IsNaN(d)) return false;	// a box scaled to nothing
			float h = size * 0.5f;
			if (d == 0) return o >= -h && o <= h;
			float a = (-h - o) / d, b = (h - o) / d;
			if (a > b) { float s = a; a = b; b = s; }
			if (a > near) near = a;
			if (b < far) far = b;
			return near <= far;
		}
	}
}
