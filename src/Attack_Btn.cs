/*
 * Drives one on-screen attack slot through its sprite animations: a shared ready sequence, then a
 * tornado, ice or spray phase chosen by mAttackType, plus separate shield and looping bingo
 * sequences. StartAttackAnimation records the type, duration and start time, and the animation's
 * onFinished chains into OnCompletedReadyAnimation. Types 1 and 2 then run a repeating 0.1-second
 * Timer into OnAttackTimer, which drains the progress bar, while type 0 and the shield end through
 * the DeactiveAnimation coroutine. The timer and coroutine endings hide the slot, restore the Back
 * child and send REFRESH_ATTACK_INFO_OFF to the parent view. mPsAnimation is fetched again from
 * the AttackAnimation child by most entry points, and every callback shares it.
 */
using UnityEngine;
using System.Collections;

public class Attack_Btn : MonoBehaviour {

	/// <summary>
	/// Sentinel for mTimerId meaning no countdown timer is registered; ResetAttackInfo skips
	/// DeleteTimer when it sees it.
	/// </summary>
	private const int NONE = -10;
	
	private UISpriteAnimation mPsAnimation;
	public int mAttackType = 0;
	/// <summary>
	/// Seconds from RealTime.time; with mAttackDuration it gives the remaining time in
	/// OnAttackTimer and IsAttacking.
	/// </summary>
	public double mAttackStartTime = 0.0;
	public float mAttackDuration = 0.0f;
	private int mTimerId = NONE;
	
	private Timer mTimerObj = null;
	private UILabel mTimeText = null;
	private UISlider mProgress = null;

	void Awake()
	{
		// Found by scene path in Awake, so the Main/Timer object must exist before this slot wakes
		// or GetComponent is called on nothing.
		mTimerObj = GameObject.Find("Main/Timer").GetComponent<Timer>();
		mProgress = gameObject.transform.FindChild("Progress").GetComponent<UISlider>();
	}
	
	// Use this for initialization
	void Start () {
	
	}

	
	// Update is called once per frame
	void Update () {
			
	}

	public void StartDefenceAnimation()
	{
		GameObject obj = gameObject;
		obj.SetActive(true);
		obj.transform.FindChild("Back").gameObject.SetActive(false);
		
		mPsAnimation = obj.transform.FindChild("AttackAnimation").GetComponent<UISpriteAnimation>();
		mPsAnimation.framesPerSecond = 20;
		mPsAnimation.gameObject.SetActive(true);
		
		mPsAnimation.namePrefix =string.Format("[inplay]09_01-attack_target(click)_");
		mPsAnimation.Reset();

		mPsAnimation.onFinished = OnCompletedDefenceAnmation;
	}
	
	/// <summary>
	/// Type 0 has no countdown of its own, so its duration is forced to 1 second, which keeps
	/// IsAttacking true for one second after the start.
	/// </summary>
	public void StartAttackAnimation(int type, int duration)
	{
		if(type == 0)
		{
			duration = 1;
		}
		
		GameObject obj = gameObject;
		obj.SetActive(true);
		obj.transform.FindChild("Back").gameObject.SetActive(false);
		
		mPsAnimation = obj.transform.FindChild("AttackAnimation").GetComponent<UISpriteAnimation>();
		mPsAnimation.framesPerSecond = 20;
		mPsAnimation.gameObject.SetActive(true);
		
		GameObject timeTextObj = transform.FindChild("Time").gameObject;
		mTimeText = timeTextObj.GetComponent<UILabel>();

		// Only the time label's depth changes per type: z -1 for type 1 and z -3 for type 2; other
		// types leave it where it was.
		switch (type) {
		case 1:
			timeTextObj.transform.localPosition = new Vector3(timeTextObj.transform.localPosition.x, timeTextObj.transform.localPosition.y, -1.0f);
			break;
		case 2:
			timeTextObj.transform.localPosition = new Vector3(timeTextObj.transform.localPosition.x, timeTextObj.transform.localPosition.y, -3.0f);
			break;
		}
		
		// Full bar before the countdown starts; OnAttackTimer lowers it from here.
		mProgress.value = 1.0f;
		
		mPsAnimation.Reset();
		// An ice attack still running is replaced here, so its overlay goes with it.
		if (mAttackType == 1)
		{
			gameObject.transform.FindChild("IceAttack").gameObject.SetActive(false);
		}
		mAttackType = type;
		mAttackDuration = duration;
		// Start time is taken here, while the ready animation plays, so those frames count against
		// the attack duration.
		mAttackStartTime = RealTime.time;
		
		mPsAnimation.transform.localPosition = new Vector3(0.0f, 15.0f, 0.0f);
		mPsAnimation.namePrefix =string.Format("[inplay]09_01-attack_target(click)_");
		mPsAnimation.Reset();

		// Drops any countdown still running from a previous attack before
		// OnCompletedReadyAnimation can set a new one.
		mTimerObj.DeleteTimer(mTimerId);

		// The end of the ready animation hands off to the phase for the current type.
		mPsAnimation.onFinished = OnCompletedReadyAnimation;
	}

