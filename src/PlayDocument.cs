/*
 * Holds one player's state for a match: drawn balls, a 5×5 card, mark info, attack items, stamp
 * counts, coins and tickets, and the result coin. Other code sets mDataChangedFlag through
 * SetUserMarkInfo or SetChangedDataFlag and reads it with GetChangedDataFlag. Initialize copies
 * the user's items and stamps and creates the count arrays. ResetGameData clears the match totals
 * and nulls those arrays, so Initialize must run again before AddAttackItem or AddStampData.
 * CaculatePlayItem adds the match reward to mResultCoin.
 */
using UnityEngine;
using System.Collections.Generic;
using GameData;

public class PlayDocument : DocumentBase
{
    /// <summary>
    /// Stored as an int in mDataChangedFlag, where -1 means no pending change.
    /// </summary>
    public enum UpdateFlag
    {
        MARK_DISPLAY,
        GAME_START,
        READY_ATTACK,
        FORCE_CLOSE_ATTACK,
        RELOCATION,
        OK_LEAVE_ROOM,
        SAY_NUMBER,
        VISIBLE_ATTACK,
        LOCK_ATTACK,
        UNLOCK_ATTACK,
    }
    
    public uint mWaitTime;
    private int mCurrentBall;
	public int CurrentBall { get { return mCurrentBall; } set { mCurrentBall = value; } }
		
                
    private int mDataChangedFlag = -1;
    private uint mMarkUserNetId;
    private int mMarkUserPos = -1;
    private int mMarkUserCardOrder = -1;

    private int mAttackType;

    public struct CellProperties
    {
        public string value;
        public int itemType;
        public int state;        
    };

    public List<string> mGeneratedBallList = new List<string>();
    CellProperties[,] mArrayCellNumber = new CellProperties[5, 5];

    private int mPlayMarkCount = 0;
    public bool mIsBingoResult = false;
    private long mResultCoin = 0;
    public float mBonusPer = 0f;
    public bool mIsMyBingo = false;

    public long mDocumentCoin;
    public int mDocumentTicket;
    /// <summary>
    /// mDocumentItemDatas copies the owned counts. mDocumentItemDatas2 holds the first three types
    /// capped to the per-match allowance.
    /// </summary>
    public List<int> mDocumentItemDatas;
    public List<int> mDocumentItemDatas2;

    public System.Collections.Generic.List<GameData.StampMarkData> mStampMarkDatas = new System.Collections.Generic.List<GameData.StampMarkData>();
    public int[] mStampMarkAddCount;
    public int[] mAttackItemAddCount;
    public int[] mAttackItemUseCount;

    public string mMyBingoCard;

    private bool mDoubleBingo;

    public PlayDocument() {
        Initialize();
    }

	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public void Initialize()
	{
        mDocumentCoin = 0;
        mDocumentTicket = 0;
        mDocumentItemDatas = UserData.Instance.CloneItemDataList();
        mDocumentItemDatas2 = new List<int>();
        // The cap is the lower of owned and max plus the passive bonus. With 7 owned, a max of 3
        // and a bonus of 1, this gives min(7, 4) = 4.
        mDocumentItemDatas2.Add(Mathf.Min(mDocumentItemDatas[0], UserData.Instance.mAttackItemMaxCount[0] + GameDataHandler.instance.mInGameInfo.GetStampPassiveAbilityValue(Constants.GameDefines.StampPassiveAbility.ADD_TORNADO_ITEM_COUNT)));
        mDocumentItemDatas2.Add(Mathf.Min(mDocumentItemDatas[1], UserData.Instance.mAttackItemMaxCount[1] + GameDataHandler.instance.mInGameInfo.GetStampPassiveAbilityValue(Constants.GameDefines.StampPassiveAbility.ADD_ICE_ITEM_COUNT)));
        mDocumentItemDatas2.Add(Mathf.Min(mDocumentItemDatas[2], UserData.Instance.mAttackItemMaxCount[2] + GameDataHandler.instance.mInGameInfo.GetStampPassiveAbilityValue(Constants.GameDefines.StampPassiveAbility.ADD_SPRAY_ITEM_COUNT)));
        mStampMarkDatas = UserData.Instance.CloneStampMarkDataList();
        // The arrays are sized from the list counts, so their indices match the item and stamp
        // types.
        mStampMarkAddCount = new int[mStampMarkDatas.Count];
        mAttackItemAddCount = new int[mDocumentItemDatas.Count];

        for (int i = 0; i < mStampMarkDatas.Count; ++i)
        {
            mStampMarkAddCount[i] = 0;
        }

        for (int i = 0; i < mDocumentItemDatas.Count; ++i)
        {
            mAttackItemAddCount[i] = 0;
        }

        // Three slots, one per capped item type in mDocumentItemDatas2.
        mAttackItemUseCount = new int[3];

        for (int i = 0; i < mAttackItemUseCount.Length; ++i)
        {
            mAttackItemUseCount[i] = 0;
        }
	}
		
