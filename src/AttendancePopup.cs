/*
 * Shows a 25-cell attendance calendar, marks the days already attended, stamps today's cell with
 * an animation, then offers that day's reward if one exists. ShowPopup calls Init, fills the cells
 * from GameData.RewardData and starts the CheckToday coroutine by name. OnClickClose stops that
 * coroutine and either closes straight to the callback or shows the reward popup first, so the
 * reward is shown once whether or not the player waits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AttendancePopup : MonoBehaviour {
	Transform m_Items;

	UISpriteAnimation m_StampAnimation;
	
	List<Transform> m_listItem;
	bool m_isShowRewardPopup = false;
	
	Vector2 ITEMS_OFFSET = new Vector3(-130,108);
	Vector2 ITEM_GAP = new Vector3(65,-65);
	Vector3 STAMP_OFFSET = new Vector3(0, -20, 0);
	
	int DAY_COLS = 5;
	
	int m_Day;
	double m_NowTime;
	double m_LastTime;
		
	System.Action m_Callback;
	
	void Awake(){
		transform.FindChild("Label_Description_0").GetComponent<UILabel>().text = StringTable.LOBBY_ATTENDANCE_DESCRIPTION_0;
		transform.FindChild("Label_Description_1").GetComponent<UILabel>().text = StringTable.LOBBY_ATTENDANCE_DESCRIPTION_1;
	}
	
	public void Init()
	{
		m_Items = transform.FindChild("items");
		m_StampAnimation = transform.FindChild("stamp").GetComponent<UISpriteAnimation>();
		
		m_StampAnimation.gameObject.SetActive(false);
		
		transform.FindChild("Popup_Reward").gameObject.SetActive(false);
		
		m_isShowRewardPopup = false;
		
		// The cell list is built and laid out only on the first Init; later openings reuse it.
		if(m_listItem == null)
		{
			m_listItem = new List<Transform>();
		
			for(int i=0;i<25;i++)
			{	
				Transform item = m_Items.FindChild("item_"+i);
				m_listItem.Add(item);
				
				// Five columns of 65 units. For example, i = 7 is column 2, row 1, so (130, -65)
				// plus the offset gives (0, 43).
				item.transform.localPosition = new Vector2(i%DAY_COLS * ITEM_GAP.x , i/DAY_COLS * ITEM_GAP.y ) + ITEMS_OFFSET;
			}
		}
		// Stops a stamp sequence left over from an earlier opening; stopping by name works because
		// ShowPopup starts it by name.
		this.StopCoroutine("CheckToday");
	}
	
	public void ShowPopup(System.Action callback)
	{
		Init();
		m_Callback = callback;
			
		gameObject.SetActive(true);
		
		// Zero-based cell for today, wrapping every 25 days: attendance day 1 is cell 0 and day 27
		// is cell 1.
		m_Day = (UserData.Instance.mAttendanceDay-1)%25;
		
		setItems();
		
		StartCoroutine("CheckToday");
	}
	void setItems()
	{
		for(int i=0; i<25; i++)
		{
			Transform item = m_listItem[i];
			GameObject rewardObj = item.FindChild("reward").gameObject;
			GameObject markObj =item.FindChild("mark").gameObject;
			GameObject amountObj =item.FindChild("amount").gameObject;
			// Reward entries are keyed by the zero-based cell index, the same index m_Day uses.
			bool isReward = GameData.RewardData.RewardDataList.ContainsKey(i);
			if(isReward)
			{
				AttendanceRewardData data = GameData.RewardData.RewardDataList[i];
				
				rewardObj.GetComponent<UISprite>().spriteName = GameData.RewardData.RewardSmallTextureNames[data.type];
				rewardObj.GetComponent<UISprite>().MakePixelPerfect();
				amountObj.GetComponent<UILabel>().text = data.value + StringTable.RewardUnitNameList[data.type];
			}
			amountObj.SetActive(isReward);
			rewardObj.SetActive(isReward);
			// Cells before today are marked in advance; CheckToday sets today's mark later.
			markObj.SetActive(i < m_Day);
		}
	}
	
	IEnumerator CheckToday()
	{
		yield return new WaitForSeconds(0.5f);
		Transform todayItem = m_listItem [m_Day];
		
		// The stamp lands 20 units below today's cell, and the cell's mark appears 0.3 s later as
		// the stamp sound plays.
		m_StampAnimation.transform.localPosition = todayItem.localPosition + STAMP_OFFSET;
		m_StampAnimation.gameObject.SetActive(true);
		m_StampAnimation.Reset();
		
		yield return new WaitForSeconds(0.3f);
		
		SoundManager.Instance.PlayFX( SoundData.FX_PLAY_STAMP_SEAL );
		GameObject stampObject = todayItem.FindChild("mark").gameObject;
		stampObject.SetActive(true);
		
		bool isReward = GameData.RewardData.RewardDataList.ContainsKey(m_Day);
		if(isReward)
		{
			yield return new WaitForSeconds(1f);
			// Set before the reward popup opens so that OnClickClose does not show it a second
			// time.
			m_isShowRewardPopup = true;
			ViewManager.Instance().GetParentView().GetComponent<LobbyView>().SetUserInfo();
			
			SoundManager.Instance.PlayFX(SoundData.FX_LOBBY_REWARDPOPUP);
			ViewManager.Instance().ShowRewardPopup(GameData.RewardData.RewardDataList[m_Day].type, StringTable.ATTENDANCE_REWARD_MESSAGE, false);
		}
	}
	
	public void OnClickClose()
	{
		this.StopCoroutine("CheckToday");
		SoundManager.Instance.PlayFX( SoundData.FX_COMMON_DEFAULT_CLICK );
		
		// The flag is set only after CheckToday's 1-second wait, so closing earlier on a reward
		// day still shows the reward popup, and the callback is passed on through SetMethod.
		if(m_isShowRewardPopup || !GameData.RewardData.RewardDataList.ContainsKey(m_Day))
		{
			gameObject.SetActive(false);
			if(m_Callback != null)
				m_Callback();
		}
		else
		{	
			gameObject.SetActive(false);
			SoundManager.Instance.PlayFX(SoundData.FX_LOBBY_REWARDPOPUP);
			ViewManager.Instance().ShowRewardPopup(GameData.RewardData.RewardDataList[m_Day].type, StringTable.ATTENDANCE_REWARD_MESSAGE, true);
			ViewManager.Instance().SetMethod(m_Callback,m_Callback);
		}
	}
}
