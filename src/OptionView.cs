/*
 * An options screen. It holds music and sound toggles stored in PlayerPrefs, a help link, a
 * message-block toggle and a language picker popup. Awake sets the language button sprites, Start
 * wires the callbacks and fills the labels, and each enable refreshes the user number. The chosen
 * language is held in mSelectedLanguage until it is confirmed. Confirming writes it to GameInfo
 * and quits the application. The popup GameObject sits in a static field so other code can ask
 * whether it is open.
 */
using UnityEngine;
using System;
using GameData;

public class OptionView : ViewBase
{
    WebViewObject mWebViewObject;

    /// <summary>
    /// Static so IsShowLangePopup works without an instance. It is assigned in Start, so it stays
    /// null until some OptionView has started.
    /// </summary>
    static GameObject mLanguagePopup = null;
    /// <summary>
    /// The pending language choice. Cancelling leaves GameInfo.SELECTED_LANGUAGE untouched.
    /// </summary>
    string mSelectedLanguage = string.Empty;

    /// <summary>
    /// Awake
    /// </summary>
    private void Awake()
    {
        // The button sprites are set only here, from the language active when the object wakes.
        SetLanguageButton();
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        UIToggle Toggle_Music = transform.FindChild("Toggle_Music").GetComponent<UIToggle>();
        // The release handler toggles the stored preference itself and does not read the toggle's
        // value.
        Toggle_Music.GetComponent<UIEventTrigger>().onRelease.Add( new EventDelegate( this, "OnClickMusic" ) );
        // -1 means the key was never saved. It is treated like 1, so music starts on by default.
        // The sound toggle below uses the same rule.
        int iMusicOption = PlayerPrefs.GetInt("option_music", -1);
        Toggle_Music.value = (iMusicOption == 1 || iMusicOption == -1);

        UIToggle Toggle_Sound = transform.FindChild("Toggle_Sound").GetComponent<UIToggle>();
        Toggle_Sound.GetComponent<UIEventTrigger>().onRelease.Add(new EventDelegate(this, "OnClickSound"));
        int iSoundOption = PlayerPrefs.GetInt("option_sound", -1);
        Toggle_Sound.value = (iSoundOption == 1 || iSoundOption == -1);

        UIButtonMessage Button_Help = transform.FindChild("Btn_Help").GetComponent<UIButtonMessage>();
        Button_Help.target = gameObject;
        Button_Help.functionName = "OnClickHelp";

        UIButtonMessage Button_Language = transform.FindChild("Btn_Language").GetComponent<UIButtonMessage>();
        Button_Language.target = gameObject;
        Button_Language.functionName = "OnClickLanguage";

        mWebViewObject = transform.Find("WebViewObject").GetComponent<WebViewObject>();
        mLanguagePopup = transform.Find("LanguagePopup").gameObject;

        // The version label is a fixed prefix followed by the user's locale string.
        transform.FindChild("Label_Version").GetComponent<UILabel>().text = "3.0.0_" + UserData.Instance.mLocale;

        transform.FindChild("Label_GameSetting").GetComponent<UILabel>().text = StringTable.LOBBY_OPTION_GAMESETTING_WORD;
        transform.FindChild("Label_GameInfo").GetComponent<UILabel>().text = StringTable.LOBBY_OPTION_GAMEINFO_WORD;
        transform.FindChild("Label_Music").GetComponent<UILabel>().text = StringTable.LOBBY_OPTION_MUSIC_WORD;
        transform.FindChild("Label_Sound").GetComponent<UILabel>().text = StringTable.LOBBY_OPTION_SOUND_WORD; 
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update()
    {
        // Escape closes any open webview and also hides the language popup if it is showing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CloseWebView();

            if (mLanguagePopup.activeSelf)
            {
                mLanguagePopup.SetActive(false);
            }
        }
    }

    /// <summary>
    /// OnEnable
    /// </summary>
    private void OnEnable()
    {
        // The user number is reread on every enable, unlike the one-time setup in Start.
        Initialize();
    }

    private void OnDisable()
    {
        CloseWebView();
    }

    public static bool IsShowLangePopup()
    {
        // True only when the popup has been assigned and is currently active.
        if(mLanguagePopup != null && mLanguagePopup.activeSelf )
        {
            return true;
        }

        return false; 
    }

