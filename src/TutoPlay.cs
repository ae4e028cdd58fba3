/*
 * Runs a fixed tutorial on top of the play screen through the shared ViewManager. Start registers
 * a PlayDocument under "TutoPlay", hides every Step child and calls OnStep, which advances
 * m_iCurTuto and starts the matching ShowStepN coroutine; later advances come only from outside
 * calls to the public OnStep. Each step reuses the same StepUI widgets, moving and retexting them,
 * and also drives the play view: it sets marks in the document, changes the current ball, and runs
 * ticket-stamp and power-gauge animations. The last step saves a completion flag and loads the
 * Main scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TutoPlay : MonoBehaviour
{

	GameObject m_TutoBack;

	/// <summary>
	/// The StepUI widgets are looked up once in Awake and shared by every step. Each ShowStepN
	/// changes positions, scales and active states on the same instances, and later steps inherit
	/// whatever the earlier steps left behind. A step must therefore set every property it relies
	/// on.
	/// </summary>
	GameObject mAnimation;

	GameObject mBack;

	/// <summary>
	/// Dimming cover behind the current highlight. Its UISprite alpha is reset to 0 and then
	/// tweened to m_fAlphValue to fade it in. ShowStep5 and ShowStep9 instead set the alpha
	/// straight to 0.5 with no fade.
	/// </summary>
	GameObject mBack_Cover;

	GameObject mImageButton;

	GameObject mAlphaButton;

	/// <summary>
	/// Headline label. Each step sets its font size, text from StringTable and position. mText_1 is
	/// the smaller second line and is hidden in steps that show only one message.
	/// </summary>
	UILabel mText_0;

	UILabel mText_1;

	/// <summary>
	/// Number of "Step&lt;n&gt;" children hidden in Start, covering Step0 to Step12.
	/// </summary>
	int STEP_COUNT = 13;

	/// <summary>
	/// Index of the step on screen. -1 means no step yet, so the first OnStep skips hiding a
	/// previous step and advances to 0. Values 0 to 13 each start one ShowStepN coroutine.
	/// </summary>
	int m_iCurTuto = -1;

	/// <summary>
	/// Target alpha used by every TweenAlpha fade of the cover.
	/// </summary>
	float m_fAlphValue = 0.8f;

	/// <summary>
	/// Runs before Start, so every cached widget is ready when step 0 runs. Each path must exist
	/// under this object; otherwise the .gameObject or GetComponent call fails.
	/// </summary>
	void Awake()
	{
		m_TutoBack = transform.FindChild("TutoBack").gameObject;
		mAnimation = transform.FindChild("StepUI/Animation").gameObject;
		mBack = transform.FindChild("StepUI/back").gameObject;
		mBack_Cover = transform.FindChild("StepUI/back_cover").gameObject;
		mImageButton = transform.FindChild("StepUI/ImageButton").gameObject;
		mAlphaButton = transform.FindChild("StepUI/AlphaButton").gameObject;

		mText_0 = transform.FindChild("StepUI/Text_0").GetComponent<UILabel>();
		mText_1 = transform.FindChild("StepUI/Text_1").GetComponent<UILabel>();
	}

	void Start()
	{
		// Order matters here. The document must be registered and the view activated before any
		// step calls GetDocument<PlayDocument>("TutoPlay") or GetParentView().
		ViewManager.Instance().Initialize(this);
		ViewManager.Instance().RegisterView("TutoPlay", new PlayDocument());
		ViewManager.Instance().ActivieView("TutoPlay");
		ViewManager.Instance().FadeScreen(false, null, string.Empty);
		
		ViewManager.Instance().GetChidVView("Table").OnUpdate();

		// Hides Step0 through Step12 so that only the step OnStep selects becomes visible. The
		// count comes from STEP_COUNT, so a new Step child also needs that value raised.
		for (int tuto_index = 0; tuto_index < STEP_COUNT; ++tuto_index)
		{
			transform.FindChild("Step" + tuto_index).gameObject.SetActive(false);
		}

		// Resetting to -1 makes the OnStep call below start step 0 without trying to hide a
		// "Step-1" child.
		m_iCurTuto = -1;
		OnStep();

	}

	void Update()
	{
	}


	/// <summary>
	/// Shared reveal. The cover turns on at alpha 0 at once. After fDelayShow it fades to
	/// m_fAlphValue over 0.5 s, and after that the step's children, the step root and StepUI are
	/// activated. For example, ShowStep8 passes 3.5, so its content appears 4.0 s after the call.
	/// Callers start this coroutine without waiting for it, so their widget setup runs right away
	/// and the content appears later.
	/// </summary>
	IEnumerator ShowStepBase(string stepNum, float fDelayShow )
	{
		Transform StepRoot = transform.FindChild(stepNum);
		
		mBack_Cover.SetActive(true);
		mBack_Cover.GetComponent<UISprite>().alpha = 0.0f;
		
		yield return new WaitForSeconds(fDelayShow);
		TweenAlpha ta = TweenAlpha.Begin(mBack_Cover, 0.5f, m_fAlphValue);


		yield return new WaitForSeconds(0.5f);

		// Every child is activated before the root, so a child saved inactive in the scene still
		// shows once the root goes active.
		for (int i = 0; i < StepRoot.childCount; ++i)
		{
			StepRoot.GetChild(i).gameObject.SetActive(true);
		}
		
		StepRoot.gameObject.SetActive(true);
		transform.FindChild("StepUI").gameObject.SetActive(true);
	}

	
	/// <summary>
	/// Builds the starting board for the tutorial. It places the first message panel, fills in
	/// marks and balls, and sets the power gauge to 20 percent with the tornado play item shown.
	/// Step 0 is advanced with the ImageButton, not the AlphaButton.
	/// </summary>
	IEnumerator ShowStep0()
	{
		StartCoroutine(ShowStepBase("Step0", 0.5f));


		mBack.SetActive(true);
		mAnimation.SetActive(true);
		mImageButton.SetActive(true);
		mAlphaButton.SetActive(false);
		
		mText_0.gameObject.SetActive(true);
		mText_1.gameObject.SetActive(true);
		

		// The Back, Animation and Cover positions are given in StepUI-local units. These values
		// place the panel above a centered highlight.
		mBack.transform.localPosition = new Vector2(0, 180);
		mAnimation.transform.localPosition = new Vector2(0, 25);
		mBack_Cover.transform.localPosition = new Vector2(0, 15);
		mText_0.fontSize = 22;
		mText_0.text = StringTable.TUTORIAL_STEP_6_0_MESSAGE;
		mText_0.transform.localPosition = new Vector2(0, 200);
		
		mText_1.fontSize = 14;
		mText_1.text =  StringTable.TUTORIAL_STEP_6_1_MESSAGE;
		mText_1.transform.localPosition = new Vector2(0, 146);
		


		mImageButton.transform.localPosition = new Vector3(0, 22);
		

		// The document and parent view are fetched fresh from ViewManager. Every mark set below
		// goes through the PlayDocument registered in Start.
		PlayDocument doc = ViewManager.Instance().GetDocument<PlayDocument>("TutoPlay");
		TutoPlayView tpv = ViewManager.Instance().GetParentView() as TutoPlayView;
		Debug.Log("doc: " + doc);
		Debug.Log("uid: " + NetConnector.instance.m_uiNetID);
		// Each SetUserMarkInfo call is followed by tpv.OnUpdate so the view redraws after every
		// mark. The first argument is m_uiNetID plus an unsigned offset from 1u to 7u, so these
		// marks go to ids above the local one and never to m_uiNetID itself.
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 1u, 4, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 1u, 11, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 1u, 15, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 1u, 16, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 1u, 19, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 2u, 5, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 2u, 8, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 2u, 16, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 2u, 18, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 2u, 2, 1); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 2u, 6, 1); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 2u, 14, 1); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 2u, 18, 1); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 3u, 3, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 3u, 5, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 3u, 9, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 3u, 16, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 4u, 2, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 4u, 4, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 4u, 11, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 4u, 14, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 4u, 18, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 5u, 3, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 5u, 5, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 5u, 22, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 5u, 6, 1); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 5u, 9, 1); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 5u, 16, 1); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 5u, 22, 1); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 6u, 1, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 6u, 10, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 6u, 13, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 6u, 18, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 6u, 21, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 7u, 2, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 7u, 11, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 7u, 14, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 7u, 17, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 7u, 19, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 7u, 3, 1); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 7u, 9, 1); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 7u, 11, 1); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 7u, 16, 1); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 7u, 18, 1); tpv.OnUpdate();

		// Registers the four child objects Ball0 to Ball3 with the BallMachine list. The
		// BallMachine path is looked up again for each ball, so the objects must exist under that
		// node.
		BallMachine ballM = ViewManager.Instance().GetChidVViewByPath("Table/BallMachine") as BallMachine;
		ballM.AddGameObjectInList(ViewManager.Instance().GetChidVViewByPath("Table/BallMachine").transform.FindChild("Ball0").gameObject);
		ballM.AddGameObjectInList(ViewManager.Instance().GetChidVViewByPath("Table/BallMachine").transform.FindChild("Ball1").gameObject);
		ballM.AddGameObjectInList(ViewManager.Instance().GetChidVViewByPath("Table/BallMachine").transform.FindChild("Ball2").gameObject);
		ballM.AddGameObjectInList(ViewManager.Instance().GetChidVViewByPath("Table/BallMachine").transform.FindChild("Ball3").gameObject);

		GameObject goPower = ViewManager.Instance().GetParentView().transform.FindChild("Power").gameObject;
		// The gauge starts at 0.2 fill. ShowStep2 later drains it to 0 with IEUpdateProgress.
		goPower.transform.FindChild("Progress").GetComponent<UISprite>().fillAmount = 0.2f;

		// Uses the same formula as IEUpdateProgress, rot = -360 × (1 − fill). With fill 0.2 this
		// gives -360 × 0.8 = -288, so the needle matches the gauge before any animation runs.
		float rot = -288;
		if (rot < -360)
		{
			rot = 0;
		}

		GameObject MoveLine = goPower.transform.FindChild("Line/MoveLine").gameObject;
		MoveLine.transform.rotation = Quaternion.AngleAxis(rot, Vector3.forward);

		// The gauge's full animation starts hidden. ShowStep2 turns it on once the gauge is marked
		// full.
		goPower.transform.FindChild("Animation").gameObject.SetActive(false);

		UISprite ss = goPower.transform.FindChild("PlayItem").GetComponent<UISprite>();
		ss.gameObject.SetActive(true);
		ss.spriteName = "[inplay]06_01-attackitem_[btn]tornado(2_select)";
		ss.MakePixelPerfect();

		goPower.transform.FindChild("EventItem").gameObject.SetActive(false);

		StartCoroutine(ShowStepBase("Step0", 0.5f));

		yield return new WaitForSeconds(0.0f);
	}
	
	
	
	/// <summary>
	/// Shows a ball draw before the overlay. It hides StepUI, sets CurrentBall to 26 and refreshes
	/// the BallMachine, then waits 1 s so the new ball is seen first. This step does not use
	/// ShowStepBase: it activates the Step1 root itself and fades the cover itself.
	/// </summary>
	IEnumerator ShowStep1()
	{
		transform.FindChild("StepUI").gameObject.SetActive(false);


		PlayDocument doc = ViewManager.Instance().GetDocument<PlayDocument>("TutoPlay");
		doc.CurrentBall = 26;
		ViewManager.Instance().GetChidVViewByPath("Table/BallMachine").OnUpdate();
		yield return new WaitForSeconds(1.0f);

		
		Transform StepRoot = transform.FindChild("Step1");
		StepRoot.gameObject.SetActive(true);

		
		mBack.SetActive(true);
		mAnimation.SetActive(true);
		mImageButton.SetActive(false);
		mAlphaButton.SetActive(true);

		mText_0.gameObject.SetActive(true);
		mText_1.gameObject.SetActive(true);
		
		
		mBack.transform.localPosition = new Vector2(0, 5);
		mAnimation.transform.localPosition = new Vector2(-150, -280);
		mBack_Cover.transform.localPosition = new Vector2(-140, -265);


		mText_0.fontSize = 22;
		mText_0.text = StringTable.TUTORIAL_STEP_7_0_MESSAGE;
		mText_0.transform.localPosition = new Vector2(0, 17);
		
		mText_1.fontSize = 14;
		mText_1.text =  StringTable.TUTORIAL_STEP_7_1_MESSAGE;
		mText_1.transform.localPosition = new Vector2(0, -45);
		
		
		mAlphaButton.transform.localPosition = new Vector3(-150, -265);

		// Highlight is turned on and blinked by WinkleAnimation. The AlphaButton is placed over
		// the same spot, so the tap target lines up with the blinking area.
		StepRoot.FindChild("Highlight").gameObject.SetActive(true);
		StartCoroutine(WinkleAnimation(StepRoot.FindChild("Highlight").GetComponent<UISprite>()));
		
		
		transform.FindChild("StepUI").gameObject.SetActive(true);

		// The cover is faded in only after StepUI is active again, so the fade can be seen.
		mBack_Cover.GetComponent<UISprite>().alpha = 0.0f;
		TweenAlpha ta = TweenAlpha.Begin(mBack_Cover, 0.5f, m_fAlphValue);
		
		
		yield return new WaitForSeconds(0.5f);
	}

	/// <summary>
	/// Stamps a ticket cell and fills the power item. The gauge drains from its current value to 0,
	/// the Power animation and full-gauge back sprite are shown, one more mark is set, and the
	/// Step2 overlay is revealed after 1 s.
	/// </summary>
	IEnumerator ShowStep2()
	{
		mBack.SetActive(true);
		mAnimation.SetActive(false);
		mImageButton.SetActive(false);
		mAlphaButton.SetActive(true);

		mText_0.gameObject.SetActive(true);
		mText_1.gameObject.SetActive(false);
		
		
		mBack.transform.localPosition = new Vector2(0, 130);
		// The panel is enlarged to 1.5. ShowStep3 sets the scale back to 1.
		mBack.transform.localScale = new Vector2(1.5f, 1.5f);
		mBack_Cover.transform.localPosition = new Vector2(0, -78);

		mText_0.fontSize = 22;
		mText_0.text =  StringTable.TUTORIAL_STEP_8_0_MESSAGE;
		mText_0.transform.localPosition = new Vector2(0, 122);
		
		mAlphaButton.transform.localPosition = new Vector3(0, -55);


		// SendMessage calls MarkingAnimation on TicketL0 with the I_3_back cell object. The ticket
		// component must have a method by that name.
		SoundManager.Instance.PlayFX(SoundData.FX_PLAY_STAMP_SEAL);
		(ViewManager.Instance().GetParentView().transform.FindChild("TicketContainerRow/TicketL0")).SendMessage("MarkingAnimation", (ViewManager.Instance().GetParentView().transform.FindChild("TicketContainerRow/TicketL0/I_3_back")).gameObject);



		UISprite uiProgress = (ViewManager.Instance().GetParentView().transform.FindChild("Power/Progress")).GetComponent<UISprite>() as UISprite;
		GameObject MoveLine = (ViewManager.Instance().GetParentView().transform.FindChild("Power/Line/MoveLine")).gameObject;
		// Drains the gauge from 0.2 to 0 at 0.7 per second, which takes about 0.29 s. The 0.5 s
		// wait below lets it finish before the full-gauge visuals appear.
		StartCoroutine(IEUpdateProgress(uiProgress, MoveLine, 0.0f));


		yield return new WaitForSeconds(0.5f);

		SoundManager.Instance.PlayFX(SoundData.FX_PLAY_PLAYITEM_READY);
		GameObject goPower = ViewManager.Instance().GetParentView().transform.FindChild("Power").gameObject;
		goPower.transform.FindChild("Animation").gameObject.SetActive(true);
		goPower.transform.FindChild("PlayItemBack").GetComponent<UISprite>().spriteName = "[inplay]08_04-playitem_gagefull_back";
		goPower.transform.FindChild("PlayItemBack").GetComponent<UISprite>().MakePixelPerfect();

		PlayDocument doc = ViewManager.Instance().GetDocument<PlayDocument>("TutoPlay");
		TutoPlayView tpv = ViewManager.Instance().GetParentView() as TutoPlayView;
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 1u, 17, 0); tpv.OnUpdate();

		// The overlay fades in 1 s after this point, which is after the stamp and gauge changes.
		StartCoroutine(ShowStepBase("Step2", 1.0f));

		yield return new WaitForSeconds(0.0f);
	}
	
	
	/// <summary>
	/// Applies the play item. It hides all StepUI widgets and resets the panel scale left at 1.5 by
	/// step 2, refills the gauge, and flies a tornado sprite onto the O_2_back cell. It then draws
	/// ball 66 and fades in the Step3 overlay.
	/// </summary>
	IEnumerator ShowStep3()
	{
		transform.FindChild("StepUI").gameObject.SetActive(false);
		mBack.SetActive(false);
		mBack_Cover.SetActive(false);
		mAnimation.SetActive(false);
		mImageButton.SetActive(false);
		mAlphaButton.SetActive(false);
		mText_0.gameObject.SetActive(false);
		mText_1.gameObject.SetActive(false);
		
		
		mBack.transform.localPosition = new Vector2(0, 0);
		mBack.transform.localScale = new Vector2(1f, 1f);
		
		mAnimation.transform.localPosition = new Vector2(-26, -241);
		mBack_Cover.transform.localPosition = new Vector2(-26, -241);
		
		mText_0.fontSize = 22;
		mText_0.text = StringTable.TUTORIAL_STEP_9_0_MESSAGE;
		mText_0.transform.localPosition = new Vector2(0, -8.3f);
		
		mAlphaButton.transform.localPosition = new Vector3(-26, -241);
		
		GameObject goPower = ViewManager.Instance().GetParentView().transform.FindChild("Power").gameObject;
			goPower.transform.FindChild("Animation").gameObject.SetActive(false);
		
		UISprite ss = goPower.transform.FindChild("PlayItem").GetComponent<UISprite>() as UISprite;
			ss.spriteName = "[inplay]08_02-playitem_item(2_coinX2)";
			ss.MakePixelPerfect();


		UISprite uiProgress = (ViewManager.Instance().GetParentView().transform.FindChild("Power/Progress")).GetComponent<UISprite>() as UISprite;
			// With fill at 1.0, the needle angle below is -360 × (1 − 1) = 0, which matches the
			// full gauge.
			uiProgress.fillAmount = 1.0f;
		
		GameObject MoveLine = (ViewManager.Instance().GetParentView().transform.FindChild("Power/Line/MoveLine")).gameObject;
		MoveLine.transform.rotation = Quaternion.AngleAxis(0, Vector3.forward);



		SoundManager.Instance.PlayFX(SoundData.FX_PLAY_PLAYITEM_APPLY);
		
		
		GameObject goBackObj = (ViewManager.Instance().GetParentView().transform.FindChild("TicketContainerRow/TicketL0/O_2_back")).gameObject;
		goBackObj.SetActive(true);
		ss = goBackObj.GetComponent(typeof(UISprite)) as UISprite;
		ss.spriteName = "[inplay]06_01-attackitem_[btn]tornado(2_select)";
		ss.MakePixelPerfect();
		
		// The cell sprite scales from 3 down to 0.7 over 0.3 s. The finish delegate below then
		// swaps it to the item-on-ticket sprite.
		TweenScale t = TweenScale.Begin(goBackObj, 0.3f, new Vector3(0.7f, 0.7f, 1.0f));
		t.from = new Vector3(3, 3, 3);

		EventDelegate del = new EventDelegate(delegate()
		{
			ss.spriteName = "[inplay]08_06-playitem_caritem_03-tornado_item";
			ss.MakePixelPerfect();
		});
		// oneShot removes the delegate after its first call, so a later run of this TweenScale
		// does not swap the sprite again.
		del.oneShot = true;
		t.onFinished.Add(del);


		// This wait lets the scale tween and the sound finish before the next ball is drawn.
		yield return new WaitForSeconds(1.5f);

		PlayDocument doc = ViewManager.Instance().GetDocument<PlayDocument>("TutoPlay");
		doc.CurrentBall = 66;
		ViewManager.Instance().GetChidVViewByPath("Table/BallMachine").OnUpdate();
		yield return new WaitForSeconds(1.0f);

		Transform StepRoot = transform.FindChild("Step3");
		StepRoot.gameObject.SetActive(true);
		
		// Everything is kept hidden while the cover fades over 0.5 s. Only then are StepUI, the
		// highlight, the button and the label shown, so the text appears on an already dimmed
		// screen.
		mAnimation.SetActive(false);
		StepRoot.FindChild("Highlight").gameObject.SetActive(false);
		
		mAlphaButton.SetActive(false);
		
		mBack.SetActive(false);
		mText_0.gameObject.SetActive(false);
		mText_1.gameObject.SetActive(false);
		
		mBack_Cover.GetComponent<UISprite>().alpha = 0.0f;
		mBack_Cover.SetActive(true);
	
		TweenAlpha ta = TweenAlpha.Begin(mBack_Cover, 0.5f, m_fAlphValue);
		yield return new WaitForSeconds(0.5f);

		transform.FindChild("StepUI").gameObject.SetActive(true);
		mAnimation.SetActive(true);
		StepRoot.FindChild("Highlight").gameObject.SetActive(true);
		
		mAlphaButton.SetActive(true);
		
		mBack.SetActive(true);
		mText_0.gameObject.SetActive(true);
		mText_1.gameObject.SetActive(false);
		
		StartCoroutine(WinkleAnimation(StepRoot.FindChild("Highlight").GetComponent<UISprite>()));
	}
	
	/// <summary>
	/// Stamps the O_2_back cell and lowers the gauge from 1.0 to 0.8, which takes about 0.2 / 0.7 ≈
	/// 0.29 s. An InItem sprite bounces, and after 1.5 s it is hidden and the tornado count is set
	/// to "1". Then the Step4 panel is revealed.
	/// </summary>
	IEnumerator ShowStep4()
	{
		SoundManager.Instance.PlayFX(SoundData.FX_PLAY_STAMP_SEAL);
		(ViewManager.Instance().GetParentView().transform.FindChild("TicketContainerRow/TicketL0")).SendMessage("MarkingAnimation", (ViewManager.Instance().GetParentView().transform.FindChild("TicketContainerRow/TicketL0/O_2_back")).gameObject);
		
		UISprite uiProgress = (ViewManager.Instance().GetParentView().transform.FindChild("Power/Progress")).GetComponent<UISprite>() as UISprite;
		GameObject MoveLine = (ViewManager.Instance().GetParentView().transform.FindChild("Power/Line/MoveLine")).gameObject;
		StartCoroutine(IEUpdateProgress(uiProgress, MoveLine,0.8f));
		
		
		
		UISprite ItemSprite = (ViewManager.Instance().GetParentView().transform.FindChild("TicketContainerRow/InItem")).GetComponent(typeof(UISprite)) as UISprite;
		ItemSprite.gameObject.SetActive(true);
		ItemSprite.spriteName = "[inplay]06_01-attackitem_[btn]tornado(2_select)";
		ItemSprite.MakePixelPerfect();


		Vector3 curPos = ItemSprite.transform.localPosition;

		Vector3 pingPos = curPos + new Vector3(0, 120, 0);
		float posduration = 1.0f;
		float rotduration = 1.0f;
		// AnimationUtil.AnimationPingpong gets the start position, a point 120 units higher, and 1
		// s for both position and rotation. The 1.5 s wait below sets when the item is hidden.
		AnimationUtil.AnimationPingpong(ItemSprite.gameObject, posduration, rotduration, curPos, pingPos, new Quaternion(0.0f, 90.0f, 0, 0), null);

		yield return new WaitForSeconds(1.5f);

		ItemSprite.gameObject.SetActive(false);
		
		UILabel lbTornado = (ViewManager.Instance().GetParentView().transform.FindChild("Attack/TornadoCountText")).GetComponent<UILabel>() as UILabel;
		
		// The count is set directly as text. ShowStep8 sets it back to "0" after the tornado is
		// used.
		lbTornado.text = "1";

		StartCoroutine(ShowStepBase("Step4", 0.5f));

		mBack.SetActive(true);
		mAnimation.SetActive(true);
		mImageButton.SetActive(true);
	
		mAlphaButton.SetActive(false);

		mText_0.gameObject.SetActive(true);
		mText_1.gameObject.SetActive(false);
		
		mBack.transform.localPosition = new Vector2(0, -155);
		mAnimation.transform.localPosition = new Vector2(0, -15);
		mBack_Cover.transform.localPosition = new Vector2(0, -15);

		mText_0.fontSize = 20;
		mText_0.text = StringTable.TUTORIAL_STEP_10_0_MESSAGE;
		mText_0.transform.localPosition = new Vector2(0, -161);
		

		mImageButton.transform.localPosition = new Vector3(0, -15);
	}

	/// <summary>
	/// This step does not call ShowStepBase. It activates only the Step5 root, so its children keep
	/// the active states they were saved with, and it sets the cover alpha straight to 0.5 with no
	/// fade.
	/// </summary>
	IEnumerator ShowStep5()
	{
		
		Transform StepRoot = transform.FindChild("Step5");
		StepRoot.gameObject.SetActive(true);
		
		


		mBack_Cover.GetComponent<UISprite>().alpha = 0.5f;

		transform.FindChild("StepUI").gameObject.SetActive(true);
		mBack.SetActive(true);
		mAnimation.SetActive(true);
		mImageButton.SetActive(true);
		mAlphaButton.SetActive(false);
		
		mText_0.gameObject.SetActive(true);
		mText_1.gameObject.SetActive(true);
		
		mBack.transform.localPosition = new Vector2(0, -155);
		mAnimation.transform.localPosition = new Vector2(0, -15);
		mBack_Cover.transform.localPosition = new Vector2(0, -15);

		mText_0.fontSize = 20;
		mText_0.text = StringTable.TUTORIAL_STEP_11_0_MESSAGE;
		mText_0.transform.localPosition = new Vector2(0, -150);
		
		mText_1.fontSize = 14;
		mText_1.text = StringTable.TUTORIAL_STEP_11_1_MESSAGE;
		mText_1.transform.localPosition = new Vector2(0, -208);
		



		mImageButton.transform.localPosition = new Vector3(0, -15);
		
		yield return new WaitForSeconds(0.0f);
	}
	
	/// <summary>
	/// Reveals the Step6 overlay after 1 s. The AlphaButton sits at the same (70, -15) point as the
	/// Animation and the cover.
	/// </summary>
	IEnumerator ShowStep6()
	{
		StartCoroutine(ShowStepBase("Step6", 1.0f));

		mBack.SetActive(true);
		mAnimation.SetActive(true);
		mImageButton.SetActive(false);
		mAlphaButton.SetActive(true);
		
		mText_0.gameObject.SetActive(true);
		mText_1.gameObject.SetActive(false);
		
		mBack.transform.localPosition = new Vector2(0, -140);
		mAnimation.transform.localPosition = new Vector2(70, -15);
		mBack_Cover.transform.localPosition = new Vector2(70, -15);
		
		mText_0.fontSize = 22;
		mText_0.text = StringTable.TUTORIAL_STEP_12_0_MESSAGE;
		mText_0.transform.localPosition = new Vector2(0, -150);
		
		mAlphaButton.transform.localPosition = new Vector3(70, -15);
		
		yield return new WaitForSeconds(0.0f);
	}
	
	/// <summary>
	/// Selects the tornado attack. It shows the selected button sprite, plays a click, and turns on
	/// Attack_Btn in all seven table rows from First to Seventh before the Step7 overlay fades in.
	/// </summary>
	IEnumerator ShowStep7()
	{
		UIImageButton btnTornado = (ViewManager.Instance().GetParentView().transform.FindChild("Attack/Btn_Tornado")).GetComponent<UIImageButton>();
		
		btnTornado.target.spriteName = "[inplay]06_01-attackitem_[btn]tornado(2_select)";
		btnTornado.target.MakePixelPerfect();
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);
		
		GameObject go = (ViewManager.Instance().GetParentView().transform.FindChild("Attack/TornadoCountBack")).gameObject;

		Transform trTable = ViewManager.Instance().GetChidVView("Table").transform;
		trTable.FindChild("First/Frame/Attack_Btn").gameObject.SetActive(true);
		trTable.FindChild("Second/Frame/Attack_Btn").gameObject.SetActive(true);
		trTable.FindChild("Third/Frame/Attack_Btn").gameObject.SetActive(true);
		trTable.FindChild("Fourth/Frame/Attack_Btn").gameObject.SetActive(true);
		trTable.FindChild("Fifth/Frame/Attack_Btn").gameObject.SetActive(true);
		trTable.FindChild("Sixth/Frame/Attack_Btn").gameObject.SetActive(true);
		trTable.FindChild("Seventh/Frame/Attack_Btn").gameObject.SetActive(true);

		StartCoroutine(ShowStepBase("Step7", 1.0f));
		
		mBack.SetActive(true);
		mAnimation.SetActive(true);
		mImageButton.SetActive(false);
		mAlphaButton.SetActive(true);
		
		mText_0.gameObject.SetActive(true);
		mText_1.gameObject.SetActive(false);
		
		mBack.transform.localPosition = new Vector2(0, -155);
		mAnimation.transform.localPosition = new Vector2(-153, 263);
		mBack_Cover.transform.localPosition = new Vector2(-135, 263);

		mText_0.fontSize = 22;
		mText_0.text = StringTable.TUTORIAL_STEP_13_0_MESSAGE;
		mText_0.transform.localPosition = new Vector2(0, -165);
		
		mAlphaButton.transform.localPosition = new Vector3(-135, 263);

		yield return new WaitForSeconds(0.0f);
	}
	
	/// <summary>
	/// Fires the tornado at the First row. It restores the normal button sprite, hides Attack_Btn
	/// in the other six rows, and plays the target animation. The overlay reveal is delayed 3.5 s
	/// so the animation chain can play first.
	/// </summary>
	IEnumerator ShowStep8()
	{
		UIImageButton btnTornado = (ViewManager.Instance().GetParentView().transform.FindChild("Attack/Btn_Tornado")).GetComponent<UIImageButton>();
		
		btnTornado.target.spriteName = "[inplay]06_01-attackitem_[btn]tornado(1_nomal)";
		btnTornado.target.MakePixelPerfect();
		
		Transform trTable = ViewManager.Instance().GetChidVView("Table").transform;
		trTable.FindChild("Second/Frame/Attack_Btn").gameObject.SetActive(false);
		trTable.FindChild("Third/Frame/Attack_Btn").gameObject.SetActive(false);
		trTable.FindChild("Fourth/Frame/Attack_Btn").gameObject.SetActive(false);
		trTable.FindChild("Fifth/Frame/Attack_Btn").gameObject.SetActive(false);
		trTable.FindChild("Sixth/Frame/Attack_Btn").gameObject.SetActive(false);
		trTable.FindChild("Seventh/Frame/Attack_Btn").gameObject.SetActive(false);
		
		GameObject go = trTable.FindChild("First/Frame/Attack_Btn").gameObject;
		go.transform.FindChild("Back").gameObject.SetActive(false);
		
		UISpriteAnimation sprAni = (go.transform.FindChild("AttackAnimation")).GetComponent<UISpriteAnimation>();
		sprAni.gameObject.SetActive(true);
		// Reset is called again after namePrefix changes, so the animation restarts with the new
		// frame set instead of the default one.
		sprAni.Reset();
		
		sprAni.transform.localPosition = new Vector3(0, 15, 0);
		sprAni.namePrefix = "[inplay]09_01-attack_target(click)_";
		sprAni.Reset();

		// Starts the chain. When the target frames finish, OnCompletedReadyAnimation plays the
		// tornado frames, and DeactiveAnimation waits for them to end before applying the marks.
		sprAni.onFinished = OnCompletedReadyAnimation;

		
		UILabel lbTornado = (ViewManager.Instance().GetParentView().transform.FindChild("Attack/TornadoCountText")).GetComponent<UILabel>() as UILabel;
		
		lbTornado.text = "0";
		
		
		StartCoroutine(ShowStepBase("Step8", 3.5f));
		
		mBack.SetActive(true);
		mAnimation.SetActive(true);
		mImageButton.SetActive(true);
		mAlphaButton.SetActive(false);
		
		mText_0.gameObject.SetActive(true);
		mText_1.gameObject.SetActive(false);
		
		mBack.transform.localPosition = new Vector2(0, 120);
		mAnimation.transform.localPosition = new Vector2(0, -50);
		mBack_Cover.transform.localPosition = new Vector2(0, -68);

		mText_0.fontSize = 22;
		mText_0.text = StringTable.TUTORIAL_STEP_14_0_MESSAGE;
		mText_0.transform.localPosition = new Vector2(0, 110);
		
		mImageButton.transform.localPosition = new Vector3(0, -50);
		
		yield return new WaitForSeconds(0.0f);
	}

	/// <summary>
	/// Activates the Step9 root without ShowStepBase and sets the cover to 0.5 without a fade. It
	/// starts WinkleBingo over the four Bingo children and uses the ImageButton to advance.
	/// </summary>
	IEnumerator ShowStep9()
	{
		Transform StepRoot = transform.FindChild("Step9");
		StepRoot.gameObject.SetActive(true);


		mBack_Cover.GetComponent<UISprite>().alpha = 0.5f;


		// WinkleBingo indexes exactly positions 0 to 3, so this list must hold four objects in
		// display order.
		List<GameObject> goList = new List<GameObject>();
		goList.Add(StepRoot.FindChild("Bingo0").gameObject);
		goList.Add(StepRoot.FindChild("Bingo1").gameObject);
		goList.Add(StepRoot.FindChild("Bingo2").gameObject);
		goList.Add(StepRoot.FindChild("Bingo3").gameObject);
		
		StartCoroutine(WinkleBingo(StepRoot.gameObject, goList));

		transform.FindChild("StepUI").gameObject.SetActive(true);
		mBack.SetActive(true);
		mAnimation.SetActive(true);
		mImageButton.SetActive(true);
		mAlphaButton.SetActive(false);
		
		mText_0.gameObject.SetActive(true);
		mText_1.gameObject.SetActive(false);
		
		mBack.transform.localPosition = new Vector2(0, 120);
		// The panel is enlarged to 1.3. ShowStep10 sets it back to 1.
		mBack.transform.localScale = new Vector2(1.3f, 1.3f);
		
		mAnimation.transform.localPosition = new Vector2(0, -50);
		mBack_Cover.transform.localPosition = new Vector2(-113, -240);


		mText_0.fontSize = 22;
		mText_0.text = StringTable.TUTORIAL_STEP_15_0_MESSAGE;
		mText_0.transform.localPosition = new Vector2(0, 110);
		
		mImageButton.transform.localPosition = new Vector3(0, -50);
		
		yield return new WaitForSeconds(0.0f);
	}


	/// <summary>
	/// Draws ball 8 and waits 1.5 s, then activates the Step10 root and fades in the cover. Its
	/// Highlight blinks, and the AlphaButton is placed near it to advance.
	/// </summary>
	IEnumerator ShowStep10()
	{

	
		PlayDocument doc = ViewManager.Instance().GetDocument<PlayDocument>("TutoPlay");
		doc.CurrentBall = 8;
		ViewManager.Instance().GetChidVViewByPath("Table/BallMachine").OnUpdate();
		
		yield return new WaitForSeconds(1.5f);

		Transform StepRoot = transform.FindChild("Step10");
		StepRoot.gameObject.SetActive(true);
		
		

		// StepUI is turned off and back on in the same frame, with the cover alpha reset to 0 and
		// the fade started in between.
		transform.FindChild("StepUI").gameObject.SetActive(false);
		mBack_Cover.GetComponent<UISprite>().alpha = 0.0f;
		TweenAlpha ta = TweenAlpha.Begin(mBack_Cover, 0.5f, m_fAlphValue);
		

		transform.FindChild("StepUI").gameObject.SetActive(true);
		mBack.SetActive(true);
		mAnimation.SetActive(true);
		mImageButton.SetActive(false);
		mAlphaButton.SetActive(true);
		
		mText_0.gameObject.SetActive(true);
		mText_1.gameObject.SetActive(false);
		
		mBack.transform.localPosition = new Vector2(0, 5);
		mBack.transform.localScale = new Vector2(1f, 1f);
		
		mAnimation.transform.localPosition = new Vector2(-200, -325);
		mBack_Cover.transform.localPosition = new Vector2(-190, -340);
		// The cover is doubled in size. No later step in this class resets its scale, so steps 11
		// and 12 also show it at 2.0.
		mBack_Cover.transform.localScale = new Vector2(2.0f, 2.0f);

		mText_0.fontSize = 22;
		mText_0.text = StringTable.TUTORIAL_STEP_16_0_MESSAGE;
		mText_0.transform.localPosition = new Vector2(0, -3.3f);
		
		mAlphaButton.transform.localPosition = new Vector3(-200, -310);

		StartCoroutine(WinkleAnimation(StepRoot.FindChild("Highlight").GetComponent<UISprite>()));
	}

	
	/// <summary>
	/// Stamps the B_4_back cell and drains the gauge from 0.8 to 0.6, which takes about 0.29 s. The
	/// Step11 overlay fades in 1.5 s later.
	/// </summary>
	IEnumerator ShowStep11()
	{
		SoundManager.Instance.PlayFX(SoundData.FX_PLAY_STAMP_SEAL);
		(ViewManager.Instance().GetParentView().transform.FindChild("TicketContainerRow/TicketL0")).SendMessage("MarkingAnimation", (ViewManager.Instance().GetParentView().transform.FindChild("TicketContainerRow/TicketL0/B_4_back")).gameObject);
		
		UISprite uiProgress = (ViewManager.Instance().GetParentView().transform.FindChild("Power/Progress")).GetComponent<UISprite>() as UISprite;
		GameObject MoveLine = (ViewManager.Instance().GetParentView().transform.FindChild("Power/Line/MoveLine")).gameObject;
		StartCoroutine(IEUpdateProgress(uiProgress, MoveLine,0.6f));
		
		StartCoroutine(ShowStepBase("Step11", 1.5f));
		

		mBack.SetActive(true);
		mAnimation.SetActive(true);
		mImageButton.SetActive(false);
		mAlphaButton.SetActive(true);
		
		mText_0.gameObject.SetActive(true);
		mText_1.gameObject.SetActive(false);
		
		mBack.transform.localPosition = new Vector2(0, 5);
		mBack.transform.localScale = new Vector2(1f, 1f);
		
		mAnimation.transform.localPosition = new Vector2(-115, -376);
		mBack_Cover.transform.localPosition = new Vector2(-115, -386);

		mText_0.fontSize = 22;
		mText_0.text = StringTable.TUTORIAL_STEP_17_0_MESSAGE;
		mText_0.transform.localPosition = new Vector2(0, -4.5f);
		
		mAlphaButton.transform.localPosition = new Vector3(-115, -350);
		yield return new WaitForSeconds(0.0f);
	}

	
	/// <summary>
	/// Announces the bingo. It shows bingo on the left ticket, plays the language-specific "bingo"
	/// sound, waits 0.5 s and asks the parent view to show the result popup. The Step12 overlay is
	/// revealed with no extra delay, and both buttons are hidden.
	/// </summary>
	IEnumerator ShowStep12()
	{
		
		
		Ticket leftTicket = (ViewManager.Instance().GetParentView().transform.FindChild("TicketContainerRow/TicketL0")).GetComponent(typeof(Ticket)) as Ticket;
		leftTicket.DisplayBingo();
		
		SoundManager.Instance.PlayLanguageSound(GameData.GameInfo.SELECTED_LANGUAGE, "bingo");
		
		yield return new WaitForSeconds(0.5f);
		
		// SendMessage calls ShowResultPopup on the parent view's components. OnClickResultPopup in
		// step 13 is the matching close.
		ViewManager.Instance().GetParentView().SendMessage("ShowResultPopup");
		
		
		StartCoroutine(ShowStepBase("Step12", 0.0f));

		
		
		mBack.SetActive(true);
		mAnimation.SetActive(true);
		mImageButton.SetActive(false);
		mAlphaButton.SetActive(false);
		
		mText_0.gameObject.SetActive(true);
		mText_1.gameObject.SetActive(true);
		
		mBack.transform.localPosition = new Vector2(0, -245);
		mAnimation.transform.localPosition = new Vector2(0, -118);
		mBack_Cover.transform.localPosition = new Vector2(0, -110);

		mText_0.fontSize = 22;
		mText_0.text = StringTable.TUTORIAL_STEP_18_0_MESSAGE;
		mText_0.transform.localPosition = new Vector2(0, -232);
		
		mText_1.fontSize = 14;
		mText_1.text = StringTable.TUTORIAL_STEP_18_1_MESSAGE;
		mText_1.transform.localPosition = new Vector2(0, -282);

		mAlphaButton.transform.localPosition = new Vector3(0, -110);
		yield return new WaitForSeconds(0.0f);
	}

	
	/// <summary>
	/// Ends the tutorial. It closes the result popup, hides StepUI, stores check_tuto = 1 in the
	/// encrypted prefs and clears peer info. After 2 s it shows loading and loads the Main scene
	/// asynchronously.
	/// </summary>
	IEnumerator ShowStep13()
	{
		ViewManager.Instance().GetParentView().SendMessage("OnClickResultPopup");

		transform.FindChild("StepUI").gameObject.SetActive(false);
		GameDataHandler.instance.mUserInfo.mEncryptPlayPrefs.SetInt("check_tuto", 1);
		GameDataHandler.instance.ClearPeerInfo();

		yield return new WaitForSeconds(2.0f);

		ViewManager.Instance().ShowLoading(true);
		ViewManager.Instance().AsyncLoadScene("Main");

		yield return null;
	}
	
	/// <summary>
	/// The only way to move between steps. It hides the current step root and StepUI, increments
	/// m_iCurTuto and starts the next step's coroutine. Coroutines begun by earlier steps, such as
	/// a delayed ShowStepBase or a blink loop, are not stopped here.
	/// </summary>
	public void OnStep()
	{
		if (m_iCurTuto > -1)
		{
			// This runs before the increment, so it hides the step that was showing, for example
			// Step4 when moving to step 5.
			transform.FindChild("Step" + m_iCurTuto).gameObject.SetActive(false);
			transform.FindChild("StepUI").gameObject.SetActive(false);

		}
		
	
		++m_iCurTuto;

		if (m_iCurTuto == 0)
		{
			StartCoroutine(ShowStep0());
		}
		else if (m_iCurTuto == 1)
		{
			StartCoroutine(ShowStep1());
		}
		else if (m_iCurTuto == 2)
		{
			StartCoroutine(ShowStep2());
		}
		else if (m_iCurTuto == 3)
		{
			StartCoroutine(ShowStep3());
		}
		else if (m_iCurTuto == 4)
		{
			StartCoroutine(ShowStep4());
		}
			else if (m_iCurTuto == 5)
		{
			StartCoroutine(ShowStep5());
		}
		else if (m_iCurTuto == 6)
		{
			StartCoroutine(ShowStep6());
		}
		else if (m_iCurTuto == 7)
		{
			StartCoroutine(ShowStep7());
		}
		else if (m_iCurTuto == 8)
		{
			StartCoroutine(ShowStep8());
		}
		else if (m_iCurTuto == 9)
		{
			StartCoroutine(ShowStep9());
		}
		else if (m_iCurTuto == 10)
		{
			StartCoroutine(ShowStep10());
		}
		else if (m_iCurTuto == 11)
		{
			StartCoroutine(ShowStep11());
		}
		else if (m_iCurTuto == 12)
		{
			StartCoroutine(ShowStep12());
		}
		else if (m_iCurTuto == 13)
		{
			StartCoroutine(ShowStep13());
		}

		
	}
	
	/// <summary>
	/// Activates go after a 0.1 s wait.
	/// </summary>
	IEnumerator DelayActivie(GameObject go)
	{
		yield return new WaitForSeconds(0.1f);
		
		go.SetActive(true);

	}

	/// <summary>
	/// Called as the onFinished callback of the step 8 target animation. It plays the tornado
	/// sound, switches the same UISpriteAnimation to the tornado frames and restarts it. It then
	/// hands off to DeactiveAnimation.
	/// </summary>
	public void OnCompletedReadyAnimation()
	{
		UISpriteAnimation sprAni = (ViewManager.Instance().GetParentView().transform.FindChild("Table/First/Frame/Attack_Btn/AttackAnimation")).GetComponent<UISpriteAnimation>();
		SoundManager.Instance.PlayFX(SoundData.FX_PLAY_ATTACK_TORNADO);
		
		sprAni.transform.localPosition = new Vector3(0, 15, 0);
		sprAni.namePrefix = "[inplay]09_02-attack(1_tornado)_";
		sprAni.Reset();

		StartCoroutine(DeactiveAnimation(sprAni));
	}
	
	/// <summary>
	/// Polls isPlaying once per frame until the tornado frames end. It then plays the timeout
	/// sound, hides the First row's attack button, and sends CloseAll to the First row. Finally it
	/// sets six marks at m_uiNetID + 1u, refreshing the view after each one.
	/// </summary>
	IEnumerator DeactiveAnimation(UISpriteAnimation sprAni)
	{
		while (sprAni.isPlaying)
		{
			yield return null;
		}

		SoundManager.Instance.PlayFX(SoundData.FX_PLAY_ATTACK_TIMEOUT);
		ViewManager.Instance().GetParentView().transform.FindChild("Table/First/Frame/Attack_Btn").gameObject.SetActive(false);
		ViewManager.Instance().GetParentView().transform.FindChild("Table/First").SendMessage("CloseAll");

		PlayDocument doc = ViewManager.Instance().GetDocument<PlayDocument>("TutoPlay");
		TutoPlayView tpv = ViewManager.Instance().GetParentView() as TutoPlayView;
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 1u, 0, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 1u, 4, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 1u, 6, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 1u, 7, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 1u, 9, 0); tpv.OnUpdate();
		doc.SetUserMarkInfo(NetConnector.instance.m_uiNetID + 1u, 21, 0); tpv.OnUpdate();
	}


	/// <summary>
	/// Blinks a sprite by flipping its alpha every 0.5 s. Only an alpha of exactly 1.0 goes to 0;
	/// any other value goes to 1, so a start of 0.8 runs 1 → 0 → 1. The loop checks the sprite's
	/// own activeSelf, which does not change when a parent is deactivated.
	/// </summary>
	IEnumerator WinkleAnimation(UISprite uiObj)
	{
		while(uiObj.gameObject.activeSelf == true)
		{
		
			if (uiObj.alpha == 1.0f)
			{
				uiObj.alpha = 0.0f;
			}
			else
			{
				uiObj.alpha = 1.0f;
			}

			yield return new WaitForSeconds(0.5f);
		}
	}

	/// <summary>
	/// Shows one of the four goList objects at a time for 1 s each, in the order 0, 1, 2, 3, 0, and
	/// so on. The loop stops at its next check after goParent itself is deactivated, which OnStep
	/// does when it leaves step 9.
	/// </summary>
	IEnumerator WinkleBingo(GameObject goParent, List<GameObject> goList)
	{
		int iCur = 0;
		while(goParent.activeSelf == true)
		{
			for (int iCount = 0; iCount < 4; ++iCount)
			{
				if (iCount == iCur)
				{
					goList[iCount].SetActive(true);
				}
				else
				{
					goList[iCount].SetActive(false);
				}
			}

			++iCur;
			if (iCur == 4)
			{
				iCur = 0;
			}

			yield return new WaitForSeconds(1.0f);
		}
	}

	/// <summary>
	/// Drains the gauge by 0.7 × deltaTime each frame and sets the needle to -360 × (1 − fill). For
	/// example, at fill 0.8 the needle is at -72°. The -360 clamp applies only if fill goes below
	/// 0. If the fill already starts at or below fValue, the loop never runs and the needle is not
	/// moved.
	/// </summary>
	IEnumerator IEUpdateProgress(UISprite uiSprite, GameObject moveLine, float fValue)
	{
		while (uiSprite.fillAmount > fValue)
		{
			
			uiSprite.fillAmount -= Time.deltaTime * 0.7f; 
			
			float rot = 360.0f * (1 - uiSprite.fillAmount) * -1;
			if (rot < -360)
			{
				rot = 0;
			}
			moveLine.transform.rotation = Quaternion.AngleAxis(rot, Vector3.forward);

			yield return null;
		}
		// Snaps to the exact target, since the last frame's step usually overshoots it. For
		// example, 0.81 − 0.02 gives 0.79, which is set to 0.8.
		uiSprite.fillAmount = fValue;
	}


	/// <summary>
	/// Restarts the result popup's CoinAnimation at (-76, 310) with the coin info-in frames. Reset
	/// is needed after the prefix change to play from the first frame.
	/// </summary>
	private void onFinishedCoinAnimation()
	{
		GameObject resultPopObj = ViewManager.Instance().GetParentView().transform.FindChild("Popup").gameObject;
		UISpriteAnimation uiSprAni = (resultPopObj.transform.FindChild("CoinAnimation")).GetComponent<UISpriteAnimation>();
		uiSprAni.transform.localPosition = new Vector3(-76, 310, 0);
		uiSprAni.namePrefix =  "[inplay]14_result_7_coin(info-in)_";
		uiSprAni.Reset();
	}
	
	/// <summary>
	/// Does the same for the popup's TicketAnimation at (75, 310), using the ticket info-in frame
	/// prefix.
	/// </summary>
	private void onFinishedTiketAnimation()
	{
		GameObject resultPopObj = ViewManager.Instance().GetParentView().transform.FindChild("Popup").gameObject;
		UISpriteAnimation uiSprAni = (resultPopObj.transform.FindChild("TicketAnimation")).GetComponent<UISpriteAnimation>();
		uiSprAni.transform.localPosition = new Vector3(75, 310, 0);
		uiSprAni.namePrefix =  "[inplay]14_result_8_ticket(info-in)";
		uiSprAni.Reset();
	}
}
