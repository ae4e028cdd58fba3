/*
 * Turns Facebook JSON responses, parsed by MiniJSON into nested dictionaries and lists, into the
 * game's friend, message and profile data, and builds picture request paths. For rankings,
 * DeserializeJSONFriends builds an id-keyed dictionary with every score at 0. ApplyScore then
 * fills in scores, ToRankList sorts the entries from high to low with RankCompare, and GetRank
 * finds a user's 1-based place. Most parsers cast fields directly, so a missing key or a wrong
 * type throws rather than being skipped. The other helpers draw with Unity's immediate-mode GUI
 * and log to the Unity console and, in the web player, the browser console.
 */
using UnityEngine;
using Facebook.MiniJSON;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Facebook related helper utilities
/// </summary>
public class FacebookUtil : ScriptableObject
{
    /// <summary>
    /// Generate a URL to retrieve the picture for a given Facebook ID
    /// </summary>
    /// <param name="facebookID"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    static public string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null)
    {
        // Example: facebookID "123" with width 50 and height and type null gives
        // "/123/picture?g&width=50&redirect=false"; each optional part starts with "&" and is
        // appended after the "?g" prefix.
        string url = string.Format("/{0}/picture", facebookID);
        string query = width != null ? "&width=" + width.ToString() : "";
        query += height != null ? "&height=" + height.ToString() : "";
        query += type != null ? "&type=" + type : "";
        query += "&redirect=false";
        if (query != "")
        {
            url += "?g" + query;
        }
        return url;
    }


    public static Dictionary<string, string> RandomFriend(List<object> friends)
    {
        // Range with integer arguments excludes the upper bound, so every index from 0 to Count-1
        // is equally likely. An empty list gives index 0, which throws. Each element must be a
        // dictionary with id, first_name and picture.data.url.
        Dictionary<string, object> friend = (Dictionary<string, object>)(friends[UnityEngine.Random.Range(0, friends.Count)]);
        Dictionary<string, string> rank = new Dictionary<string, string>();
        rank["id"] = (string)(friend["id"]);
        rank["first_name"] = (string)(friend["first_name"]);
        Dictionary<string, object> picture = (Dictionary<string, object>)(friend["picture"]);
        Dictionary<string, object> data = (Dictionary<string, object>)(picture["data"]);
        rank["image_url"] = (string)(data["url"]);
        return rank;
    }

    /// <summary>
    /// Get Facebook profile name from response JSON text
    /// </summary>
    /// <returns>The profile.</returns>
    /// <param name="response">Response.</param>
    public static Dictionary<string, string> DeserializeJSONProfile(string response)
    {
        // A response that is not a JSON object leaves responseObject null, and TryGetValue then
        // throws; a missing first_name only leaves the result empty.
        var responseObject = Json.Deserialize(response) as Dictionary<string, object>;
        object nameH;
        var profile = new Dictionary<string, string>();
        if (responseObject.TryGetValue("first_name", out nameH))
        {
            profile["first_name"] = (string)nameH;
        }
        return profile;
    }

    public static void ApplyScore(string response, ref Dictionary<string, GameData.FriendRankData> rankList)
    {
        // Each entry needs a user object with an id and a numeric score; Convert.ToInt32 accepts
        // whichever numeric type MiniJSON produced.
        List<object> dataList = DeserializeData(response);
        foreach (object date in dataList)
        {
            Dictionary<string, object> dic = date as Dictionary<string, object>;
            Dictionary<string, object> user = dic["user"] as Dictionary<string, object>;
            int score = System.Convert.ToInt32(dic["score"]);
            string userId = (string)user["id"];
            // Users not already in rankList are ignored, and a later entry for the same user
            // overwrites an earlier one. Entries are changed in place, so lists built from this
            // dictionary see the new scores.
            if (rankList.ContainsKey(userId))
            {
                rankList[userId].bingo = score;
            }
        }
    }

    public static List<object> DeserializeData(string response)
    {
        var responseObject = Json.Deserialize(response) as Dictionary<string, object>;
        object data;
        List<object> dataList = new List<object>();
        // Without a data key the result is an empty list rather than null, so loops over it just
        // do nothing.
        if (responseObject.TryGetValue("data", out data))
        {
            dataList = (List<object>)data;
        }
        return dataList;
    }