	public void AddGeneratedBall( string ballNumber )
    {
        mGeneratedBallList.Add(ballNumber);
    }
	
	public bool IsGeneratedBall( string ballNumber )
    {
        return mGeneratedBallList.Contains(ballNumber);
    }

	public void setCellProperties(int row, int col, CellProperties cell)
    {
		// Only row and col 0–4 are valid for the 5×5 array.
		mArrayCellNumber[row, col] = cell;	
	}
		
	public void SetUserMarkInfo( uint netId, int pos, int cardOrder ) {
		mMarkUserNetId = netId;
		mMarkUserPos = pos;
        mMarkUserCardOrder = cardOrder;
		// Recording a mark also raises MARK_DISPLAY, so whoever polls the flag reads the three
		// values above.
		mDataChangedFlag = (int)UpdateFlag.MARK_DISPLAY;
	}		

    public void UseAttackItem(int type)
    {
        // Both counts drop together, with no floor at zero.
        mDocumentItemDatas[type]--;
        mDocumentItemDatas2[type]--;
    }
		
	public int GetChangedDataFlag() {
		return mDataChangedFlag;
	}
		
	public void SetChangedDataFlag( int flag ) {
		mDataChangedFlag = flag;
	}		

	public uint GetUserMarkNetId() {
		return mMarkUserNetId;
	}		

	public int GetUserMarkPos() {
		return mMarkUserPos;
	}				

    public int GetUserMarkCardOrder()
    {
        return mMarkUserCardOrder;
    }

    public void AddMarkCount()
    {
        ++mPlayMarkCount;
    }

    public void ResetGameData()
    {
        mPlayMarkCount = 0;
        mIsBingoResult = false;
        // CaculatePlayItem adds to mResultCoin, so it must be zeroed between matches.
        mResultCoin = 0;
        mIsMyBingo = false;
        mBonusPer = 0f;
        mDoubleBingo = false;
        mDocumentCoin = 0;
        mDocumentTicket = 0;

        // Nulled here. AddAttackItem and AddStampData index these arrays and need Initialize
        // first.
        mStampMarkAddCount = null;
        mAttackItemAddCount = null;
        mAttackItemUseCount = null;
    }

    public void AddTicket(int ticket)
    {
        mDocumentTicket += ticket;
    }

    public void AddCoin(long coin)
    {
        mDocumentCoin += coin;
    }

    public void AddAttackItem(int Type)
    {
        mDocumentItemDatas[Type]++;
        mDocumentItemDatas2[Type]++;
        mAttackItemAddCount[Type]++;
    }

    public void AddStampData(int type)
    {
        mStampMarkDatas[type].mCount++;
        ++mStampMarkAddCount[type];
    }

    public long GetResultCoin()
    {
        return mResultCoin;
    }

