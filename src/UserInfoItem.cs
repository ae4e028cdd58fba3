/*
 * Fills one player slot in a list from a CPeerInfo: name, flag, ticket card, stamp and profile
 * picture. Initialize must run first to cache the child widgets the other methods use. Bots,
 * marked by the profile value npc, get a random cell of a local fake texture, checked against the
 * cells already recorded in the in-game info. Other players' pictures are downloaded. Reset
 * empties the slot and Rock shows it as locked.
 */
using UnityEngine;
using System;
using System.Collections;

public class UserInfoItem : MonoBehaviour
{
    [HideInInspector]
    public UITexture mPicture;
    [HideInInspector]
	public UISprite mStamp;
    [HideInInspector]
	public UISprite mCard;
    [HideInInspector]
	public UISprite mRowState;
    [HideInInspector]
	public UISprite mBackground;
    [HideInInspector]
	public UILabel mName;
    [HideInInspector]
    public UISprite mNationalFlag;
    public UISprite mFrame;

    private Texture2D mFakeTexture;

    /// <summary>
    /// Loads the fake profile sheet once; each bot shows one cell of it.
    /// </summary>
    void Awake()
    {
        mFakeTexture = Resources.Load("Textures/etc/Fake_profile") as Texture2D;
    }
    
    void Start () 
	{
	}

    void Update ()
    {
    }

	/// <summary>
	/// Caches the child widgets. This must run before SetData, Reset or Rock, which use these
	/// fields without checks.
	/// </summary>
	public void Initialize()
	{
		mPicture = transform.FindChild("Picture").GetComponent<UITexture>();
        mBackground = transform.FindChild("Background").GetComponent<UISprite>();
		mStamp = transform.FindChild("Stamp").GetComponent<UISprite>();
		mCard = transform.FindChild("Card").GetComponent<UISprite>();
		mRowState = transform.FindChild("RowState").GetComponent<UISprite>();
		mName = transform.FindChild("Label_Name").GetComponent<UILabel>();
        mFrame = transform.FindChild("Frame").GetComponent<UISprite>();
        mNationalFlag = transform.FindChild("NationalFlag").GetComponent<UISprite>();
	}

    /// <summary>
    /// Waits the given seconds, then calls SetData. The coroutine belongs to this component, so it
    /// ends if the object is deactivated before the wait is over.
    /// </summary>
    public void DelaySetData(float time , CPeerInfo info)
    {
        StartCoroutine(delaySetData(time, info));
    }

    IEnumerator delaySetData(float time, CPeerInfo info)
    {
        yield return new WaitForSeconds(time);
        SetData(info);
    }

    // data 로 셋팅 (로비, 방에서 해당)
    public void SetData(CPeerInfo info)
    {
        mPicture.mainTexture = null;
        mBackground.spriteName = "01[common]_05_list-box_1white(re-0421)_gameroom";
        mBackground.MakePixelPerfect();

        mName.text = Util.GetLimitStringByByte(info.m_strUserNickName, 14);
        mNationalFlag.spriteName = LocaleTableData.GetSpriteName(info.m_NationCode);
        mName.MakePixelPerfect();

        mName.gameObject.SetActive(true);
        mNationalFlag.gameObject.SetActive(true);

        SetCard(info.m_iTicket);
        SetStamp(info.m_iStamp);
        
        mFrame.gameObject.SetActive(true);
        
        // The full texture rect is the default; only the bot branch narrows it to one cell.
        mPicture.uvRect = new Rect(0,0,1,1);
        mPicture.mainTexture = null;

        // With an empty profile value the picture stays cleared, while the name, flag, card and
        // stamp are already set.
        if(!string.IsNullOrEmpty(info.m_ProfileImage))
        {
            // 봇이면
            if(info.m_ProfileImage.Equals("npc"))
            {
                mPicture.mainTexture = mFakeTexture;
                mPicture.gameObject.SetActive(true);

                // Random.Range with ints excludes 29, giving 0 to 28 on each axis, and 29 cells of
                // 0.0345 span the sheet. For x 10 and y 3 the rect starts at (0.345, 0.1035).
                int x = UnityEngine.Random.Range(0, 29);
                int y = UnityEngine.Random.Range(0, 29);
                
                Rect uvRect = new Rect(0.0345f * x, 0.0345f * y, 0.0345f, 0.0345f);
                // Bots get a random flag in place of the one from their nation code, and that same
                // flag is stored with the rect.
                string nationSpriteName = LocaleTableData.GetRandomSpriteName();
                
                mNationalFlag.spriteName = nationSpriteName;
                mNationalFlag.MakePixelPerfect();

                GameData.FakeTextureData td = new GameData.FakeTextureData(info.m_strUserNickName, uvRect, nationSpriteName);
                
                // Draws new cells while AlreadySettingUv returns true for this data, then adds the
                // accepted data to mFakeTextureDatas.
                while(GameDataHandler.instance.mInGameInfo.AlreadySettingUv(td))
                {
                    x = UnityEngine.Random.Range(0, 29);
                    y = UnityEngine.Random.Range(0, 29);
                    uvRect = new Rect(0.0345f * x, 0.0345f * y, 0.0345f, 0.0345f);
                    td = new GameData.FakeTextureData(info.m_strUserNickName, uvRect, nationSpriteName);
                }

                GameDataHandler.instance.mInGameInfo.mFakeTextureDatas.Add(td);
                mPicture.uvRect = uvRect;
            }
            else
            {
                if(string.IsNullOrEmpty(info.m_ProfileImage))
                {
                    return;
                }

                // The literal text "null" is treated like no image, leaving the picture cleared.
                if(info.m_ProfileImage.Equals("null"))
                {
                    return;
                }

                // Any other value is passed to Util.DownLoadProFilePicture together with the
                // picture widget.
                StartCoroutine(Util.DownLoadProFilePicture(info.m_ProfileImage, mPicture));
            }
        }
    }

    /// <summary>
    /// Clears the slot as Reset does, then shows the locked background.
    /// </summary>
    public void Rock()
    {
        Reset();
        mBackground.spriteName = "01[common]_05_list-box_4black(gameroom-lock)";
    }

    /// <summary>
    /// Blanks the sprites and name and hides the flag, name, picture, row state and frame. The
    /// background sprite keeps its current value.
    /// </summary>
    public void Reset()
    {
        mStamp.spriteName = string.Empty;
        mCard.spriteName = string.Empty;
        mName.text = string.Empty;
        mNationalFlag.gameObject.SetActive(false);
        mName.gameObject.SetActive(false);
        mPicture.gameObject.SetActive(false);
        mRowState.gameObject.SetActive(false);
        mFrame.gameObject.SetActive(false);
    }

	//display on user information
	private void SetStamp(int stamp)
	{
		// Looks up the StampTableData row whose index column equals the stamp number and uses its
		// small mark sprite.
		mStamp.spriteName = MgrTable.GetValue<StampTableData>("index", stamp.ToString()).markSpriteName_small;
		mStamp.MakePixelPerfect();
	}
	
	private void SetCard(int card)
	{
		// Card values other than 1 and 2 show no card, as after Reset.
		switch(card)
		{
		case 1:
			mCard.spriteName = "06[gameroom]_04_card_1_userinfo";
			break;
		case 2:
			mCard.spriteName = "06[gameroom]_04_card_2_userinfo";
			break;
		default:
			mCard.spriteName = string.Empty;
			break;
		}

        mCard.MakePixelPerfect();
	}
}
