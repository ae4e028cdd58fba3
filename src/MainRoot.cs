/*
 * Sets up the main scene by registering the Lobby and Notice views and activating one of them.
 * Lobby is chosen only when event notices exist and the saved "don't show" date is today or later;
 * in every other case Notice is shown.
 */
using System;
using UnityEngine;

public class MainRoot : MonoBehaviour
{
	public MainRoot()
	{
	}

	private void OnEnable()
	{
		if (GameData.GameInfo.USE_DUMMY_DATA)
		{
			GoogleAnalytics.instance();
			GameData.GameTable.LoadTableData();
			StringTable.Setting("Korean");
		}
	}

	private void Start()
	{
		ViewManager.Instance().Initialize(this);
		GoogleAnalytics.instance();
		ViewManager.Instance().RegisterView("Lobby");
		ViewManager.Instance().RegisterView("Notice");
		if (GameDataHandler.instance.mNoticeData.mEventNoticeUrlSets.Count > 0)
		{
			string @string = GameDataHandler.instance.mUserInfo.mEncryptPlayPrefs.GetString("event_not_show_noti_save_time", string.Empty);
			if (@string != string.Empty)
			{
				string value = DateTime.Now.ToString("yyMMdd");
				// Both dates are yyMMdd strings compared as integers, which keeps them in calendar
				// order within one century.
				if (int.Parse(@string) >= int.Parse(value))
				{
					ViewManager.Instance().ActivieView("Lobby");
					return;
				}
			}
		}
		ViewManager.Instance().ActivieView("Notice");
	}
}
