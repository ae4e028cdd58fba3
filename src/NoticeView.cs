/*
 * Shows event notice images one at a time. On enable it copies the pending URL sets from
 * GameDataHandler and shows the loading screen. ShowNotice then runs the DownLoader coroutine once
 * per URL, and each run takes the image from the texture cache or the network. Each success
 * appends a texture and its click URL, removes the front URL and calls ShowNotice again. When the
 * queue is empty, SetNotice shows the front image or switches to the Lobby view. Closing an image
 * drops the front pair and shows the next one.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GameData;

public class NoticeView : ViewBase
{
    EventNoticeItem mNoticeItem;
    WebViewObject mWebViewObject;

    /// <summary>
    /// mDownLoadUrls is a queue consumed from index 0. mTextures and mClickUrls stay parallel:
    /// entry i of one belongs to entry i of the other.
    /// </summary>
    List<GameNoticeData.itemSet> mDownLoadUrls = new List<GameNoticeData.itemSet>();
    List<Texture2D> mTextures = new List<Texture2D>();
    List<string> mClickUrls = new List<string>();

    /// <summary>
    /// Awakes this instance.
    /// </summary>
    private void Awake()
    {
        mNoticeItem = transform.FindChild("EventNotice").GetComponent<EventNoticeItem>();
        mWebViewObject = transform.Find("WebViewObject").GetComponent<WebViewObject>();
        mWebViewObject.SetBottomBar(false);

        // Writes 1 only when the key is absent, so a 0 stored by OnCheckShow survives later
        // Awakes.
        if (!GameDataHandler.instance.mUserInfo.mEncryptPlayPrefs.HasKey("evnet_noti_flag"))
        {
            GameDataHandler.instance.mUserInfo.mEncryptPlayPrefs.SetInt("evnet_noti_flag", 1);
        }

        // Clicking the notice item sends the OnClickItem message to this object.
        mNoticeItem.GetComponent<UIButtonMessage>().target = gameObject;
        mNoticeItem.GetComponent<UIButtonMessage>().functionName = "OnClickItem";
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CloseWebview();
        }
    }

    /// <summary>
    /// 이벤트 공지사항 데이터 셋팅
    /// </summary>
    private void OnEnable()
    {
        // Clearing all three lists first means reopening the view starts from scratch and does not
        // append to the previous run.
        mClickUrls.Clear();
        mTextures.Clear();
        mDownLoadUrls.Clear();
        mWebViewObject.OnDestroy();

        for (int i = 0; i < GameDataHandler.instance.mNoticeData.mEventNoticeUrlSets.Count; i++)
        {
            mDownLoadUrls.Add(GameDataHandler.instance.mNoticeData.mEventNoticeUrlSets[i]);
        }

        ViewManager.Instance().ShowLoading(true);
        ViewManager.Instance().FadeScreen(false, null, string.Empty);

        ShowNotice();
    }

    private void OnDisable()
    {
        mWebViewObject.OnDestroy();
    }

    public void CloseWebview()
    {
        if (mWebViewObject != null && mWebViewObject.IsVisible)
        {
            Util.CloseWebview(mWebViewObject);
            ViewManager.Instance().HideMessage();
        }
    }

    /// <summary>
    /// 공지사항 보여주기
    /// </summary>
    private void ShowNotice()
    {
        // Each successful download calls back into this method, so the queue drains one URL at a
        // time. Loading is hidden only once it is empty.
        if (mDownLoadUrls.Count > 0)
        {
            StartCoroutine(DownLoader());
        }
        else
        {
            SetNotice();
            ViewManager.Instance().ShowLoading(false);
        }
    }

    /// <summary>
    /// 셋팅
    /// </summary>
    private void SetNotice()
    {
        if (mTextures.Count > 0)
        {
            // Only the front pair is displayed. OnClickClose removes it so the next pair becomes
            // index 0.
            mNoticeItem.SetData(mTextures[0], mClickUrls[0], false);
        }
        else
        {
            // Reached when nothing loaded or every image has been closed. Control then passes to
            // the Lobby view.
            ViewManager.Instance().isVisibleMessageBox();
            ViewManager.Instance().ActivieView("Lobby");
        }
    }

    private void OnClickItem()
    {
        // An empty click URL does nothing. Otherwise the webview opens, with CloseWebview named as
        // its close callback.
        if (!String.IsNullOrEmpty(mClickUrls[0]))
        {
            Util.ShowWebview(mWebViewObject, mClickUrls[0], true, gameObject, "CloseWebview");
        }
    }

    /// <summary>
    /// Reopen.
    /// </summary>
    public void ReConnect()
    {
        // A failed download leaves its URL at the front of the queue, so this retries the same
        // image.
        StartCoroutine(DownLoader());
    }


    /// <summary>
    /// 리소스 다운로드
    /// </summary>
    IEnumerator DownLoader()
    {
        // A cache hit, found by the trimmed URL key, skips the network and goes straight to the
        // next URL.
        Texture2D CacheTexture = TextureCacheDir.LoadTexture(TextureCacheDir.TrimURLKey(mDownLoadUrls[0].url));

        if (CacheTexture != null)
        {
            mClickUrls.Add( mDownLoadUrls[0].clickUrl);
            mTextures.Add(CacheTexture);
            mDownLoadUrls.RemoveAt(0);

            ShowNotice();

            yield break;
        }

        bool isTimeOut = false;
        float startTime = Time.time;
        WWW w = new WWW(mDownLoadUrls[0].url);

        // Polls every 0.5 s and gives up at the first check past 11 s. The checks fall at about 0,
        // 0.5, …, 11.0 and 11.5, so it gives up at roughly 11.5 s.
        while (!w.isDone)
        {
            if (Time.time - startTime > 11f)
            {
                isTimeOut = true;
                break;
            }
            yield return new WaitForSeconds(0.5f);
        }

        if (isTimeOut)
        {
            ViewManager.Instance().ShowMessagePopup(MessageTitleType.NETWORK_ERROR,
                                                    MessageButtonType.OK,
                                                    StringTable.NETWORK_ERROR_FAILED_DATA_UPDATE);
            // Both popup callbacks are ReConnect, so either button retries.
            ViewManager.Instance().SetMethod(ReConnect, ReConnect);
            w.Dispose();
        }
        else if (!System.String.IsNullOrEmpty(w.error))
        {
            ViewManager.Instance().ShowMessagePopup(MessageTitleType.ERROR,
                MessageButtonType.OK,
                StringTable.SERVER_NULL_ERROR);
            ViewManager.Instance().SetMethod(ReConnect, ReConnect);
            w.Dispose();
        }
        else
        {
            // Stores the download under the same trimmed key that the cache lookup above uses, so
            // the next enable hits the cache.
            TextureCacheDir.SetTexture(TextureCacheDir.TrimURLKey(mDownLoadUrls[0].url), w.texture);

            mClickUrls.Add(mDownLoadUrls[0].clickUrl );
            mTextures.Add(w.texture);
            mDownLoadUrls.RemoveAt(0);

            w.Dispose();
            ShowNotice();
        }

        w = null;
    }

    /// <summary>
    /// EventNoticeItem > UIEventTrigger > OnClick
    /// </summary>
    public void OnClickClose()
    {
        // Removing from both lists together keeps them aligned.
        if (mTextures.Count > 0)
        {
            mTextures.RemoveAt(0);
        }

        if (mClickUrls.Count > 0)
        {
            mClickUrls.RemoveAt(0);
        }

        SetNotice();
    }

    /// <summary>
    /// EventView > ButtonBar > Toggle > OnChange
    /// </summary>
    public void OnCheckShow()
    {
        // When the toggle is on, notices are turned off and today's date is saved as a six-digit
        // yyMMdd string. When it is off, only the flag returns to 1.
        if (transform.FindChild("EventViewBottomBar/Btn_NotShow").GetComponent<UIToggle>().value)
        {
            GameDataHandler.instance.mUserInfo.mEncryptPlayPrefs.SetInt("evnet_noti_flag", 0);
            GameDataHandler.instance.mUserInfo.mEncryptPlayPrefs.SetString("event_not_show_noti_save_time", DateTime.Now.ToString("yyMMdd"));
        }
        else
        {
            GameDataHandler.instance.mUserInfo.mEncryptPlayPrefs.SetInt("evnet_noti_flag", 1);
        }
    }

    public WebViewObject GetWebView()
    {
        return mWebViewObject;
    }

    protected override VisibleFlag GetInitialVisible()
    {
        return VisibleFlag.INVISIBLE;
    }

    public override void OnUpdate()
    {
    }

    public override void OnUpdate(int flag, object[] param)
    {
    }

    protected override void CloseView()
    {
    }

}
