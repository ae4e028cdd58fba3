/*
 * Lobby screen that starts invisible, sets its four menu labels from StringTable in Awake, and can
 * show or hide the menu and the game-ready popup.
 */
using UnityEngine;

public class TutoLobbyView : ViewBase
{
	protected override VisibleFlag GetInitialVisible()
	{
		return VisibleFlag.INVISIBLE;
	}

	protected override void CloseView()
	{

	}

	public override void OnUpdate ()
	{
	}

	public override void OnUpdate (int flag, params object[] param)
	{
		
	}

	
	void Awake()
	{
		// Each label is found by its child name under this menu object.
		GameObject menu = transform.FindChild("NotChild/Menu").gameObject;
		menu.transform.FindChild("Label_LobbyRoom").GetComponent<UILabel>().text = StringTable.LOBBY_MENU_LOBBYROOM;
		menu.transform.FindChild("Label_Message").GetComponent<UILabel>().text = StringTable.LOBBY_MENU_MESSAGE;
		menu.transform.FindChild("Label_Option").GetComponent<UILabel>().text = StringTable.LOBBY_MENU_OPTION;
		menu.transform.FindChild("Label_Store").GetComponent<UILabel>().text = StringTable.LOBBY_MENU_STORE;
	}

	void Start ()
	{

	}

	void Update ()
	{

	}

	void ShowPopupGameReady(bool bShow)
	{
		transform.FindChild("Popup_GameReady").gameObject.SetActive(bShow);
	}

	void ShowMenu(bool bShow)
	{
		// Toggles the same NotChild/Menu object whose labels Awake filled.
		transform.FindChild("NotChild/Menu").gameObject.SetActive(bShow);
	}
}
