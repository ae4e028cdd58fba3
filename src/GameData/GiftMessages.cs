/*
 * Keeps gift messages in a list and mirrors them in one EncryptedPlayerPrefs entry,
 * "giftMessages", whose text is a JSON object holding an array of the same name. LoadMessages
 * rebuilds the list from that entry, while SendMessage and RemoveMessage change the list and then
 * rewrite the whole entry from it. Clear empties both the list and the entry. The file also holds
 * plain ranking and message records and a comparer that orders rank entries by bingo count,
 * highest first.
 */
namespace GameData  {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class GiftMessages
    {
        private string mGiftMessageData = string.Empty;
        private EncryptedPlayerPrefs mEncryptPlayPrefs = new EncryptedPlayerPrefs("ENCRYPTION_KEY_PLACEHOLDER");
        public List<GiftMessageData> mMessages = new List<GiftMessageData>();

        public GiftMessages()
        {
        }

        public void LoadMessages()
        {
            // Clearing first makes a repeated load replace the list rather than append to it; with
            // no stored entry the list stays empty.
            this.mMessages.Clear();
            if (this.mEncryptPlayPrefs.HasKey("giftMessages"))
            {
                this.mGiftMessageData = this.mEncryptPlayPrefs.GetString("giftMessages");
                SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(this.mGiftMessageData);
                SimpleJSON.JSONArray asArray = node["giftMessages"].AsArray;
                GiftMessageData data = null;
                for (int i = 0; i < asArray.Count; i++)
                {
                    data = new GiftMessageData(asArray[i]);
                    this.mMessages.Add(data);
                }
            }
        }

        public void SendMessage(GiftMessageData item)
        {
            this.mMessages.Add(item);
            this.SaveMessages();
        }

        public void RemoveMessage(GiftMessageData item)
        {
            // Remove drops only the first equal item; if none matches, the list is unchanged but
            // the entry is still rewritten.
            this.mMessages.Remove(item);
            this.SaveMessages();
        }

        public void Clear()
        {
            this.mMessages.Clear();
            this.ClearMessages();
        }

        private void SaveMessages()
        {
            ArrayList list = new ArrayList();
            Hashtable value = null;
            // Each message becomes a table with send_time, count, message and type; an empty list
            // saves an empty array.
            foreach (GiftMessageData data2 in this.mMessages)
            {
                value = new Hashtable();
                value.Add("send_time", data2.SendTime);
                value.Add("count", data2.Count);
                value.Add("message", data2.Message);
                value.Add("type", data2.Type);
                list.Add(value);
            }
            value = new Hashtable();
            value.Add("giftMessages", list);
            this.mGiftMessageData = JSON.JsonEncode(value);
            this.mEncryptPlayPrefs.SetString("giftMessages", this.mGiftMessageData);
        }

        public void ClearMessages()
        {
            // Only the stored entry is deleted; the in-memory list stays, so the next save writes
            // those messages back.
            this.mEncryptPlayPrefs.DeleteKey("giftMessages");
        }
    }

    public class FriendRankData
    {
        public string userId;
        public string nickname;
        public string pictureUrl;
        public int bingo;
    }

    public class TotalRankData
    {
        public string userId;
        public string nickName;
        public string locale;
        public int rank;
        public int bingo;
    }

    public class FacebookMessageData
    {
        public string from;
        public string message;
        public string create_time;
        public string requestId;
    }

    public class TotalRankCompare : IComparer<TotalRankData>
    {
        public int Compare(TotalRankData a, TotalRankData b)
        {
            // Sorting with this puts higher bingo counts first, e.g. 5 before 3; equal counts
            // return 0.
            if (a.bingo > b.bingo)
            {
                return -1;
            }
            if (a.bingo < b.bingo)
            {
                return 1;
            }
            return 0;
        }
    }
}