    /// <summary>
    /// Api data deserialize
    /// </summary>
    /// <returns>The message list.</returns>
    /// <param name="response">Response.</param>
    public static List<GameData.FacebookMessageData> DeserializeMessage(string response)
    {
        var dataList = DeserializeData(response);
        var dataMessageList = new List<GameData.FacebookMessageData>();
        foreach (var date in dataList)
        {
            var dic = date as Dictionary<string, object>;
            var application = dic["application"] as Dictionary<string, object>;
            var appId = (string)(application["id"]);
            // A request with no data field becomes an empty string, so it fails the ticket test
            // below instead of throwing.
            var appData = (dic.ContainsKey("data") ? (string)(dic["data"]) : string.Empty);

            // Only requests from this game's app whose data is exactly "ticket" are kept.
            if (appId.Equals(GameData.GameInfo.FACEBOOK_APP_ID) && appData.Equals("ticket"))
            {
                var fromDic = dic["from"] as Dictionary<string, object>;
                var data = new GameData.FacebookMessageData();
                data.from = (string)(fromDic["name"]);
                data.message = (string)(dic["message"]);
                data.create_time = (string)(dic["created_time"]);
                data.requestId = (string)(dic["id"]);
                dataMessageList.Add(data);
            }
        }

        return dataMessageList;
    }

	public static List<GameData.FriendRankData> ToRankList(Dictionary<string, GameData.FriendRankData> dic){
		List<GameData.FriendRankData> list = new List<GameData.FriendRankData> ();

		foreach(KeyValuePair<string, GameData.FriendRankData> keyvalue in dic)
		{
			list.Add (keyvalue.Value);
		}

        // Sorting is highest bingo first; List.Sort is not stable, so entries with equal scores
        // may come out in any order.
        list.Sort (new RankCompare ());

		return list;
	}

	/// <summary>
	/// Returns the 1-based position in an already sorted list, or 0 when userId is absent. Example:
	/// for [A, B, C] and B's id the loop stops at i = 1 and returns 2.
	/// </summary>
	public static int GetRank(List<GameData.FriendRankData> rankDataList, string userId){
		
        for (int i = 0; i < rankDataList.Count; i++)
        {
			if(rankDataList[i].userId == userId){
				return i + 1;
			}
		}
		
		return 0;
	}
    /// <summary>
    /// Api data deserialize
    /// </summary>
    /// <returns>The invitable friends.</returns>
    /// <param name="response">Response.</param>
    public static List<GameData.FriendRankData> DeserializeJSONInvitable(string response)
    {
        var responseObject = Json.Deserialize(response) as Dictionary<string, object>;
        object data;
        List<object> dataList = new List<object>();
        List<GameData.FriendRankData> userList = new List<GameData.FriendRankData>();
        // Without invitable_friends the result is an empty list; with it, that key must hold an
        // object whose data is a list.
        if (responseObject.TryGetValue("invitable_friends", out data))
        {
            dataList = (List<object>)((Dictionary<string, object>)data)["data"];
            foreach (object date in dataList)
            {
                Dictionary<string, object> user = (Dictionary<string, object>)date;
                Dictionary<string, object> picture = (Dictionary<string, object>)user["picture"];
                Dictionary<string, object> pitureData = (Dictionary<string, object>)picture["data"];

                var rank = new GameData.FriendRankData ();
				rank.userId = (string)user["id"];
				rank.nickname = (string)user["name"];
				rank.pictureUrl = (string)pitureData["url"];
				// A bingo of -1 places these entries after any entry scoring 0 or more under
				// RankCompare.
				rank.bingo = -1;

                userList.Add(rank);
            }
        }

        return userList;
    }

    /// <summary>
    /// Api data deserialize
    /// </summary>
    /// <returns>The friends.</returns>
    /// <param name="response">Response.</param>
    public static Dictionary<string, GameData.FriendRankData> DeserializeJSONFriends(string response)
    {
        var responseObject = Json.Deserialize(response) as Dictionary<string, object>;
        object data;
        List<object> dataList = new List<object>();
		var userDic = new Dictionary<string, GameData.FriendRankData>();
        if (responseObject.TryGetValue("friends", out data))
        {
            dataList = (List<object>)((Dictionary<string, object>)data)["data"];
            foreach (object date in dataList)
            {
                Dictionary<string, object> user = (Dictionary<string, object>)date;
                Dictionary<string, object> picture = (Dictionary<string, object>)user["picture"];
                Dictionary<string, object> pitureData = (Dictionary<string, object>)picture["data"];

                var rank = new GameData.FriendRankData ();
				rank.userId = (string)user["id"];
				rank.nickname = (string)user["name"];
				rank.pictureUrl = (string)pitureData["url"];
				// Every friend starts at 0 until ApplyScore sets a score.
				rank.bingo = 0;

                // Keyed by id, so a repeated id keeps only its last entry.
                userDic[rank.userId] = rank;
            }
        }

        return userDic;
    }

