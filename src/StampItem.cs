using UnityEngine;

/// <summary>
/// Store list entry for one purchasable stamp; it keeps the user stamp data and the table row it
/// shows.
/// </summary>
public class StampItem : MonoBehaviour
{
	public UISprite					mBackground;		// [1] 배경 이미지
	public UIImageButton			mBtn;				// [1] 구매 버튼
	public UILabel					mCountText;			// [1] 수량 텍스트
	public UILabel					mPriceText;			// [1] 구매 가격 텍스트
    public UILabel                  mBuyCountText;      // [1] 남은수량 텍스트
    public GameObject               mCountBg;           // [1] 배경
    public UILabel                  mSalePriceText;     // [1] 세일 가격 텍스트
    public UISprite                 mSaleSprite;        // [1] 할인 스프라이트
    public UISprite                 mSaleLineSprite;    // [1] 할인 라인 스프라이트

    public UILabel                  mDefaultText;       // [1] 스킬 목표
    public UILabel                  mSkillText;         // [1] 스킬
    public UILabel                  mDescriptionText;   // [1] 스킬 설명

	// [1] 이벤트 할인 텍스트
	public static string[] StampEventPrice = 
		new string[] {"", "04[store]_07_stamplist_2blackwood_event_cost", "", "04[store]_07_stamplist_4stone(re-0507)_event_cost", 
		"04[store]_07_stamplist_5waxseal(re-0507)_event_cost", "", "", "", "", "", "", "", ""};
	// [1] 이벤트 특성
	public static bool[] StampEventFlag = 
		new bool[] {false, false, false, false, false, false, false, false, false, false, false, false, false};
	// [1] 할인 구매가
    public static int[] SaleBuyPrice =
        new int[] {0, 1000, 1000, 3000, 4000, 0, 0, 0, 0, 0, 0, 0, 0};

    private GameData.StampData mStampData = null;
    private StampTableData mStampTableData = null;

    void Awake()
    {
        // Child objects "Background", "Btn_Buy" and "PriceText" must exist, or Awake throws; only
        // these three fields are bound here, the rest rely on inspector assignment.
        mBackground = transform.FindChild("Background").GetComponent<UISprite>();
		mBtn = transform.FindChild("Btn_Buy").GetComponent<UIImageButton>();
		mPriceText = transform.FindChild("PriceText").GetComponent<UILabel>();
    }

    /// <summary>
    /// 스탬프 인덱스 정보 반환, 고유 값
    /// </summary>
    /// <returns>스탬프 인덱스</returns>
    public int GetIndex()
    {
        // Throws until the two-argument SetData has supplied table data.
        return mStampTableData.index;
    }

    /// <summary>
    /// 스탬프 수량 정보 반환, 1 개 고정
    /// </summary>
    /// <returns></returns>
    public int GetCount()
    {
		return 1;
    }

    /// <summary>
    /// 스탬프 테이블 정보 반환
    /// </summary>
    /// <returns>스탬프 테이블 정보</returns>
    public StampTableData GetTableData()
    {
		return mStampTableData;
    }

    /// <summary>
    /// 스탬프 유저 데이터 반환
    /// </summary>
    /// <returns>스탬프 유저 데이터</returns>
	public GameData.StampData GetData()
    {
		return mStampData;
	}

	/// <summary>
	/// 스탬프 유저 정보 설정
	/// </summary>
	/// <param name="stampData">스탬프 유저 데이터</param>
	public void SetData(GameData.StampData stampData)
    {
        mStampData = stampData;
	}

	/// <summary>
	/// 스탬프 테이블 정보 설정
	/// </summary>
	/// <param name="stampData">스탬프 유저 정보</param>
	/// <param name="stampTableData">스탬프 테이블 정보</param>
	public void SetData(GameData.StampData stampData, StampTableData stampTableData)
	{
		// Table data must be non-null, as its sprite name is applied immediately to the
		// background.
		mStampTableData = stampTableData;

		mBackground.spriteName = stampTableData.storeSpriteName;

		// 유저 정보 설정
		SetData(stampData);
	}
	
	void Start ()
    {

    }
	
	void Update ()
    {

    }

    void OnEnable()
    {

    }

    void OnDisable()
    {

    }
}
