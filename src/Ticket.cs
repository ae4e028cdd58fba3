/*
 * Drives one 5×5 bingo card. It fills the cells with numbers and keeps them in a TicketDocument
 * registered with ViewManager under the card's object name. It also turns taps into stamps, item
 * rewards and server messages. OnEnable loads the stamp table row before any fill, since every
 * fill reads its sprite names, and then picks one of three fills: the tutorial table, a plain
 * random card, or a random card carrying reserved numbers shared from TicketL0. Numbers come from
 * fixed column ranges and stay unique through mGeneratedRandomNumber, while mGeneratedOwnNumber
 * keeps each column's numbers so OnRefreshData2 can reshuffle them within their columns. Taps
 * reach DisplayCell through OnEventRC handlers bound by name, and every tap ends in
 * ChangeStateCell, which toggles the stamp; OnClose empties the shared maps and lists for the next
 * fill.
 */
using UnityEngine;

using System.Collections;

using System.Collections.Generic;



public class Ticket : MonoBehaviour {

	/// <summary>
	/// Object name of the card, set by each Set*Ticket call. It is the ViewManager key of this
	/// card's document and picks the card's order through mCardOrder.
	/// </summary>
	private string mName;

	/// <summary>
	/// Per-card cell store, created fresh and registered under mName on every fill, then read back
	/// from ViewManager.
	/// </summary>
	private TicketDocument mDocument;

	/// <summary>
	/// Position of mName in mCardOrder, 0 to 3, or -1 for any other name; it is sent with every
	/// mark message.
	/// </summary>
	private int mTicketNumber;

	/// <summary>
	/// Sprite animation found under the parent as InTicketAnimations; onFinishedPingpong hides it.
	/// </summary>
	private UISpriteAnimation m_PsMarking;

	/// <summary>
	/// Stamp animation under the parent. Its frames come from the stamp row's animationPrefix, and
	/// ChangeStateCell refuses to unmark a cell while it plays.
	/// </summary>
	private UISpriteAnimation mMarkingAnimation;

	/// <summary>
	/// Backing sprite of the stamp animation, moved and played only by the COMMON animation type.
	/// </summary>
	private UISprite mMarkingAnimation_Back;

	/// <summary>
	/// Sprite that flies up from a cell when a matched cell holds an item.
	/// </summary>
	private UISprite mItemSprite;

	/// <summary>
	/// Stamp table row for the user's current stamp, loaded in OnEnable before any fill. Index 4
	/// switches marking to a white number label instead of a faded stamp sprite.
	/// </summary>
	private StampTableData mMyStampTableData;

	/// <summary>
	/// Number label of the last cell ChangeStateCell handled; it is set only when the stamp row's
	/// index is 4.
	/// </summary>
	private GameObject mTextObject;

	// 에벤트 텍스쳐

	private UITexture mEventTextureObject;

	/// <summary>
	/// Child object names by [row, column]. The letter is the column and the digit is the row, so
	/// [3,1] is I_3. Each name has a sibling with _back added that shows the stamp or item. [2,2],
	/// N_2, is the free centre.
	/// </summary>
	private string[,] mArrayCellDefine = new string[,] {	{"B_0","I_0","N_0","G_0","O_0"},
													 		{"B_1","I_1","N_1","G_1","O_1"},
															{"B_2","I_2","N_2","G_2","O_2"},
															{"B_3","I_3","N_3","G_3","O_3"},
															{"B_4","I_4","N_4","G_4","O_4"}};

	/// <summary>
	/// Numbers already on the card, stored as both key and value; lookups keep each number to one
	/// cell. Every fill clears it first.
	/// </summary>
	private Dictionary<string, string> mGeneratedRandomNumber = new Dictionary<string, string>();

	/// <summary>
	/// Numbers per column letter, in the order they were drawn. GetRandomBall2 and the tutorial
	/// fill append to these lists, and only OnClose empties them. After a shuffle, the list order
	/// decides which row a number lands in.
	/// </summary>
	private Dictionary<string, List<string> > mGeneratedOwnNumber = new Dictionary<string, List<string>>();

	/// <summary>
	/// Card names whose index is the ticket number sent to the server.
	/// </summary>
	private string[] mCardOrder = {
		"TicketL0", "TicketR0", "TicketL1", "TicketR1"
	};

	/// <summary>
	/// Labels turned white by onMarking in stamp mode 4; OnClose turns them black again.
	/// </summary>
	private List<UILabel> mResetTexts = new List<UILabel>();

	/// <summary>
	/// Event textures created for this card; DestroyEventTextures and OnClose destroy them.
	/// </summary>
	private List<UITexture> mEventTextures = new List<UITexture>();

	/// <summary>
	/// Item type per cell number, filled by DisplayItem and cleared in OnEnable and OnClose.
	/// OnRefreshData2 uses it to give an item back to whichever cell holds its number after a
	/// reshuffle.
	/// </summary>
	private Dictionary<string, int> mCellsItemInfo = new Dictionary<string, int>();

	// 동기화 객체
	private readonly System.Object mLock = new System.Object();

	// use this for initialization

	private void Awake () {

		// One list per column, filled later by the number draws. The keys are added only here, so
		// each fill appends to existing lists and Awake has to run before any Set* call.
		mGeneratedOwnNumber.Add("B", new List<string>());
		mGeneratedOwnNumber.Add("I", new List<string>());
		mGeneratedOwnNumber.Add("N", new List<string>());
		mGeneratedOwnNumber.Add("G", new List<string>());
		mGeneratedOwnNumber.Add("O", new List<string>());

		UIButton cell = null;

		// Every cell except the free centre gets a click delegate bound by method name, so
		// OnEvent00 to OnEvent44 must keep those exact names; row 1, column 3 binds OnEvent13.
		for (int i = 0; i < mArrayCellDefine.GetLength(0); i ++) {

			for (int j = 0; j < mArrayCellDefine.GetLength(1); j ++) {

				cell = transform.FindChild(mArrayCellDefine[i,j]).GetComponent(typeof(UIButton)) as UIButton;

				if (i == 2 && j == 2) {
					continue;
				}

				cell.onClick.Add(new EventDelegate(this, "OnEvent" + i + j));
			}
		}
	}

	private void Start () {



	}

	private void Update () {



	}

	/// <summary>
	/// Plain fill: hides all stamp backs, registers a fresh document, draws random numbers with
	/// none reserved and hides the BadBingo mark. The clear comes first so no stamp from an earlier
	/// round stays visible.
	/// </summary>
	public void SetTicket (string name) {

		ClearCellActiveState();

		this.mName = name;

		this.mTicketNumber = GetTicketOrder(this.mName);

		ViewManager.Instance().RegisterOnlyDocument(this.mName, new TicketDocument());

		this.mDocument = ViewManager.Instance().GetChildDocument(this.mName) as TicketDocument;

		this.m_PsMarking = this.transform.parent.transform.FindChild("InTicketAnimations").GetComponent(typeof(UISpriteAnimation)) as UISpriteAnimation;

		this.mItemSprite = this.transform.parent.transform.FindChild("InItem").GetComponent(typeof(UISprite)) as UISprite;

		SetControlsEvent();

		SetNumer(0);

		transform.FindChild("BadBingo").gameObject.SetActive(false);
	}