    public static string DeserializeProfileName(string response)
    {
        var responseObject = Json.Deserialize(response) as Dictionary<string, object>;
        // The indexer throws KeyNotFoundException when name is missing, unlike the TryGetValue
        // lookups above.
        return (string)(responseObject["name"]);
    }

    public static string DeserializeLocale(string response)
    {
        var responseObject = Json.Deserialize(response) as Dictionary<string, object>;
        // Throws likewise when locale is missing.
        return (string)(responseObject["locale"]);
    }

    /// <summary>
    /// Get picture URL from response JSON text
    /// </summary>
    /// <returns>The picture URLString.</returns>
    /// <param name="response">Response.</param>
    public static string DeserializePictureURLString(string response)
    {
        var responseObject = Json.Deserialize(response) as Dictionary<string, object>;
        // Expects the path picture.data.url; a wrong type makes the cast give null, and the next
        // lookup then throws.
        var pictureObject = responseObject["picture"] as Dictionary<string, object>;
        var dataObject = pictureObject["data"] as Dictionary<string, object>;
        return (string)(dataObject["url"]);
    }


    /// <summary>
    /// Draw a Texture such that 1 pixel in the Texture corresponds to 1 pixel on the screen.
    /// </summary>
    /// <param name="pos">Position</param>
    /// <param name="texture">Texture</param>
    /// <param name="scale">Scale</param>
    public static void DrawActualSizeTexture(Vector2 pos, Texture texture, float scale = 1f)
    {
        // Example: a 64 by 32 texture at scale 2 gets a 128 by 64 rect with its top-left corner at
        // pos. Like every GUI call, this only works during OnGUI.
        var rect = new Rect(pos.x, pos.y, texture.width * scale, texture.height * scale);

        GUI.DrawTexture(rect, texture);
    }

    /// <summary>
    /// Draw a text such that 1 pixel in the Texture corresponds to 1 pixel on the screen.
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="style"></param>
    /// <param name="text">Text</param>
    public static void DrawSimpleText(Vector2 pos, GUIStyle style, string text)
    {
        // The rect extends a full screen width and height from pos, so where the text sits inside
        // it depends on the style's alignment.
        Rect rect = new Rect(pos.x, pos.y, Screen.width, Screen.height);

        GUI.Label(rect, text, style);
    }

    /// <summary>
    /// Print message to the Javascript console.
    /// </summary>
    /// <param name="msg">Message</param>
    private static void JavascriptLog(string msg)
    {
        // ExternalCall runs the named function in the page that hosts the web player.
        Application.ExternalCall("console.log", msg);
    }

    /// <summary>
    /// Print message to Debug and Javascript console (in WebPlayer only)
    /// </summary>
    /// <param name="message">Message</param>
    public static void Log(string message)
    {
        Debug.Log(message);
        // Debug.Log always runs; the browser console copy is added only in the web player.
        if (Application.isWebPlayer)
        {
            JavascriptLog(message);
        }
    }
    /// <summary>
    /// Print error message to Debug and Javascript console (in WebPlayer only)
    /// </summary>
    /// <param name="message">Message</param>
    public static void LogError(string message)
    {
        Debug.LogError(message);
        if (Application.isWebPlayer)
        {
            // The browser copy goes through console.log, so it is not marked as an error there.
            JavascriptLog(message);
        }
    }
}

/// <summary>
/// Orders by bingo, highest first. Example: a.bingo 5 and b.bingo 3 return -1, so a comes before b;
/// equal scores return 0.
/// </summary>
public class RankCompare : IComparer<GameData.FriendRankData>
{
    public int Compare(GameData.FriendRankData a, GameData.FriendRankData b)
    {
        if (a.bingo > b.bingo)
        {
            return -1;
        }
        else if (a.bingo < b.bingo)
        {
            return 1;
        }
        return 0;
    }
}
