using UnityEngine;
using System.Collections.Generic;
using GameData;

/// <summary>
/// The Lobby's "Message" child: the mailbox of GameDataHandler.mGiftMessages. Each row shows the
/// reward icon, amount, message and send time; taking a gift applies it through SendRewardData and
/// UserData.SendReward, then removes the message. Messages older than
/// GameInfo.MESSAGE_STORAGE_TIME days are dropped when the view opens.
/// </summary>
public class MessageView : ViewBase
{
    private GameObject mItemPrefab;
    private GameObject mList;
    private UILabel mEmptyLabel;
    private List<GameObject> mItems = new List<GameObject>();
    private Dictionary<GameObject, GiftMessageData> mButtonMessages = new Dictionary<GameObject, GiftMessageData>();

    private void Awake()
    {
        mItemPrefab = Resources.Load("Prefabs/MessageItem") as GameObject;
        mList = transform.FindChild("ScrollView").gameObject;
        mEmptyLabel = transform.FindChild("Label_Empty").GetComponent<UILabel>();

        transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringTable.LOBBY_MENU_MESSAGE;
    }

    private void OnEnable()
    {
        Initialize();
    }

    private void Initialize()
    {
        GiftMessages giftMessages = GameDataHandler.instance.mGiftMessages;
        double storageTime = GameInfo.MESSAGE_STORAGE_TIME * 24 * 60 * 60;
        double sendTime;
        foreach (GiftMessageData message in giftMessages.mMessages.ToArray())
        {
            if (double.TryParse(message.SendTime, out sendTime) && RealData.ServerTime - sendTime > storageTime)
                giftMessages.RemoveMessage(message);
        }

        RefreshList();
    }

    private void RefreshList()
    {
        foreach (GameObject item in mItems)
            Destroy(item);
        mItems.Clear();
        mButtonMessages.Clear();

        List<GiftMessageData> messages = GameDataHandler.instance.mGiftMessages.mMessages;
        mEmptyLabel.text = StringTable.ACCEPT_ALL_FAILED_MESSAGE;
        mEmptyLabel.gameObject.SetActive(messages.Count == 0);

        for (int n = 0; n < messages.Count; n++)
        {
            GiftMessageData message = messages[n];
            GameObject item = NGUITools.AddChild(mList, mItemPrefab);
            item.SetActive(true);
            // Rows are stacked downward from y = 0 at 110 units each.
            item.transform.localPosition = new Vector3(0, n * -110, 0);

            string icon;
            string unit;
            RewardData.RewardSmallTextureNames.TryGetValue(message.Type, out icon);
            StringTable.RewardUnitNameList.TryGetValue(message.Type, out unit);
            item.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = icon;
            item.transform.FindChild("Label_Amount").GetComponent<UILabel>().text = message.Count + unit;
            item.transform.FindChild("Label_Message").GetComponent<UILabel>().text = message.Message;
            item.transform.FindChild("Label_Time").GetComponent<UILabel>().text = GetTimeText(message.SendTime);

            UIButtonMessage button = item.transform.FindChild("Btn_Accept").GetComponent<UIButtonMessage>();
            button.target = this.gameObject;
            button.functionName = "OnClickAccept";
            mButtonMessages[button.gameObject] = message;

            mItems.Add(item);
        }
    }

    //보낸 시간(서버 초) -> 표시 문자열.
    private string GetTimeText(string sendTime)
    {
        double seconds;
        if (!double.TryParse(sendTime, out seconds))
            return string.Empty;
        return RealData.GetDateTime(seconds).ToString("yyyy/MM/dd HH:mm");
    }

    /// <summary>
    /// Applies the message to a SendRewardData and sends it; the message is removed only once the
    /// server has taken it.
    /// </summary>
    public void OnClickAccept(GameObject button)
    {
        SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);

        GiftMessageData message;
        if (!mButtonMessages.TryGetValue(button, out message))
            return;

        SendRewardData rewardData = new SendRewardData();
        rewardData.AddValue(message.Type, message.Count);

        ViewManager.Instance().ShowLoading(true);
        UserData.Instance.SendReward(rewardData, delegate
        {
            ViewManager.Instance().ShowLoading(false);
            GameDataHandler.instance.mGiftMessages.RemoveMessage(message);

            RefreshList();
            ViewManager.Instance().GetParentView().OnUpdate(1);
            ViewManager.Instance().GetParentView().OnUpdate(13);
            ViewManager.Instance().ShowMessagePopup(StringTable.MESSAGEBOX_ACCEPT_MESSAGE);
        }, delegate
        {
            ViewManager.Instance().ShowLoading(false);
            ViewManager.Instance().ShowMessagePopup(MessageTitleType.NETWORK_ERROR, MessageButtonType.OK, StringTable.MESSAGEBOX_ACCEPT_FAILED_MESSAGE);
        });
    }

    protected override VisibleFlag GetInitialVisible()
    {
        return VisibleFlag.INVISIBLE;
    }

    public override void OnUpdate()
    {
    }

    public override void OnUpdate(int flag, params object[] param)
    {
    }

    protected override void CloseView()
    {
    }
}
