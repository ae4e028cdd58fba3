/*
 * A step gauge that fills as OnUpdate() is called, and awards the displayed item once it is full.
 * Each call raises a counter and adds 360/5 = 72 to mProgressValue, while Update eases the fill
 * and a rotating line toward that value. At the fifth step ActivePlayItemTouch shows the action
 * button and animation. A click runs OnUsePowerItem, which passes mCurrentItemType to the parent
 * PlayView and draws the next item through CreateRewardItem. OnEnable builds the shared
 * sprite-name list that GetProbItem's index reads from, and OnDisable clears it.
 */
using System;

using UnityEngine;

class PlayInfo : ViewBase
{
	private UISprite mProgress;
	/// <summary>
	/// Progress in degrees, 0 to BASE_ANGLE; CreateRewardItem sets it back to 0 whenever a new item
	/// is drawn.
	/// </summary>
	private float mProgressValue = 1f;

	private readonly int BASE_ANGLE = 360;
	/// <summary>
	/// Fraction of the remaining gap to the target that Update closes each frame.
	/// </summary>
	private float speed = 0.2f; 

	private int mCurrentGauageCount;
	private GameObject mPlayItemBack;

	private int mCurrentItemType;
	
	void Awake()
	{
		// Awake only caches mProgress, mPlayItemBack and mMoveLine; other children are looked up
		// by name on each use.
		mProgress = base.transform.FindChild("Progress").GetComponent(typeof(UISprite)) as UISprite;
        mProgress.fillAmount = 1;
		mPlayItemBack = base.transform.FindChild("PlayItemBack").gameObject;

		GameObject _go = base.transform.FindChild("Btn_Action").gameObject;
		UIButton _btn = _go.GetComponent<UIButton>();
		_btn.onClick.Add(new EventDelegate(this, "OnUsePowerItem"));
		_go.SetActive(false);

		mMoveLine = gameObject.transform.FindChild("Line/MoveLine").gameObject;
	}


	protected override VisibleFlag GetInitialVisible()
	{
		return VisibleFlag.VISIBLE;
	}