    public void CaculatePlayItem()
    {
        // The pot is the sum of every peer's tickets × the room level's ticket cost × mT. With
        // tickets 2+1+1=4, a cost of 10 and mT of 2, the pot is 80.
        long iTicketInGame = 0;
        
        for( int i=0 ; i < GameDataHandler.instance.mPlayerInfo.GetPeerCount() ; i ++ )
        {
            iTicketInGame += GameDataHandler.instance.mPlayerInfo.GetPeerInfo( i ).m_iTicket;
        }
        
        iTicketInGame *= Constants.GameDefines.PLAY_LEVEL_TICKET_COST_LIST[GameDataHandler.instance.mInGameInfo.mRoomLevel];
        iTicketInGame *= GameDataHandler.instance.mInGameInfo.mT;


        if (mIsMyBingo)
        {
            // A winner gets mW percent of the pot. With a pot of 80 and mW of 50, that is 40.
            float ConsolationCoin = (iTicketInGame * 0.01f * GameDataHandler.instance.mInGameInfo.mW);
            mResultCoin += (long)ConsolationCoin;
            int totalBingoCount = UserData.Instance.mBingo + 1;

            // The count includes this win. The flag is set on the 1st, 11th, 21st… win, and the
            // coin doubles on every 5th.
            GameData.RewardData.ReviewChanceCheckFlag = (totalBingoCount % 10) == 1 ? true : false; // 매 10가지 조건
            mDoubleBingo = (totalBingoCount % 5) == 0 ? true : false; 
            if (mDoubleBingo)
            {
                mResultCoin *= 2;
            }

            StampTableData StampData = MgrTable.GetValue<StampTableData>("index", UserData.Instance.CurrentStampIndex.ToString());

            for (int i = 0; i < StampData.activeTypeArray.Length; ++i)
            {
                if (int.Parse(StampData.activeTypeArray[i]) == 3)
                {
                    // Each stamp entry of type 3 multiplies the result by 1 + value, after any
                    // doubling. Several such entries compound, so 40 with "0.1" becomes 44.
                    mResultCoin = mResultCoin + (long)(mResultCoin * (float.Parse(StampData.activeValueArray[i], System.Globalization.CultureInfo.InvariantCulture)));
                }
            }
        }
        else
        {
            if (GameDataHandler.instance.mInGameInfo.mRoomLevel == 2)
            {
                // The float is cast to long before the division, so the share is truncated. With a
                // pot of 80 and mO of 30, 24 / 3 gives 8. Level 1 divides by 5, and any other
                // level by 7.
                float ConsolationCoin = (iTicketInGame * 0.01f * GameDataHandler.instance.mInGameInfo.mO);
                mResultCoin += (long)ConsolationCoin / 3;
            }
            else if (GameDataHandler.instance.mInGameInfo.mRoomLevel == 1)
            {
                float ConsolationCoin = (iTicketInGame * 0.01f * GameDataHandler.instance.mInGameInfo.mO);
                mResultCoin += (long)ConsolationCoin / 5;
            }
            else
            {
                float ConsolationCoin = (iTicketInGame * 0.01f * GameDataHandler.instance.mInGameInfo.mO);
                mResultCoin += (long)ConsolationCoin / 7;
            }

            StampTableData StampData = MgrTable.GetValue<StampTableData>("index", UserData.Instance.CurrentStampIndex.ToString());

            for (int i = 0; i < StampData.activeTypeArray.Length; ++i)
            {
                if (int.Parse(StampData.activeTypeArray[i]) == 3)
                {
                    mResultCoin = mResultCoin + (long)(mResultCoin * (float.Parse(StampData.activeValueArray[i], System.Globalization.CultureInfo.InvariantCulture)));
                }
            }
        }
    }
        
    public bool IsBonusCoin()
    {
        // True only when mBonusPer is positive.
        return mBonusPer > 0f;
    }

    public bool IsDoubleBingo()
    {
        return mDoubleBingo;
    }

    public void SetAttackType( int type )
    {
        mAttackType = type;
    }

    public int GetAttackType()
    {
        return mAttackType;
    }

    public void OnClearData()
    {
        // Clears the drawn balls and the shared peer info, then the match totals.
        mGeneratedBallList.Clear();
        GameDataHandler.instance.ClearPeerInfo();
        ResetGameData();
    }
}
