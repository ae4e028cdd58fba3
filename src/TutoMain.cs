/*
 * Runs a scripted tutorial that walks the player through a lobby and a simulated game room, then
 * loads the TutoPlay scene. Awake caches the shared UI objects under StepUI. Start hides every
 * Step root, opens the TutoLobby view on LobbyRoom and calls OnStep. Each OnStep call hides the
 * current step, advances m_iCurTuto and starts the matching ShowStepN coroutine. That coroutine
 * places the shared objects and starts ShowStepBase, which fades in the cover and reveals the
 * step. Steps 0 to 4 wait for another call to the public OnStep, step 5 advances itself after a
 * timed sequence, and step 6 loads the next scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutoMain : MonoBehaviour {

	/// <summary>
	/// Slid to (-188, 366) by step 0 and not moved again by any shown step.
	/// </summary>
	private GameObject m_TutoBack;
	private GameObject mAnimation;
	private GameObject mBack;
	private GameObject mBack_Cover;
	/// <summary>
	/// Step 0 shows this button; steps 1 to 4 show mAlphaButton instead, and step 5 shows neither.
	/// </summary>
	private GameObject mImageButton;
	private GameObject mAlphaButton;
	private UILabel mText_0;
	private UILabel mText_1;

	/// <summary>
	/// Number of Step roots (Step0 to Step5) that Start hides; each must exist or FindChild returns
	/// null and .gameObject throws.
	/// </summary>
	private int STEP_COUNT = 6;
	/// <summary>
	/// -1 means no step is shown yet, so the first OnStep call skips hiding a previous step and
	/// advances to step 0.
	/// </summary>
	private int m_iCurTuto = -1;
	/// <summary>
	/// Target alpha of the dimming cover reached by the fade in ShowStepBase.
	/// </summary>
	private float m_fAlphValue = 0.8f;
	
	// Use this for initialization
	void Awake () {
		ViewManager.Instance().Initialize(this);
		
		// Every FindChild path here must exist under this object; a missing child throws a
		// NullReferenceException when .gameObject or GetComponent is used.
		m_TutoBack = transform.FindChild("TutoBack").gameObject;
	
		mAnimation = transform.FindChild("StepUI/Animation").gameObject;
		mBack = transform.FindChild("StepUI/back").gameObject;
		mBack_Cover = transform.FindChild("StepUI/back_cover").gameObject;
		
		mImageButton = transform.FindChild("StepUI/ImageButton").gameObject;
		mAlphaButton = transform.FindChild("StepUI/AlphaButton").gameObject;
		
		mText_0 = transform.FindChild("StepUI/Text_0").GetComponent<UILabel>();
		mText_1 = transform.FindChild("StepUI/Text_1").GetComponent<UILabel>();
	}
	
	void Start () {
		ViewManager.Instance().FadeScreen(false, null, string.Empty);

		// Keeps only the step chosen by OnStep visible; ShowStepBase activates each step later.
		for (int i = 0; i < STEP_COUNT; i++) {
			transform.FindChild("Step" + i).gameObject.SetActive(false);
		}
		
		m_iCurTuto = -1;
		
		ViewManager.Instance().RegisterView("TutoLobby");
		ViewManager.Instance().ActivieView("TutoLobby");
		ViewManager.Instance().ShowChildView("TutoLobby", "LobbyRoom");
		
		// Hides the game-ready popup in the lobby; step 2 shows it and step 5 hides it again.
		ViewManager.Instance().GetParentView ().SendMessage("ShowPopupGameReady", false);
		
		OnStep();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Shows the step named stepNum. It resets the cover to alpha 0 at once, waits fDelayShow,
	/// fades the cover to m_fAlphValue over 0.5 s and waits for the fade. Only then does it
	/// activate the step's children, its root and StepUI. With the 0.5 s delay every caller passes,
	/// the step appears about 1 s after it starts.
	/// </summary>
	private IEnumerator ShowStepBase(string stepNum, float fDelayShow) {
		Transform StepRoot = transform.FindChild(stepNum);
		mBack_Cover.SetActive (true);
		mBack_Cover.GetComponent<UISprite> ().alpha = 0;
		
		yield return new WaitForSeconds (fDelayShow);
		
		TweenAlpha ta = TweenAlpha.Begin(mBack_Cover, 0.5f, m_fAlphValue);
		
		yield return new WaitForSeconds (0.5f);
		
		// Children are activated one by one because a previous run may have left some of them
		// inactive.
		for(int i = 0; i < StepRoot.childCount; i++) {
			StepRoot.GetChild(i).gameObject.SetActive(true);		
		}
		
		StepRoot.gameObject.SetActive(true);
		
		// OnStep deactivated StepUI, so the shared objects the ShowStepN methods position stay
		// hidden until this line.
		transform.FindChild("StepUI").gameObject.SetActive (true);
	}
	
	private IEnumerator ShowStep0() {
		
		// Started without waiting, so the positioning below runs in the same frame, before the
		// step becomes visible.
		StartCoroutine(ShowStepBase("Step0", 0.5f));
		
		TweenPosition tp = TweenPosition.Begin(m_TutoBack, 0.5f, new Vector3(-188, 366, 0));
		
		mBack.SetActive(true);
		mBack.transform.localPosition = new Vector2 (0, 70);
		
		mAnimation.SetActive(true);
		mAnimation.transform.localPosition = new Vector2 (0, -100);
		
		mAlphaButton.SetActive (false);
		mImageButton.SetActive (true);
		mImageButton.transform.localPosition = new Vector2 (6, -100);
		
		mBack_Cover.transform.localPosition = new Vector3 (0, -100);
		
		mText_0.gameObject.SetActive(true);
		mText_1.gameObject.SetActive(true);
		mText_0.text = StringTable.TUTORIAL_STEP_0_0_MESSAGE;
		mText_1.text = StringTable.TUTORIAL_STEP_0_1_MESSAGE;
		
		mText_0.transform.localPosition = new Vector2 (0, 93);
		mText_1.transform.localPosition = new Vector2 (0, 40);
		
		// A zero wait only ends the coroutine after one yield; the step stays shown until OnStep
		// is called again.
		yield return new WaitForSeconds(0);
	}
	
	private IEnumerator ShowStep1() {
		
		StartCoroutine(ShowStepBase("Step1", 0.5f));

		mBack.SetActive(true);
		mAnimation.SetActive(true);
		
		mImageButton.SetActive (false);
		mAlphaButton.SetActive (true);
		
		mText_0.gameObject.SetActive(true);
		mText_1.gameObject.SetActive(false);
		
		mBack.transform.localPosition = new Vector2 (0, -120);
		// The animation, cover and alpha button share (150, -350), so the highlight and the click
		// target line up.
		mAnimation.transform.localPosition = new Vector2 (150, -350);
		mBack_Cover.transform.localPosition = new Vector2 (150, -350);
		
		// Font sizes are set in each step because both labels are shared and keep the previous
		// step's size otherwise.
		mText_0.fontSize = 18;
		mText_0.text = StringTable.TUTORIAL_STEP_1_0_MESSAGE;
		mText_0.transform.localPosition = new Vector2 (0, -130);
		
		mAlphaButton.transform.localPosition = new Vector3(150, -350);
		
		yield return new WaitForSeconds(0);
	}
	
	private IEnumerator ShowStep2() {		
		
		ViewManager.Instance ().GetParentView ().SendMessage("ShowPopupGameReady", true);
		
		StartCoroutine(ShowStepBase("Step2", 0.5f));

		mBack.SetActive(true);
		mAnimation.SetActive(true);
		
		mImageButton.SetActive (false);
		mAlphaButton.SetActive (true);
		
		mText_0.gameObject.SetActive(true);
		mText_1.gameObject.SetActive(true);
		
		mBack.transform.localPosition = new Vector2 (0, -85);
		mAnimation.transform.localPosition = new Vector2 (-105, 75);
		mBack_Cover.transform.localPosition = new Vector2 (-105, 75);
		
		mText_0.fontSize = 22;
		mText_0.text = StringTable.TUTORIAL_STEP_2_0_MESSAGE;
		mText_0.transform.localPosition = new Vector2 (0, -58);
		
		mText_1.fontSize = 14;
		mText_1.text = StringTable.TUTORIAL_STEP_2_1_MESSAGE;
		mText_1.transform.localPosition = new Vector2 (0, -110);
		
		mAlphaButton.transform.localPosition = new Vector3(-105, 75);
		
		yield return new WaitForSeconds(0);
	}
	
	private IEnumerator ShowStep3() {
		
		StartCoroutine(ShowStepBase("Step3", 0.5f));
		
		mBack.SetActive(true);
		mAnimation.SetActive(true);
		
		mImageButton.SetActive (false);
		mAlphaButton.SetActive (true);
		
		mText_0.gameObject.SetActive(true);
		mText_1.gameObject.SetActive(true);
		
		mBack.transform.localPosition = new Vector2 (0, -275);
		mAnimation.transform.localPosition = new Vector2 (-75, -85);
		mBack_Cover.transform.localPosition = new Vector2 (-75, -85);
		
		mText_0.fontSize = 22;
		mText_0.text = StringTable.TUTORIAL_STEP_3_0_MESSAGE;
		mText_0.transform.localPosition = new Vector2 (0, -247);
		
		mText_1.fontSize = 14;
		mText_1.text = StringTable.TUTORIAL_STEP_3_1_MESSAGE;
		mText_1.transform.localPosition = new Vector2 (0, -301);
		
		mAlphaButton.transform.localPosition = new Vector3(-75, -85);
		
		yield return new WaitForSeconds(0);
	}
	
	private IEnumerator ShowStep4() {
		
		StartCoroutine(ShowStepBase("Step4", 0.5f));
		
		mBack.SetActive(true);
		mAnimation.SetActive(true);
		
		mImageButton.SetActive (false);
		mAlphaButton.SetActive (true);
		
		mText_0.gameObject.SetActive(true);
		mText_1.gameObject.SetActive(false);
		
		mBack.transform.localPosition = new Vector2 (0, -35);
		mAnimation.transform.localPosition = new Vector2 (0, -215);
		
		// The cover and the alpha button sit at (0, -205), 10 units above the animation at (0,
		// -215).
		mBack_Cover.transform.localPosition = new Vector2 (0, -205);
		
		mText_0.fontSize = 17;
		mText_0.text = StringTable.TUTORIAL_STEP_4_0_MESSAGE;
		mText_0.transform.localPosition = new Vector2 (0, -45);
		
		mAlphaButton.transform.localPosition = new Vector3(0, -205);
		
		yield return new WaitForSeconds(0);
	}
	
	
	/// <summary>
	/// Simulates matchmaking and advances by itself. It switches the lobby to GameRoom and shows
	/// "joined", then after 1.5 s "searching", then after 1.5 s "waiting". After 2 s more it adds
	/// eight peers, and after 3 s it calls OnStep, about 8 s in all. The step's own Text_0 label is
	/// updated alongside each message.
	/// </summary>
	private IEnumerator ShowStep5() {
		
		mBack.SetActive(true);
		mAnimation.SetActive(false);
		
		mImageButton.SetActive (false);
		mAlphaButton.SetActive (false);
		
		mText_0.gameObject.SetActive(true);
		mText_1.gameObject.SetActive(false);
		
		mBack.transform.localPosition = new Vector2 (0, -140);
		mBack_Cover.transform.localPosition = new Vector2 (0, 102);
		
		mText_0.fontSize = 17;
		mText_0.text = StringTable.TUTORIAL_STEP_5_0_MESSAGE_0;
		mText_0.transform.localPosition = new Vector2 (0, -148);
		
		ViewManager.Instance().GetParentView().SendMessage("ShowPopupGameReady", false);
		ViewManager.Instance ().GetParentView().SendMessage("ShowMenu", false);
		
		ViewManager.Instance().ShowChildView("TutoLobby", "GameRoom");
        ViewManager.Instance().ShowLoading(true);
		
		ViewManager.Instance ().GetChidVView("GameRoom").SendMessage("ShowMessage", true);
		ViewManager.Instance ().GetChidVView("GameRoom").SendMessage("SetMessage", StringTable.GAMEROOM_JOINED_WORDS);
		
		// Started after the room switch so the cover fades in over the GameRoom view.
		StartCoroutine(ShowStepBase("Step5", 0.5f));

		Transform StepRoot = transform.FindChild("Step5");

		yield return new WaitForSeconds(1.5f);
		
		ViewManager.Instance ().GetChidVView("GameRoom").SendMessage("SetMessage", StringTable.GAMEROOM_SEARCHING_WORDS);
		
		// The step's Text_0 is optional; its absence only skips the extra message.
		if(StepRoot.FindChild("Text_0") != null) {
			StepRoot.FindChild("Text_0").GetComponent<UILabel>().text = StringTable.TUTORIAL_STEP_5_0_MESSAGE_1;
		}
		
		yield return new WaitForSeconds(1.5f);
		
		// Passes 8 as the format argument of the waiting text.
		ViewManager.Instance ().GetChidVView("GameRoom").SendMessage("SetMessage", string.Format(StringTable.GAMEROOM_WAITING_WORDS, 8));
		
		if(StepRoot.FindChild("Text_0") != null) {
			StepRoot.FindChild("Text_0").GetComponent<UILabel>().text = StringTable.TUTORIAL_STEP_5_0_MESSAGE_2;
		}
		
		yield return new WaitForSeconds(2);
		
		// The first peer uses the local NetID and the nickname "me"; the others use NetID + 1 to +
		// 7 so each entry gets a distinct id.
		CPeerInfo peer = new CPeerInfo();
		peer.m_iStamp = 0;
		peer.m_iTicket = 1;
		peer.m_strUserNickName = "me";
		peer.m_uiNetID = NetConnector.instance.m_uiNetID;
		GameDataHandler.instance.mPlayerInfo.AddPeerInfo(peer);

		peer = new CPeerInfo();
		peer.m_iStamp = 0;
		peer.m_iTicket = 1;
		peer.m_strUserNickName = "Player 1";
		peer.m_uiNetID = NetConnector.instance.m_uiNetID + 1;
		GameDataHandler.instance.mPlayerInfo.AddPeerInfo(peer);
		
		peer = new CPeerInfo();
		peer.m_iStamp = 2;
		peer.m_iTicket = 2;
		peer.m_strUserNickName = "Player 2";
		peer.m_uiNetID = NetConnector.instance.m_uiNetID + 2;
		GameDataHandler.instance.mPlayerInfo.AddPeerInfo(peer);
		
		peer = new CPeerInfo();
		peer.m_iStamp = 3;
		peer.m_iTicket = 1;
		peer.m_strUserNickName = "Player 3";
		peer.m_uiNetID = NetConnector.instance.m_uiNetID + 3;
		GameDataHandler.instance.mPlayerInfo.AddPeerInfo(peer);
		
		peer = new CPeerInfo();
		peer.m_iStamp = 1;
		peer.m_iTicket = 1;
		peer.m_strUserNickName = "Player 4";
		peer.m_uiNetID = NetConnector.instance.m_uiNetID + 4;
		GameDataHandler.instance.mPlayerInfo.AddPeerInfo(peer);
		
		peer = new CPeerInfo();
		peer.m_iStamp = 4;
		peer.m_iTicket = 2;
		peer.m_strUserNickName = "Player 5";
		peer.m_uiNetID = NetConnector.instance.m_uiNetID + 5;
		GameDataHandler.instance.mPlayerInfo.AddPeerInfo(peer);
		
		peer = new CPeerInfo();
		peer.m_iStamp = 0;
		peer.m_iTicket = 1;
		peer.m_strUserNickName = "Player 6";
		peer.m_uiNetID = NetConnector.instance.m_uiNetID + 6;
		GameDataHandler.instance.mPlayerInfo.AddPeerInfo(peer);
		
		peer = new CPeerInfo();
		peer.m_iStamp = 3;
		peer.m_iTicket = 2;
		peer.m_strUserNickName = "Player 7";
		peer.m_uiNetID = NetConnector.instance.m_uiNetID + 7;
		GameDataHandler.instance.mPlayerInfo.AddPeerInfo(peer);

				
		ViewManager.Instance ().GetChidVView("GameRoom").SendMessage("ShowMessage", false);
		// The message is hidden before the list is refreshed, so the added peers show without the
		// waiting text.
		ViewManager.Instance ().GetChidVView("GameRoom").SendMessage("RefreshUserList", true);
		
		yield return new WaitForSeconds(3);
		
		// Ending step 5 this way hides Step5 and StepUI and starts step 6.
		OnStep();
	}
	
	/// <summary>
	/// Drops the cached references and starts loading TutoPlay; step 6 shows no step UI.
	/// </summary>
	private IEnumerator ShowStep6() {
		
		mAnimation = null;
		mBack = null;
		mBack_Cover = null;
		
		ViewManager.Instance().AsyncLoadScene("TutoPlay");
		
		yield break;
	}
	
	public void OnStep() {
		
		// Hides the step that is ending before the next one is started.
		if(m_iCurTuto > -1) {
			transform.FindChild("Step" + m_iCurTuto).gameObject.SetActive (false);
			transform.FindChild("StepUI").gameObject.SetActive (false);
		}
		
		m_iCurTuto++;
		
		if(m_iCurTuto == 0) {
			StartCoroutine(ShowStep0());
		}
		else if(m_iCurTuto == 1) {
			StartCoroutine(ShowStep1());
		}
		else if(m_iCurTuto == 2) {
			StartCoroutine(ShowStep2());
		}
		else if(m_iCurTuto == 3) {
			StartCoroutine(ShowStep3());
		}
		else if(m_iCurTuto == 4) {
			StartCoroutine(ShowStep4());
		}
		else if(m_iCurTuto == 5) {
			StartCoroutine(ShowStep5());
		}
		else if(m_iCurTuto == 6) {
			StartCoroutine(ShowStep6());			
		}
	}
	
	/// <summary>
	/// Activates go after a 0.1 s wait instead of in the current frame.
	/// </summary>
	private IEnumerator DelayActivie(GameObject go) {
		yield return new WaitForSeconds(0.1f);
		go.SetActive(true);
	}
	
	
	/// <summary>
	/// Blinks the sprite every 0.5 s while its object is active. Any alpha other than exactly 1
	/// becomes 1, so a start at 0.8 goes 1, 0, 1. Activity is checked only after each wait.
	/// </summary>
	private IEnumerator WinkleAnimation(UISprite uiObj) {
		while(uiObj.gameObject.activeSelf) {
			
			if(uiObj.alpha == 1.0f) {
				uiObj.alpha = 0.0f;
			}
			else {
				uiObj.alpha = 1.0f;
			}
			
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	
	/// <summary>
	/// Shows one of the first four objects at a time for 1 s each, in the order 0, 1, 2, 3, 0,
	/// while goParent is active. goList needs at least four entries or indexing throws.
	/// </summary>
	private IEnumerator WinkleBingo(GameObject goParent, List<GameObject> goList) {
		
		int iCur = 0;
		
		while(goParent.activeSelf) {
			
			for(int i = 0; i < 4; i++) {
				
				if(i == iCur) {
					goList[i].SetActive(true);
				}
				else {
					goList[i].SetActive(false);
				}			
			}
			
			iCur++;
			
			if(iCur == 4) {
				iCur = 0;
			}
			
			yield return new WaitForSeconds(1);
		}
	}
	
	/// <summary>
	/// Drains fillAmount at 0.7 per second until it is at or below fValue, turning moveLine in
	/// step. For example, a fill of 0.75 gives a rotation of -90 degrees, and going from 1.0 to 0.3
	/// takes about 1 s.
	/// </summary>
	private IEnumerator IEUpdateProgress(UISprite uiSprite, GameObject moveLine, float fValue) {
		while(uiSprite.fillAmount > fValue) {
			uiSprite.fillAmount -= 0.7f* Time.deltaTime;
			
			float rot = 360 * (1-uiSprite.fillAmount) * (-1);
			
			if(rot < -360) rot = 0;
			
			moveLine.transform.rotation = Quaternion.AngleAxis(rot, Vector3.forward);
			
			yield return null;
		}
		
		// Snaps to fValue because the last frame can overshoot; if fValue was already at or above
		// the fill, this is the only change.
		uiSprite.fillAmount = fValue;
		
		yield break;
	}
	
	/// <summary>
	/// Moves the Popup's coin animation to (-76, 310), swaps its frame prefix and restarts it with
	/// Reset.
	/// </summary>
	void onFinishedCoinAnimation () {
		
		GameObject popup = ViewManager.Instance().GetParentView().transform.FindChild("Popup").gameObject;
		
		UISpriteAnimation uis = popup.transform.FindChild("CoinAnimation").GetComponent<UISpriteAnimation>();
		uis.transform.localPosition = new Vector3(-76, 310, 0);
		uis.namePrefix = "[inplay]14_result_7_coin(info-in)_";
		uis.Reset();
	}
	
	/// <summary>
	/// Same as the coin handler, but for the ticket animation at (75, 310).
	/// </summary>
	void onFinishedTiketAnimation () {
		
		GameObject popup = ViewManager.Instance().GetParentView().transform.FindChild("Popup").gameObject;
		
		UISpriteAnimation uis = popup.transform.FindChild("TicketAnimation").GetComponent<UISpriteAnimation>();
		uis.transform.localPosition = new Vector3(75, 310, 0);
		uis.namePrefix = "[inplay]14_result_8_ticket(info-in)";
		uis.Reset();
	}
}
