// Stand-in for the Unity engine's Transform: local position, rotation and scale, with world values that
// follow the parent chain. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		Vector3 lp = Vector3.zero, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;
		Transform mParent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = Unit(value); } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return mParent == null ? lp : mParent.TransformPoint(lp); }
			set { lp = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return mParent == null ? lr : mParent.rotation * lr; }
			set { lr = Unit(mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value); }
		}
		public Vector3 lossyScale
		{
			get { Vector3 s = mParent == null ? Vector3.one : mParent.lossyScale; return Vector3.Scale(s, ls); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = lp + lr * Vector3.Scale(ls, p);
			return mParent == null ? q : mParent.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = mParent == null ? p : mParent.InverseTransformPoint(p);
			q = Quaternion.Inverse(lr) * (q - lp);
			return new Vector3(Div(q.x, ls.x), Div(q.y, ls.y), Div(q.z, ls.z));
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
		/// <summary>Stored rotations are kept unit length, as the engine keeps them.</summary>
		static Quaternion Unit(Quaternion q)
		{
			float n = (float)System.Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return n == 0 ? Quaternion.identity : new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}

		/// <summary>Keeps the world position and rotation, as Unity's parent setter does.</summary>
		public Transform parent { get { return mParent; } set { SetParent(value, true); } }
		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 wp = position;
			Quaternion wr = rotation;
			bool was = gameObject.activeInHierarchy;
			if (mParent != null) mParent.children.Remove(this);
			mParent = p;
			if (p != null) p.children.Add(this);
			// Unity's SetParent with worldPositionStays also adjusts the local scale so the world
			// scale stays the same, but this stub restores only the world position and rotation
			// and leaves localScale as it was.
			if (worldPositionStays) { position = wp; rotation = wr; }
			if (!Host.loading)
			{
				if (!was && gameObject.activeInHierarchy) Host.WakeTree(gameObject);
				else if (was && !gameObject.activeInHierarchy) Host.SleepTree(gameObject);
			}
		}
		internal void Detach() { if (mParent != null) mParent.children.Remove(this); mParent = null; }

		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// Matches only a direct child whose name is exactly the argument, whereas Unity's
		/// Transform.Find also accepts a slash-separated path such as "a/b" and walks down the
		/// hierarchy.
		/// </summary>
		public Transform Find(string name)
		{
			foreach (var c in children) if (c.name == name) return c;
			return null;
		}
		public Transform FindChild(string name) { return Find(name); }

		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position = position + (relativeTo == Space.Self ? rotation * translation : translation);
		}
		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) lr = Unit(lr * q);
			else rotation = q * rotation;
		}
	}
}