	/// <summary>
	/// Fill used with the start random marking ability. TicketL0 reserves MustNumberCount of its
	/// own numbers and passes each to the play document's AddGeneratedBall. Every other card forces
	/// those same numbers onto itself with ChangeRandomValue. Because the other cards read
	/// TicketL0's document, the result depends on TicketL0 having been filled first in the same
	/// round.
	/// </summary>
	public void SetTicketForRandomMark (string name, int MustNumberCount) {

		ClearCellActiveState();

		this.mName = name;

		this.mTicketNumber = GetTicketOrder(this.mName);

		ViewManager.Instance().RegisterOnlyDocument(this.mName, new TicketDocument());

		this.mDocument = ViewManager.Instance().GetChildDocument(this.mName) as TicketDocument;

		this.m_PsMarking = this.transform.parent.transform.FindChild("InTicketAnimations").GetComponent(typeof(UISpriteAnimation)) as UISpriteAnimation;

		this.mItemSprite = this.transform.parent.transform.FindChild("InItem").GetComponent(typeof(UISprite)) as UISprite;

		SetControlsEvent();

		TicketDocument _document = ViewManager.Instance().GetChildDocument("TicketL0") as TicketDocument;

		if (name.Equals("TicketL0")) {
			
			SetNumer (MustNumberCount);

			PlayDocument _pDoc = ViewManager.Instance().GetDocument() as PlayDocument;
			for (int i = 0; i < _document.mMustIncludeNumbers.Count; ++i) {
				_pDoc.AddGeneratedBall (_document.mMustIncludeNumbers [i].ToString ());
			}
		} else {
			SetNumer (MustNumberCount);
			for (int i = 0; i < _document.mMustIncludeNumbers.Count; ++i) {
				ChangeRandomValue (_document.mMustIncludeNumbers [i]);
			}
		}
	}

	/// <summary>
	/// Tutorial fill with a fixed card instead of random draws, so every tutorial run shows the
	/// same numbers. The table is indexed [row, column] like mArrayCellDefine. Its centre entry is
	/// never shown, since the fill treats [2,2] as the free cell.
	/// </summary>
	public void SetTutorialTicket (string name) {

		ClearCellActiveState();

		this.mName = name;

		this.mTicketNumber = GetTicketOrder(this.mName);

		ViewManager.Instance().RegisterOnlyDocument(this.mName, new TicketDocument());

		this.mDocument = ViewManager.Instance().GetChildDocument(this.mName) as TicketDocument;

		this.m_PsMarking = this.transform.parent.transform.FindChild("InTicketAnimations").GetComponent(typeof(UISpriteAnimation)) as UISpriteAnimation;

		this.mItemSprite = this.transform.parent.transform.FindChild("InItem").GetComponent(typeof(UISprite)) as UISprite;

		SetControlsEvent();

		string[,] _arrayCellDefine = new string[,] {	{"6","22","40","48","72"},
			{"12","19","44","55","69"},
			{"9","23","38","52","66"},
			{"15","26","33","56","63"},
			{"8","27","36","53","68"}};

		SeTutorialtNumer( _arrayCellDefine );
	}

	/// <summary>
	/// The stamp row is loaded first because every fill below reads its sprite names. Outside the
	/// tutorial, stamp ability 6 decides the fill: when present, its START_RANDOM_MARKING value,
	/// cast to int, gives how many numbers to reserve; otherwise the plain fill runs.
	/// </summary>
	private void OnEnable () {

		this.mMyStampTableData = MgrTable.GetValue<StampTableData>("index", UserData.Instance.CurrentStampIndex.ToString());

		mCellsItemInfo.Clear();

		if (GameData.GameInfo.CURRENT_SCENE == "TutoPlay") {
			SetTutorialTicket(this.gameObject.name);
			mMarkingAnimation = transform.parent.transform.Find("InMarkingAnimations").gameObject.GetComponent<UISpriteAnimation>();
			mMarkingAnimation.namePrefix = mMyStampTableData.animationPrefix;

			mMarkingAnimation_Back = transform.parent.transform.FindChild("InMarkingAnimations_back").gameObject.GetComponent<UISprite>();
			mMarkingAnimation_Back.spriteName = mMyStampTableData.animationBack;
			mMarkingAnimation_Back.MakePixelPerfect();
		} else {
			mMarkingAnimation = transform.parent.transform.Find ("InMarkingAnimations").gameObject.GetComponent<UISpriteAnimation> ();
			mMarkingAnimation.namePrefix = mMyStampTableData.animationPrefix;

			mMarkingAnimation_Back = transform.parent.transform.FindChild ("InMarkingAnimations_back").gameObject.GetComponent<UISprite> ();
			mMarkingAnimation_Back.spriteName = mMyStampTableData.animationBack;
			mMarkingAnimation_Back.MakePixelPerfect ();

			// 자동 마킹 능력이 있는지
			if (GameDataHandler.instance.mInGameInfo.HasStampAbility (6)) {
				Debug.Log ("##### OnEnable Automarking: " + GameDataHandler.instance.mInGameInfo.GetCurrentStampAbilityValue (Constants.GameDefines.StampAbility.START_RANDOM_MARKING));
				SetTicketForRandomMark (this.gameObject.name, (int)GameDataHandler.instance.mInGameInfo.GetCurrentStampAbilityValue (Constants.GameDefines.StampAbility.START_RANDOM_MARKING));
			} else {
				Debug.Log ("##### OnEnable None Automarking");
				SetTicket (this.gameObject.name);
			}
		}

		// Item picture mArrayTicketItemSpriteName 값 세팅
		GameDataHandler.instance.mInGameInfo.SettingSpriteName ();


		// event 먹을 수 있는 item 세팅
		for (int i = 0; i < EventDataManager.Instance.mEventDatas.Count; i++) {
			// Event product names are appended after the entries SettingSpriteName set, so their
			// indices in the list follow those entries.
			GameDataHandler.instance.mInGameInfo.mArrayTicketItemSpriteName.Add (EventDataManager.Instance.mEventDatas [i].mProductName);
		}
	}

	private void SetControlsEvent () {

		// The bingo button sends an OnBingo message to this object, which reaches the private
		// OnBingo by name.
		UIButtonMessage _tbtn_bingo = transform.FindChild("Btn_Bingo").GetComponent(typeof(UIButtonMessage)) as UIButtonMessage;

		_tbtn_bingo.target = this.gameObject;

		_tbtn_bingo.functionName = "OnBingo";
	}

	private void SetNumer (int MustNumberCount) {

		// Draws a fresh card. The used-number map and the unmatched list are reset, then each
		// non-centre cell gets a unique number from its column's range, which GetRandomBall2 also
		// appends to the column list. The centre is written as number 0 with its back shown as
		// already stamped. Finally MustNumberCount of the card's numbers are reserved; with 0 the
		// reserved list is just cleared.
		mGeneratedRandomNumber.Clear();

		mDocument.InitUnMatchedlNumber();

		for(int i = 0; i < mArrayCellDefine.GetLength(0); i ++) {

			for(int j = 0; j < mArrayCellDefine.GetLength(1); j ++) {

				var _cell = transform.FindChild(mArrayCellDefine[i, j]).GetComponent(typeof(UIButton)) as UIButton;

				TicketDocument.CellProperties _cellProperties = null;

				// set default stamp
				if (i == 2 && j == 2) {
					_cell.transform.FindChild("number").GetComponent<UILabel>().text = string.Empty;

					_cellProperties = new TicketDocument.CellProperties("0", (int)(TicketDocument.STAMP.UNMARK), 0, true);

					GameObject _activeItem = transform.FindChild(mArrayCellDefine[i,j]+"_back").gameObject;

					_activeItem.gameObject.SetActive(true);

					UISprite _tactiveItem = _activeItem.GetComponent(typeof(UISprite)) as UISprite;

					_tactiveItem.spriteName = mMyStampTableData.markSpriteName;

					_tactiveItem.MakePixelPerfect();
				} else {
					var _cellString = GetRandomBall2(GetColumString(mArrayCellDefine[i, j]));

					var _cellLabel = _cell.transform.FindChild("number").GetComponent<UILabel>();

					_cellLabel.text = _cellString;
					// Colour and alpha are set back on each fill, since onMarking and the mode-4
					// branches change them on this same label.
					_cellLabel.color = Color.black;
					_cellLabel.alpha = 1f;

					_cellProperties = new TicketDocument.CellProperties(_cellString, (int)(TicketDocument.STAMP.UNMARK), 0);
				}

				mDocument.SetCellProperties(i, j, _cellProperties);
			}
		}

		//must include number
		mDocument.mMustIncludeNumbers.Clear ();
		// Each pass draws a random cell from the document, so the reserved list holds numbers that
		// are on this card; a cell drawn again is drawn anew, so that each number counts once.
		for (int j = 0; j < MustNumberCount; j ++) {
			var cell = mDocument.GetRandomCell();
			if (mDocument.mMustIncludeNumbers.Contains (int.Parse (cell.number))) { j--; continue; }
			mDocument.mMustIncludeNumbers.Add (int.Parse (cell.number));
		}
	}

