/*
 * Runs a capsule-machine reward popup: opening it dims the lobby music and resets the visuals, and
 * a paid or free play asks the server for a result string. The completion handlers turn that
 * string into one or two reward slots and a capsule variant, then send the rewards through
 * UserData.SendReward. Only when that call succeeds does the "Gotcha_Play" animation start. From
 * there OnAnimationState is driven with numbered states that play sounds, swap sprites and reveal
 * the rewards. mIsPlaying blocks a second play from the moment a request is sent until state 9 or
 * an error handler clears it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GotchaPopup : MonoBehaviour 
{
	UIEventTrigger	mPlayButton;
	UIEventTrigger	mProductButton;	
	UIEventTrigger	mCloseButton;

	UISpriteAnimation	mMixAnimation;
	UISpriteAnimation	mExitAnimation;

	UISprite			mBallSprite;
	GameObject			mBallSprite_left;
	GameObject			mBallSprite_right;
	UISprite			mBodyShaowSprite;
	UISprite			mCoinSprite;
	GameObject			mHighlight;

	GameObject			mReward;

	GameObject			mProduct;

	/// <summary>
	/// Set just before a server request is sent and cleared by state 9 or either error handler, so
	/// both play paths ignore clicks while a round is in progress.
	/// </summary>
	bool				mIsPlaying;
	bool				mIsHighlight;

	/// <summary>
	/// Capsule variant from 0 to 3, chosen when rewards are parsed and read by state 4 to build the
	/// capsule sprite names.
	/// </summary>
	int					mLevelType;

	/// <summary>
	/// Lobby music volume captured in ShowGotcha, so HideGotcha can put it back after the popup
	/// lowered it.
	/// </summary>
	float				mBgmVolume;

	/// <summary>
	/// Last state passed to OnAnimationState; OnClickBall reacts only while this is 6.
	/// </summary>
	float				mCurrentType;

	// Use this for initialization
	void Awake () 
	{
		// Every child path here must exist under this object, because each lookup result is used
		// at once without a check.
		Transform frame = this.transform.FindChild ("frame");
		Transform body	= this.transform.FindChild ("body");

		mPlayButton		= frame.FindChild ("button_play").GetComponent<UIEventTrigger>();
		mProductButton	= frame.FindChild ("button_product").GetComponent<UIEventTrigger>();	
		mCloseButton	= frame.FindChild ("button_close").GetComponent<UIEventTrigger>();

		mMixAnimation	= body.FindChild ("animation_mix").GetComponent<UISpriteAnimation>();
		mExitAnimation	= body.FindChild ("animation_exit").GetComponent<UISpriteAnimation>();

		mBallSprite 	  = body.FindChild ("sprite_ball").GetComponent<UISprite>();
		mBallSprite_left  = body.FindChild ("sprite_ball_left").gameObject;
		mBallSprite_right = body.FindChild ("sprite_ball_right").gameObject;
		mBodyShaowSprite  = body.FindChild ("sprite_shadow").GetComponent<UISprite>();
		mCoinSprite 	  = body.FindChild ("sprite_handle/sprite_coin").GetComponent<UISprite>();
		mHighlight 		= body.FindChild ("sprite_highlight").gameObject;

		mReward 		= this.transform.FindChild ("reward").gameObject;
		mProduct 		= this.transform.FindChild ("product").gameObject;

		// The label shows the same 300-coin price that OnClickPlay checks and the paid completion
		// charges.
		mPlayButton.transform.FindChild ("label").GetComponent<UILabel> ().text = "x " + 300;
		mPlayButton.onRelease.Add (new EventDelegate (OnClickPlay));
		mProductButton.onRelease.Add (new EventDelegate (OnClickProduct));
		mCloseButton.onRelease.Add (new EventDelegate(OnClickClose));
	}

	void Update()
	{
		// While the highlight is shown it spins 10 degrees per second clockwise around Z,
		// independent of frame rate.
		if (mHighlight.activeSelf)
		{
			mHighlight.transform.Rotate (new Vector3(0f, 0f, Time.deltaTime * -10));
		}
	}

	/// <summary>
	/// Initialize runs before the volume is read; the playing music is then dropped to 0.3 whatever
	/// its level, and HideGotcha restores the stored value.
	/// </summary>
	public void ShowGotcha()
	{
		this.GetComponent<Animation> ().Play ("Gotcha_Show");

		Initialize ();

		mBgmVolume = SoundManager.Instance.GetVolume (SoundData.BGM_LOBBY);
				
		if (SoundManager.Instance.IsPlayingBGM (string.Empty))
		{
			SoundManager.Instance.m_PlayBGM.volume = 0.3f;
		}
	}

	public void Initialize()
	{
		mCurrentType	= 0;
		// Every play path calls this before setting mIsPlaying to true, so the reset here cannot
		// undo the lock.
		mIsPlaying 		= false;

		this.gameObject.SetActive (true);
		mHighlight.SetActive (false);

		// Restores the exit animation prefix that state 4 replaces, so a new round starts from the
		// default frame set.
		mExitAnimation.namePrefix	= "[gotcha]02_exit_open_0";

		mMixAnimation.enabled		= false;
		mExitAnimation.enabled  	= false;
		mBallSprite.gameObject.SetActive (false);
		mBallSprite_left.gameObject.SetActive (false);
		mBallSprite_right.gameObject.SetActive (false);
		mCoinSprite.gameObject.SetActive (false);
		mReward.SetActive (false);
		mProduct.SetActive (false);
		// The shadow is nearly transparent rather than disabled, so it stays active for the
		// animations.
		this.transform.FindChild ("body/sprite_shadow").GetComponent<UISprite> ().alpha = 0.01f;
		ViewManager.Instance ().ShowLoading (false);
		
		this.transform.FindChild ("frame/button_open").gameObject.SetActive (false);

		LobbyView lobbyView = ViewManager.Instance ().GetParentView () as LobbyView;
		StoreView storeView = ViewManager.Instance ().GetChidVView ("Store").GetComponent<StoreView> ();
		
		lobbyView.OnUpdate (1);
		storeView.OnUpdate (12);
		
		// Paired with OnUpdate(16, true) in HideGotcha and repeated with false in state 8.
		lobbyView.OnUpdate (16, false);
	}

	public void HideGotcha()
	{
		this.gameObject.SetActive (false);

		// The stored volume is applied only if music is still playing, so a stopped track is not
		// changed.
		if (SoundManager.Instance.IsPlayingBGM (string.Empty))
		{
			SoundManager.Instance.m_PlayBGM.volume = mBgmVolume;
		}

		LobbyView lobbyView = ViewManager.Instance ().GetParentView () as LobbyView;
		lobbyView.OnUpdate (16, true);
	}

	/// <summary>
	/// Each numbered state changes one step of the round. 1 starts the mix frames and 2 stops them.
	/// 4 and 5 run the exit open and close frames at 5 and 10 fps. 6 waits for a ball click, 7
	/// continues, 8 shows rewards and 9 unlocks play. No branch handles 3.
	/// </summary>
	public void OnAnimationState(float type)
	{
		mCurrentType = type;

		if (type == 0f)
		{
			SoundManager.Instance.PlayFX (SoundData.FX_LOBBY_GOTCHA_COIN_1);
		}
		if (type == 1f)
		{
			SoundManager.Instance.PlayFX (SoundData.FX_LOBBY_GOTCHA_MIX);

			mHighlight.SetActive (false);
			mMixAnimation.enabled  = true;
		}
		if (type == 2f)
		{
			mMixAnimation.enabled = false;
		}
		if (type == 4f)
		{
			mBallSprite.depth = 4;

			// mLevelType picks the capsule art: a value of 2 gives names ending in "_2".
			mBallSprite.spriteName = "[gotcha]07_capsule_right_" + mLevelType;
			this.transform.FindChild ("body/sprite_ball").GetComponent<UISprite>().spriteName = "[gotcha]04_capsule_" + mLevelType;

			mBallSprite_right.transform.FindChild ("sprite").GetComponent<UISprite> ().spriteName = "[gotcha]07_capsule_right_" + mLevelType;

			mExitAnimation.namePrefix	 = "[gotcha]02_exit_open_";
			mExitAnimation.framesPerSecond = 5;
			mExitAnimation.Reset ();
			mExitAnimation.enabled  = true;

			SoundManager.Instance.PlayFX (SoundData.FX_LOBBY_GOTCHA_EXIT);
		}

		// Raising the depth from 4 to 10 draws the ball above the closing exit frames.
		if (type == 5f)
		{
			mBallSprite.depth = 10;

			mExitAnimation.namePrefix	 = "[gotcha]02_exit_close_";
			mExitAnimation.framesPerSecond = 10;
			mExitAnimation.Reset ();
			mExitAnimation.enabled  = true;
		}
		if (type == 6f)
		{
			this.transform.FindChild ("frame/button_open").gameObject.SetActive (true);

			this.gameObject.GetComponent<Animation>().Play("Gotcha_Play_2");
		}
		if (type == 7f)
		{
			this.transform.FindChild ("frame/button_open").gameObject.SetActive (false);

			this.gameObject.GetComponent<Animation>().Play("Gotcha_Play_3");
		}
		// Only reward slots that the completion handler left active get the show animation.
		if (type == 8f)
		{
			mHighlight.SetActive (true);

			mReward.SetActive (true);

            SoundManager.Instance.PlayFX(SoundData.FX_LOBBY_GOTCHA_REWARD);

            for (int i = 0; i < 2; i++) 
			{
				GameObject reward = this.transform.FindChild ("reward/reward_" + i).gameObject;

				if (reward.activeSelf) 
				{
					reward.GetComponent<Animation> ().Play ("Gptcja_Reward_Show");
				}
			}
			// Refreshes the lobby and store views now that the reward is revealed.
			LobbyView lobbyView = ViewManager.Instance ().GetParentView () as LobbyView;
			StoreView storeView = ViewManager.Instance ().GetChidVView ("Store").GetComponent<StoreView> ();
			
			lobbyView.OnUpdate (16, false);
			storeView.OnUpdate (12);
		}
		// Clearing the lock here is what allows the next paid or free play.
		if (type == 9f)
		{
			mIsPlaying = false;
		}
	}

	/// <summary>
	/// Free path: it has no coin check and no price in the reward request, but otherwise works like
	/// OnClickPlay.
	/// </summary>
	public void GachaFreePlay()
	{
		if (mIsPlaying == false)
		{
			SoundManager.Instance.PlayFX (SoundData.FX_LOBBY_GOTCHA_COIN_0);

			Initialize ();

			mIsPlaying = true;

			ViewManager.Instance ().ShowLoading (true);

			// The method group resolves to the two-string overload of OnErrorGotchaProcess,
			// because that is the type this call expects.
			ServerProcess.Instance.SendFreeGotcha (OnCompleteFreeGotchaProcess, OnErrorGotchaProcess);
		}
	}

	void OnCompleteFreeGotchaProcess(string result)
	{
		GoogleAnalytics.instance ().TrackEvent("로비", "", "갓차", 0);

		ViewManager.Instance().ShowLoading (false);

		LobbyView lobbyView = ViewManager.Instance ().GetParentView () as LobbyView;

		lobbyView.OnUpdate (1);

		// The result is '&'-separated entries made of a two-letter code followed by an integer
		// amount, for example "GD100&TK5".
		string[] results = result.Split ("&".ToCharArray ());

		// One entry centres both slots at x 0. Two entries place them at x -55 and x 55.
		if (results.Length <= 1) 
		{
			this.transform.FindChild ("reward/reward_0").localPosition = new Vector3 (0f, -35f, 0f);
			this.transform.FindChild ("reward/reward_1").localPosition = new Vector3 (0f, -35f, 0f);
		} 
		else 
		{
			this.transform.FindChild ("reward/reward_0").localPosition = new Vector3 (-55f, -35f, 0f);
			this.transform.FindChild ("reward/reward_1").localPosition = new Vector3 ( 55f, -35f, 0f);
		}

		string type = "c";
		GameData.SendRewardData sendData = new GameData.SendRewardData ();

		// Slot i is shown only if entry i exists, so a third entry is ignored. "GD100&TK5" fills
		// slot 0 with key "c" and amount 100, and slot 1 with key "t" and amount 5.
		for (int i=0; i<2; i++)
		{
			bool isActive = i < results.Length;

			GameObject target = this.transform.FindChild ("reward/reward_" + i).gameObject;

			target.SetActive (isActive);

			if (isActive == true)
			{
				string element 		= results [i];
				// Each entry must be at least two characters followed by an integer. An unknown
				// code maps to an empty key, which hides the slot and leaves type unchanged.
				string key			= GetKey (element.Substring(0, 2));

				if (key.Equals(string.Empty))
				{
					target.SetActive (false);
					continue;
				}

				// Everything after the code is parsed as the amount, so "TK5" gives 5.
				int amount 			= int.Parse (element.Substring(2, element.Length-2));

				type = key;
				// 보상 추가
				sendData.AddValue (key, amount);
				 
				target.transform.FindChild ("sprite_reward").GetComponent<UISprite> ().spriteName = GameData.RewardData.RewardLargeTextureNames [key];
				target.transform.FindChild ("sprite_reward").GetComponent<UISprite> ().MakePixelPerfect ();

				target.transform.FindChild ("label_amount").GetComponent<UILabel> ().text = amount.ToString () + StringTable.RewardUnitNameList [key];
			}

			// mLevelType is set on every pass, so the value from the last pass counts. A single
			// stamp-type reward gives 3, two rewards give 1 or 2 at random, and anything else
			// gives 0.
			if (results.Length == 1 && Constants.PlayPreference.IsStampType(type))
			{
				this.mLevelType = 3;
			}
			else if (results.Length > 1)
			{
				this.mLevelType = Random.Range(0f, 1f) > 0.5f ? 1 : 2;
			}
			else 
			{
				this.mLevelType = 0;
			}
		}

		// 보상지급 성공 callback
		System.Action onSuccess = () =>
		{
			// The play animation starts only after the reward has been sent successfully.
			ViewManager.Instance().ShowLoading(false);
			
			this.gameObject.GetComponent<Animation>().Play("Gotcha_Play");
		};
		
		// 보상지급 실패 callback
		System.Action onError = () =>
		{
			ViewManager.Instance().ShowLoading(false);
			
			ViewManager.Instance().ShowMessagePopup(MessageTitleType.NETWORK_ERROR, MessageButtonType.OK_CANCEL, StringTable.NETWORK_ERROR_RETRY_CANCEL_MESSAGE);
			// Retry runs this same handler again with the same result string, which re-parses the
			// rewards and re-sends them. Cancel goes to the no-argument error handler, which
			// releases the lock.
			ViewManager.Instance().SetMethod(() => { OnCompleteFreeGotchaProcess(result); }, OnErrorGotchaProcess);
		};
		
		ViewManager.Instance().ShowLoading(true);
		UserData.Instance.SendReward (sendData, onSuccess, onError);
	}
	
	void OnClickPlay()
	{
		if (mIsPlaying == false)
		{
			SoundManager.Instance.PlayFX (SoundData.FX_LOBBY_GOTCHA_COIN_0);
			
			// Below 300 coins no request is sent and mIsPlaying stays false. The popup's confirm
			// action closes this popup and opens the store.
			if (UserData.Instance.mCoin < 300L)
			{
				ViewManager.Instance ().ShowMessagePopup (MessageTitleType.STORE, MessageButtonType.OK_CANCEL, StringTable.NOT_ENOUGH_COIN_MESSAGE);
				ViewManager.Instance ().SetMethod (() => 
				                                   { 
					HideGotcha ();
					ViewManager.Instance ().ShowChildView ("Lobby", "Store"); 
					ViewManager.Instance ().GetChidVView ("Store").OnUpdate (10); 
				}, null);

				return;
			}
			
			Initialize ();
			
			mIsPlaying = true;
			
			ViewManager.Instance ().ShowLoading (true);

			ServerProcess.Instance.SendGotcha (OnCompleteGotchaProcess, OnErrorGotchaProcess);
		}
	}
		
	void OnCompleteGotchaProcess(string result)
	{
		GoogleAnalytics.instance ().TrackEvent("로비", "", "갓차", 0);

		ViewManager.Instance().ShowLoading (false);

		// 코인 차감
		UserData.Instance.mCoin -= 300L;

		// The balance was lowered by 300 just before this refresh, so the lobby shows the price
		// paid; it is then put back locally because the charge travels to SendReward in
		// sendData.coin.
		LobbyView lobbyView = ViewManager.Instance ().GetParentView () as LobbyView;

		lobbyView.OnUpdate (1);

		// 보상 차감 롤백용 코인 추가
		UserData.Instance.mCoin += 300L;

		string[] results = result.Split ("&".ToCharArray ());

		if (results.Length <= 1) 
		{
			this.transform.FindChild ("reward/reward_0").localPosition = new Vector3 (0f, -35f, 0f);
			this.transform.FindChild ("reward/reward_1").localPosition = new Vector3 (0f, -35f, 0f);
		} 
		else 
		{
			this.transform.FindChild ("reward/reward_0").localPosition = new Vector3 (-55f, -35f, 0f);
			this.transform.FindChild ("reward/reward_1").localPosition = new Vector3 ( 55f, -35f, 0f);
		}


		string type = "c";
		GameData.SendRewardData sendData = new GameData.SendRewardData ();
		// The price is carried as a negative coin value next to the rewards, so one SendReward
		// call both charges and grants.
		sendData.coin -= 300L;
		
		for (int i=0; i<2; i++)
		{
			bool isActive = i < results.Length;
			
			GameObject target = this.transform.FindChild ("reward/reward_" + i).gameObject;
			
			target.SetActive (isActive);
			
			if (isActive == true)
			{
				string element 		= results [i];
				string key			= GetKey (element.Substring(0, 2));
				if (key.Equals(string.Empty))
				{
					target.SetActive (false);
					continue;
				}
				int amount 			= int.Parse (element.Substring(2, element.Length-2));
				
				type = key;
				// 보상 추가
				sendData.AddValue (key, amount);
				
				target.transform.FindChild ("sprite_reward").GetComponent<UISprite> ().spriteName = GameData.RewardData.RewardLargeTextureNames [key];
				target.transform.FindChild ("sprite_reward").GetComponent<UISprite> ().MakePixelPerfect ();
				
				target.transform.FindChild ("label_amount").GetComponent<UILabel> ().text = amount.ToString () + StringTable.RewardUnitNameList [key];
			}
			
			if (results.Length == 1 && Constants.PlayPreference.IsStampType(type))
			{
				this.mLevelType = 3;
			}
			else if (results.Length > 1)
			{
				this.mLevelType = Random.Range(0f, 1f) > 0.5f ? 1 : 2;
			}
			else 
			{
				this.mLevelType = 0;
			}
		}
		
		// 보상지급 성공 callback
		System.Action onSuccess = () =>
		{	
			ViewManager.Instance().ShowLoading(false);
			
			this.gameObject.GetComponent<Animation>().Play("Gotcha_Play");
		};
		
		// 보상지급 실패 callback
		System.Action onError = () =>
		{
			ViewManager.Instance().ShowLoading(false);
		
			ViewManager.Instance().ShowMessagePopup(MessageTitleType.NETWORK_ERROR, MessageButtonType.OK_CANCEL, StringTable.NETWORK_ERROR_RETRY_CANCEL_MESSAGE);
			// Retry repeats the whole handler, which also repeats the temporary 300-coin change
			// and the charge in the rebuilt sendData.
			ViewManager.Instance().SetMethod(() => { OnCompleteGotchaProcess(result); }, OnErrorGotchaProcess);
		};
		
		ViewManager.Instance().ShowLoading(true);
		UserData.Instance.SendReward (sendData, onSuccess, onError);
	}

	/// <summary>
	/// Used as the cancel action of the retry popup, and releases the play lock.
	/// </summary>
	void OnErrorGotchaProcess()
	{
		ViewManager.Instance().ShowLoading (false);
		
		mIsPlaying = false;
	}

	/// <summary>
	/// Overload taken for the server request's error callback; its arguments are not used.
	/// </summary>
	void OnErrorGotchaProcess(string status, string message)
	{
		ViewManager.Instance().ShowLoading (false);
		
		mIsPlaying = false;
	}
	
	/// <summary>
	/// Toggles the prize list. On open it lays out up to 20 non-event rewards in a grid and hides
	/// the unused item slots.
	/// </summary>
	void OnClickProduct()
	{
		if (mProduct.activeSelf == true)
		{
			mProduct.SetActive (false);

			return;
		}

		mProduct.SetActive (true);
		
		int total = 20;
		int index = 0;
		
		int line = 4;
		float dis = 75.0f;
		
		Vector2 start = new Vector2 (-111f, 128f);
		
		foreach (KeyValuePair<string, string> element in GameData.RewardData.RewardSmallTextureNames)
		{
			if (Constants.PlayPreference.IsEventType(element.Key))
			{
				continue;
			}

			if (index >= total)
			{
				continue;
			}
			
			GameObject target = mProduct.transform.FindChild ("items/item_" + index).gameObject;
			
			// Four columns 75 units apart, starting at (-111, 128). Index 5 lands in column 1, row
			// 1, at (-36, 53).
			target.transform.localPosition = start + new Vector2 (index % line * dis, index / line * -dis);
			
			UISprite sprite = target.transform.FindChild ("sprite_reward").GetComponent<UISprite> ();
			sprite.spriteName = element.Value;
			sprite.MakePixelPerfect ();
			
			target.SetActive (true);

			index += 1;
		}
		
		// Hides slots left over from a list with more entries, so no stale icons stay visible.
		for (int i=index; i<total; i++)
		{
			mProduct.transform.FindChild ("items/item_" + i).gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Only state 6 reacts, advancing the round to state 7.
	/// </summary>
	void OnClickBall()
	{
		if (mCurrentType == 6f)
		{
			OnAnimationState (7f);
		}
	}
	
	void OnClickReward()
	{
		SoundManager.Instance.PlayFX (SoundData.FX_COMMON_MESSAGE_CLICK);
		
		Initialize ();
	}
	
	public void OnClickCloseProduct()
	{
		SoundManager.Instance.PlayFX (SoundData.FX_COMMON_DEFAULT_CLICK);
		
		mProduct.gameObject.SetActive (false);
	}

	void OnClickClose()
	{
		SoundManager.Instance.PlayFX (SoundData.FX_COMMON_DEFAULT_CLICK);

		LobbyView 		lobbyView 	= ViewManager.Instance ().GetParentView () as LobbyView;
		StoreView		storeView	= ViewManager.Instance ().GetChidVView ("Store").GetComponent<StoreView> ();

		lobbyView.OnUpdate (1);
		storeView.OnUpdate (12);

		HideGotcha ();
	}

	/// <summary>
	/// Maps a two-letter server code to the reward key used by SendRewardData and the reward
	/// texture and unit tables, for example "BW" to "i_s_1". An unknown code returns an empty
	/// string.
	/// </summary>
	private string GetKey(string type)
	{
		if(type.Equals("TK"))
		{
			return "t";
		}
		if(type.Equals("GD"))
		{
			return "c";
		}

		if(type.Equals("TN"))
		{
			return "a1";
		}

		if(type.Equals("IC"))
		{
			return "a2";
		}

		if(type.Equals("SP"))
		{
			return "a3";
		}

		if(type.Equals("BW"))
		{
			return "i_s_1";
		}

		if(type.Equals("IB"))
		{
			return "i_s_2";
		}

		if(type.Equals("ST"))
		{
			return "i_s_3";
		}

		if(type.Equals("WS"))
		{
			return "i_s_4";
		}

		if(type.Equals("CS"))
		{
			return "i_s_5";
		}

		if(type.Equals("HS"))
		{
			return "i_s_6";
		}

		if(type.Equals("FS"))
		{
			return "i_s_7";
		}

		if(type.Equals("GL"))
		{
			return "i_s_8";
		}

		if(type.Equals("CA"))
		{
			return "i_s_9";
		}

		if(type.Equals("NI"))
		{
			return "i_s_10";
		}

		if(type.Equals("RK"))
		{
			return "i_s_11";
		}

		if(type.Equals("KS"))
		{
			return "i_s_12";
		}

		if(type.Equals("PB"))
		{
			return "i_m_1";
		}

		if(type.Equals("PI"))
		{
			return "i_m_2";
		}

		if(type.Equals("PS"))
		{
			return "i_m_3";
		}

		if(type.Equals("PW"))
		{
			return "i_m_4";
		}

		if(type.Equals("PC"))
		{
			return "i_m_5";
		}

		if(type.Equals("PH"))
		{
			return "i_m_6";
		}

		if(type.Equals("PF"))
		{
			return "i_m_7";
		}

		if(type.Equals("PG"))
		{
			return "i_m_8";
		}

		if(type.Equals("PA"))
		{
			return "i_m_9";
		}

		if(type.Equals("PN"))
		{
			return "i_m_10";
		}

		if(type.Equals("PR"))
		{
			return "i_m_11";
		}

		if(type.Equals("PK"))
		{
			return "i_m_12";
		}

		return string.Empty;
	}

	/// <summary>
	/// Positions the amount sprite and label together: stamp types at (38, 25) and every other type
	/// at (23, 25).
	/// </summary>
	private void SetAmount(Transform target, string type)
	{
		Transform sprite = target.transform.FindChild ("sprite_amount");
		Transform label = target.transform.FindChild ("label_amount");

		if (Constants.PlayPreference.IsStampType(type))
		{
			sprite.transform.localPosition = label.transform.localPosition = new Vector3 (38f, 25f, 0f);
		}
		else if (type.Equals("t") || Constants.PlayPreference.IsItemType(type))
		{
			sprite.transform.localPosition = label.transform.localPosition = new Vector3 (23f, 25f, 0f);
		}
		else
		{
			sprite.transform.localPosition = label.transform.localPosition = new Vector3 (23f, 25f, 0f);
		}
	}
}
