using UnityEngine;

//게임 디버그 로그.
public class AppSetting
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}
}
