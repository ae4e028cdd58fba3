/*
 * Holds event definitions parsed from server JSON and the product and mark textures loaded for
 * them, behind a singleton that is found or created on demand and survives scene loads. EventData
 * reads each field from a JSON node and derives mProductName from the file name in the product
 * URL, which lets textures be matched to events by name. The lookup methods search the event list
 * by index or id, and search the two texture lists by texture name. IsFullStamp compares a user's
 * stamp count with an event's target.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class EventData
{
	public string mid ;
	public int mTargetStampCount;
	public string mSubject;
	public int mRewardType ;
	public int mRewardValue ;
	public string mProductName ;
	public string mProductURL ;

	public EventData(JSONNode jsonData)
	{
		mid = (string)jsonData["id"]; //必ず存在するのでキャストを簡略化
		mTargetStampCount = jsonData["stamp_cnt"].AsInt;
		mSubject = (string)jsonData["subject"];
		mProductURL = (string)jsonData["product_url"];
		mProductName = parseTextureName(mProductURL);
		mRewardType = jsonData["type"].AsInt;
		mRewardValue = jsonData["reward_val"].AsInt;
	}

	/// <summary>
	/// Returns the file name after the last '/' with everything from its first '.' removed:
	/// "img/prize_01.png" gives "prize_01" and "a/b.c.png" gives "b". The backward scan stops only
	/// on a '/', so the input is expected to contain one.
	/// </summary>
	string parseTextureName(string name)
	{
		string ret = string.Empty;
		string temp = name;
		char[] text = temp.ToCharArray();
		temp = string.Empty;
		// Collects characters right to left, so temp holds the file name reversed; the second loop
		// reverses it back into reading order.
		for (int i = text.Length - 1; !"/".Equals(text[i].ToString()); i--) {
			temp = temp + text[i].ToString();
		}
		
		text = temp.ToCharArray();
		for (int i = text.Length - 1; i > -1; i--) {
			ret = ret + text[i].ToString();
		}
		
		if (ret.Contains(".")) 
		{
			string[] strs = ret.Split(".".ToCharArray());
			return strs [0];
		}
		return ret;
	}
}

public class EventDataManager : MonoBehaviour 
{
	public List<EventData> mEventDatas = new List<EventData>() ;

	static EventDataManager mInstance = null;
	/// <summary>
	/// The first access searches the scene for an existing component, and if none is found it
	/// creates a GameObject carrying one. Adding the component runs Awake, so the texture lists
	/// exist before the instance is returned.
	/// </summary>
	public static EventDataManager Instance
	{
		get
		{
			if(mInstance == null)
			{
				mInstance = ( EventDataManager )FindObjectOfType(typeof(EventDataManager));
			}
			
			if(mInstance == null)
			{
				GameObject obj = new GameObject ("EventDataManager", typeof (EventDataManager));
				mInstance = obj.GetComponent<EventDataManager> ();
			}
			
			return mInstance;
		}
	}
	
	[HideInInspector]
	public Dictionary<DownLoadType, List<Texture2D>> mTextures = new Dictionary<DownLoadType, List<Texture2D>>();
	
	void Awake()
	{		
		// Both texture keys are added here, so the lookups below can index mTextures directly
		// without checking for the key.
		mTextures.Add(DownLoadType.IMG_PRODUCT , new List<Texture2D>());
		mTextures.Add(DownLoadType.IMG_MARK , new List<Texture2D>());
		DontDestroyOnLoad ( this );
	}
	
	//テクスチャを保有しているか
	public bool IsContainTexture(string name)
	{
		foreach(Texture2D text in Instance.mTextures[DownLoadType.IMG_PRODUCT])
		{
			if(text.name.Equals(name))
			{
				return true ;
			}
		}
		foreach(Texture2D text in Instance.mTextures[DownLoadType.IMG_MARK])
		{
			if(text.name.Equals(name))
			{
				return true ;
			}
		}
		
		return false;
	}
	
	//イベントデータの取得
	public EventData GetEventData(int index)
	{
		// An index at or past the end of the list returns null instead of throwing.
		if(index >= Instance.mEventDatas.Count ) 
		{
			return null;
		}
		
		return Instance.mEventDatas[index];
	}
	
	public EventData GetEvnetData(string id)
	{
		// Searches this component's own list rather than going through Instance, and returns the
		// first event with a matching id or null.
		foreach(EventData d in mEventDatas)
		{
			if(d.mid == id)
			{
				return d;
			}
		}
		
		return null ;
	}
	
	public Texture2D GetEventProductTexture(string name)
	{
		foreach(Texture2D text in Instance.mTextures[DownLoadType.IMG_PRODUCT])
		{
			if(text.name.Equals(name))
			{
				return text ;
			}
		}
		
		return null;
	}
	
	public Texture2D GetEventMarkTexture(string name)
	{
		foreach(Texture2D text in Instance.mTextures[DownLoadType.IMG_MARK])
		{
			if(text.name.Equals(name))
			{
				return text ;
			}
		}
		
		return null;
	}
	
	public int IndexOfEventData(EventData obj)
	{
		return Instance.mEventDatas.IndexOf(obj);
	}
	
	public bool IsFullStamp(GameData.UserEventData data)
	{
		foreach (EventData temp in mEventDatas)
		{
			// A card counts as full once the user's count reaches the target. With a target of 10,
			// a count of 9 tests 10 < 10, which is false, and a count of 10 tests 10 < 11, which
			// is true.
			if(temp.mid == data.mId && temp.mTargetStampCount < data.mCount + 1)
			{
				return true ;
			}
		}
		
		return false ;
	}
}