	/// <summary>
	/// Same layout as SetNumer, but the numbers come from the given [row, column] table, are
	/// recorded through SetTutorialRandomNumber, and none are reserved.
	/// </summary>
	private void SeTutorialtNumer (string[,] randomNumbers) {

		mGeneratedRandomNumber.Clear();

		mDocument.InitUnMatchedlNumber();

		for(int i = 0; i < mArrayCellDefine.GetLength(0); i ++) {

			for(int j = 0; j < mArrayCellDefine.GetLength(1); j ++) {

				var _cell = transform.FindChild(mArrayCellDefine[i, j]).GetComponent(typeof(UIButton)) as UIButton;

				TicketDocument.CellProperties _cellProperties = null;

				// set default stamp
				if (i == 2 && j == 2) {
					_cell.transform.FindChild("number").GetComponent<UILabel>().text = string.Empty;

					_cellProperties = new TicketDocument.CellProperties("0", (int)(TicketDocument.STAMP.UNMARK), 0, true);

					GameObject _activeItem = transform.FindChild(mArrayCellDefine[i,j]+"_back").gameObject;

					_activeItem.gameObject.SetActive(true);

					UISprite _tactiveItem = _activeItem.GetComponent(typeof(UISprite)) as UISprite;

					_tactiveItem.spriteName = mMyStampTableData.markSpriteName;

					_tactiveItem.MakePixelPerfect();
				} else {

					SetTutorialRandomNumber(GetColumString(mArrayCellDefine[i, j]), randomNumbers[i,j]);

					_cell.transform.FindChild("number").GetComponent<UILabel>().text = randomNumbers[i,j];

					_cellProperties = new TicketDocument.CellProperties(randomNumbers[i,j], (int)(TicketDocument.STAMP.UNMARK), 0);
				}

				mDocument.SetCellProperties(i, j, _cellProperties);
			}
		}
	}

	/// <summary>
	/// Records a table number as used and adds it to its column list. A number already recorded is
	/// skipped, so a repeat in the table does not enter the column list twice.
	/// </summary>
	private void SetTutorialRandomNumber (string columnString, string number) {

		if (!mGeneratedRandomNumber.ContainsKey(number)) {
			mGeneratedRandomNumber.Add(number, number);

			var _col = mGeneratedOwnNumber[columnString];

			_col.Add(number);
		}
	}

	/// <summary>
	/// Redraws every cell, the centre included, with new random numbers, and stamps any cell whose
	/// number the document already counts as matched. Numbers drawn here go only into the
	/// used-number map, not into the column lists. Each cell, in row order, adds one flag to the
	/// refresh record, 1 for matched and 0 otherwise, which GetRefreshMatchedCell later returns.
	/// </summary>
	public void RefreshData () {

		mGeneratedRandomNumber.Clear();

		UIButton _cell;

		string _cellString;

		List<string> _newMatching = new List<string>();

		ClearCellActiveState();

		mDocument.InitUnMatchedlNumber();

		mDocument.InitRefreshMatchedCell();

		for(int i = 0; i < mArrayCellDefine.GetLength(0); i ++) {

			for(int j = 0; j < mArrayCellDefine.GetLength(1); j ++) {

				_cell = transform.FindChild(mArrayCellDefine[i, j]).GetComponent(typeof(UIButton)) as UIButton;

				_cellString = GetRandomBall(GetColumString(mArrayCellDefine[i, j]));

				_cell.transform.FindChild("number").GetComponent<UILabel>().text = _cellString;

				// Awake has bound every cell but the free centre; a second binding would toggle twice.
				if (_cell.onClick.Count == 0 && (i != 2 || j != 2))
					_cell.onClick.Add(new EventDelegate(this, "OnEvent" + i + j));

				TicketDocument.CellProperties _cellProperties = null;

				if (i == 2 && j == 2) {
					_cellProperties = new TicketDocument.CellProperties(_cellString, (int)(TicketDocument.STAMP.UNMARK), 0, true);
				} else {
					_cellProperties = new TicketDocument.CellProperties(_cellString, (int)(TicketDocument.STAMP.UNMARK), 0);
				}

				mDocument.SetCellProperties(i, j, _cellProperties);

				//미리 매치되는 목록 숫자 넣기
				if (mDocument.isMatchedData(_cellString)) {
					ChangeStateCell(i, j);
					_newMatching.Add(_cellString);
					mDocument.SetRefreshMatchedCell(1);
				} else {
					mDocument.SetRefreshMatchedCell(0);
				}
			}
		}

		mDocument.SetMatchingNumbers(_newMatching);
	}

	/// <summary>
	/// 최초 플레이먼트 세팅시 호출
	/// </summary>


	public void OnRefreshData2 () {

		// Keeps the card's own numbers but moves them within their columns: the column lists are
		// shuffled and row r takes entry r, with the N column skipping the centre. Properties are
		// edited on the objects GetCellProperties returns, with no SetCellProperties call. Item
		// types follow their numbers through mCellsItemInfo. Matched numbers are collected for
		// SetMatchingNumbers, and ModifyStateCell redraws every cell except the centre.
		mGeneratedRandomNumber.Clear();

		UIButton _cell;

		string _cellString;

		List<string> _newMatching = new List<string>();

		mDocument.InitUnMatchedlNumber();

		mDocument.InitRefreshMatchedCell();

		RandomizeOwnNumberList();

		// texture destroy
		DestroyEventTextures();

		for(int i = 0; i < mArrayCellDefine.GetLength(0); i ++) {

			for(int j = 0; j < mArrayCellDefine.GetLength(1); j ++) {

				TicketDocument.CellProperties _cellProperties = null;

				if (i == 2 && j == 2) {
					// 중앙 스탬프
					_cellProperties = mDocument.GetCellProperties(i, j);
					_cellProperties.number = "0";
					_cellProperties.itemType = -1;
					_cellProperties.state = (int)(TicketDocument.STAMP.MARK);
					_cellProperties.isMatching = true;

					mDocument.SetRefreshMatchedCell(1);
				} else {
					_cellString = GetOwnRandomNumber(GetColumString(mArrayCellDefine[i, j]), i);

					_cellProperties = mDocument.GetCellProperties(i, j);
					_cellProperties.number = _cellString;

					// 아이템 셋팅
					if(mCellsItemInfo.ContainsKey(_cellString)) {
						_cellProperties.itemType = mCellsItemInfo[_cellString];
					} else {
						_cellProperties.itemType = -1;
					}

					// 텍스쳐 적용
					_cell = transform.FindChild(mArrayCellDefine[i, j]).GetComponent(typeof(UIButton)) as UIButton;

					var _cellLabel = _cell.transform.FindChild("number").GetComponent<UILabel>();

					_cellLabel.text = _cellString;

					// In stamp mode 4 the label colour itself shows the mark: white when matched,
					// black otherwise.
					if (mDocument.isMatchedData(_cellString)) {
						// 맞으면 스탬프 찍어주기 위해 체크

						_cellProperties.isMatching = true;
						_newMatching.Add(_cellString);
						mDocument.SetRefreshMatchedCell(1);

						if (mMyStampTableData.index == 4) {
							_cellLabel.color = Color.white;
							_cellLabel.alpha = 1f;
						}
					} else {

						_cellProperties.isMatching = false;
						if (_cellProperties.itemType == -1) mDocument.SetUnMatchCellNumbers(_cellString);	// a cell holding an item stays out of the item draw
						mDocument.SetRefreshMatchedCell(0);

						if (mMyStampTableData.index == 4) {
							_cellLabel.color = Color.black;
							_cellLabel.alpha = 1f;
						}
					}

					ModifyStateCell(i, j);
				}
			}
		}

		mDocument.SetMatchingNumbers(_newMatching);
	}

