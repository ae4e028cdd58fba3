/*
 * Exercises ViewManager's switching on a hand-built scene. TestView records what the manager does
 * to it, counting closes and returning a chosen initial visibility. The constructor resets the
 * runtime, builds the two registered roots and their children with set active states, and each
 * test checks active states and close counts after switching.
 */
using UnityEngine;
using Xunit;

public class TestView : ViewBase
{
	/// <summary>
	/// The visibility the view is reset to, returned through GetInitialVisible.
	/// </summary>
	public VisibleFlag mInitial;
	/// <summary>
	/// Counts CloseView calls. Views that were never opened stay at 0.
	/// </summary>
	public int mClosed;
	public object mMessage;

	/// <summary>
	/// Target of SendMessage by method name; records the argument it receives.
	/// </summary>
	public void Ping(object msg) { mMessage = msg; }

	public override void OnUpdate() { }
	public override void OnUpdate(int flag, params object[] param) { }
	protected override void CloseView() { mClosed++; }
	protected override VisibleFlag GetInitialVisible() { return mInitial; }
}

// Scene: Main (ViewManager) > Lobby [LobbyRoom, Store, NotChild], Play [Table].
[Collection("engine")]
public class ViewManagerTests
{
	readonly ViewManager mVm;
	readonly TestView mLobby, mLobbyRoom, mStore, mNotChild, mPlay, mTable;

	public ViewManagerTests()
	{
		Runtime.Reset();
		GameObject main = new GameObject("Main");
		mVm = main.AddComponent<ViewManager>();
		mVm.Initialize(mVm);
		mLobby = View("Lobby", main, true, ViewBase.VisibleFlag.VISIBLE);
		mLobbyRoom = View("LobbyRoom", mLobby.gameObject, false, ViewBase.VisibleFlag.VISIBLE);
		mStore = View("Store", mLobby.gameObject, false, ViewBase.VisibleFlag.INVISIBLE);
		// NotChild starts active, and no root or child switch in these tests ever closes it.
		mNotChild = View("NotChild", mLobby.gameObject, true, ViewBase.VisibleFlag.INVISIBLE);
		// Play starts inactive while its child Table has a VISIBLE initial state, so a reset shows
		// up on Table.
		mPlay = View("Play", main, false, ViewBase.VisibleFlag.INVISIBLE);
		mTable = View("Table", mPlay.gameObject, false, ViewBase.VisibleFlag.VISIBLE);
		mVm.RegisterView("Lobby");
		mVm.RegisterView("Play");
	}

	static TestView View(string name, GameObject parent, bool active, ViewBase.VisibleFlag initial)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.SetActive(active);
		TestView view = go.AddComponent<TestView>();
		view.mInitial = initial;
		return view;
	}

	[Fact]
	public void ActivieViewOpensOneRootAndResetsTheOthers()
	{
		mVm.ActivieView("Lobby");
		Assert.Same(mLobby, mVm.GetParentView());
		Assert.True(mTable.gameObject.activeSelf);      // Play's child back to its initial VISIBLE
		Assert.False(mPlay.gameObject.activeSelf);      // never opened, so nothing to close

		mVm.ShowChildView("Lobby", "Store");
		mNotChild.OnOpen();
		mVm.ActivieView("Play");
		Assert.Same(mPlay, mVm.GetParentView());
		// Switching roots clears the current child name.
		Assert.Null(mVm.GetCurrentChildViewName());
		Assert.True(mPlay.gameObject.activeSelf);
		Assert.Equal((false, 1), (mLobby.gameObject.activeSelf, mLobby.mClosed));
		Assert.Equal((false, 1), (mStore.gameObject.activeSelf, mStore.mClosed));
		Assert.True(mLobbyRoom.gameObject.activeSelf);
		// NotChild stays active and is never closed, even though its root was closed.
		Assert.Equal((true, 0), (mNotChild.gameObject.activeSelf, mNotChild.mClosed));

		// A parent with no child switches roots too.
		mVm.ShowChildView("Lobby");
		Assert.Same(mLobby, mVm.GetParentView());
		// Lobby is active again and Play is inactive.
		Assert.Equal((true, false), (mLobby.gameObject.activeSelf, mPlay.gameObject.activeSelf));
	}

	[Fact]
	public void ShowChildViewOpensTheNamedChildAndClosesItsSiblings()
	{
		mVm.ActivieView("Lobby");
		mNotChild.OnOpen();
		mVm.ShowChildView("Lobby", "LobbyRoom");
		Assert.True(mLobbyRoom.gameObject.activeSelf);

		mVm.ShowChildView("Lobby", "Store");
		Assert.Equal("Store", mVm.GetCurrentChildViewName());
		Assert.True(mStore.gameObject.activeSelf);
		// The previous child is closed once, while NotChild is left open.
		Assert.Equal((false, 1), (mLobbyRoom.gameObject.activeSelf, mLobbyRoom.mClosed));
		Assert.Equal((true, 0), (mNotChild.gameObject.activeSelf, mNotChild.mClosed));
	}

	[Fact]
	public void SendMessageGoesToTheNamedObjectUnderTheCurrentRoot()
	{
		mVm.ActivieView("Lobby");
		mVm.SendMessage("NotChild", "Ping", 7);
		// Only the named object under the current root gets the message. The root view itself does
		// not.
		Assert.Equal((7, null), (mNotChild.mMessage, mLobby.mMessage));
	}
}
