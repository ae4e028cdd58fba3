/*
 * Drives a table view of seven opponent cards (child objects First to Seventh), each with a frame,
 * an Action_Btn, an Attack_Btn, two small card icons, a nickname label, a flag and a stamp. On
 * enable, Initialize places the cards for the room level, wires each Action_Btn to its click
 * handler by method name, and activates one card per peer after peer 0, so card i shows peer i+1;
 * DisplayInit then resets every card. OnUpdate refills ticket icons and nicknames, and network
 * callbacks turn a peer's net ID back into a card index to play attack, defence or bingo
 * animations on that card's Attack_Btn. mReadyState and mLeaveUserIndex are shared by these paths:
 * players who left are skipped when buttons are shown, and picking a target hides all buttons
 * before the attack message is sent.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Table : ViewBase
{
	/// <summary>
	/// 공격버튼 준비상태.
	/// </summary>
	public enum AttackReadyState
	{
		OFF,
		ON
	};

	/// <summary>
	/// Set ON only by SetVisibleAttackBtns(true) or SetVisibleAllAttackBtns(true); reset to OFF on
	/// enable, when an attack is sent, and when an incoming attack or defence is displayed.
	/// </summary>
	public AttackReadyState mReadyState;
	
	//유저이름
	private string[] mUserCardNames = new string[] { "First", "Second", "Third", "Fourth", "Fifth", "Sixth", "Seventh" };

	//보드 내에서 카드의 위치 //
	private Vector2[,] mUserCardPositions = new Vector2[,] {
		{new Vector2(-155f,250f),new Vector2(0,250f), new Vector2(155f,250),
		 new Vector2(-155f,160),new Vector2(155,160),
		 new Vector2(-155f,70),new Vector2(155,70)},
		 
		{new Vector2(-155f,165),new Vector2(0,250f), new Vector2(155f,165),
		 new Vector2(-155f,70), new Vector2(155,70),
		 new Vector2(999,999),new Vector2(999,999)},
		 
		{new Vector2(-154.5f,129),new Vector2(0,250f),new Vector2(154.5f,129),
		 new Vector2(999,999),new Vector2(999,999),
		 new Vector2(999,999),new Vector2(999,999)}
	}; 
	
	//더미 텍스쳐.
	private Texture2D mFakeTexture;
	/// <summary>
	/// Card indices (peer index minus one) of players who left; the two SetVisible methods skip
	/// them only when showing, so hiding still reaches their cards; cleared on every Initialize.
	/// </summary>
	private List<int> mLeaveUserIndex = new List<int>();

	/// <summary>
	/// Reset to -1 when an attack is sent; the type placed in the message comes from
	/// PlayDocument.GetAttackType, not from this field.
	/// </summary>
	public int mAttackType = -1;

	/// <summary>
	/// The one dummy texture is loaded once and shared by every npc card, each npc showing its own
	/// region of it through uvRect.
	/// </summary>
	void Awake()
	{
		//더미 텍스쳐 로딩.
		mFakeTexture = Resources.Load ("Textures/etc/Fake_profile") as Texture2D;
	}


	protected override VisibleFlag GetInitialVisible()
	{
		return VisibleFlag.VISIBLE;
	}
	

	// Use this for initialization
	public void Start()
	{
	
	}

	/// <summary>
	/// Runs on every re-enable, so the cards are rebuilt from the current peer data each time the
	/// table appears.
	/// </summary>
	void OnEnable()
	{


		mReadyState = AttackReadyState.OFF;

		Initialize ();
	}

	void Initialize()
	{

		CPeerInfo[] peerInfos = GameDataHandler.instance.mPlayerInfo.GetAllPeerInfo();
		int fakeIndex = UnityEngine.Random.Range(0,14);//더미 유저의 정보를 참조하기 위함.
		
		//자신을 제외한 인원수.
		int resultIndex = GameDataHandler.instance.mPlayerInfo.GetPeerCount();//결과적으로 참여하는 인원수.
		

		// Each card's position is taken from mUserCardPositions, whose row is picked by mRoomLevel
		// (0 to 2) and whose column is the card order; rows 1 and 2 hold five and three real
		// positions, the rest (999,999).
		for(int i=0; i<mUserCardNames.Length; i++)
		{
			Transform card = transform.FindChild(mUserCardNames[i]);

			//공격버튼 클릭 이벤트 설정.
			UIButton actionButton = card.FindChild("Frame/Action_Btn").GetComponent<UIButton>();
			// Clearing first keeps repeated OnEnable calls from stacking handlers; the handler
			// name is built from the card name, e.g. "First" gives OnClickAttackFirstCard, which
			// sends index 1.
			actionButton.onClick.Clear();
			actionButton.onClick.Add(new EventDelegate(this,"OnClickAttack"+mUserCardNames[i]+"Card"));

			//테이블 카드 위치조정.
			card.localPosition = mUserCardPositions[GameDataHandler.instance.mInGameInfo.mRoomLevel,i];
		    
			// With a peer count of 4, cards 0 to 2 (First to Third) are active and filled from
			// peerInfos[1] to peerInfos[3]; entry 0 never gets a card.
			card.gameObject.SetActive(i < resultIndex-1);
			
			if(i < resultIndex-1)
			{

				CPeerInfo info = peerInfos[i+1];
								
				card.FindChild("Frame/NationalFlag").GetComponent<UISprite>().spriteName = LocaleTableData.GetSpriteName(info.m_NationCode);

				GameObject stampObject = card.FindChild("Frame/Stamp").gameObject;

				
				// The stamp row is looked up by its "index" column, using m_iStamp as a string.
				StampTableData data = MgrTable.GetValue<StampTableData>("index", info.m_iStamp.ToString());

				stampObject.GetComponent<UISprite>().spriteName = data.markSpriteName_small;
				stampObject.GetComponent<UISprite>().MakePixelPerfect();

				

			
				// Profile pictures are only set in the scene named "Main"; elsewhere the picture
				// keeps whatever CloseView left.
				if(Application.loadedLevelName.Equals("Main"))
				{

					//프로필 더미이미지 출력( 왼쪽상단 프로필 과 동일처리 )
					UITexture pictureTexture = base.transform.FindChild(mUserCardNames[i]+"/Frame/Picture").GetComponent<UITexture>();
					// Full UV and no texture first, so a reused card does not keep the previous
					// player's picture; CloseView hid the picture, so it is shown again.
					pictureTexture.uvRect = new Rect(0,0,1,1);
					pictureTexture.mainTexture = null;
					pictureTexture.gameObject.SetActive(true);
					
					//ㅣ프로필 사진 국기 설정
					UISprite nationalSprite = base.transform.FindChild(mUserCardNames[i]+"/Frame/NationalFlag").GetComponent<UISprite>();

					// An npc takes the first FakeTextureData whose npcName equals its nickname;
					// with no match the picture stays with the null texture set above.
					if(!string.IsNullOrEmpty(info.m_ProfileImage))
					{
						//ㅣ프로필 사진 다운로드 메시지 발송 아이디가 npc이거나
						if(info.m_ProfileImage.Equals("npc"))
						{

							//ㅣㅣ게임데이터 핸들러의 FakeTextureData의 데이터 컬렉션에서 일치하는 npc유저의 아이디일 경우
							foreach(GameData.FakeTextureData d in GameDataHandler.instance.mInGameInfo.mFakeTextureDatas)
							{

								if(d.npcName.Equals(info.m_strUserNickName))
								{

									//ㅣㅣㅣ유저에게 더미이미지 텍스쳐를 넣고 uv 설정, 국기 이미지 스프라이트 변경.
									pictureTexture.mainTexture = mFakeTexture;
									pictureTexture.uvRect = d.uv;
									nationalSprite.spriteName = d.nationalSprite;
									
									
									nationalSprite.MakePixelPerfect();
									break;
								}
							}
						}
						else
						{


							//ㅣㅣ 프로필 URL 이미지값이 없거나 null이 아닌경우.
							if(!string.IsNullOrEmpty(info.m_ProfileImage) && !info.m_ProfileImage.Equals("null"))
							{
								// The download runs as a coroutine on this component and writes
								// into this card's UITexture; the literal string "null" is treated
								// as no picture.
								StartCoroutine(Util.DownLoadProFilePicture(info.m_ProfileImage,pictureTexture)); //프로필 이미지 다운로드
							}
						}
					}
				}
				
			}
		}

		mLeaveUserIndex.Clear();
		// This hides every card's frame, so after Initialize only flags and stamps are set until
		// OnUpdate runs DisplayUserInfo.
		DisplayInit(); //초기화.
	}
	
	void DisplayInit()
	{

		for(int i=0; i<mUserCardNames.Length; i++)
		{
			//공개된 카드.(공격선택전 초기화) 검증함.
			ResetUserCardInfo(mUserCardNames[i]);
		}
	}

	/// <summary>
	/// Uses GetPeerInfo rather than GetAllPeerInfo; card i again gets entry i+1, and
	/// ShowUserCardInfo reactivates the card even if Initialize hid it.
	/// </summary>
	void DisplayUserInfo()
	{

		CPeerInfo[] infos = GameDataHandler.instance.GetPeerInfo();
		for(int i=0; i<infos.Length-1; i++)
			ShowUserCardInfo(mUserCardNames[i],infos[i+1].m_iTicket, infos[i+1].m_strUserNickName);

	}

	/// <summary>
	/// count is the peer's ticket count: Card0 shows for count of at least 1 and Card1 for at least
	/// 2, e.g. count 1 shows Card0 only, and 0 or less shows neither.
	/// </summary>
	void ShowUserCardInfo(string orderName, int count, string userName)
	{
		
		base.transform.FindChild(orderName).gameObject.SetActive(true);
		
		GameObject card = base.transform.FindChild(orderName).gameObject;
		if(!"My".Equals(orderName))
		{
			card.transform.FindChild("DisableCard").gameObject.SetActive(false);
		}

		//Frame
		GameObject go = card.transform.FindChild("Frame").gameObject;
		go.SetActive(true);

		//little card //
		for(int i=0;i<2;i++)
		{
			if(i<count)
				go.transform.FindChild("Card"+i).gameObject.SetActive(true);
			else
				go.transform.FindChild("Card"+i).gameObject.SetActive(false);
		}


		//Nickname UI Setting.
		UILabel UserNicknameLabel = (UILabel)go.transform.FindChild("NickName").GetComponent(typeof(UILabel)) as UILabel;
		// The nickname is cut by Util.GetLimitStringByByte with a limit of 8.
		UserNicknameLabel.text = Util.GetLimitStringByByte(userName,8);
	}


	/// <summary>
	/// Reached through OnUpdate(int, object[]), where flag is the card index.
	/// </summary>
	public void SetCardActive(int index)
	{
		//pick the only display  that attack button
		GameObject go = base.transform.FindChild(mUserCardNames[index]).FindChild("Frame").FindChild("Attack_Btn").gameObject;
		go.SetActive(true);
	}

	public void Update()
	{
	}
	
	/// <summary>
	/// Resetting before filling leaves cards of peers no longer listed in their "?" state.
	/// </summary>
	public override void OnUpdate()
	{
		DisplayInit();
		DisplayUserInfo();
	}
	
	public void OnLeaveUser(uint id)
	{

		PlayDocument pd = ViewManager.Instance().GetDocument<PlayDocument>("Play");
		
		// The returned position is shifted to a card index, e.g. position 3 gives card 2 (Third);
		// position 0 or less throws ArgumentException.
		int peerIndex = GameDataHandler.instance.GetPeerInfoIndex (id);
		
		if (peerIndex > 0)
			peerIndex--;
		else
			throw new System.ArgumentException ();
		
		base.transform.FindChild(mUserCardNames[peerIndex]).gameObject.SetActive(false);
		ResetUserCardInfo(mUserCardNames[peerIndex]);

		// Recorded so later SetVisible calls with true leave this card's buttons off.
		mLeaveUserIndex.Add(peerIndex);
	}
	
	/// <summary>
	/// Puts a card back to its unknown state: DisableCard shown, frame, both buttons and both icons
	/// hidden, nickname "?".
	/// </summary>
	void ResetUserCardInfo(string orderName)
	{
		GameObject card = base.transform.FindChild(orderName).gameObject;
		if(!"My".Equals(orderName))
		{
			card.transform.FindChild("DisableCard").gameObject.SetActive(true);
		}
		
		//Frame
		GameObject go = card.transform.FindChild("Frame").gameObject;
		go.SetActive(false);
		go.transform.FindChild("Action_Btn").gameObject.SetActive(false); //적 보여주는 위치
		go.transform.FindChild("Attack_Btn").gameObject.SetActive(false);//공격버튼
		//little card //
		for(int i=0;i<2;i++)
		{
			go.transform.FindChild("Card"+i).gameObject.SetActive(false);
		}
		
		//Nickname UI Setting.
		UILabel UserNicknameLabel = (UILabel)go.transform.FindChild("NickName").GetComponent(typeof(UILabel)) as UILabel;
		UserNicknameLabel.text = "?";
	}

	/// <summary>
	/// Hides g after time seconds; only takes effect when started with StartCoroutine.
	/// </summary>
	IEnumerator HiddenAttackButton(float time, GameObject g){
		yield return new WaitForSeconds(time);
		g.SetActive(false);	
	}


	void OnDisable()
	{
	}

	/// <summary>
	/// param is ignored; flag is passed straight through as the card index.
	/// </summary>
	override public void OnUpdate(int flag, object[] param)
	{
		SetCardActive(flag);
	}



	/// <summary>
	/// Index 0 skips the attacking check in SendAttackDataToServer and targets infos[0].
	/// </summary>
	public void OnClickAttackMyCard()
	{
		SendAttackDataToServer(0,0 );
	}
	
	/// <summary>
	/// Each handler N below sends index N, which targets infos[N] and checks card N-1 (here First)
	/// for a running attack.
	/// </summary>
	public void OnClickAttackFirstCard()
	{
		SendAttackDataToServer(1 ,0);
	}
	
	public void OnClickAttackSecondCard()
	{
		SendAttackDataToServer(2 ,0);
	}
	
	public void OnClickAttackThirdCard()
	{
		SendAttackDataToServer(3,0 );
	}
	
	public void OnClickAttackFourthCard()
	{
		SendAttackDataToServer(4 ,0);
	}
	
	public void OnClickAttackFifthCard()
	{
		SendAttackDataToServer(5,0 );
	}
	
	public void OnClickAttackSixthCard()
	{
		SendAttackDataToServer(6 ,0);
	}
	
	public void OnClickAttackSeventhCard()
	{
		SendAttackDataToServer(7,0 );
	}

	/// <summary>
	/// 유저 방어 애니메이션 플레이.
	/// </summary>
	/// <param name="order">User order.</param>
	private void PlayDefenceAnimation(int order)
	{


		//테이블 중간으로 총알 날라감.
		GameObject shotGo = base.transform.FindChild(mUserCardNames[order]).FindChild("Frame/Attack_Btn").gameObject;
		// The button object is activated before its animation is started.
		shotGo.SetActive(true);
		Attack_Btn ab = shotGo.GetComponent<Attack_Btn>();
		ab.StartDefenceAnimation();
	}
	
	
	/// <summary>
	/// 유저 공격 애니메이션 플레이.
	/// </summary>
	/// <param name="order">User order.</param>
	/// <param name="type">Type.</param>
	private void PlayAttackAnimation(int order, int type, int attackDuration)
	{

		//테이블 중간으로 총알 날라감.
		GameObject shotGo = base.transform.FindChild(mUserCardNames[order]).FindChild("Frame/Attack_Btn").gameObject;
		shotGo.SetActive(true);
		Attack_Btn ab = shotGo.GetComponent<Attack_Btn>();
		ab.StartAttackAnimation(type, attackDuration);
	}

	public void DisplayBingoAnimation(int index, bool isPlay)
	{
		GameObject go = base.transform.FindChild( mUserCardNames[index] ).FindChild("Frame/Attack_Btn").gameObject;
		Attack_Btn ab = go.GetComponent<Attack_Btn>();

		if (isPlay) {
			go.SetActive( true );
			ab.StartBingoAnimation();
		}
		else {
			
			// The animation is stopped before the object is deactivated.
			ab.StopBingoAnimation();
			go.SetActive( false );
		}
	}

	/// <summary>
	/// Ignores the click while the target card's Attack_Btn is still attacking; otherwise records
	/// the target, plays the select sound, hides all buttons, notifies the parent view and sends
	/// MSG_C2S_ATTACK with the target's net ID.
	/// </summary>
	private void SendAttackDataToServer(int index, ushort cardIndex)
	{

		//공격중 이었다면 무시.
		bool isAttack = index > 0 && base.transform.FindChild(mUserCardNames[index-1]+"/Frame/Attack_Btn").GetComponent<Attack_Btn>().IsAttacking();
		if(isAttack)
			return;

	

		//게임데이터 핸들러의 인게임데이터에서 현재 선택된 상대의 순서를 가지는 변수 설정.
		GameDataHandler.instance.mInGameInfo.mCurrentAttackPlayerIndex = index;
		SoundManager.Instance.PlayFX(SoundData.FX_PLAY_ATTACK_SELECT);

	  
		mReadyState = AttackReadyState.OFF;
	
		mAttackType = -1; //초기화.
	
		
		//공격버튼 모두 끄기.
		SetVisibleAttackBtns(false);


		//뷰 매니저에 보드 정보를 넣고 상대 선택 완료시 뷰 옵션 변경이벤트 호출
		ViewManager.Instance().GetParentView().OnUpdate(7,new object[1]);

		CPeerInfo[] infos = GameDataHandler.instance.GetPeerInfo();

		//공격
		MSG_C2S_ATTACK attack = new MSG_C2S_ATTACK();

	

		PlayDocument document = ViewManager.Instance().GetDocument() as PlayDocument;
	

		// The attack type is read from the current document, which is cast to PlayDocument.
		attack.m_usAttackType = ((ushort)document.GetAttackType());
	
		attack.m_uiNetID = infos[index].m_uiNetID;
	   

		NetConnector.instance.SendData(attack);

	}

	/// <summary>
	/// 공격 이펙트 생성.
	/// </summary>
	/// <param name="go">Go.</param>
	void PlayEffectElectricityBolt(GameObject go)
	{
		// The bolt appears 50 units above and 50 units in front of the target and is destroyed
		// after 3 seconds.
		Vector3 position = go.transform.position+new Vector3(0,50,-50);
		GameObject prefab = Instantiate(Resources.Load ("Prefabs/Effect/ElectricityBolt"),position, Quaternion.Euler(new Vector3(90,0,0))) as GameObject;
		Destroy(prefab, 3);
	}

	
	 /// <summary>
	 /// Any shown buttons are hidden first; the net ID maps to a card as in OnLeaveUser, throwing
	 /// for position 0 or less.
	 /// </summary>
	 public void onDisplayAttackInfo(uint netId, ushort attacktype, int attackDuration)
	{
			                             
		if(mReadyState == AttackReadyState.ON)
		{
			SetVisibleAttackBtns(false);
			mReadyState = AttackReadyState.OFF;
		}

		int resultIndex = GameDataHandler.instance.GetPeerInfoIndex (netId);
		if (resultIndex > 0)
			resultIndex--;
		else
			throw new System.ArgumentException ();
		PlayAttackAnimation(resultIndex, attacktype, attackDuration);
	}

	public void OnDisplayDefenceInfo(uint netId)
	{
		if(mReadyState == AttackReadyState.ON)
		{
			SetVisibleAttackBtns(false);
			mReadyState = AttackReadyState.OFF;
		}

		int resultIndex= GameDataHandler.instance.GetPeerInfoIndex (netId);
		if (resultIndex > 0)
			resultIndex--;
		else
			throw new System.ArgumentException ();

		PlayDefenceAnimation (resultIndex);
	
	}
	
	/// <summary>
	/// Same as SetVisibleAttackBtns(false), which already sets OFF; the state is set again here.
	/// </summary>
	public void InVisibleAttackReadyState()
	{
		SetVisibleAttackBtns(false);
		mReadyState = AttackReadyState.OFF;
	}
	
	public void SetVisibleAttackBtns(bool isShow)
	{
		
		if(isShow)
			mReadyState = AttackReadyState.ON;
		else
			mReadyState = AttackReadyState.OFF;
		
		Transform card = null;
		GameObject attackBtnGo = null;
		GameObject actionBtnGo = null;
		Attack_Btn ab = null;
		
		for(int i=0;i<mUserCardNames.Length;i++)
		{
			// Players who left are skipped only when showing, so hiding covers every card.
			if(isShow && mLeaveUserIndex.Contains(i))
				continue;
			
			card = base.transform.FindChild(mUserCardNames[i]+"/Frame").transform;
			attackBtnGo = card.FindChild("Attack_Btn").gameObject;
			actionBtnGo = card.FindChild("Action_Btn").gameObject;
			ab = attackBtnGo.GetComponent<Attack_Btn>();
			
			// Cards whose Attack_Btn is mid-attack are left untouched, so a running animation is
			// not cut by showing or hiding.
			if(!ab.IsAttacking())
			{
				attackBtnGo.SetActive(isShow);
				actionBtnGo.SetActive(isShow);
			}
			
		}
	}

	
	/// <summary>
	/// Like SetVisibleAttackBtns but with no attacking check, so it also switches buttons that are
	/// playing an animation.
	/// </summary>
	public void SetVisibleAllAttackBtns(bool isShow)
	{
	
		if(isShow)
			mReadyState = AttackReadyState.ON;
		else
			mReadyState = AttackReadyState.OFF;
		
		for(int i=0;i<mUserCardNames.Length;i++)
		{
			if(isShow && mLeaveUserIndex.Contains(i))
				continue;

			Transform card = base.transform.FindChild(mUserCardNames[i]+"/Frame").transform;
			card.FindChild("Attack_Btn").gameObject.SetActive(isShow);
			card.FindChild("Action_Btn").gameObject.SetActive(isShow);
		}
	}

	/// <summary>
	/// Clears and hides every picture and hides both buttons; Initialize shows the picture again,
	/// but only in the "Main" scene.
	/// </summary>
	protected override void CloseView()
	{
		Transform card = null;
		GameObject attackBtnGo = null;
		GameObject actionBtnGo = null;
		for(int i=0;i<mUserCardNames.Length;i++)
		{
			UITexture backgroundTexture = base.transform.FindChild(mUserCardNames[i]+"/Frame/Picture").GetComponent<UITexture>();
			backgroundTexture.mainTexture = null;

			card = base.transform.FindChild(mUserCardNames[i]+"/Frame").transform;
			attackBtnGo = card.FindChild("Attack_Btn").gameObject;
			actionBtnGo = card.FindChild("Action_Btn").gameObject;

			attackBtnGo.SetActive(false);
			actionBtnGo.SetActive(false);
			backgroundTexture.gameObject.SetActive(false);
		}
	}

}