    private void CloseWebView()
    {
        if (mWebViewObject != null && mWebViewObject.IsVisible)
        {
            Util.CloseWebview(mWebViewObject);
            ViewManager.Instance().HideMessage();
        }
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

    private void Initialize()
    {
        UILabel Label_UserNumber = transform.FindChild("Label_UserNumber").GetComponent<UILabel>();
        Label_UserNumber.text = UserData.Instance.UserId;
    }

    public void OnClickKakaoLogout()
    {
    }

    private void OnClickHelp()
    {
        Application.OpenURL("https://www.facebook.com/examplepage/");
    }

    private void SetLanguageButton()
    {
        UIImageButton Button_Language = transform.FindChild("Btn_Language").GetComponent<UIImageButton>();

        // Hover and disabled reuse the normal sprite. A language matching none of the three
        // branches leaves the sprites as they were.
        if (GameData.GameInfo.SELECTED_LANGUAGE == "English")
        {
            Button_Language.normalSprite = "05[option]_04_language(eng)_1nomal";
            Button_Language.hoverSprite = "05[option]_04_language(eng)_1nomal";
            Button_Language.pressedSprite = "05[option]_04_language(eng)_2click";
            Button_Language.disabledSprite = "05[option]_04_language(eng)_1nomal";
        }
        else if (GameData.GameInfo.SELECTED_LANGUAGE == "Korean")
        {
            Button_Language.normalSprite = "05[option]_04_language(kor)_1nomal";
            Button_Language.hoverSprite = "05[option]_04_language(kor)_1nomal";
            Button_Language.pressedSprite = "05[option]_04_language(kor)_2click";
            Button_Language.disabledSprite = "05[option]_04_language(kor)_1nomal";
        }
        else if (GameData.GameInfo.SELECTED_LANGUAGE == "Japanese")
        {
            Button_Language.normalSprite = "05[option]_04_language(jpn)_1nomal";
            Button_Language.hoverSprite = "05[option]_04_language(jpn)_1nomal";
            Button_Language.pressedSprite = "05[option]_04_language(jpn)_2click";
            Button_Language.disabledSprite = "05[option]_04_language(jpn)_1nomal";
        }
    }

    public void OnClickLanguage()
    {
        SoundManager.Instance.PlayFX(SoundData.FX_COMMON_DEFAULT_CLICK);

        mLanguagePopup.SetActive(true);
        mSelectedLanguage = GameData.GameInfo.SELECTED_LANGUAGE;

        // Exactly one toggle is on when the current language is one of the three. Otherwise all
        // three are off.
        mLanguagePopup.transform.FindChild("Content/toggle_eng").GetComponent<UIToggle>().value = (GameData.GameInfo.SELECTED_LANGUAGE == "English" ? true : false);
        mLanguagePopup.transform.FindChild("Content/toggle_kor").GetComponent<UIToggle>().value = (GameData.GameInfo.SELECTED_LANGUAGE == "Korean" ? true : false);
        mLanguagePopup.transform.FindChild("Content/toggle_jpn").GetComponent<UIToggle>().value = (GameData.GameInfo.SELECTED_LANGUAGE == "Japanese" ? true : false);
    }

    public void OnConfirmKor()
    {
        // The OnConfirm* handlers only record a choice. Nothing is applied until
        // OnConfirmLanguage.
        mSelectedLanguage = "Korean";
    }

    public void OnConfirmEng()
    {
        mSelectedLanguage = "English";        
    }

    public void OnConfirmJpn()
    {
        mSelectedLanguage = "Japanese";
    }

    public void OnCancelLanguage()
    {
        mLanguagePopup.SetActive(false);
    }

    public void OnConfirmLanguage()
    {
        // If no language toggle was clicked, this writes back the value copied in OnClickLanguage.
        // The application then quits.
        GameData.GameInfo.SELECTED_LANGUAGE = mSelectedLanguage;
        Application.Quit();
    }

    /* OnClickKakaoRecieve
     * 카톡 메시지 수신
     * */
    public void OnClickKakaoReceive() //Toggle > OnChange()
    {
		SoundManager.Instance.PlayFX(SoundData.FX_COMMON_CHECK);

        // OK flips the block flag.
        System.Action onClickKakaoReceive = () => {
            UserData.Instance.IsMessageBlock = !UserData.Instance.IsMessageBlock;
        };

        System.Action cancelKakaoReceiveSet = () => {
            // Cancel resets the toggle to the inverse of the unchanged block flag, undoing the
            // click.
            transform.FindChild("Toggle_KakaoReceive").GetComponent<UIToggle>().value = !UserData.Instance.IsMessageBlock;
        };

        string sMessage = string.Empty;

        // The prompt text is chosen from the state before any flip.
        if (UserData.Instance.IsMessageBlock)
        {
            sMessage = StringTable.ACCEPT_ON_BLOCK_MESSAGE;
        }
        else
        {
            sMessage = StringTable.ACCEPT_OFF_BLOCK_MESSAGE;
        }

        ViewManager.Instance().ShowMessagePopup(MessageTitleType.NOTICE, MessageButtonType.OK_CANCEL, sMessage);
        ViewManager.Instance().SetMethod(onClickKakaoReceive, cancelKakaoReceiveSet);
    }

    public void OnClickMusic()
    {
        SoundManager.Instance.PlayFX(SoundData.FX_COMMON_CHECK);

        int iMusicOpt = PlayerPrefs.GetInt("option_music", -1);

        // Turning music off saves 0, sets the state to OFF and stops the BGM. Turning it on saves
        // 1, sets ON and plays BGM_LOBBY.
        if (iMusicOpt == 1 || iMusicOpt == -1)
        {
            PlayerPrefs.SetInt("option_music", 0);
            SoundManager.Instance.SetBgmState(SoundState.OFF);
            SoundManager.Instance.StopBGM();
        }
        else
        {
            PlayerPrefs.SetInt("option_music", 1);
            SoundManager.Instance.SetBgmState(SoundState.ON);
            SoundManager.Instance.PlayBGM(SoundData.BGM_LOBBY, true);
        }
    }

    public void OnClickSound()
    {
        int iSoundOpt = PlayerPrefs.GetInt("option_sound", -1);

        // When turning sound off, the click FX plays before the state goes OFF. When turning it
        // on, it plays after the state goes ON.
        if (iSoundOpt == 1 || iSoundOpt == -1)
        {
            SoundManager.Instance.PlayFX(SoundData.FX_COMMON_CHECK);
            PlayerPrefs.SetInt("option_sound", 0);
            SoundManager.Instance.SetFxState(SoundState.OFF);
        }
        else
        {
            PlayerPrefs.SetInt("option_sound", 1);
            SoundManager.Instance.SetFxState(SoundState.ON);
            SoundManager.Instance.PlayFX(SoundData.FX_COMMON_CHECK);
        }
    }
}
