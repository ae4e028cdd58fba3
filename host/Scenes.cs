using UnityEngine;

// The engine's part that the missing scene files played: one builder per scene the game loads. Each
// makes the scene's root with its script, a ViewManager with its message box, and the view
// components where the code looks them up by their base type. Every other object and widget comes
// from the engine stand-in's lookups.
public static class Scenes
{
	static readonly System.Type PlayInfo = typeof(Table).Assembly.GetType("PlayInfo"); // internal to the game

	public static void Register()
	{
		Runtime.RegisterScene("Intro", () => Build<IntroView>("Intro"));
		Runtime.RegisterScene("Entry", () => Build<EntryRoot>("Entry", ("Login", typeof(LoginView), true)));
		Runtime.RegisterScene("Main", () => WireMain(Build<MainRoot>("Main",
			("Lobby", typeof(LobbyView), false), ("Lobby/LobbyRoom", typeof(LobbyRoomView), false),
			("Lobby/GameRoom", typeof(GameRoomView), false), ("Lobby/Store", typeof(StoreView), false),
			("Lobby/Option", typeof(OptionView), false), ("Lobby/Message", typeof(MessageView), false),
			("Lobby/Popup_GameReady", null, false), ("Lobby/Popup_Attendance", typeof(AttendancePopup), false),
			("Lobby/Popup_Gotcha", typeof(GotchaPopup), false), ("Lobby/Option/LanguagePopup", null, false),
			("Notice", typeof(NoticeView), false), ("Play", typeof(PlayView), false),
			("Play/Table", typeof(Table), true), ("Play/Table/BallMachine", typeof(BallMachine), true),
			("Play/Power", PlayInfo, true))));
		Runtime.RegisterScene("TutoMain", () => WireSteps(Build<TutoMain>("TutoMain",
			("TutoLobby", typeof(TutoLobbyView), false), ("TutoLobby/LobbyRoom", typeof(TutoLobbyRoomView), false),
			("TutoLobby/GameRoom", typeof(TutoGameRoomView), false))));
		Runtime.RegisterScene("TutoPlay", () => WireSteps(Build<TutoPlay>("TutoPlay",
			("TutoPlay", typeof(TutoPlayView), false), ("TutoPlay/Table", typeof(Table), true),
			("TutoPlay/Table/BallMachine", typeof(BallMachine), true))));
	}

	// Builds the root inactive, so that every Awake and OnEnable runs once the whole scene is there.
	static GameObject Build<T>(string name, params (string path, System.Type view, bool active)[] views) where T : Component
	{
		var root = new GameObject(name);
		root.SetActive(false);
		root.AddComponent<T>();
		foreach (var v in views)
		{
			var go = root.transform.FindChild(v.path).gameObject;
			if (v.view != null) go.AddComponent(v.view);
			go.SetActive(v.active);
		}
		BuildViewManager();
		root.SetActive(true);
		return root;
	}

	// The tutorial's step buttons, which the steps place over what each asks for: a tap moves it on.
	static void WireSteps(GameObject root)
	{
		Button(root, "StepUI/AlphaButton", "OnStep");
		Button(root, "StepUI/ImageButton", "OnStep");
	}

	// The notice's close button and its "don't show today" toggle, the gotcha's capsule and the toggle
	// groups, as the scene wires them.
	static void WireMain(GameObject main)
	{
		var notice = main.transform.FindChild("Notice").GetComponent<NoticeView>();
		notice.transform.FindChild("EventNotice/Btn_Close").GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(notice, "OnClickClose"));
		notice.transform.FindChild("EventViewBottomBar/Btn_NotShow").GetComponent<UIToggle>().onChange.Add(new EventDelegate(notice, "OnCheckShow"));
		Button(main.transform.FindChild("Lobby/Popup_Gotcha").gameObject, "frame/button_open", "OnClickBall");
		foreach (var (group, paths) in new[] { (1, "Lobby/Popup_GameReady/Btn_Ticket0 Lobby/Popup_GameReady/Btn_Ticket1"),
			(2, "Lobby/Popup_GameReady/Btn_Easy Lobby/Popup_GameReady/Btn_Normal Lobby/Popup_GameReady/Btn_Hard"),
			(3, "Lobby/Option/LanguagePopup/Content/toggle_eng Lobby/Option/LanguagePopup/Content/toggle_kor Lobby/Option/LanguagePopup/Content/toggle_jpn") })
			foreach (var path in paths.Split(' '))
				main.transform.FindChild(path).GetComponent<UIToggle>().group = group;
	}

	public static void BuildViewManager()
	{
		var go = new GameObject("ViewManager");
		go.SetActive(false);
		var manager = go.AddComponent<ViewManager>();
		var boxObject = go.transform.FindChild("MessageBox").gameObject;
		boxObject.SetActive(false);
		var box = boxObject.AddComponent<MessageBox>();
		box.ConfirmButton = Button(boxObject, "ConfirmButton", "OnConfirm");
		box.CancelButton = Button(boxObject, "CancelButton", "OnCancel");
		box.TitleSprite = boxObject.transform.FindChild("TitleSprite").GetComponent<UISprite>();
		box.RewardSprite = boxObject.transform.FindChild("RewardSprite").GetComponent<UISprite>();
		box.RewardTexture = boxObject.transform.FindChild("RewardTexture").GetComponent<UITexture>();
		box.RewardBackSprite = boxObject.transform.FindChild("RewardBackSprite").GetComponent<UISprite>();
		box.MessageText = boxObject.transform.FindChild("MessageText").GetComponent<UILabel>();
		manager.mMessageBox = boxObject;
		go.transform.FindChild("NetworkVisible").gameObject.SetActive(false);
		go.SetActive(true);
	}

	// A button as the scene wires it: a tap sends functionName to the target.
	static GameObject Button(GameObject target, string path, string functionName)
	{
		var button = target.transform.FindChild(path).GetComponent<UIButtonMessage>();
		button.target = target;
		button.functionName = functionName;
		return button.gameObject;
	}
}
