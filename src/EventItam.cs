/*
 * Drives one stamp entry in the lobby event list. Initialize caches the child widgets, SetData
 * binds a stamp table row and its list index and writes the reward texts, and refreshData redraws
 * the marks, button and price from the user's stamp state. The state stored at mIndex selects the
 * layout: 0 offers a buy button, 1 offers use or shows in-use, and any other value hides the
 * button. A purchase goes from OnPurchase through a confirmation popup and a coin check to a
 * server call, which on success selects the stamp through OnUse. Initialize must run before
 * SetData, and SetData before any refresh or handler, because they read the cached widgets and
 * mIndex.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventItam : MonoBehaviour
{
    UISprite mStampSprite;
    UIImageButton mButton;
    GameObject mMarkPanel;
    UISprite[] mMarkSprites;
    /// <summary>
    /// There are five lock objects, paired by index with mMarkSprites. A lock is shown wherever its
    /// mark is hidden.
    /// </summary>
    GameObject[] mLockSprite;
    UILabel[] mRewardLabels;
    GameObject[] mRewardSprites;
    StampTableData mTableData;

    UILabel mPrice;
    UISprite mBonusSprite;
    UILabel mBonusLabel;

    LobbyRoomView mLobbyRoomView;
    /// <summary>
    /// This is the position in both UserData stamp lists, and it is compared with
    /// UserData.CurrentStampIndex to find the selected stamp.
    /// </summary>
    int mIndex;

    public void Initialize()
    {
        // FindChild returns null for a missing path, and the chained GetComponent call then
        // throws. Every child named here must therefore exist in the prefab.
        mStampSprite = transform.FindChild("MainImg").GetComponent<UISprite>();
        mPrice = transform.FindChild("priceLabel").GetComponent<UILabel>();
        mBonusSprite = transform.FindChild("bonusSprite").GetComponent<UISprite>();
        mBonusLabel = transform.FindChild("bonusLabel").GetComponent<UILabel>();
        mButton = transform.FindChild("Button").GetComponent<UIImageButton>();
        mMarkPanel = transform.FindChild("marks").gameObject;
        // Five slots match the fixed count of 5 used by the loops and the price formula in
        // refreshData.
        mMarkSprites = new UISprite[5];
        mLockSprite = new GameObject[5];
        for (int i = 0; i < mMarkSprites.Length; ++i)
        {
            mMarkSprites[i] = transform.FindChild("marks/mark_" + i).GetComponent<UISprite>();
            mLockSprite[i] = transform.FindChild("marks/lock_" + i).gameObject;
        }

        // Reward rows 0 and 1 hold passive descriptions, and row 2 lists the active abilities.
        mRewardLabels = new UILabel[3];
        mRewardSprites = new GameObject[3];
        for (int i = 0; i < mRewardLabels.Length; ++i)
        {
            mRewardLabels[i] = transform.FindChild("reward_" + i + "/label").GetComponent<UILabel>();
            mRewardSprites[i] = transform.FindChild("reward_" + i + "/sprite").gameObject;
        }

        // UIButtonMessage sends its functionName to this object. refreshData switches that name
        // between OnPurchase and OnUse.
        mButton.GetComponent<UIButtonMessage>().target = this.gameObject;
    }

    public void SetData(LobbyRoomView lobbyRoomView, StampTableData data, int index)
    {
        mLobbyRoomView = lobbyRoomView;
        mTableData = data;
        mIndex = index;

        // The stamp name is shown here at first. refreshData replaces it with the gold price in
        // state 0.
        mPrice.text = data.name;
        mStampSprite.spriteName = data.storeSpriteName;

        string tempString = string.Empty;
        // Entry 0 shows only its second passive and leaves the other two rows blank. Every other
        // entry shows both passives and its active list.
        if (index == 0)
        {
            mRewardLabels[0].text = string.Format(StringTable.STAMP_PASSIVE_DESCRIPT_LIST[data.passiveType_1], data.passiveValue_1);
            mRewardLabels[1].text = string.Empty;
            mRewardLabels[2].text = string.Empty;
        }
        else
        {
            mRewardLabels[0].text = string.Format(StringTable.STAMP_PASSIVE_DESCRIPT_LIST[data.passiveType_0], data.passiveValue_0);
            mRewardLabels[1].text = string.Format(StringTable.STAMP_PASSIVE_DESCRIPT_LIST[data.passiveType_1], data.passiveValue_1);
            // activeTypeArray and activeValueArray are parallel string arrays. The value array
            // must be at least as long as the type array, and int.Parse or float.Parse throws on
            // non-numeric text.
            for (int i = 0; i < data.activeTypeArray.Length; ++i)
            {
                int type = int.Parse(data.activeTypeArray[i]);
                float value = float.Parse(data.activeValueArray[i]);
                if (type == 3)
                    value = Mathf.Round(value * 100); // a float ratio prints as 15.000001 here, as 15 on the phone
                // The entries are joined with ", " except after the last one, so two actives give
                // "A, B".
                tempString += string.Format(StringTable.STAMP_ACTIVE_DESCRIPT_LIST[type], value) + (i < data.activeTypeArray.Length - 1 ? ", " : string.Empty);
            }
            mRewardLabels[2].text = tempString;
        }

        for (int i = 0; i < 5; ++i)
        {
            // All five marks share the collection sprite. refreshData decides which of them are
            // visible.
            mMarkSprites[i].spriteName = mTableData.markSpriteName_collection;
        }

        refreshData();
    }

    public void refreshData()
    {
        // Both UserData lists must hold an entry at mIndex. Otherwise this line throws.
        int state = UserData.Instance.mStampDataList[mIndex].mState;
        int markCount = UserData.Instance.mStampMarkDataList[mIndex].mCount;

        if (state == 0)
        {
            mMarkPanel.gameObject.SetActive(true);

            for (int i = 0; i < 5; ++i)
            {
                // The first markCount marks are shown and the rest are locked. With markCount 3,
                // marks 0 to 2 are visible and locks 3 and 4 are shown.
                mMarkSprites[i].gameObject.SetActive((i < markCount));
                mLockSprite[i].SetActive((i >= markCount));
            }

            mButton.gameObject.SetActive(true);
            // Reward sprite 0 is hidden only when exactly five marks have been collected.
            mRewardSprites[0].SetActive(markCount != 5);
            mRewardSprites[1].SetActive(true);
            mRewardSprites[2].SetActive((mIndex != 0));

            mButton.transform.FindChild("sprite").GetComponent<UISprite>().spriteName = "01[common]_09_BlueButten_1buy_1nomal";
            mButton.normalSprite = "01[common]_09_BlueButten_1buy_1nomal";
            mButton.hoverSprite = "01[common]_09_BlueButten_1buy_1nomal";
            mButton.pressedSprite = "01[common]_09_BlueButten_1buy_2click";
            mButton.disabledSprite = "01[common]_09_BlueButten_1buy_1nomal";
            mButton.enabled = true;
            mButton.GetComponent<UIButtonMessage>().functionName = "OnPurchase";

            // Each missing mark adds exchangeGold_mark to the price. For example, goldPrice 1000,
            // exchangeGold_mark 200 and markCount 3 give 1000 + 200 * 2 = 1400.
            if(markCount >= 5)
                mPrice.text = "G " + mTableData.goldPrice;
            else
                mPrice.text = "G " + (mTableData.goldPrice + mTableData.exchangeGold_mark * (5 - markCount));
            mBonusSprite.gameObject.SetActive(false);
            mBonusLabel.gameObject.SetActive(false);
        }
        else if (state == 1)
        {
            mButton.gameObject.SetActive(true);
            mPrice.gameObject.SetActive(false);
            mMarkPanel.gameObject.SetActive(false);
            mRewardSprites[0].SetActive(false);
            mRewardSprites[1].SetActive(false);
            // In this state, reward sprite 2 appears only for an owned entry that is not selected
            // and is not entry 0.
            mRewardSprites[2].SetActive((UserData.Instance.CurrentStampIndex != mIndex && mIndex != 0));

            // The selected stamp gets the in-use sprite and a disabled button. Its functionName is
            // left as it was.
            if (UserData.Instance.CurrentStampIndex == mIndex)
            {
                mButton.transform.FindChild("sprite").GetComponent<UISprite>().spriteName = "04[store]_08_stamplist_2[btn]using(re_0502)";
                mButton.normalSprite = "04[store]_08_stamplist_2[btn]using(re_0502)";
                mButton.hoverSprite = "04[store]_08_stamplist_2[btn]using(re_0502)";
                mButton.pressedSprite = "04[store]_08_stamplist_2[btn]using(re_0502)";
                mButton.disabledSprite = "04[store]_08_stamplist_2[btn]using(re_0502)";
                mButton.enabled = false;
            }
            else
            {
                mButton.transform.FindChild("sprite").GetComponent<UISprite>().spriteName = "04[store]_08_stamplist_3[btn]use_1nomal";
                mButton.normalSprite = "04[store]_08_stamplist_3[btn]use_1nomal";
                mButton.hoverSprite = "04[store]_08_stamplist_3[btn]use_1nomal";
                mButton.pressedSprite = "04[store]_08_stamplist_3[btn]use_2click";
                mButton.disabledSprite = "04[store]_08_stamplist_3[btn]use_1nomal";
                mButton.enabled = true;
                mButton.GetComponent<UIButtonMessage>().functionName = "OnUse";
            }
            mBonusSprite.gameObject.SetActive(false);
            mBonusLabel.gameObject.SetActive(false);
        }
        else
        {
            // Any state other than 0 or 1 hides the button and price, and shows the mark panel and
            // all three reward sprites.
            mBonusSprite.gameObject.SetActive(false);
            mBonusLabel.gameObject.SetActive(false);
            mButton.gameObject.SetActive(false);
            mPrice.gameObject.SetActive(false);
            mMarkPanel.gameObject.SetActive(true);
            mRewardSprites[0].SetActive(true);
            mRewardSprites[1].SetActive(true);
            mRewardSprites[2].SetActive(true);
        }
    }

    public void OnUse()
    {
        Debug.Log("Event Item OnUse");
        // Only an owned stamp, with state 1, can be made current. After that, the lobby view is
        // asked to refresh its list.
        if (UserData.Instance.mStampDataList[mIndex].mState == 1)
        {
            UserData.Instance.CurrentStampIndex = mIndex;
            mLobbyRoomView.RefreshEventList();
        }
    }

    public void OnPurchase()
    {
        if (UserData.Instance.mStampDataList[mIndex].mState == 0)
        {
            // The mark count is captured when the popup opens. The confirm action uses this
            // snapshot even if the marks change before the player confirms.
            int markCount = UserData.Instance.mStampMarkDataList[mIndex].mCount;

            System.Action method = () =>
            {
                if (markCount >= 5)
                {
                    // Loading is shown before the coin check. That check hides it on failure, and
                    // the ok and error actions hide it after the server call.
                    ViewManager.Instance().ShowLoading(true);
                    OnBuyStampItem_coin(mTableData, mTableData.goldPrice);
                }
                else
                {
                    ViewManager.Instance().ShowLoading(true);
                    OnBuyStampItem_coin(mTableData, mTableData.goldPrice + mTableData.exchangeGold_mark * (5 - markCount));
                }
            };

            ViewManager.Instance()
                       .ShowMessagePopup(MessageTitleType.STORE,
                                         MessageButtonType.OK_CANCEL,
                                         StringTable.PURCHASE_BUY_STAMP_MESSAGE);
            // The confirm action is passed as the first handler right after the popup opens, and
            // the second handler is null.
            ViewManager.Instance().SetMethod(method, null);
        }
    }

    void OnBuyStampItem_coin(StampTableData stampTableData, long price)
    {
        long tempCoin = UserData.Instance.mCoin;
        #region //보유골드 검사
        // A price equal to the coins held passes this check.
        if (tempCoin < price)
        {
            System.Action method = () =>
            {
                // The action offered here opens the store's child view and moves it to its coin
                // section.
                ViewManager.Instance().ShowChildView("Lobby", "Store");
                ViewManager.Instance().GetChidVView("Store").OnUpdate((int)ViewManager.LobbyUpdateFlag.STORE_ENTER_COIN, null);
            };
            // Loading is hidden before the popup appears, because the purchase stops here.
            ViewManager.Instance().ShowLoading(false);
            ViewManager.Instance()
                       .ShowMessagePopup(MessageTitleType.STORE,
                                         MessageButtonType.OK_CANCEL,
                                         StringTable.NOT_ENOUGH_COIN_MESSAGE);
            ViewManager.Instance().SetMethod(method, null);
            return;
        }
        #endregion
        #region //보유골드 변수 det
        OnBuyStampItem_complete(stampTableData, price);
        #endregion
    }

    void OnBuyStampItem_complete(StampTableData stampTableData, long price)
    {
        // The new state is built in the list returned by CloneStampDataList, together with the
        // coin total after the price. Both are sent to the server below.
        List<GameData.StampData> tempList = UserData.Instance.CloneStampDataList();
        int tempCurrentMarkCount = UserData.Instance.mStampMarkDataList[mIndex].mCount;
        long tempCoin = UserData.Instance.mCoin - price;

        // This line indexes by the table row's index field, while the rest of the class uses
        // mIndex. The two must name the same entry.
        tempList[stampTableData.index].mState = 1;

        #region //Complete Action
        System.Action ok = () =>
        {
            ViewManager.Instance().ShowLoading(false);
            // OnUse selects the stamp only if UserData already shows state 1 at mIndex when this
            // action runs.
            OnUse();
            ViewManager.Instance()
                  .ShowMessagePopup(MessageTitleType.STORE,
                                    MessageButtonType.OK,
                                    StringTable.PURCHASE_BUY_COMPLETE_MESSAGE);
            ViewManager.Instance().GetParentView().OnUpdate((int)(ViewManager.LobbyUpdateFlag.ITEM), new object[1]);
            ViewManager.Instance().GetParentView().OnUpdate((int)(ViewManager.LobbyUpdateFlag.NEWEVENT_ACTIVE), new object[1]);
            mLobbyRoomView.RefreshEventList();
            SoundManager.Instance.PlayFX(SoundData.FX_LOBBY_STORE_PAY);
            GoogleAnalytics.instance().TrackEvent("엔트리", string.Empty, stampTableData.name + " 스템프구매", 0);
        };
        #endregion

        #region //Error Action
        System.Action error = () =>
        {
            ViewManager.Instance().ShowLoading(false);
            ViewManager.Instance()
                        .ShowMessagePopup(MessageTitleType.NETWORK_ERROR,
                                          MessageButtonType.OK_CANCEL,
                                          StringTable.NETWORK_ERROR_FAILED_KAKAO_PRIVATE_UPDATE);
            // Both popup handlers repeat the whole purchase with the same price, so either choice
            // retries the purchase.
            ViewManager.Instance().SetMethod(delegate()
            {
                OnBuyStampItem_complete(stampTableData, price);
            }, delegate()
            {
                OnBuyStampItem_complete(stampTableData, price);
            });
        };
        #endregion

        // The server receives the new coin total and stamp list, then either ok or error runs.
        UserData.Instance.SendBuyStamp(tempCoin, tempList, ok, error);
    }
}
