using UnityEngine;

/// <summary>
/// Tutorial lobby room screen, hidden at start. Its update and close hooks do nothing.
/// </summary>
public class TutoLobbyRoomView : ViewBase
{

	protected override VisibleFlag GetInitialVisible()
	{
		return VisibleFlag.INVISIBLE;
	}

	public override void OnUpdate ()
	{
	}

	public override void OnUpdate (int flag, params object[] param)
	{
		
	}

	protected override void CloseView()
	{

	}

	// Use this for initialization
	void Start ()
	{
		
	}

	// Update is called once per frame
	void Update () {
	
	}
}