	// 최초 리플레쉬를 제외한 다음 리플레쉬시 실행: 새로 매칭된 수를 배열로 -> 파워 드로잉을 위해
	public ushort[] GetRefreshMatchedCell () {
		return mDocument.GetRefreshMatchedCell();
	}

	/// <summary>
	/// Hides every _back object, so no stamp or item sprite shows until a fill or a mark turns it
	/// on again.
	/// </summary>
	private void ClearCellActiveState () {

		for(int i = 0; i < mArrayCellDefine.GetLength(0); i ++) {

			for(int j = 0; j < mArrayCellDefine.GetLength(1); j ++) {

				GameObject _tce = transform.FindChild(mArrayCellDefine[i, j]+"_back").gameObject;

				_tce.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Maps a cell name to its column letter by its first character, so G_3 gives G; any other
	/// first character gives null.
	/// </summary>
	private string GetColumString (string cellDefineString) {

		cellDefineString = cellDefineString.Substring(0, 1);

		if ("B".Equals(cellDefineString)) {
			return "B";
		} else if ("I".Equals(cellDefineString)) {
			return "I";
		} else if ("N".Equals(cellDefineString)) {
			return "N";
		} else if ("G".Equals(cellDefineString)) {
			return "G";
		} else if ("O".Equals(cellDefineString)) {
			return "O";
		}

		return null;
	}

	/// <summary>
	/// Column ranges are B 1–15, I 16–30, N 31–45, G 46–60 and O 61–75. A null or empty column
	/// gives null. Unlike GetRandomBall2, the number is not added to the column lists.
	/// </summary>
	private string GetRandomBall (string columnString) {

		if ( string.Empty.Equals(columnString) || columnString == null ) {
			return null;
		}

		columnString = columnString.ToUpper();

		if (columnString.Equals("B")) {
			return GetRandomNumber(1, 15).ToString();
		} else if (columnString.Equals("I")) {
			return GetRandomNumber(16, 30).ToString();
		} else if (columnString.Equals("N")) {
			return GetRandomNumber(31, 45).ToString();
		} else if (columnString.Equals("G")) {
			return GetRandomNumber(46, 60).ToString();
		} else if (columnString.Equals("O")) {
			return GetRandomNumber(61, 75).ToString();
		}

		return null;
	}

	/// <summary>
	/// Draws until it hits a number not yet on the card, then records it. A fill draws at most five
	/// numbers per column against fifteen in each range, so a free number always remains.
	/// </summary>
	private int GetRandomNumber (int min, int max) {

		int _number;

		while(true) {

			// Range(int, int) excludes its upper bound, so max + 1 keeps the column's last number.
			_number = Random.Range(min, max + 1);

			if (!mGeneratedRandomNumber.ContainsKey(_number.ToString())) {

				mGeneratedRandomNumber.Add(_number.ToString(), _number.ToString());

				break;
			}
		}

		return _number;
	}

	private string GetRandomBall2 (string columnString) {

		if ( string.Empty.Equals(columnString) || columnString == null ) {
			return null;
		}

		columnString = columnString.ToUpper();

		if (columnString.Equals("B")) {
			return GetRandomNumber2("B", 1, 15).ToString();
		} else if (columnString.Equals("I")) {
			return GetRandomNumber2("I", 16, 30).ToString();
		} else if (columnString.Equals("N")) {
			return GetRandomNumber2("N", 31, 45).ToString();
		} else if (columnString.Equals("G")) {
			return GetRandomNumber2("G", 46, 60).ToString();
		} else if (columnString.Equals("O")) {
			return GetRandomNumber2("O", 61, 75).ToString();
		}

		return null;
	}

	/// <summary>
	/// max is raised by one because Random.Range with ints excludes the upper bound; for B,
	/// Range(1, 16) yields 1 to 15. The accepted number is also appended to its column's list, the
	/// order RandomizeOwnNumberList later shuffles.
	/// </summary>
	private int GetRandomNumber2 (string columnString, int min, int max) {

		max ++;

		int _number;

		while(true) {

			_number = Random.Range(min, max);

			if (!mGeneratedRandomNumber.ContainsKey(_number.ToString())) {

				mGeneratedRandomNumber.Add(_number.ToString(), _number.ToString());

				var _col = mGeneratedOwnNumber[columnString];

				_col.Add(_number.ToString());

				break;
			}
		}

		return _number;
	}

	// 설정용
	private void ChangeRandomValue (int number) {

		Debug.Log ("##### ChangeRandomValue: " + number);

		string cellCol = null;

		if (number >= 1 && number <= 15) {
			cellCol = "B";
		} else if (number >= 16 && number <= 30) {
			cellCol = "I";
		} else if (number >= 31 && number <= 45) {
			cellCol = "N";
		} else if (number >= 46 && number <= 60) {
			cellCol = "G";
		} else if (number >= 61 && number <= 75) {
			cellCol = "O";
		} else {
			throw new System.ArgumentException ();
		}

		// 예약 필요한 숫자가 현재 티켓 팩에 있는지 확인

		if (!mGeneratedRandomNumber.ContainsKey (number.ToString ())) {

			// 예약 필요한 숫자가 속한 col내에서 numRandomIndex 를 생성
			var _col = mGeneratedOwnNumber[cellCol];
			// Picks a slot in the column list, which holds 4 numbers for N (free centre) and 5 otherwise.
			int numRandomIndex = Random.Range (0, _col.Count);

			// numRandomIndex 위치에 예약 숫자를 삽입 
			string existedNum = _col [numRandomIndex];

			mGeneratedRandomNumber.Remove (existedNum);

			_col [numRandomIndex] = number.ToString ();

			var cellPos = mDocument.GetCellPosByNumber (existedNum);

			// 기존 셀 정보 가져오기
			var prevCell = mDocument.GetCellPropertiesByNumber (existedNum);

			// 기존 샐 삭제
			mDocument.RemoveCellProperties (prevCell);

			// 셀 정보 생성하기
			// 랜덤 생성 리스구조 만들기
			mGeneratedRandomNumber[number.ToString()] = number.ToString();

			var _button = transform.FindChild(mArrayCellDefine[cellPos[0], cellPos[1]]).GetComponent(typeof(UIButton)) as UIButton;

			// 텍스쳐 적용
			_button.transform.FindChild("number").GetComponent<UILabel>().text = number.ToString();

			//메모리 변경
			mDocument.SetCellProperties(cellPos[0], cellPos[1],
				new TicketDocument.CellProperties(number.ToString(), (int)(TicketDocument.STAMP.UNMARK), 0));

		}
	}

	// 최초 카드 리프레쉬 시에 위치를 섞어줌
	private void RandomizeOwnNumberList () {

		// Shuffles each column list in place. GetOwnRandomNumber then reads rows in list order, so
		// this shuffle is what moves numbers between rows.
		List<string> _col = mGeneratedOwnNumber["B"];

		Shuffle(_col);

		_col = mGeneratedOwnNumber["I"];

		Shuffle(_col);

		_col = mGeneratedOwnNumber["N"];

		Shuffle(_col);

		_col = mGeneratedOwnNumber["G"];

		Shuffle(_col);

		_col = mGeneratedOwnNumber["O"];

		Shuffle(_col);
	}

	// 최초 리프레쉬 시에 랜덤 배치를 가져옴
	// 다음번 리프레쉬 시에는 랜덤 문자열 가져옴
	private string GetOwnRandomNumber (string colName, int row) {

		// After a fill the N list holds four entries, since the centre draws no number, so rows 3
		// and 4 read entries 2 and 3. Example: with the N list 33, 41, 38, 44, row 4 gets 44. Row
		// 2 of N is not requested by OnRefreshData2.
		List<string> col = mGeneratedOwnNumber[colName];

		if ("N".Equals(colName)) {

			if (row == 3) {
				return col[2];
			} else if (row == 4) {
				return col[3];
			}
		}
		return col[row];
	}

	/// <summary>
	/// Fisher–Yates shuffle: slot i swaps with a random slot from i to the end, since the int Range
	/// excludes Count. For a list of five, slot 0 may swap with any of slots 0 to 4, and the last
	/// slot only with itself.
	/// </summary>
	public void Shuffle (List<string> listToShuffle) {
		for (int i = 0; i < listToShuffle.Count; i ++) {
			string value = listToShuffle[i];
			int randomIndex = Random.Range(i, listToShuffle.Count);
			listToShuffle[i] = listToShuffle[randomIndex];
			listToShuffle[randomIndex] = value;
		}
	}

	/// <summary>
	/// Redraws one cell's back from its properties after a reshuffle. The mark sprite is set first,
	/// and a matched cell is stamped and shown. An unmatched cell with an item stays unmarked and
	/// keeps its item, with UpdateCellForItem swapping in the item sprite without a tween; the back
	/// is shown only for item types below mPlayItemCount. An unmatched cell with no item is
	/// unmarked and hidden.
	/// </summary>
	private void ModifyStateCell (int row, int col) {

		GameObject _activeItem = transform.FindChild(mArrayCellDefine[row,col]+"_back").gameObject;

		_activeItem.GetComponent<UISprite>().spriteName = mMyStampTableData.markSpriteName;

		TicketDocument.CellProperties _cellProperties = mDocument.GetCellProperties(row, col);

		if (_cellProperties.isMatching) {

			mDocument.SetStateInCellProperties(row, col, (int)(TicketDocument.STAMP.MARK));

			_activeItem.GetComponent<UISprite>().MakePixelPerfect();

			_activeItem.SetActive(true);

		} else {

            if (_cellProperties.itemType != -1)		// 아이템이 있으면
            {
                mDocument.SetStateInCellProperties(row, col, (int)(TicketDocument.STAMP.UNMARK), _cellProperties.itemType);
                UpdateCellForItem(row, col, _cellProperties.itemType, false);

                if (_cellProperties.itemType >= GameDataHandler.instance.mInGameInfo.mPlayItemCount)
                {
                    _activeItem.SetActive(false);
                }
                else
                {
                    _activeItem.SetActive(true);
                }
            }
            else
            {
                mDocument.SetStateInCellProperties(row, col, (int)(TicketDocument.STAMP.UNMARK));

                _activeItem.SetActive(false);
            }
		}
	}

	/// <summary>
	/// Plays the stamp effect chosen by the stamp row. COMMON starts the backing animation at once
	/// and the stamp frames 0.15 s later. EACH starts the stamp frames at once, 20 units lower. Any
	/// other type skips animation. onMarking shows the mark sprite after 0.15 s for the animated
	/// types and at once otherwise.
	/// </summary>
	private IEnumerator DelayMarkingAnimation (GameObject back) {

		if(mMyStampTableData.animationType == StampAnimationType.COMMON) {

			// start animation
			mMarkingAnimation_Back.gameObject.SetActive(true);
            // The cell's back is a child of this card while the animation objects sit under the
            // parent, so the card's x offset is added to place them over the cell.
            mMarkingAnimation.transform.localPosition = back.transform.localPosition + new Vector3(transform.localPosition.x, 0, 0);
			mMarkingAnimation_Back.transform.localPosition = back.transform.localPosition + new Vector3(transform.localPosition.x, 0, 0);
			mMarkingAnimation_Back.GetComponent<Animation>().Stop();
			mMarkingAnimation_Back.GetComponent<Animation>().Play("StampAnimation_Back");
			StartCoroutine(onMarking(0.15f, back));
			yield return new WaitForSeconds(0.15f);
			mMarkingAnimation.gameObject.SetActive(true);
			mMarkingAnimation.Reset();
			mMarkingAnimation.onFinished = onFinishedMarking;
		} else if (mMyStampTableData.animationType == StampAnimationType.EACH) {
			mMarkingAnimation.gameObject.SetActive(true);
            mMarkingAnimation.transform.localPosition = back.transform.localPosition + new Vector3(transform.localPosition.x, -20f, 0);
			mMarkingAnimation.Reset();
			mMarkingAnimation.onFinished = onFinishedMarking;
			StartCoroutine(onMarking(0.15f, back));
		} else {
			StartCoroutine(onMarking(0f, back));
		}
	}

	private void MarkingAnimation (GameObject back) {

		// StopCoroutine with a name stops only coroutines started with that name, so the string
		// form is used for both calls. This lets a fast second stamp cancel the earlier run of
		// DelayMarkingAnimation.
		StopCoroutine("DelayMarkingAnimation");

		StartCoroutine("DelayMarkingAnimation", back);
	}

	private void onFinishedMarking () {

		mMarkingAnimation.gameObject.SetActive(false);
	}

	private IEnumerator onMarking (float time, GameObject back) {

		// Taken now: a second stamp within the delay sets mTextObject to its own cell.
		GameObject textObject = mTextObject;

		yield return new WaitForSeconds(time);

		// Mode 4 shows the mark by turning the number white and remembers the label for OnClose;
		// other modes fade the stamp sprite to 0.65 alpha. Both then set the mark sprite at scale
		// 1 and show the back.
		UISprite ss = back.GetComponent(typeof(UISprite)) as UISprite;

		if (mMyStampTableData.index == 4) {
			UILabel tl_t = textObject.GetComponent<UILabel>();
			tl_t.color = Color.white;
			tl_t.alpha = 1f;
			mResetTexts.Add(tl_t);
		} else {
			ss.alpha = 0.65f;
		}

		ss.spriteName = mMyStampTableData.markSpriteName;
		ss.MakePixelPerfect();
		ss.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		back.SetActive(true);
	}

	/// <summary>
	/// Toggles the stamp on one cell. An unmarked cell is marked with the seal sound and animation.
	/// A marked cell without an item is unmarked unless its number is drawn and matched, which
	/// locks it. A marked cell with an item is unmarked only when not matched, and then shows its
	/// item sprite again. No unmarking happens while the stamp animation plays, so a second tap
	/// during it is ignored.
	/// </summary>
	private void ChangeStateCell (int row, int col) {

		GameObject _activeItem = transform.FindChild(mArrayCellDefine[row,col]+"_back").gameObject;

		// setting blackout
		if (mMyStampTableData.index == 4) {
			// Remembered so that onMarking and the unmark branches below can recolour this cell's
			// label.
			mTextObject = transform.FindChild(mArrayCellDefine[row, col]).gameObject.transform.FindChild("number").gameObject;
		}

		TicketDocument.CellProperties _cellProperties = mDocument.GetCellProperties(row, col);

		bool isGenerated = isGeneratedBallNumber(row, col);

        if (_cellProperties.itemType == -1)	// 아이템이 없으면
        {
            int state = _cellProperties.state;
            if (state == (int)(TicketDocument.STAMP.UNMARK))
            {
                SoundManager.Instance.PlayFX(SoundData.FX_PLAY_STAMP_SEAL);

				mDocument.SetStateInCellProperties(row, col, (int)(TicketDocument.STAMP.MARK));

				MarkingAnimation(_activeItem);
            }
            else if (_cellProperties.state == (int)(TicketDocument.STAMP.MARK))
			{
                // generate 된건 체크 할수 있게(버튼이 생성된 숫자가 아닐때만 체크 할수 있게)
                if (isGenerated && _cellProperties.isMatching) {
                    return;
                }

                if (!mMarkingAnimation.isPlaying) {

                    SoundManager.Instance.PlayFX(SoundData.FX_PLAY_STAMP_UNSEAL);

                    mDocument.SetStateInCellProperties(row, col, (int)(TicketDocument.STAMP.UNMARK));

                    UISprite tsUI = _activeItem.GetComponent<UISprite>();
                    tsUI.alpha = 1f;

                    if (mMyStampTableData.index == 4) {
                        UILabel tl_f = mTextObject.GetComponent<UILabel>();
                        tl_f.color = Color.black;
                        tl_f.alpha = 1f;

                        mResetTexts.Remove(tl_f);
                    }

                    _activeItem.SetActive(false);
                }
            }
        }
        // 아이템이 있음
        else
        {
            int state = _cellProperties.state;
            if (state == (int)(TicketDocument.STAMP.UNMARK))
            {
                SoundManager.Instance.PlayFX(SoundData.FX_PLAY_STAMP_SEAL);

                mDocument.SetStateInCellProperties(row, col, (int)(TicketDocument.STAMP.MARK));

                MarkingAnimation(_activeItem);
            }
            else if (!_cellProperties.isMatching)
            {
                if (!mMarkingAnimation.isPlaying)
                {
                    SoundManager.Instance.PlayFX(SoundData.FX_PLAY_STAMP_UNSEAL);

                    mDocument.SetStateInCellProperties(row, col, (int)(TicketDocument.STAMP.UNMARK));

                    UISprite tsUI = _activeItem.GetComponent(typeof(UISprite)) as UISprite;
                    tsUI.alpha = 1f;

                    if (mMyStampTableData.index == 4)
                    {
                        UILabel tl_f = mTextObject.GetComponent<UILabel>();
                        tl_f.color = Color.black;
                        tl_f.alpha = 1f;

                        mResetTexts.Remove(tl_f);
                    }

                    // The item sprite replaces the stamp, so an unstamped item cell looks as it
                    // did before the tap.
                    tsUI.spriteName = GameDataHandler.instance.mInGameInfo.mArrayTicketItemSpriteName[_cellProperties.itemType];
                    tsUI.MakePixelPerfect();
                    tsUI.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);

                    _activeItem.SetActive(true);
                }
            }
        }
	}

	/// <summary>
	/// On a valid bingo the server is told and this card's name is stored as the play's bingo card.
	/// Otherwise the wrong cells flash and the fail sound plays. Restarting SetWrongNumber by name
	/// keeps two quick fails from running overlapping flashes.
	/// </summary>
	private void OnBingo () {

		bool result = mDocument.checkBingo();

		if (result) {
			SendBingoToServer ();
			PlayDocument pDoc = ViewManager.Instance ().GetDocument () as PlayDocument;
			pDoc.mMyBingoCard = this.gameObject.name;
		}

		// fail
		else {
			StopCoroutine("SetWrongNumber");
			StartCoroutine("SetWrongNumber");
			SoundManager.Instance.PlayFX(SoundData.FX_BINGO_FAIL_CLICK);
		}
	}

	/// <summary>
	/// Marked wrong cells show the wrong sprite, above the others and at full alpha, for one
	/// second. After that, marked ones get the stamp sprite back, and every wrong cell returns to
	/// depth 5 and, outside mode 4, to 0.65 alpha.
	/// </summary>
	private IEnumerator SetWrongNumber () {

		List<TicketDocument.CellProperties> list = mDocument.GetWrongCells();

		foreach (var cell in list) {
			if (cell.state == (int)TicketDocument.STAMP.MARK) {
				var sp = transform.FindChild (mArrayCellDefine [cell.row, cell.col] + "_back").GetComponent<UISprite>();
				sp.spriteName = "[inplay]07_02-card_wrong";
				sp.depth = 8;
				sp.alpha = 1f;
				sp.MakePixelPerfect ();
			}
		}

		yield return new WaitForSeconds (1f);

		foreach (var cell in list) {
			var sp = transform.FindChild (mArrayCellDefine [cell.row, cell.col] + "_back").GetComponent<UISprite> ();
			if (cell.state == (int)TicketDocument.STAMP.MARK) {
				sp.spriteName = mMyStampTableData.markSpriteName;
				sp.MakePixelPerfect ();
			}
			if(mMyStampTableData.index != 4) {
				sp.alpha = 0.65f;
			}
			sp.depth = 5;
		}
	}

	/// <summary>
	/// Hides this card and the parent's Power panel, then plays the one-shot bingo start frames at
	/// the card's x and 225 units down. When they finish, onFinishedStartBingo switches to the
	/// looping frames at the same spot.
	/// </summary>
	public void DisplayBingo () {

		gameObject.SetActive(false);

		Transform _parent = gameObject.transform.parent;

		_parent.transform.parent.Find("Power").gameObject.SetActive (false);

		UISpriteAnimation _son = _parent.FindChild("InTicketSequenceAnimation").GetComponent<UISpriteAnimation>();
		_son.gameObject.SetActive (true);
		_son.transform.localPosition = new Vector3 (gameObject.transform.localPosition.x, -225f, 0);
		_son.namePrefix = "[inplay]14_result_1_me_1-bingo_1-start_";
		_son.Reset ();
		_son.loop = false;
		_son.onFinished = onFinishedStartBingo;
	}

	private void onFinishedStartBingo () {

		Transform _parent = gameObject.transform.parent;

		UISpriteAnimation _son = _parent.FindChild("InTicketSequenceAnimation").GetComponent<UISpriteAnimation>();
		_son.gameObject.SetActive (true);
		_son.transform.localPosition = new Vector3 (gameObject.transform.localPosition.x, -225f, 0);		
		_son.namePrefix = "[inplay]14_result_1_me_1-bingo_2-roof_";
		_son.Reset ();
		_son.loop = true;
	}

	/// <summary>
	/// Each OnEventRC is reached by name from the click delegates and passes row R, column C to
	/// DisplayCell.
	/// </summary>
	private void OnEvent00() { DisplayCell (0, 0);}

	private void OnEvent01() { DisplayCell (0, 1);}

	private void OnEvent02() { DisplayCell (0, 2);}

	private void OnEvent03() { DisplayCell (0, 3);}

	private void OnEvent04() { DisplayCell (0, 4);}

	private void OnEvent10() { DisplayCell (1, 0);}

	private void OnEvent11() { DisplayCell (1, 1);}

	private void OnEvent12() { DisplayCell (1, 2);}

	private void OnEvent13() { DisplayCell (1, 3);}

	private void OnEvent14() { DisplayCell (1, 4);}

	private void OnEvent20() { DisplayCell (2, 0);}

	private void OnEvent21() { DisplayCell (2, 1);}

	private void OnEvent22() { DisplayCell (2, 2);}

	private void OnEvent23() { DisplayCell (2, 3);}

	private void OnEvent24() { DisplayCell (2, 4);}

	private void OnEvent30() { DisplayCell (3, 0);}

	private void OnEvent31() { DisplayCell (3, 1);}

	private void OnEvent32() { DisplayCell (3, 2);}

	private void OnEvent33() { DisplayCell (3, 3);}

	private void OnEvent34() { DisplayCell (3, 4);}

	private void OnEvent40() { DisplayCell (4, 0);}

	private void OnEvent41() { DisplayCell (4, 1);}

	private void OnEvent42() { DisplayCell (4, 2);}

	private void OnEvent43() { DisplayCell (4, 3);}

	private void OnEvent44() { DisplayCell (4, 4);}

	/// <summary>
	/// 자동 마킹
	/// </summary>
	public void AutoMarking(string val) {

		// Marks a drawn number for the player: looks up its cell in this card's document and
		// handles it like a tap. When no position comes back, nothing happens.
		TicketDocument _ttd = ViewManager.Instance().GetDocument(mName) as TicketDocument;

		int[] _position = _ttd.GetCellPosByNumber(val);

		if (_position != null)
		{
			DisplayCell (_position[0], _position[1]);
		}
	}

	private bool isGeneratedBallNumber (int row, int col) {

		// True when the play document lists this cell's number among the drawn balls.
		PlayDocument pDoc = ViewManager.Instance().GetDocument() as PlayDocument;

		return pDoc.IsGeneratedBall(mDocument.getNumberInCellProperties (row, col));
	}

	/// <summary>
	/// Handles a tap. A drawn, matched, stamped cell ignores it. A drawn number tapped while still
	/// unmatched and unmarked is a correct mark: the mark count rises, any item is awarded and
	/// flown up, the document records the match and the server gets the position. Every case that
	/// gets past the first check, the correct mark included, ends in ChangeStateCell, which toggles
	/// the stamp.
	/// </summary>
	private void DisplayCell (int row, int col) {

		TicketDocument.CellProperties _cellProperties = mDocument.GetCellProperties(row, col);

		bool isGenerated = isGeneratedBallNumber(row, col);

		// no action
		if (isGenerated && _cellProperties.isMatching && _cellProperties.state == (int)(TicketDocument.STAMP.MARK)) {
			return;
		}

		// animate marking
		if (isGenerated && !_cellProperties.isMatching && _cellProperties.state == (int)(TicketDocument.STAMP.UNMARK)) {

			PlayDocument pDocument = ViewManager.Instance().GetDocument() as PlayDocument;
			PlayView pView = ViewManager.Instance().GetParentView() as PlayView;

			pDocument.AddMarkCount();  // add markcount in my info(not user data)

			GameObject back = transform.FindChild(mArrayCellDefine[row, col]+"_back").transform.gameObject;

			if (_cellProperties.itemType != -1) {

				// calc position
				Vector3 start = back.transform.localPosition;
                Vector3 end = start + new Vector3(0, 120, 0);

                float startScale = 1f;
                float endScale = 1f;

                SoundManager.Instance.PlayFX(SoundData.FX_PLAY_PLAYITEM_GET);

                mItemSprite.gameObject.SetActive(true);
                mItemSprite.transform.localEulerAngles = Vector3.zero;

                // The flight starts over the cell in the parent's space, hence the card's x, and
                // rises 120 units; onFinishedPingpong, fired once, hides the sprite again.
                start = back.transform.localPosition + new Vector3 (transform.localPosition.x, 0, 0);
                end = start + new Vector3(0, 120, 0);

                EventDelegate ed = new EventDelegate (this, "onFinishedPingpong");
				ed.oneShot = true;

				List<EventDelegate> list = new List<EventDelegate> ();
				list.Add (ed);

				// setting sprite
                mItemSprite.spriteName = GameDataHandler.instance.mInGameInfo.mArrayPlayItemSpriteName[_cellProperties.itemType];
                mItemSprite.MakePixelPerfect();

                AnimationUtil.AnimationPingpong(mItemSprite.gameObject, startScale, endScale, start, end, new Quaternion(0f, 90f, 0f, 0f), list);

				// Item types 0–2 give 1, 5 or 10 tickets; 3–14 give stamps 1 to 12; 15–17 give
				// attack items 0 to 2; 18–24 give 5, 10, 20, 30, 40, 50 or 100 coins. Any other
				// type awards nothing but still animates.
				if (_cellProperties.itemType == 0) { 	//티켓1
					pDocument.AddTicket(1);
				} else if (_cellProperties.itemType == 1) { // 티켓5
					pDocument.AddTicket(5);
				} else if (_cellProperties.itemType == 2) { // 티켓10
					pDocument.AddTicket(10);
				} else if(_cellProperties.itemType == 3) {	// 도장1
					pDocument.AddStampData(1);
				} else if(_cellProperties.itemType == 4) {	// 도장2
					pDocument.AddStampData(2);
				} else if(_cellProperties.itemType == 5) {	// 도장3
					pDocument.AddStampData(3);
				} else if(_cellProperties.itemType == 6) {	// 도장4
					pDocument.AddStampData(4);
				} else if(_cellProperties.itemType == 7) {	// 도장5
					pDocument.AddStampData(5);
				} else if(_cellProperties.itemType == 8) {	// 도장6
					pDocument.AddStampData(6);
				} else if(_cellProperties.itemType == 9) {	// 도장7
					pDocument.AddStampData(7);
				} else if(_cellProperties.itemType == 10) {	// 도장8
					pDocument.AddStampData(8);
				} else if(_cellProperties.itemType == 11) {	// 도장9
					pDocument.AddStampData(9);
				} else if(_cellProperties.itemType == 12) {	// 도장10
					pDocument.AddStampData(10);
				} else if(_cellProperties.itemType == 13) {	// 도장11
					pDocument.AddStampData(11);
				} else if(_cellProperties.itemType == 14) {	// 도장12
					pDocument.AddStampData(12);
				} else if(_cellProperties.itemType == 15) {	// 방해애니1
					pDocument.AddAttackItem(0);
				} else if(_cellProperties.itemType == 16) {	// 방해애니2
					pDocument.AddAttackItem(1);
				} else if(_cellProperties.itemType == 17) {	// 방해애니3
					pDocument.AddAttackItem(2);
				} else if(_cellProperties.itemType == 18) {	// 코인5
					pDocument.AddCoin(5);
				} else if(_cellProperties.itemType == 19) {	// 코인10
					pDocument.AddCoin(10);
				} else if(_cellProperties.itemType == 20) {	// 코인20
					pDocument.AddCoin(20);
				} else if(_cellProperties.itemType == 21) {	// 코인30
					pDocument.AddCoin(30);
				} else if(_cellProperties.itemType == 22) {	// 코인40
					pDocument.AddCoin(40);
				} else if(_cellProperties.itemType == 23) {	// 코인50
					pDocument.AddCoin(50);
				} else if(_cellProperties.itemType == 24) {	// 코인100
					pDocument.AddCoin(100);
				}

				// add item for my info (not user data)
				pView.DrawHoldItemText();
				pView.DrawUserInfo();
			}

			mDocument.RemoveRemainOwnCellNumber(row, col);

			UpdateCorrectUI();

			mDocument.MarkMatchingCell(row, col, true);

			// marking 되면 서버에 보내야 함! 위치와 번호 보내기..
			// 가로 5 세로 5의 매트릭스 구조
			// 가로로 가로 세로 세로로 세어 위치정하기

			int number = row * 5 + col;

			// Position counts along rows: row 3, column 1 gives 3 × 5 + 1 = 16, so the 25 cells
			// map to 0–24.
			SendNumberInfoToServer(number);
		}

		ChangeStateCell (row, col);
	}

	// pingpong이 종료
	private void onFinishedEventPingpong () {
		UITexture _temp = null;

		foreach (var item in mEventTextures) {
			if (item.name == mEventTextureObject.name) {
				_temp = item;
				break;
			}
		}

		Destroy (_temp.gameObject);
	}


	// pingpong이 종료
	private void onFinishedPingpong () {
		// Fired once when the item flight ends; alpha goes back to 1 for the next flight.
		mItemSprite.gameObject.SetActive(false);
		mItemSprite.alpha = 1f;

		m_PsMarking.gameObject.SetActive(false);
	}

	// correct 정보 업데이트
	private void UpdateCorrectUI () {

		// Refreshes the Power child view after a correct mark, inside mLock.
		lock(mLock)	{
			ViewManager.Instance().GetChidVView("Power").OnUpdate();
		}
	}

	// 서버에 보낼 숫자에 대한 정보 (몇번째 숫자를 했는지, 현재 카드 세트)
	private void SendNumberInfoToServer (int pos) {

		// Sends the cell position, 0–24, and this card's order in mCardOrder with the mark
		// message.
		MSG_C2S_MARKNUMBER obj = new MSG_C2S_MARKNUMBER ();
		obj.m_iNumberPosition = pos;
		obj.m_iTicketNumber = mTicketNumber;
		NetConnector.instance.SendData (obj);
	}

	// 서버에 보낼 bingo 정보
	private void SendBingoToServer () {

		// Sent only after the document's bingo check in OnBingo passes.
		NetConnector.instance.SendData ( new MSG_C2S_BINGO () );
	}

	// get ticket order
	private int GetTicketOrder (string ticketName) {

		// TicketL0 gives 0, TicketR0 1, TicketL1 2 and TicketR1 3; any other name gives -1.
		for (int i = 0; i < mCardOrder.Length; i++) {
			if (ticketName.Equals (mCardOrder [i])) {
				return i;
			}
		}
		return -1;
	}

	public void DisplayItem (int type) {

		// Records the item against the cell's number so that OnRefreshData2 can restore it after a
		// reshuffle. Only cells without an item are drawn, so the number is new here.
		TicketDocument.CellProperties _info = mDocument.GetPowerItemInfo(type);

		mCellsItemInfo.Add(_info.number, _info.itemType);
        
        // The item is shown with the scale-in effect, and a cell that was stamped loses its stamp.
        UpdateCellForItem(_info.row, _info.col, _info.itemType);
    }

	/// <summary>
	/// Destroys every tracked event texture and empties the list, so none is destroyed twice.
	/// </summary>
	private void DestroyEventTextures () {

		foreach (var temp in mEventTextures) {
			Destroy (temp.gameObject);
		}

		mEventTextures.Clear ();
	}

    /// <summary>
    /// Puts an item sprite on a cell. A stamped cell is first unstamped, by writing the state
    /// straight into the properties object and hiding its back. With the effect, the back reappears
    /// 0.1 s later while a 0.3 s tween scales it from 3 to 1, and the sprite is applied again when
    /// the tween ends. Without it, the scale is reset to 1 and showing the back is left to the
    /// caller.
    /// </summary>
    private void UpdateCellForItem(int row, int col, int itemType, bool isEffect=true)
    {
        GameObject _go = transform.FindChild(mArrayCellDefine[row, col] + "_back").gameObject;

        TicketDocument.CellProperties _cellInfo = mDocument.GetCellProperties(row, col);

        if (_cellInfo.state == (int)(TicketDocument.STAMP.MARK)) {
            _cellInfo.state = (int)(TicketDocument.STAMP.UNMARK);

            _go.SetActive(false);
        }

        UISprite _ts = _go.GetComponent(typeof(UISprite)) as UISprite;
        _ts.spriteName = GameDataHandler.instance.mInGameInfo.mArrayTicketItemSpriteName[itemType];
        _ts.MakePixelPerfect();

        if(isEffect)
        {
            TweenScale _tgo = TweenScale.Begin(_go, 0.3f, new Vector3(1f, 1f, 1f));
            _tgo.from = 3f * Vector3.one;
            EventDelegate scaleEvent = new EventDelegate(
                                    delegate () {
                                        _go.GetComponent<UISprite>().spriteName = GameDataHandler.instance.mInGameInfo.mArrayTicketItemSpriteName[itemType];
                                        _go.GetComponent<UISprite>().MakePixelPerfect();

                                    }
                                );
            StartCoroutine(DelayActivie(_go, itemType));
            _tgo.onFinished.Add(scaleEvent);
        }
        else
        {
            _ts.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    private IEnumerator DelayActivie(GameObject _go, int itemType)
    {
        yield return new WaitForSeconds(0.1f);
        _go.SetActive(true);
    }

	/// <returns>The item random count.</returns>
	public int GetItemRandomCount () {
		// Random.Range with ints excludes the upper bound, so this gives 1 or 2.
		return Random.Range(1, 3);
	}

	/// <summary>
	/// 피격
	/// </summary>
	public void SetAttack (ushort type) {

		// Only attack type 1 (ice) has an effect: it shows the ice overlay. Other types are ignored.
		switch (type) {
		case 1:
			StartCoroutine(ApplyIceItem (transform.FindChild ("IceAttack").gameObject));
			break;
		default:
			break;
		}

	}

	/// <summary>
	/// Shows the ice overlay for 10 s. Each attack runs its own timer, so with two attacks 4 s
	/// apart, the first hides the overlay at 10 s, 6 s into the second.
	/// </summary>
	private IEnumerator ApplyIceItem (GameObject go) {
		
		go.SetActive (true);
		yield return new WaitForSeconds (10f);
		go.SetActive (false);
	}

    /// <summary>
    /// Resets the card for the next fill: document cells, used numbers, column lists, the item map
    /// and event textures are cleared, and labels turned white get their black colour back. Only
    /// the colour is set back here, not alpha.
    /// </summary>
    public void OnClose()
    {
        if (mDocument != null)
        {
            mDocument.OnClearData();// 셀 데이터 삭제
        }

        mGeneratedRandomNumber.Clear();

        mGeneratedOwnNumber["B"].Clear();
        mGeneratedOwnNumber["I"].Clear();
        mGeneratedOwnNumber["N"].Clear();
        mGeneratedOwnNumber["G"].Clear();
        mGeneratedOwnNumber["O"].Clear();

        mCellsItemInfo.Clear();

		foreach (var _ui in mResetTexts) {
			_ui.color = Color.black;
		}

		mResetTexts.Clear();


		for (int i = 0; i < mEventTextures.Count; ++i) {
			Destroy (mEventTextures [i].gameObject);
		}

		mEventTextures.Clear ();
    }
}