	private GameObject mMoveLine = null;
	void Update()
	{
		// Target fill runs inverse to progress: at mProgressValue 144, dst = 1 - 144/360 = 0.6.
		float dst = 1.0f - (mProgressValue / BASE_ANGLE);
		if (mProgress.fillAmount != dst)
		{
			mProgress.fillAmount = Mathf.Lerp(mProgress.fillAmount, 1.0f - (mProgressValue / BASE_ANGLE), speed);
			// The line turns clockwise by the progress angle, toward -144 degrees in the example
			// above.
			mMoveLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, Mathf.LerpAngle(mMoveLine.transform.eulerAngles.z, -mProgressValue, speed)));
		}
	}

	public void OnUsePowerItem()
	{
		// Does nothing until OnUpdate has counted up to the maximum.
		if (mCurrentGauageCount >= GetPlayMaxCount())
		{
			SoundManager.Instance.PlayFX(SoundData.FX_PLAY_PLAYITEM_APPLY);		

			PlayView playView = ViewManager.Instance().GetParentView() as PlayView;
			playView.SpreadItem(mCurrentItemType);

			// CreateRewardItem below sets mProgressValue to 0 again and picks the next item.
			mProgress.fillAmount = mProgressValue = 1f;
			mMoveLine.transform.localRotation = Quaternion.identity;
			mCurrentGauageCount = 0;
			base.transform.FindChild("Btn_Action").gameObject.SetActive(false);
			base.transform.FindChild("PlayItemBack").GetComponent<UISprite>().spriteName = "[inplay]08_01-playitem_nomal_back";
			base.transform.FindChild("PlayItemBack").GetComponent<UISprite>().MakePixelPerfect();

			GameObject _go = base.transform.FindChild("Animation").gameObject;
			UISpriteAnimation _anim = _go.GetComponent<UISpriteAnimation>();
			_go.gameObject.SetActive(false);

			CreateRewardItem();
		}
	}

	void UdateProgress()
	{
	}

	

	void OnDisable()
	{
		// Emptying the list here keeps the next OnEnable from appending a second copy of every
		// name.
		GameDataHandler.instance.mInGameInfo.mArrayPlayItemSpriteName.Clear();
		mMoveLine.transform.rotation = Quaternion.identity;
	}
	public void Start()
	{
	}

	void OnEnable()
	{
		GameDataHandler.instance.mInGameInfo.SettingSpriteName();
		// The count is taken before event names are added, so it covers only the names from
		// SettingSpriteName.
		GameDataHandler.instance.mInGameInfo.mPlayItemCount = GameDataHandler.instance.mInGameInfo.mArrayPlayItemSpriteName.Count;
		
		for ( int i = 0; i < EventDataManager.Instance.mEventDatas.Count; ++i )
		{
			GameDataHandler.instance.mInGameInfo.mArrayPlayItemSpriteName.Add(EventDataManager.Instance.mEventDatas[i].mProductName);
		}
		CreateRewardItem();
	}



	/// <summary>
	/// Every room level gets 5 steps.
	/// </summary>
	int GetPlayMaxCount()
	{
		if (GameDataHandler.instance.mInGameInfo.mRoomLevel == 1)
			return 5;
		else if (GameDataHandler.instance.mInGameInfo.mRoomLevel == 2)
			return 5;

		return 5;
	}

	/// <summary>
	/// 360/5 = 72 degrees per step, so five steps reach 360.
	/// </summary>
	int GetAngleUnit()
	{
		if (GameDataHandler.instance.mInGameInfo.mRoomLevel == 1)
			return BASE_ANGLE/5;
		else if (GameDataHandler.instance.mInGameInfo.mRoomLevel == 2)
			return BASE_ANGLE/5;

		return BASE_ANGLE/5;
	}

	
	public override void OnUpdate()
	{
		// The counter keeps rising past the maximum, but the steps below run only up to it.
		mCurrentGauageCount++;
		int unitAngle = GetAngleUnit();

		if (mCurrentGauageCount <= GetPlayMaxCount())
		{
			UpdateProgress();
			if (mCurrentGauageCount == GetPlayMaxCount())
				ActivePlayItemTouch();
		}
	}

	void ActivePlayItemTouch()
	{
		SoundManager.Instance.PlayFX(SoundData.FX_PLAY_PLAYITEM_READY);

		GameObject _go = base.transform.FindChild("Animation").gameObject;
		_go.SetActive(true);

		UISpriteAnimation _anim = _go.GetComponent<UISpriteAnimation>();
		_anim.Reset();

		base.transform.FindChild("Btn_Action").gameObject.SetActive(true);
		base.transform.FindChild("PlayItemBack").GetComponent<UISprite>().spriteName = "[inplay]08_04-playitem_gagefull_back";
		base.transform.FindChild("PlayItemBack").GetComponent<UISprite>().MakePixelPerfect();
	}

	void UpdateProgress()
	{
		// The cap keeps progress at 360 after five steps of 72.
		if (mProgressValue < BASE_ANGLE)
		mProgressValue += GetAngleUnit();
	}
	
	public void ResetProgress(float fInit)
	{
		// The same number is written to both the fill fraction and the degree value.
		mProgress.fillAmount = mProgressValue = fInit;
		mCurrentGauageCount = 0;
		base.transform.FindChild("Btn_Action").gameObject.SetActive(false);

		GameObject _go = base.transform.FindChild("Animation").gameObject;
		_go.SetActive(false);
	}

	public override void OnUpdate(int flag, object[] param)
	{
		if (flag == 0)
		{
			// param[0] must hold a boxed float; a boxed int would make this unboxing cast throw.
			ResetProgress((float)param[0]);
		}

	}



	void CreateRewardItem()
	{
		mCurrentItemType = GetProbItem();
		mCurrentGauageCount = 0;
		mProgress.fillAmount = 1f;
		mProgressValue = 0f;

		UITexture tex = base.transform.FindChild("EventItem").gameObject.GetComponent<UITexture>();
		if (tex.gameObject.activeSelf)
			tex.gameObject.SetActive(false);

		UISprite sprite = base.transform.FindChild("PlayItem").gameObject.GetComponent<UISprite>();
		if (!sprite.gameObject.activeSelf)
			sprite.gameObject.SetActive(true);

		// The index from GetProbItem must be smaller than the number of names in the list.
		sprite.spriteName = GameDataHandler.instance.mInGameInfo.mArrayPlayItemSpriteName[mCurrentItemType];
		
	}

	/// <summary>
	/// Turns the code string from mSAProb.GetProb() into an index from 0 to 24; any string that
	/// matches no case gives 0.
	/// </summary>
	int GetProbItem()
	{
		int type = 0;

		string strType = GameDataHandler.instance.mInGameInfo.mSAProb.GetProb();
        switch(strType)
        {
            case "TK1":
                type = 0; break;
            case "TK5":
                type = 1; break;
            case "TK10":
                type = 2; break;
            case "BW1":
                type = 3; break;
            case "IB1":
                type = 4; break;
            case "ST1":
                type = 5; break;
            case "WS1":
                type = 6; break;
            case "CS1":
                type = 7; break;
            case "HS1":
                type = 8; break;
            case "FS1":
                type = 9; break;
            case "GL1":
                type = 10; break;
            case "CA1":
                type = 11; break;
            case "NI1":
                type = 12; break;
            case "RK1":
                type = 13; break;
            case "KS1":
                type = 14; break;
            case "TN1":
                type = 15; break;
            case "IC1":
                type = 16; break;
            case "SP1":
                type = 17; break;
            case "GD5":
                type = 18; break;
            case "GD10":
                type = 19; break;
            case "GD20":
                type = 20; break;
            case "GD30":
                type = 21; break;
            case "GD40":
                type = 22; break;
            case "GD50":
                type = 23; break;
            case "GD100":
                type = 24; break;
        }

		return type;
	}

	protected override void CloseView()
	{
	}
}
