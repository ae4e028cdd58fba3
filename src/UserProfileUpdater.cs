/*
 * Loads profile pictures from URLs into UI textures through one lazily created object. Callers
 * enqueue requests with AddUserInfo once init has created the instance, and Update turns every
 * queued request into a download coroutine each frame. Each request carries an item index and a
 * data index. A downloaded picture is shown only if it still answers the newest request for its
 * item.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using ICSharpCode.SharpZipLib.Zip;


public class UserProfileUpdater : MonoBehaviour
{
	private static UserProfileUpdater mInstance = null;
	private static GameObject mGameObject = null;
	/// <summary>
	/// A synchronized wrapper, so Enqueue and Dequeue calls are serialized; Update drains it on the
	/// main thread.
	/// </summary>
	private static Queue mRequestQue = Queue.Synchronized(new Queue());
	private static object mLock = new object();

    private const int MAX_QUE_SIZE  = 50;

	public static void init()
	{
		if(mInstance != null) return;
		
		lock(mRequestQue)
		{
			// The second test under the lock keeps two callers that both passed the first test
			// from each creating an object.
			if(mInstance != null) return;
			
			mGameObject = new GameObject();
			mInstance = mGameObject.AddComponent<UserProfileUpdater>();
            mGameObject.name = "UserProfileUpdater";
		}
	}

    private List<UserProfileInfo> mUserProfileList = new List<UserProfileInfo>();
    /// <summary>
    /// Newest dataIndex requested for each itemIndex; Download compares against it to drop stale
    /// results.
    /// </summary>
    private Dictionary<int, int> mDownloads = new Dictionary<int, int>();

    public Dictionary<int, DateTime> mCoolTimes = new Dictionary<int, DateTime>();
	public static UserProfileUpdater Instance
	{
		get { return mInstance; }
	}

	void Awake()
	{
	}

    void Start()
    {
    }

	void Update()
	{
		// Drains every pending request each frame. Each one is recorded as the newest for its item
		// before its download starts, so a later request for the same item overrides an earlier
		// one still in flight.
		while(mRequestQue.Count > 0)
		{
            UserProfileInfo u = (UserProfileInfo)mRequestQue.Dequeue();
            mUserProfileList.Remove(u);

            if(mDownloads.ContainsKey(u.itemIndex))
            {
                mDownloads[u.itemIndex] = u.dataIndex;
            }
            else
            {
                mDownloads.Add(u.itemIndex, u.dataIndex);
            }

			StartCoroutine("Download", u);
		}
	}

	public bool AddUserInfo(UserProfileInfo u)
    {
        // The queue holds up to 51 entries. At 51, each new request drops the oldest one from both
        // the queue and the list, and the result is still true.
        if(mRequestQue.Count <= MAX_QUE_SIZE)
        {
            mUserProfileList.Add(u);
            mRequestQue.Enqueue(u);
        }
        else
        {
            mUserProfileList.RemoveAt(0);
            mUserProfileList.Add(u);
            mRequestQue.Dequeue();
            mRequestQue.Enqueue(u);
        }
        return true;
	}

    private IEnumerator Download(UserProfileInfo info)
    {
        WWW w = new WWW(info.url);

        yield return w;

        // On a network error the texture is cleared and hidden, whatever request is now current
        // for the item.
        if(w.error != null && w.error.Length > 0)
        {
            info.texture.mainTexture = null;
            info.texture.gameObject.SetActive(false);
            w.Dispose();
            yield break;
        }

        // Example: item 3 asked for data 7 and then data 9. When data 7's answer arrives,
        // mDownloads[3] is 9, so it is not shown.
        if(mDownloads[info.itemIndex] != info.dataIndex)
        {
            info.texture.mainTexture = null;
            info.texture.gameObject.SetActive(false);
        }
        else
        {
            if(w.texture == null)
            {
                info.texture.mainTexture = null;
                info.texture.gameObject.SetActive(false);
            }
            else
            {
                info.texture.gameObject.SetActive(true);
                info.texture.mainTexture = w.texture;
            }
        }
        w.Dispose();
    }

	/// <summary>
	/// Stops running downloads and empties the pending queue and list; mDownloads and mCoolTimes
	/// keep their entries.
	/// </summary>
	public void Dispose()
	{
		StopAllCoroutines();
		
		mRequestQue.Clear();
        mUserProfileList.Clear();
	}

    public class UserProfileInfo
    {
        public string url;
        public long remainTime;
        public int itemIndex;
        public int dataIndex;

        public UITexture texture;
        public UILabel timer;

        public UserProfileInfo(string url, int time, UITexture tex, UILabel timer, int itemIndex, int dataIndex)
        {
            this.url = url;
            this.remainTime = time;
            this.texture = tex;
            this.timer = timer;

            this.itemIndex = itemIndex;
            this.dataIndex = dataIndex;
        }

        /// <summary>
        /// This constructor leaves remainTime at 0 and timer null.
        /// </summary>
        public UserProfileInfo(string url, UITexture tex, int itemIndex, int dataIndex)
        {
            this.url = url;
            this.texture = tex;

            this.itemIndex = itemIndex;
            this.dataIndex = dataIndex;
        }
    }
}

internal static class CurrentMillis
{
    private static readonly DateTime Jan1St1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);    
    /// <summary>
    /// Divides elapsed milliseconds by 1000 with integer division, so the value is whole seconds
    /// since the Unix epoch: 1,500 ms gives 1.
    /// </summary>
    public static long Millis
    {
        get { return (long)((DateTime.UtcNow - Jan1St1970).TotalMilliseconds) / 1000; }
    }
}
