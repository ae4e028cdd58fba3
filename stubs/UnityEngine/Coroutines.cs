// Stand-in for Unity's yield instructions, Coroutine and AsyncOperation (stepped by Runtime.Frame).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float mSeconds;
		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mOwner;
		internal string mName;
		internal IEnumerator mRoot;
		internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		internal object mWait;       // what the last yield returned
		internal float mUntil;       // for WaitForSeconds
		internal int mFrame;         // the frame of the last step
		internal bool mDone;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string mScene;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
	}
}
