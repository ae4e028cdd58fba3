/*
 * Tests the shared engine helpers in the test's own engine, driving frames by hand with
 * Runtime.Frame or Issue3Rules.FramesUntil instead of real time. Each fact starts from an empty
 * runtime.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The shared helpers called directly: label roll, Timer, ObjectPool and Util.MergeJsonString.
[Collection("engine")]
public class Issue23Tests
{
	/// <summary>
	/// xUnit makes a new instance for each fact, so this reset runs before every test.
	/// </summary>
	public Issue23Tests() { Runtime.Reset(); }

	[Fact]
	public void RandomLabelRollsToTheGivenTextAndRemovesItself()
	{
		GameObject go = new GameObject("Score");
		UILabel label = go.AddComponent<UILabel>();
		LabelRandamize rand = LabelRandamize.MakeRandomLabel(go, "2750", 0f);
		// The component is a Unity object, so == null turns true once it has been destroyed. The
		// loop polls at most 100 frames of 0.05 s.
		Issue3Rules.FramesUntil(() => rand == null);
		Assert.True(rand == null);                       // removed itself
		Assert.Equal("2750", label.text);
	}

	[Fact]
	public void TimerKeepsItsPlaceWhenACallbackDeletesATimerAndResetsById()
	{
		Timer timer = new GameObject("Timer").AddComponent<Timer>();
		Runtime.Frame();
		int early = timer.SetTimer(() => { }, 1000f, false);
		int fired = 0;
		// This zero-delay one-shot deletes an earlier timer from inside its own callback, while
		// the Timer is still going through its timers.
		int late = timer.SetTimer(() => { fired++; timer.DeleteTimer(early); }, 0f, false);
		int kept = timer.SetTimer(() => { }, 1000f, true);
		Issue3Rules.FramesUntil(() => !timer.HasTimer(late));
		// One more frame after the one-shot is gone shows that it does not fire a second time.
		Runtime.Frame();
		Assert.Equal(1, fired);                           // a one-shot fires once, then is removed
		Assert.False(timer.HasTimer(early));

		timer.ResetTimer(kept);                           // the id, though earlier timers are gone
		Assert.True(timer.HasTimer(kept));
	}

	[Fact]
	public void PoolMakesAFreshObjectWhenASceneLoadDestroyedTheOldOne()
	{
		Runtime.RegisterScene("Issue23Empty", () => { });
		GameObject first = ObjectPool.Instance().GetGameObject("issue23", "Prefabs/Issue23Pooled");
		// Loading a scene destroys the pooled object, so the pool still holds a reference to a
		// destroyed object.
		Runtime.LoadScene("Issue23Empty");
		GameObject again = ObjectPool.Instance().GetGameObject("issue23", "Prefabs/Issue23Pooled");

		Assert.True(first == null);
		Assert.True(again != null);
		// A third request returns the same new object, so the pool kept the replacement.
		Assert.Same(again, ObjectPool.Instance().GetGameObject("issue23", "Prefabs/Issue23Pooled"));
	}

	[Fact]
	public void MergeJsonStringAddsTheSourceKeysToTheTarget()
	{
		// Coin is in both strings and keeps the first string's 5. Name is only in the second
		// string and is added. Values are compared as strings, so the numeric type JSON.JsonDecode
		// picks does not matter.
		Hashtable merged = (Hashtable)JSON.JsonDecode(Util.MergeJsonString("{\"coin\":5,\"ticket\":2}", "{\"coin\":1,\"name\":\"a\"}"));

		Assert.Equal(new Dictionary<string, string> { { "coin", "5" }, { "ticket", "2" }, { "name", "a" } },
			merged.Keys.Cast<object>().ToDictionary(k => k.ToString(), k => merged[k].ToString()));
	}
}
