/*
 * Lazily created singleton holding shared game data objects; the peer methods only forward to
 * mPlayerInfo.
 */
using GameData;
using System.Collections.Generic;
using System.Timers;
using UnityEngine;

public class GameDataHandler
{
    public GameData.GiftMessages mGiftMessages = new GameData.GiftMessages();

    public GameData.UserInfo mUserInfo = new GameData.UserInfo();

    public GameData.PlayerInfo mPlayerInfo = new GameData.PlayerInfo();
    public List<string> mNoticeList = new List<string>();

    public GameData.InGameInfo mInGameInfo = new GameData.InGameInfo();

    public GameData.GameNoticeData mNoticeData = new GameData.GameNoticeData();

    public GameData.SpotEvnetInfo mSpotEventInfo = new GameData.SpotEvnetInfo();

    #region Singleton
    /// <summary>
    /// Constructor is public, so instances apart from the singleton can be created.
    /// </summary>
    public GameDataHandler()
    {
    }

    static GameDataHandler mHandler = null;
    /// <summary>
    /// The first read creates the instance; later reads return the same one, and there is no
    /// locking.
    /// </summary>
    public static GameDataHandler instance
    {
        get
        {
            if (mHandler == null)
            {
                mHandler = new GameDataHandler();
            }
            return mHandler;
        }
    }
    #endregion

    #region PeerInfo
    /// <summary>
    /// Each peer method delegates to PlayerInfo and returns its result unchanged.
    /// </summary>
    public void SetPeerInfo(CPeerInfo[] peerInfo)
    {
        mPlayerInfo.SetPeerInfo(peerInfo);
    }

    public CPeerInfo[] GetPeerInfo()
    {
        return mPlayerInfo.GetAllPeerInfo();
    }

    public int GetPeerInfoIndex( uint netId )
    {
        return mPlayerInfo.GetIndex( netId );
    }

    public bool RemovePeerInfo(uint id)
    {
        return mPlayerInfo.RemoveInfo(id);
    }

    public void ClearPeerInfo()
    {
        mPlayerInfo.RemoveAllPeerInfo();
    }
    #endregion
}
