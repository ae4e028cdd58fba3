/*
 * Shows up to eight player slots for a game room and starts invisible. Awake collects the slots
 * UserInfo0 to UserInfo7 under UserTable and hides them. OnEnable then shows all eight, and
 * RefreshUserList fills them from GameDataHandler's peer info.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutoGameRoomView : ViewBase
{
	float mTime;
	UILabel mTimer;

	GameObject mUserInfoTable;
	List<UserInfoItem> mUserInfoList = new List<UserInfoItem>();

	protected override VisibleFlag GetInitialVisible()
	{
		return VisibleFlag.INVISIBLE;
	}

	public override void OnUpdate ()
	{
	}

	public override void OnUpdate (int flag, params object[] param)
	{
		
	}

	protected override void CloseView()
	{

	}

	void Initialize()
	{
		// Indexes slots 0 to 7 directly, so it relies on Awake having filled the list; Unity runs
		// Awake before OnEnable.
		for( int i=0;i<8;i++)
		{
			mUserInfoList[i].gameObject.SetActive(true);
			mUserInfoList[i].Rock();
		}
	}

	void OnEnable()
	{
		Initialize();
	}

	void ShowMessage (bool isActive)
	{
		// The message label and its background are toggled together.
		transform.FindChild ("Message").gameObject.SetActive (isActive);
		transform.FindChild ("MsgBackground").gameObject.SetActive (isActive);
	}

	void SetMessage (string message)
	{
		GameObject message_ = transform.FindChild ("Message").gameObject;
		message_.GetComponent<UILabel> ().text = message;
	}

	void RefreshUserList(bool isPlayAnimation)
	{
		int userCount = 0;

		for ( int i=0 ; i<mUserInfoList.Count ; i++)
		{
			if( !mUserInfoList[i].mName.text.Equals( string.Empty ) )
				userCount = i;
		}

		for( int i=0 ; i<mUserInfoList.Count ; i++)
		{
			if( i < 8 )
			{
				if( isPlayAnimation )
				{
					// Staggers each slot by 0.1 s, so slot 3 starts after 0.3 s; the 0.5 s
					// rotation tween from x = 270 uses the same delay.
					float delayTime = (float) i * 0.1f;
					CPeerInfo peerInfo = GameDataHandler.instance.mPlayerInfo.GetPeerInfo(i);
					mUserInfoList[i].DelaySetData( delayTime, peerInfo);
				
					//set TweenRotaion
					TweenRotation tw = TweenRotation.Begin(mUserInfoList[i].gameObject, 0.5f, new Quaternion(0f,0f,0f,0f));
					tw.delay = delayTime;
					tw.from = new Vector3(270, 0, 0);

				}
				else
				{
					mUserInfoList[i].gameObject.SetActive(true);
					CPeerInfo peerInfo = GameDataHandler.instance.mPlayerInfo.GetPeerInfo(i);
					mUserInfoList[i].SetData(peerInfo);

					// Only the slot holding the local player's net id gets its mRowState shown.
					if( NetConnector.instance.m_uiNetID == peerInfo.m_uiNetID )
						mUserInfoList[i].mRowState.gameObject.SetActive(true);
				}
			}
		}
	}

	void Awake()
	{
		mUserInfoTable = transform.FindChild("UserTable").gameObject;

		for( int i=0 ; i<8 ; i++)
		{
			UserInfoItem userInfo = mUserInfoTable.transform.FindChild("UserInfo"+i).GetComponent<UserInfoItem>();
			mUserInfoList.Add(userInfo);
			userInfo.Initialize();
			userInfo.gameObject.SetActive(false);
		}

	}

	// Use this for initialization
	void Start ()
	{
			
	}

	// Update is called once per frame
	void Update () {
	
	}
}
