/*
 * Keeps the ordered list of peers in a match, with the local player first after SetPeerInfo.
 * Lookups by position or net id read this list, and the add and remove methods change it directly.
 */
namespace GameData  {
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class PlayerInfo
    {
        private List<CPeerInfo> mUserList = new List<CPeerInfo>();
        public int mPlayerCount = 8;

        public void SetPeerInfo(CPeerInfo[] infos)
        {
            this.mUserList.Clear();
            // Sorts the caller's array in place using CPeerInfo's own comparison, so the remote
            // peers keep that order after the local one.
            Array.Sort<CPeerInfo>(infos);
            foreach (CPeerInfo info in infos)
            {
                // An id of uint.MaxValue marks an entry to skip.
                if (uint.MaxValue != info.m_uiNetID)
                {
                    if (NetConnector.instance.m_uiNetID == info.m_uiNetID)
                    {
                        // The local player's entry goes to index 0 whatever its sorted place.
                        this.mUserList.Insert(0, info);
                    }
                    else
                    {
                        this.mUserList.Add(info);
                    }
                }
            }
        }

        public void AddPeerInfo(CPeerInfo[] infos)
        {
            // Replaces the whole list rather than appending to it.
            this.SetPeerInfo(infos);
        }

        public void AddPeerInfo(CPeerInfo info)
        {
            // Appends without sorting, filtering or checking for duplicates.
            this.mUserList.Add(info);
        }

        public int GetPeerCount()
        {
            return this.mUserList.Count;
        }

        public CPeerInfo GetPeerInfo(int index)
        {
            return this.mUserList[index];
        }

        public CPeerInfo[] GetAllPeerInfo()
        {
            // Builds a new array on each call, so resizing or reassigning it leaves the list
            // untouched.
            CPeerInfo[] array = new CPeerInfo[this.mUserList.Count];
            this.mUserList.CopyTo(array);
            return array;
        }

        /// <summary>
        /// Returns the position of the first peer with netId, or -1 if none matches; after
        /// SetPeerInfo, 0 means the local player.
        /// </summary>
        public int GetIndex(uint netId)
        {
            int num = 0;
            foreach (CPeerInfo info in this.mUserList)
            {
                if (info.m_uiNetID == netId)
                {
                    return num;
                }
                num++;
            }
            return -1;
        }

        public string GetNickName(uint netId)
        {
            int num = 0;
            foreach (CPeerInfo info in this.mUserList)
            {
                if (info.m_uiNetID == netId)
                {
                    return info.m_strUserNickName;
                }
                num++;
            }
            return null;
        }

        public bool RemoveInfo(uint id)
        {
            foreach (CPeerInfo info in this.mUserList)
            {
                if (info.m_uiNetID == id)
                {
                    // Returning right after Remove ends the loop before the changed list is
                    // enumerated again; only the first match is removed.
                    this.mUserList.Remove(info);
                    return true;
                }
            }
            return false;
        }

        public void RemoveAllPeerInfo()
        {
            this.mUserList.Clear();
        }
    }
}
