// Stand-in for Unity's GameObject (engine not available here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal bool mActiveSelf = true, mKeep;
		readonly Transform mTransform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			mTransform = new Transform { mGameObject = this };
			mComponents.Add(mTransform);
			Runtime.sObjects.Add(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		/// <summary>
		/// This is a plain string comparison; Unity logs an error when the tag is not defined in
		/// the project.
		/// </summary>
		public bool CompareTag(string t) { return tag == t; }

		public bool activeSelf { get { return mActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return mActiveSelf && !mDestroyed && (mTransform.mParent == null || mTransform.mParent.gameObject.activeInHierarchy); }
		}
		[Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (mActiveSelf == value) return;
			mActiveSelf = value;
			Runtime.SyncTree(this);
		}

		public Component AddComponent(Type type) { return Runtime.Add(this, type); }
		public T AddComponent<T>() where T : Component { return (T)Runtime.Add(this, typeof(T)); }

		// Where none is attached, a concrete component class is added blank, as the scene would have held it.
		public Component GetComponent(Type type)
		{
			foreach (Component c in mComponents) if (type.IsInstanceOfType(c) && !c.mDestroyed) return c;
			// Unity returns null when no such component is attached, instead of adding one.
			if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface && !mDestroyed) return AddComponent(type);
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { return mComponents.FirstOrDefault(c => c.GetType().Name == type && !c.mDestroyed); }
		public Component[] GetComponents(Type type) { return mComponents.Where(c => type.IsInstanceOfType(c) && !c.mDestroyed).ToArray(); }
		public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }

		public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type, false).FirstOrDefault(); }
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return Runtime.Tree(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents(type)).ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public void SendMessage(string methodName) { Runtime.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Runtime.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Runtime.Send(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Runtime.Send(this, methodName, value, true, options); }
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// The options argument is ignored and every object gets DontRequireReceiver, so
			// nothing reports a missing receiver; Unity reports an error under RequireReceiver.
			foreach (GameObject g in Runtime.Tree(this)) Runtime.Send(g, methodName, value, value != null, SendMessageOptions.DontRequireReceiver);
		}

		// Returns the object at the path (first name searched among the roots, then every active object);
		// where none exists, a blank active one is made at that path.
		public static GameObject Find(string path)
		{
			// Unity's Find returns null when nothing matches the path, instead of making an
			// object.
			string[] parts = path.TrimStart('/').Split(new[] { '/' }, 2);
			GameObject top = Runtime.sObjects.FirstOrDefault(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy)
				?? Runtime.sObjects.FirstOrDefault(g => g.name == parts[0] && g.activeInHierarchy)
				?? new GameObject(parts[0]);
			return parts.Length == 1 ? top : top.transform.Find(parts[1]).gameObject;
		}
	}
}
