// Stand-in for UnityEngine.Transform: local position, rotation and scale, the world values
// composed through the parent chain, and the list of children.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Transform : Component, IEnumerable
	{
		Transform f_parent;
		readonly List<Transform> f_children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return f_parent == null ? localPosition : f_parent.TransformPoint(localPosition); }
			set { localPosition = f_parent == null ? value : f_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return f_parent == null ? localRotation : f_parent.rotation * localRotation; }
			set { localRotation = f_parent == null ? value : Quaternion.Inverse(f_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		public Vector3 lossyScale
		{
			get { return f_parent == null ? localScale : Vector3.Scale(f_parent.lossyScale, localScale); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
			return f_parent == null ? v : f_parent.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (f_parent != null) p = f_parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}

		// Setting the parent keeps the world position, rotation and scale; moving under an
		// inactive or active parent disables or wakes the object as SetActive does.
		public Transform parent
		{
			get { return f_parent; }
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				bool was = gameObject.activeInHierarchy, will = gameObject.activeSelf && (value == null || value.gameObject.activeInHierarchy);
				if (was && !will) Engine.Deactivate(gameObject);
				SetParentRaw(value);
				if (!was && will) Engine.Activate(gameObject);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		internal void SetParentRaw(Transform value)
		{
			if (f_parent != null) f_parent.f_children.Remove(this);
			f_parent = value;
			if (value != null) value.f_children.Add(this);
		}

		// A direct child by name, or a path of names separated by '/'.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/')) {
				t = t.f_children.Find(c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}

		// Only the 3D model code, which never runs, turns objects to a target: left undone.
		public void LookAt(Transform target, Vector3 worldUp) { }
		public void LookAt(Vector3 worldPosition) { }

		// The direct children, in order.
		public IEnumerator GetEnumerator() { return f_children.ToArray().GetEnumerator(); }
	}
}
