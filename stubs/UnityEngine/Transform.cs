// Stand-in for Unity's Transform: a plain tree with stored positions (no matrices).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;
		// World values add up the parents' positions only; rotation and scale of parents are not applied.
		public Vector3 position
		{
			get { return mParent == null ? localPosition : mParent.position + localPosition; }
			set { localPosition = mParent == null ? value : value - mParent.position; }
		}
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		/// <summary>
		/// The offset is added as it is, whereas Unity's Translate(Vector3) works in Space.Self by
		/// default and turns the offset by the object's rotation first.
		/// </summary>
		public void Translate(Vector3 v) { localPosition = localPosition + v; }

		public Transform parent { get { return mParent; } set { SetParent(value, true); } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == mParent) return;
			Vector3 world = position;
			if (mParent != null) mParent.mChildren.Remove(this);
			mParent = p;
			if (p != null) p.mChildren.Add(this);
			if (worldPositionStays) position = world;
			Runtime.SyncTree(gameObject);
		}

		public Transform root { get { return mParent == null ? this : mParent.root; } }
		public int childCount { get { return mChildren.Count; } }
		public Transform GetChild(int index) { return mChildren[index]; }
		public bool IsChildOf(Transform p) { return this == p || (mParent != null && mParent.IsChildOf(p)); }
		public void DetachChildren() { foreach (Transform c in mChildren.ToArray()) c.SetParent(null); }
		public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }

		// Returns the descendant at "a/b/c"; where none exists, a blank active chain is made at that path.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = t.mChildren.Find(c => c.name == part && !c.mDestroyed);
				// Unity's Find returns null for a missing child instead of creating it.
				if (next == null) next = new GameObject(part) { layer = t.gameObject.layer }.transform.Attach(t);
				t = next;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }

		Transform Attach(Transform p) { SetParent(p, false); return this; }
	}
}
