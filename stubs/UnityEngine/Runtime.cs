// The host's handle on the engine stand-in: scenes, the frame loop, the lifecycle messages,
// coroutines, Invoke timers and deferred destruction (what Unity's player loop does).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Runtime
	{
		class Timer { public MonoBehaviour mOwner; public string mName; public float mAt, mRate; public int mFrame; }

		static readonly Dictionary<string, Action> sScenes = new Dictionary<string, Action>();
		internal static readonly List<GameObject> sObjects = new List<GameObject>();
		internal static readonly List<AsyncOperation> sLoads = new List<AsyncOperation>();
		static readonly List<Coroutine> sRoutines = new List<Coroutine>();
		static readonly List<Timer> sTimers = new List<Timer>();
		static readonly List<KeyValuePair<Object, float>> sDoomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<(Type, string), MethodInfo[]> sMethods = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly Stopwatch sClock = Stopwatch.StartNew();
		static double sLast;
		static int sFrame;
		static bool sQuitSent;
		static string sDataPath = Path.Combine(Path.GetTempPath(), "bingo-data");

		public static bool QuitRequested { get; set; }
		public static string DataPath
		{
			get { Directory.CreateDirectory(sDataPath); return sDataPath; }
			set { sDataPath = value; Directory.CreateDirectory(value); }
		}
		public static IEnumerable<GameObject> Roots { get { return sObjects.Where(g => g.transform.parent == null).ToArray(); } }

		public static void RegisterScene(string name, Action build) { sScenes[name] = build; }

		public static void LoadScene(string name)
		{
			Action build;
			if (!sScenes.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' couldn't be loaded (no builder registered)."); return; }
			foreach (GameObject g in Roots) if (!g.mKeep) DestroyNow(g);
			Application.loadedLevelName = name;
			Guard(build);
		}

		public static void Reset()
		{
			foreach (GameObject g in sObjects) { g.mDestroyed = true; foreach (Component c in g.mComponents) c.mDestroyed = true; }
			sObjects.Clear(); sLoads.Clear(); sRoutines.Clear(); sTimers.Clear(); sDoomed.Clear();
			QuitRequested = sQuitSent = false;
			Application.loadedLevelName = "";
		}

		// One frame of Unity's player loop.
		public static void Frame()
		{
			double now = sClock.Elapsed.TotalSeconds;
			// Each frame's step is capped at 0.1 s of real time, whereas Unity's default cap
			// (Time.maximumDeltaTime) is a third of a second; for example, a 0.5 s stall advances
			// Time.time by only 0.1 s here.
			Time.Advance((float)Math.Min(now - sLast, 0.1));
			sLast = now;
			sFrame++;

			foreach (AsyncOperation op in sLoads.ToArray())
			{
				// Progress jumps straight to 0.9 on the first frame, and once activation is
				// allowed the whole scene is built within that one frame, whereas Unity loads in
				// the background and raises progress gradually.
				op.progress = 0.9f;
				if (!op.allowSceneActivation) continue;
				sLoads.Remove(op);
				LoadScene(op.mScene);
				op.progress = 1f;
				op.isDone = true;
			}

			foreach (MonoBehaviour mb in Behaviours())
				if (mb.mOn && !mb.mStarted && !mb.mDestroyed) { mb.mStarted = true; Message(mb, "Start"); }
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.mOn && mb.mStarted && !mb.mDestroyed) Message(mb, "Update");

			foreach (Timer t in sTimers.ToArray())
			{
				if (t.mOwner.mDestroyed) { sTimers.Remove(t); continue; }
				if (t.mFrame == sFrame || Time.time < t.mAt || !sTimers.Contains(t)) continue;
				if (t.mRate > 0) t.mAt += t.mRate; else sTimers.Remove(t);
				MethodInfo m = Find(t.mOwner.GetType(), t.mName).FirstOrDefault(x => x.GetParameters().Length == 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + t.mOwner.GetType().Name + "." + t.mName + " couldn't be called.");
				else Call(t.mOwner, m, null);
			}

			foreach (Coroutine co in sRoutines.ToArray())
				if (!co.mDone && co.mFrame != sFrame && Ready(co)) Step(co);
			sRoutines.RemoveAll(c => c.mDone);

			foreach (MonoBehaviour mb in Behaviours())
				if (mb.mOn && mb.mStarted && !mb.mDestroyed) Message(mb, "LateUpdate");

			Input.EndFrame();

			foreach (var d in sDoomed.ToArray())
				if (d.Value <= Time.time) { sDoomed.Remove(d); if (d.Key) DestroyNow(d.Key); }

			if (QuitRequested && !sQuitSent)
			{
				sQuitSent = true;
				foreach (MonoBehaviour mb in Behaviours()) Message(mb, "OnApplicationQuit");
			}
		}

		static MonoBehaviour[] Behaviours() { return sObjects.SelectMany(g => g.mComponents).OfType<MonoBehaviour>().ToArray(); }

		// ---- tree and lifecycle ----

		internal static List<GameObject> Tree(GameObject root)
		{
			List<GameObject> list = new List<GameObject> { root };
			for (int i = 0; i < list.Count; i++) list.AddRange(list[i].transform.mChildren.Select(t => t.gameObject));
			return list;
		}

		internal static void SyncTree(GameObject root) { foreach (GameObject g in Tree(root)) foreach (MonoBehaviour mb in g.mComponents.OfType<MonoBehaviour>().ToArray()) Sync(mb); }

		// Brings one behaviour's Awake/OnEnable/OnDisable state in line with its object's activity.
		internal static void Sync(MonoBehaviour mb)
		{
			GameObject go = mb.gameObject;
			if (mb.mDestroyed || go == null) return;
			if (!mb.mAwoken && go.activeInHierarchy) { mb.mAwoken = true; Message(mb, "Awake"); }
			bool on = mb.mAwoken && mb.enabled && go.activeInHierarchy && !mb.mDestroyed;
			if (on != mb.mOn) { mb.mOn = on; Message(mb, on ? "OnEnable" : "OnDisable"); }
			if (!go.activeInHierarchy) StopCoroutines(mb, c => true);
		}

		internal static Component Add(GameObject go, Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in r.mTypes) if (!go.mComponents.Any(t.IsInstanceOfType)) Add(go, t);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.mGameObject = go;
			go.mComponents.Add(c);
			if (c is MonoBehaviour mb) Sync(mb);
			return c;
		}

		internal static GameObject Clone(GameObject src, Vector3? position, Quaternion? rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(src, null, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToArray())
				for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						// Only values are copied, so a list, array or other plain object held in a
						// field ends up shared between the original and the clone, whereas Unity's
						// serialized copy gives the clone its own instance.
						if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
						object v = f.GetValue(pair.Key);
						Object mapped;
						if (v is Object o && map.TryGetValue(o, out mapped)) v = mapped;
						f.SetValue(pair.Value, v);
					}
			SyncTree(copy);
			return copy;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(parent == null ? src.name + "(Clone)" : src.name) { mActiveSelf = src.mActiveSelf, layer = src.layer, tag = src.tag };
			Transform t = go.transform, s = src.transform;
			map[src] = go;
			map[s] = t;
			if (parent != null) { t.mParent = parent; parent.mChildren.Add(t); }
			t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
			foreach (Component c in src.mComponents.Skip(1))
			{
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.mGameObject = go;
				go.mComponents.Add(n);
				if (c is Behaviour b) ((Behaviour)n).mEnabled = b.mEnabled;
				map[c] = n;
			}
			foreach (Transform child in s.mChildren) CloneTree(child.gameObject, t, map);
			return go;
		}

		internal static void DestroyLater(Object obj, float t) { sDoomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		internal static void DestroyNow(Object obj)
		{
			// Destroying a Transform is silently ignored here, whereas Unity logs an error telling
			// the caller to destroy the GameObject instead.
			if (!obj || obj is Transform) return;
			if (obj is Component c)
			{
				if (c is MonoBehaviour mb) Kill(mb);
				c.gameObject.mComponents.Remove(c);
				c.mDestroyed = true;
				return;
			}
			GameObject go = obj as GameObject;
			if (go == null) { obj.mDestroyed = true; return; }
			List<GameObject> tree = Tree(go);
			foreach (GameObject g in tree) foreach (MonoBehaviour mb in g.mComponents.OfType<MonoBehaviour>().ToArray()) Kill(mb);
			if (go.transform.mParent != null) go.transform.mParent.mChildren.Remove(go.transform);
			foreach (GameObject g in tree)
			{
				g.mDestroyed = true;
				foreach (Component k in g.mComponents) k.mDestroyed = true;
				sObjects.Remove(g);
			}
		}

		static void Kill(MonoBehaviour mb)
		{
			if (mb.mDestroyed) return;
			if (mb.mOn) { mb.mOn = false; Message(mb, "OnDisable"); }
			if (mb.mAwoken) Message(mb, "OnDestroy");
			mb.mDestroyed = true;
			StopCoroutines(mb, c => true);
			sTimers.RemoveAll(t => t.mOwner == (object)mb);
		}

		// ---- messages by name ----

		static MethodInfo[] Find(Type type, string name)
		{
			MethodInfo[] found;
			if (sMethods.TryGetValue((type, name), out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1));
			return sMethods[(type, name)] = list.ToArray();
		}

		// A lifecycle message (no argument); a coroutine-returning Start etc. is started as a coroutine.
		static void Message(MonoBehaviour mb, string name)
		{
			MethodInfo m = Find(mb.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
			// Any message that returns an IEnumerator is run as a coroutine here, Awake and Update
			// included, whereas Unity accepts a coroutine for Start but reports an error for an
			// Update coroutine.
			if (m != null && Call(mb, m, null) is IEnumerator e) StartCoroutine(mb, e, name);
		}

		static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
			catch (Exception e) { Report(e); }
			return null;
		}

		static void Guard(Action a) { try { a(); } catch (Exception e) { Report(e); } }

		static void Report(Exception e)
		{
			var stack = (e.StackTrace ?? "").Split('\n').Where(l => !l.Contains(" System.Reflection.")).Take(3);
			Debug.LogError(e.GetType().FullName + ": " + e.Message + "\n" + string.Join("\n", stack).TrimEnd());
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
				foreach (MonoBehaviour mb in go.mComponents.OfType<MonoBehaviour>().ToArray())
				{
					if (mb.mDestroyed) continue;
					MethodInfo[] ms = Find(mb.GetType(), name);
					MethodInfo m = hasValue
						? ms.FirstOrDefault(x => x.GetParameters().Length == 1 && Accepts(x.GetParameters()[0].ParameterType, value)) ?? ms.FirstOrDefault(x => x.GetParameters().Length == 0)
						: ms.FirstOrDefault(x => x.GetParameters().Length == 0) ?? ms.FirstOrDefault();
					if (m == null) continue;
					received = true;
					object[] args = m.GetParameters().Length == 0 ? null : new[] { hasValue ? (value is int i && m.GetParameters()[0].ParameterType == typeof(float) ? (float)i : value) : Default(m.GetParameters()[0].ParameterType) };
					if (Call(mb, m, args) is IEnumerator e) StartCoroutine(mb, e, name);
				}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver! (" + go.name + ")");
		}

		// A number fits a float parameter too (an animation event's float, sent by the host as "8").
		static bool Accepts(Type t, object v) { return v == null ? !t.IsValueType : t.IsInstanceOfType(v) || (v is int && t == typeof(float)); }
		static object Default(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, string name, object value, bool hasValue)
		{
			MethodInfo m = Find(mb.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == (hasValue ? 1 : 0) && typeof(IEnumerator).IsAssignableFrom(x.ReturnType));
			if (m == null) { Debug.LogError("Coroutine '" + name + "' couldn't be started!"); return null; }
			IEnumerator e = Call(mb, m, hasValue ? new[] { value } : null) as IEnumerator;
			return e == null ? null : StartCoroutine(mb, e, name);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (routine == null || !mb) return null;
			if (!mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { mOwner = mb, mName = name, mRoot = routine };
			co.mStack.Push(routine);
			sRoutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in sRoutines) if (c.mOwner == (object)mb && which(c)) c.mDone = true;
		}

		static bool Ready(Coroutine co)
		{
			object w = co.mWait;
			if (w == null) return true;
			if (w is WaitForSeconds) return Time.time >= co.mUntil;
			if (w is Coroutine c) return c.mDone;
			PropertyInfo done = w.GetType().GetProperty("isDone");
			return done == null || !(done.GetValue(w) is bool b) || b;
		}

		// Runs the coroutine to its next yield (nested IEnumerators run inside it).
		static void Step(Coroutine co)
		{
			co.mFrame = sFrame;
			while (!co.mDone)
			{
				IEnumerator top = co.mStack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Report(e); co.mDone = true; return; }
				if (co.mDone) return;
				if (!moved)
				{
					co.mStack.Pop();
					if (co.mStack.Count == 0) co.mDone = true;
					continue;
				}
				object w = top.Current;
				if (w is IEnumerator nested) { co.mStack.Push(nested); continue; }
				co.mWait = w;
				if (w is WaitForSeconds s) co.mUntil = Time.time + s.mSeconds;
				return;
			}
		}

		// ---- Invoke timers ----

		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
		{
			sTimers.Add(new Timer { mOwner = mb, mName = name, mAt = Time.time + time, mRate = rate, mFrame = sFrame });
		}
		internal static void CancelInvoke(MonoBehaviour mb, string name) { sTimers.RemoveAll(t => t.mOwner == (object)mb && (name == null || t.mName == name)); }
		internal static bool IsInvoking(MonoBehaviour mb, string name) { return sTimers.Any(t => t.mOwner == (object)mb && (name == null || t.mName == name)); }
	}
}
