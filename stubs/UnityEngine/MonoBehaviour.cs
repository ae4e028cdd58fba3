// Stand-in for Unity's Behaviour and MonoBehaviour; the lifecycle itself runs in Runtime.
using System.Collections;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool mEnabled = true;
		public bool enabled
		{
			get { return mEnabled; }
			set { if (mEnabled == value) return; mEnabled = value; if (this is MonoBehaviour mb) Runtime.Sync(mb); }
		}
		public bool isActiveAndEnabled { get { return mEnabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken, mOn, mStarted;   // Awake called; OnEnable in force; Start called

		/// <summary>
		/// The stub only stores this flag, whereas in Unity setting it to false skips the GUI
		/// layout phase.
		/// </summary>
		public bool useGUILayout { get; set; } = true;
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Runtime.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return Runtime.StartCoroutine(this, methodName, null, false); }
		public Coroutine StartCoroutine(string methodName, object value) { return Runtime.StartCoroutine(this, methodName, value, true); }
		public void StopCoroutine(string methodName) { Runtime.StopCoroutines(this, c => c.mName == methodName); }
		public void StopCoroutine(IEnumerator routine) { Runtime.StopCoroutines(this, c => c.mRoot == routine); }
		public void StopCoroutine(Coroutine routine) { Runtime.StopCoroutines(this, c => c == routine); }
		public void StopAllCoroutines() { Runtime.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { Runtime.AddInvoke(this, methodName, time, 0f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Runtime.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Runtime.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Runtime.CancelInvoke(this, methodName); }
		public bool IsInvoking() { return Runtime.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return Runtime.IsInvoking(this, methodName); }
	}
}
