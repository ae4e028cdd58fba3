/*
 * Lazily provides one scene-wide component that forwards calls to native functions linked into the
 * iOS player through __Internal. In the OSX editor the native calls are skipped: the jailbreak
 * check returns true and the email call does nothing. OnMailState matches four mail result
 * strings.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;


public class IosNativeManager : MonoBehaviour 
{
	static IosNativeManager mInstance;
	public static IosNativeManager instance
	{
		get
		{
			// An instance already in the scene is reused; a new GameObject is created to host one
			// only when none is found.
			if (mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(IosNativeManager)) as IosNativeManager;
			}
			
			if (mInstance == null)
			{
				GameObject obj = new GameObject("IosNativeManager");
				mInstance = obj.AddComponent(typeof(IosNativeManager)) as IosNativeManager;
			}
			return mInstance;
		}
	}
	
	#region Jailbroken Check
	[DllImport("__Internal")] static extern bool _IsDeviceJailbroken(); 
	public bool IsDeviceJailBroken()
	{
		if(Application.platform != RuntimePlatform.OSXEditor) {
			return _IsDeviceJailbroken();
		} else {
			return true;
		}
	}
	#endregion
	
	[DllImport("__Internal")] static extern void _CallEmail(string Title, string Message, string Recipent);
	public void CallEmail(string title, string message, string recipent)
	{
		if(Application.platform != RuntimePlatform.OSXEditor) {
			_CallEmail (title, message, recipent);
		}
	}

	#region Custom Receivers
	public void OnMailState(string state)
	{
		if ("Cancelled".Equals(state))
		{
			
		}
		else if ("Saved".Equals(state))
		{
			
		}
		else if ("Sent".Equals(state))
		{
			
		}
		else if ("Failed".Equals(state))
		{
			
		}
	}
	#endregion
}
