// Stands in for Unity's Transform: a parent chain of local position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform par;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		bool HasParent { get { return !ReferenceEquals(par, null); } }

		// Keeps the world position, rotation and scale.
		public Transform parent
		{
			get { return par; }
			set
			{
				Vector3 p = position, s = lossyScale; Quaternion r = rotation;
				if (HasParent) par.children.RemoveAll(c => ReferenceEquals(c, this));
				par = value;
				if (HasParent) par.children.Add(this);
				Vector3 ps = HasParent ? par.lossyScale : Vector3.one;
				localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
				position = p; rotation = r;
			}
		}

		public Vector3 position
		{
			get { return HasParent ? par.TransformPoint(localPosition) : localPosition; }
			set { localPosition = HasParent ? par.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return HasParent ? par.rotation * localRotation : localRotation; }
			set { localRotation = HasParent ? Quaternion.Inverse(par.rotation) * value : value; }
		}

		public Vector3 lossyScale { get { return HasParent ? Vector3.Scale(par.lossyScale, localScale) : localScale; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			p = localPosition + localRotation * Vector3.Scale(localScale, p);
			return HasParent ? par.TransformPoint(p) : p;
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (HasParent) p = par.InverseTransformPoint(p);
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
		}

		// Moves in the object's own axes.
		public void Translate(Vector3 translation) { position += rotation * translation; }

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d);
		}

		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
	}
}
