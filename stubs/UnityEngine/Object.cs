// Stand-in for Unity's Object (engine not available here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int sNextId;
		readonly int mId = ++sNextId;
		internal bool mDestroyed;
		string mName = "";

		public virtual string name { get { return mName; } set { mName = value; } }
		public int GetInstanceID() { return mId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override int GetHashCode() { return mId; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && mDestroyed; }

		static bool Dead(Object o) { return (object)o == null || o.mDestroyed; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) Runtime.DestroyLater(obj, t); }
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (obj) Runtime.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj is Component c ? c.gameObject : null);
			if (go) go.transform.root.gameObject.mKeep = true;
		}

		public static Object Instantiate(Object original) { return Copy(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Copy(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Copy(original, null, null); }

		static Object Copy(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			Component c = original as Component;
			GameObject go = original as GameObject ?? (c ? c.gameObject : null);
			// MemberwiseClone is shallow and also copies mId and the name, so the copy reports the
			// original's instance ID and name, whereas Unity's copy gets a new ID and a name
			// ending in "(Clone)".
			if (go == null) return (Object)original.MemberwiseClone();
			GameObject copy = Runtime.Clone(go, position, rotation);
			return c ? copy.mComponents[go.mComponents.IndexOf(c)] : copy;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			// Only components of objects active in the hierarchy are searched, so asking for
			// GameObject gives an empty array here, whereas Unity returns the GameObjects.
			return Runtime.sObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.mComponents)
				.Where(type.IsInstanceOfType).Cast<Object>().ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}
}
