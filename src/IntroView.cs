/*
 * Fades a splash texture in and then asks ViewManager to load the Entry scene asynchronously.
 * Start turns off dummy data and registers this view with ViewManager before running ShowSplash,
 * which raises alpha each frame and sets mEndSplash once the load is requested. LoadScene is a
 * separate coroutine that loads Entry itself with activation held back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IntroView : ViewBase 
{
	public UITexture mSplash;
	private AsyncOperation mAsyncOperation;
	private bool mLoadedScene = false;
	private bool mEndSplash = false;

	string[] items = { "Korean", "English", "Japanese" };
	string selectedLanguage = string.Empty;
	bool editing = false;

	Rect box = new Rect(0, 200, 300, 80);

	void Awake()
	{
		mSplash = gameObject.transform.FindChild("Splash").GetComponent<UITexture>();
		mSplash.alpha = 0.0f;
	}

	void Start ()
	{
		GameData.GameInfo.USE_DUMMY_DATA = false;
		
		ViewManager.Instance().Initialize (this);
		mSplash.alpha = 0.0f;
		StartCoroutine ("ShowSplash");
	}
	
	void Update ()
	{
		if (mAsyncOperation != null && mLoadedScene == true && mEndSplash == true)
		{
		}
	}

	IEnumerator ShowSplash()
	{
		while (mSplash.alpha < 1.0f)
		{
			// Alpha rises 0.5 per second from 0, so the fade takes about two seconds at any frame
			// rate.
			mSplash.alpha += 0.5f * Time.deltaTime;
			yield return null;
		}

		ViewManager.Instance().AsyncLoadScene ("Entry");
		mEndSplash = true;
	}

	IEnumerator LoadScene()
	{
		mAsyncOperation = Application.LoadLevelAsync("Entry");
		mAsyncOperation.allowSceneActivation = false;

		while (mAsyncOperation.isDone == false)
		{
			// Unity holds progress at 0.9 while allowSceneActivation is false, so this check
			// rather than isDone marks the scene as ready; the loop then requests a fade that
			// calls OnLoadScene on this object.
			if (mAsyncOperation.progress >= 0.9f)
			{
				mLoadedScene = true;
				ViewManager.Instance().FadeScreen(true, gameObject, "OnLoadScene");
				break;
			}

			yield return null;
		}
	}

	public void OnLoadScene()
	{
	}

	void GoLogin()
	{
		ViewManager.Instance().RegisterView("Login");
		ViewManager.Instance().ActivieView("Login");
		ViewManager.Instance().isVisibleMessageBox ();
	}

	protected override VisibleFlag GetInitialVisible()
	{
		return VisibleFlag.INVISIBLE;
	}

	public override void OnUpdate(){}
	public override void OnUpdate(int flag, object[] param){}

	protected override void CloseView(){}
}
