/*
 * A persistent singleton component that loads audio clips from Resources on demand and plays them
 * through child AudioSources. Each background-music path gets one looping source, and m_PlayBGM
 * tracks the current one, so PlayBGM stops the old track before starting a new one. Each effect
 * path keeps a pool of sources that grows by one whenever every existing source is busy. Per-path
 * volume and loop values are stored in dictionaries so that sources created later pick them up.
 * The on/off states, read from PlayerPrefs in Awake, gate playback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {

	// single
	private static SoundManager s_Instance = null;

	/// <summary>
	/// Resolves lazily: first any SoundManager already in the scene, otherwise a new GameObject
	/// with the component, so callers always get an object.
	/// </summary>
	public static SoundManager Instance
	{
		get
		{
			if ( s_Instance == null )
			{
				s_Instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
			}

			if( s_Instance == null )
			{
				GameObject go = new GameObject("SoundManager");
				s_Instance = go.AddComponent(typeof(SoundManager)) as SoundManager;
			}

			return s_Instance;
		}
	}

	/// <summary>
	/// The current background source, or null; PlayBGM compares its GameObject name with the
	/// requested path, which works because AddBGM names each GameObject after its path.
	/// </summary>
	public AudioSource m_PlayBGM;
    
    private Dictionary<string, AudioSource> m_listBGMSound = new Dictionary<string, AudioSource>();
    /// <summary>
    /// Effect pools keyed by resource path; AddFX appends to them and PlayFX searches them for an
    /// idle source.
    /// </summary>
    private Dictionary<string, List<AudioSource>> m_listFXSound = new Dictionary<string, List<AudioSource>>();
    /// <summary>
    /// Stored values per path outlive AllClear, so sources rebuilt later get the same volume and
    /// loop settings.
    /// </summary>
    private Dictionary<string, float> m_listVolume = new Dictionary<string, float>();
    private Dictionary<string, bool> m_listLoop = new Dictionary<string, bool>();

    private SoundState m_BgmState = SoundState.ON;
    private SoundState m_FxState = SoundState.ON;

    /// <summary>
    /// Playback time saved by StopBGM; PlayBGM applies it only when continueTime is true and resets
    /// it to zero after starting.
    /// </summary>
    private float m_BgmPauseTime;
    private float DEFAULT_VOLUME = 1f;
    
    void Awake()
    {
        DontDestroyOnLoad(this);

        // A missing key yields -1, which is treated like 1, so music defaults to on; any other
        // stored value turns it off.
        m_BgmState = PlayerPrefs.GetInt("option_music", -1) == 1 || PlayerPrefs.GetInt("option_music", -1) == -1 ? SoundState.ON : SoundState.OFF;
        m_FxState = PlayerPrefs.GetInt("option_sound", -1) == 1 || PlayerPrefs.GetInt("option_sound", -1) == -1 ? SoundState.ON : SoundState.OFF;

        // 기본 볼륨
        SetVolume(SoundData.BGM_GAME_FIRST, 0.3f);
        // No sources exist yet, so these calls only record values that AddBGM and AddFX apply when
        // they create sources.
        SetVolume(SoundData.BGM_GAME_SECOND, 0.2f);
        SetVolume(SoundData.BGM_LOBBY, 0.5f);

        SetVolume(SoundData.FX_LOBBY_GOTCHA_MIX, 0.7f);
        SetVolume(SoundData.FX_PLAY_ATTACK_SPRAY, 0.6f);

        // 기본 루프 설정
        SetLoop(SoundData.FX_BINGO_COIN_COUNT, true);
    }
    void LateUpdate()
    {
    }

    private void OnApplicationQuit()
    {
        s_Instance = null;
    }

    public void AllClear()
    {
        // Destroys every child source; the pools are cleared so later plays rebuild sources, while
        // the stored volume and loop values are kept.
        foreach (Transform child in this.transform)
        {
            GameObject.DestroyObject(child.gameObject);
        }
        m_listBGMSound.Clear();
        m_listFXSound.Clear();

        m_BgmPauseTime = 0;
        m_PlayBGM = null;
    }

    public void AddBGM(string sound)
    {
        GameObject obj = new GameObject(sound);
        obj.transform.parent = this.transform;
        AudioSource sourceSound = obj.AddComponent<AudioSource>();

        // Resources.Load with `as` gives null when the path does not load as an AudioClip, yet the
        // source is still created and registered.
        sourceSound.GetComponent<AudioSource>().clip = Resources.Load(sound) as AudioClip;
        sourceSound.rolloffMode = AudioRolloffMode.Linear;
        sourceSound.volume = m_listVolume.ContainsKey(sound) ? m_listVolume[sound] : DEFAULT_VOLUME;
        sourceSound.loop = true;

        m_listBGMSound[sound] = sourceSound;
    }

    /// <summary>
    /// Appends count new sources to the pool; a count of zero or less only ensures that the list
    /// exists.
    /// </summary>
    public void AddFX(string sound, int count)
    {
        // 리스트가 없는경우.
        if(!m_listFXSound.ContainsKey(sound) || m_listFXSound[sound] == null)
        {
            m_listFXSound[sound] = new List<AudioSource>();
        }

        for(int i = 0 ; i < count; i++) // count 만큼 반복.
        {
            GameObject obj = new GameObject(sound);
            obj.transform.parent = this.transform;
            AudioSource sourceSound = obj.AddComponent<AudioSource>();

            sourceSound.GetComponent<AudioSource>().clip = Resources.Load(sound) as AudioClip;
            sourceSound.rolloffMode = AudioRolloffMode.Linear;
            sourceSound.volume = m_listVolume.ContainsKey(sound) ? m_listVolume[sound] : DEFAULT_VOLUME;
            // Effects default to not looping, whereas AddBGM always loops.
            sourceSound.loop = m_listLoop.ContainsKey(sound) ? m_listLoop[sound] : false;
            m_listFXSound[sound].Add(sourceSound);
        }
    }

    public void SetLoop(string sound, bool isLoop)
    {
        if (m_listFXSound.ContainsKey(sound))
        {
            foreach (var item in m_listFXSound[sound])
            {
                item.loop = isLoop;
            }
        }
        m_listLoop[sound] = isLoop;
    }

    /// <summary>
    /// Updates effect sources that already exist for the path and stores the value for later ones;
    /// background sources that already exist are not changed.
    /// </summary>
    public void SetVolume(string sound, float volume)
    {
        if (m_listFXSound.ContainsKey(sound))
        {
            foreach (var item in m_listFXSound[sound])
            {
                item.volume = volume;
            }
        }
        m_listVolume[sound] = volume;
    }

    public float GetVolume(string sound)
    {
        if (m_listVolume.ContainsKey(sound))
        {
            return m_listVolume[sound];
        }

        // Same as DEFAULT_VOLUME for paths with no stored volume.
        return 1;
    }

    /// <summary>
    /// Changing state neither stops nor starts anything; it only gates later PlayBGM, PlayFX and
    /// PlayOneShot calls.
    /// </summary>
    public void SetBgmState(SoundState state)
    {
        m_BgmState = state;
    }
    public void SetFxState(SoundState state)
    {
        m_FxState = state;
    }

    public void PlayBGM(string sound, bool continueTime = false)
    {
        if(m_BgmState == SoundState.ON) // 사운드 켜져있는 상태에만 실행 됨 ON
        {
            // 플레이 중인 bgm 이면 리턴
            if(m_PlayBGM != null && m_PlayBGM.name.Equals(sound))
            {
                return;
            }

            if (m_listBGMSound.ContainsKey(sound))
            {
                AudioSource source = m_listBGMSound[sound];

                if (source != null)
                {
                    // 플레이 중인 bgm 이 있으면 stop
                    StopBGM();

                    m_PlayBGM = source;

                    if (continueTime)
                    {
                        m_PlayBGM.time = m_BgmPauseTime;
                    }
                    
                    m_PlayBGM.Play();

                    m_BgmPauseTime = 0;

                    return;
                }
            }

            // 리스트에 없으면 만들어서 실행한다
            AddBGM(sound);
            // The second call finds the source that AddBGM just registered, so the recursion goes
            // only one level deep.
            PlayBGM(sound);
        }

    }
    
    public void StopBGM()
    {
        if(m_PlayBGM != null)
        {
            m_BgmPauseTime = m_PlayBGM.time;
            m_PlayBGM.Stop();
            m_PlayBGM = null;
        }
    }

    public void PlayFX(string sound)
    {
        if (m_FxState == SoundState.ON)
        {

            if (m_listFXSound.ContainsKey(sound))
            {
                // 플레이 중이지 않은 타입의 리스트가 있을시.
                foreach(var source in m_listFXSound[sound])
                {
                    // Example: with two sources for a path both playing, none is idle, AddFX adds
                    // a third and the recursive call plays it, so the pool grows to the peak
                    // number of overlapping plays.
                    if(!source.isPlaying)
                    {
                        source.Play();
                        return;
                    }
                }
            }

            // 리스트에 없으면 만들어서 실행한다
            AddFX(sound, 1);
            PlayFX(sound);
        }
    }

    public void PlayOneShot(string sound, float volume = 1)
    {
        if (m_FxState == SoundState.ON)
        {
            // Not pooled, and the stored per-path volume is not applied here.
            NGUITools.PlaySound(Resources.Load(sound) as AudioClip, volume);
        }
    }

    public void PlayLanguageSound(string language, string soundName)
    {
        // Builds a path such as "Sounds/<language>/m_<soundName>".
        PlayOneShot("Sounds/" + language + "/m_" + soundName);
    }

    /// <summary>
    /// Stops only the first playing source found for the path, so each call stops one instance.
    /// </summary>
    public void StopFX(string sound)
    {
        if (m_listFXSound.ContainsKey(sound))
        {
            foreach (var source in m_listFXSound[sound])
            {
                if (source.isPlaying)
                {
                    source.Stop();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// 스킬 표시하고 딜레이 후에 실행  
    /// BGM 을 StopBGM() 하기때문에 StopBGM() 하기 전에  
    /// 선행 표시할 경우 사용 
    /// </summary>
    /// <param name="sound"></param>
    /// <param name="delayTime"></param>
    public void DelayPlayFX(string sound, float delayTime)
    {
        // The coroutine runs on this component, so StopAllCoroutines in AllStopFx cancels pending
        // delayed plays.
        StartCoroutine(IENUMDelayPlayFX(sound, delayTime));
    }

    IEnumerator IENUMDelayPlayFX(string sound, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        PlayFX(sound);
    }

    public void AllStopFx()
    {
        foreach (var sources in m_listFXSound)
        {
            foreach (var source in sources.Value)
            {
                if (source.isPlaying)
                {
                    source.Stop();
                }
            }
        }

        // Also cancels delayed effects that have not started yet.
        StopAllCoroutines();
    }

    public bool IsPlayingFX(string sound)
    {
        if (m_listFXSound.ContainsKey(sound))
        {
            foreach (var source in m_listFXSound[sound])
            {
                if (source.isPlaying)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// An empty name asks whether any registered background source is playing; a named check needs
    /// the path to be registered and playing. Both return false when no track is current.
    /// </summary>
    public bool IsPlayingBGM(string sound = "")
    {
        if (m_PlayBGM == null)
        {
            return false;
        }

        if (sound == string.Empty)
        {
            foreach (var source in m_listBGMSound)
            {
                if (source.Value != null && source.Value.isPlaying)
                {
                    return true;
                }
            }
        }

        if (m_listBGMSound.ContainsKey(sound) && m_listBGMSound[sound].isPlaying)
        {
            return true;
        }

        return false;
    }
}