	void test()
	{
		
	}
	
	/// <summary>
	/// The start frames hand off to onFinishedStartBingo, which switches to a looping 5 fps
	/// sequence that runs until StopBingoAnimation.
	/// </summary>
	public void StartBingoAnimation()
	{
		GameObject obj = gameObject;
		obj.SetActive(true);
		obj.transform.FindChild("Back").gameObject.SetActive(false);
		
		mPsAnimation = obj.transform.FindChild("AttackAnimation").GetComponent<UISpriteAnimation>();
		mPsAnimation.framesPerSecond = 20;
		mPsAnimation.gameObject.SetActive(true);
		
		mPsAnimation.transform.localPosition = new Vector3(0.0f, 15.0f, 0.0f);
		mPsAnimation.namePrefix =string.Format("[inplay]14_result_2_player_1-bingo_1-start_");
		mPsAnimation.onFinished = onFinishedStartBingo;
	}
	
	private void onFinishedStartBingo()
	{
		mPsAnimation.Reset();
		
		mPsAnimation.framesPerSecond = 5;
		mPsAnimation.namePrefix =string.Format("[inplay]14_result_2_player_1-bingo_2-roof_");
		mPsAnimation.loop = true;
	}
	
	/// <summary>
	/// Puts the shared animation back to 30 fps and non-looping, because onFinishedStartBingo left
	/// it looping, then hides it and shows Back again.
	/// </summary>
	public void StopBingoAnimation()
	{
		GameObject obj = gameObject;
		obj.SetActive(true);
		obj.transform.FindChild("Back").gameObject.SetActive(true);
		
		mPsAnimation = obj.transform.FindChild("AttackAnimation").GetComponent<UISpriteAnimation>();
		mPsAnimation.framesPerSecond = 30;
		mPsAnimation.loop = false;
		mPsAnimation.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Runs when the defence target frames end: it plays the shield sound and frames, then
	/// DeactiveAnimation waits them out and closes the slot.
	/// </summary>
	public void OnCompletedDefenceAnmation()
	{
		SoundManager.Instance.PlayFX(SoundData.FX_PLAY_ATTACK_SHIELD);
		mPsAnimation.transform.localPosition = new Vector3(0.0f, 15.0f, 0.0f);
		mPsAnimation.namePrefix =string.Format("[inplay]11_shield(2_others)_");
		mPsAnimation.Reset();
		
		StartCoroutine(DeactiveAnimation());
	}
	
	/// <summary>
	/// Type 0 plays the tornado once and closes through DeactiveAnimation with no timer. Type 1
	/// hides the sprite animation and shows the IceAttack overlay. Type 2 plays spray frames at
	/// another offset. Types 1 and 2 both show the progress bar and start the countdown; any other
	/// type does nothing here.
	/// </summary>
	public void OnCompletedReadyAnimation()
	{
		mPsAnimation = gameObject.transform.FindChild("AttackAnimation").GetComponent<UISpriteAnimation>();
		mPsAnimation.framesPerSecond = 20;
		
		switch (mAttackType) {
		case 0:
			SoundManager.Instance.PlayFX(SoundData.FX_PLAY_ATTACK_TORNADO);
			mPsAnimation.transform.localPosition = new Vector3(0.0f, 15.0f, 0.0f);
			mPsAnimation.namePrefix =string.Format("[inplay]09_02-attack(1_tornado)_");
			mPsAnimation.Reset();
			
			StartCoroutine(DeactiveAnimation());
			break;
		case 1:
			mPsAnimation.gameObject.SetActive(false);
			SoundManager.Instance.PlayFX(SoundData.FX_PLAY_ATTACK_ICE);
			gameObject.transform.FindChild("IceAttack").gameObject.SetActive(true);
			mProgress.gameObject.SetActive(true);
	
			StartAttackTimeText();
			break;
		case 2:
			SoundManager.Instance.PlayFX(SoundData.FX_PLAY_ATTACK_SPRAY);
			mPsAnimation.transform.localPosition = new Vector3(20.0f, 5.0f, 0.0f);
			mPsAnimation.namePrefix =string.Format("spray-damage(s)_");
			mPsAnimation.Reset();
			
			mProgress.gameObject.SetActive(true);
			StartAttackTimeText();
			break;
		}
	}
	
	/// <summary>
	/// Polls isPlaying once per frame, so the slot stays up until the current one-shot sequence
	/// ends. The timeout sound is skipped while the PlayDocument reports a bingo result.
	/// </summary>
	IEnumerator DeactiveAnimation()
	{
		while(mPsAnimation.isPlaying)
			yield return null;

		PlayDocument doc = ViewManager.Instance().GetDocument() as PlayDocument;
		if (!doc.mIsBingoResult) {
			SoundManager.Instance.PlayFX (SoundData.FX_PLAY_ATTACK_TIMEOUT);
		}

		gameObject.SetActive(false);
		gameObject.transform.FindChild("Back").gameObject.SetActive(true);
		mPsAnimation.gameObject.SetActive(false);
		// The one-element array passed holds only null.
		ViewManager.Instance().GetParentView().OnUpdate((int)PlayView.UPDATE_METD.REFRESH_ATTACK_INFO_OFF, new object[1]);
	}
	
	private void StartAttackTimeText()
	{
		// Repeating 0.1 s timer; its id is kept so that StartAttackAnimation and ResetAttackInfo
		// can delete it.
		mTimerId = mTimerObj.SetTimer(OnAttackTimer, 0.1f, true);
	}
	
	public void OnCompletedAttackAnimation()
	{
		mPsAnimation.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Remaining seconds are the duration minus the time since the start. For example, a duration
	/// of 5 started at 100.0 gives 3 at 102.0 and a bar value of 0.6. At or below zero the method
	/// closes the slot and notifies the parent view.
	/// </summary>
	public void OnAttackTimer()
	{
		float showTimer = (float)(mAttackDuration - (RealTime.time - mAttackStartTime));
		mProgress.value = showTimer / mAttackDuration;
		
		if (showTimer <= 0.0f)
		{
			PlayDocument doc = ViewManager.Instance().GetDocument() as PlayDocument;
			if (!doc.mIsBingoResult) {
				SoundManager.Instance.PlayFX (SoundData.FX_PLAY_ATTACK_TIMEOUT);
			}

			ResetAttackInfo();
			ViewManager.Instance().GetParentView().OnUpdate((int)PlayView.UPDATE_METD.REFRESH_ATTACK_INFO_OFF, new object[1]);
		}
	}
	
	/// <summary>
	/// Uses the same remaining-time formula as OnAttackTimer. Before any attack both fields are 0,
	/// so the result is not above zero and this returns false.
	/// </summary>
	public bool IsAttacking()
	{
		float showTimer = (float)(mAttackDuration - (RealTime.time - mAttackStartTime));
		return (showTimer > 0.0f) ? true : false;
	}

	/// <summary>
	/// Undoes every visible part of an attack: the timer, time label, ice overlay, animation state
	/// and loop flag, Back, the slot and the progress bar. Deactivating an active slot raises
	/// OnDisable, which runs this method again and then clears mTimerId.
	/// </summary>
	private void ResetAttackInfo()
	{
		if (mTimerObj != null && mTimerId != NONE)
		{
			mTimerObj.DeleteTimer(mTimerId);
		}
		GameObject timeText = transform.FindChild("Time").gameObject;
		timeText.SetActive(false);
		
		if (mAttackType == 1)
		{
			gameObject.transform.FindChild("IceAttack").gameObject.SetActive(false);
		}
		
		if (mPsAnimation != null)
		{
			mPsAnimation.Reset();
			mPsAnimation.loop = false;
			mPsAnimation.gameObject.SetActive(false);
		}

		transform.FindChild("Back").gameObject.SetActive(true);
		transform.gameObject.SetActive(false);
		mProgress.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Any deactivation, including one from outside, clears the attack and forgets the timer id so
	/// that a later reset does not delete it again.
	/// </summary>
	void OnDisable()
	{
		ResetAttackInfo();
		mTimerId = NONE;
		transform.FindChild("Back").gameObject.SetActive(true);
	}
}
