/*
 * Registers and unregisters the device for push notifications on Android and keeps the resulting
 * token in devToken. RequestDeviceToken asks a Java class found under packageName to register,
 * passing it the current activity and the project ID, and keeps the caller's callback in
 * mOnRequestDeviceTokenComplete. RegisterAndroidDevice later receives the token and compares it
 * with the copy in encrypted preferences. It then either hands the callback to
 * ServerProcess.StoreDeviceID or runs it at once. The coroutines post forms to PHP scripts under
 * phpFilesLocation to store a token, send a message or delete a registration.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ECPNManager : MonoBehaviour {
	//private variables
    UnityEngine.AndroidJavaObject playerActivityContext;
    /// <summary>
    /// Carries the callback from RequestDeviceToken to the later RegisterAndroidDevice call, which
    /// either runs and clears it or passes it to the server request.
    /// </summary>
    Action mOnRequestDeviceTokenComplete ;
    
    
    //all scripts that need to use otherwise should check null
    [HideInInspector] public string GoogleCloudMessageProjectID = "YOUR_GCM_PROJECT_ID";
    [HideInInspector] public string phpFilesLocation = "https://push-server.example/";
    [HideInInspector] public string packageName = "com.jp.welvabex.bingo";
    // receiving push notifications parameters
    [HideInInspector] public string devToken = string.Empty;

    public delegate void RegisterAndroidDeviceDelegate(string rID, int os, System.Action onComplete);
    public RegisterAndroidDeviceDelegate OnReisterAndroidDeviceCallBack = null;
    
	public void RequestDeviceToken(Action onComplete)
	{
    	// Clearing any earlier callback first means a request made with a null onComplete leaves
    	// nothing to run when the token arrives.
    	mOnRequestDeviceTokenComplete = null ;
		if (playerActivityContext == null)
        {
        	var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        	playerActivityContext = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
        // The Java class is looked up by name under packageName, so packageName must match the
        // Android package that contains GCMRegistration.
        var regWithGCM = new AndroidJavaClass(packageName+".GCMRegistration");
        regWithGCM.CallStatic("RegisterDevice",playerActivityContext,GoogleCloudMessageProjectID);
        if(onComplete != null)
        	mOnRequestDeviceTokenComplete = onComplete ;	        	
	}
	
	public void RequestUnregisterDevice()
	{
		if (playerActivityContext == null)
        {
        	var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        	playerActivityContext = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
        var regWithGCM = new AndroidJavaClass(packageName+".GCMRegistration");
        regWithGCM.CallStatic("UnregisterDevice",playerActivityContext);
	}
	
	public void SendMessageToAll()
    {
    	StartCoroutine(SendECPNmessage());
    }
	
	public string GetDevToken()
	{
		return devToken;
	}
	
	public void RegisterAndroidDevice( string rID )
    {
		// GetPlatformOS returns 0 for platforms other than Android and iPhone, and then no token
		// is kept, no server call is made and no callback runs.
		int os = ServerCommon.GetPlatformOS();
		
		if(os == 0 )
			return ;
		
        devToken = rID;		
		// A token equal to the saved check value skips the server call and runs the pending
		// callback directly; a changed or first-seen token is sent with the OS code, and the
		// callback goes along with it.
		if(GameDataHandler.instance.mUserInfo.mEncryptPlayPrefs.HasKey(ServerCommon.DeviceTokenCheckKey)) 
		{
			string devTokenCheck = GameDataHandler.instance.mUserInfo.mEncryptPlayPrefs.GetString(ServerCommon.DeviceTokenCheckKey) ;
			
			//デバイストークン値が違う場合 サーバーに再登録
			if(devTokenCheck.Equals(rID) == false)
			{
				ServerProcess.Instance.StoreDeviceID(rID , os , mOnRequestDeviceTokenComplete) ;
			}
			else
			{
				if(mOnRequestDeviceTokenComplete != null)
				{
					mOnRequestDeviceTokenComplete() ;
					mOnRequestDeviceTokenComplete = null ;
				}
			}
		}
		else
		{
	        ServerProcess.Instance.StoreDeviceID(rID , os , mOnRequestDeviceTokenComplete) ;
		}
    }
	
	public void UnregisterDevice(string rID)
	{
		StartCoroutine(DeleteDeviceFromServer(rID));
	}
    #region Server Communication Coroutines
    /// <summary>
    /// Posts the device's unique identifier, a fixed os value of 1 and the token as form fields;
    /// the response text is read and the request is disposed on both paths.
    /// </summary>
    IEnumerator StoreDeviceID(string rID , string os)
    {                    
        devToken = rID;

        WWWForm form = new WWWForm();
        
        form.AddField("user_id" , SystemInfo.deviceUniqueIdentifier);
        form.AddField("os" , 1);
        form.AddField("device_token" , devToken);
        
        WWW w = new WWW(phpFilesLocation + "/UserRegistInfo.php", form);
    
        yield return w;

        if (w.error != null)
        {
            int errorCode = -1;
            w.Dispose();
        }
        else
        {
            var formText = w.text;
            w.Dispose();
        }
    }

    /// <summary>
    /// Posts this device's identifier as the "user" field to SendECPNmessageAll.php and disposes
    /// the request whether or not it reported an error.
    /// </summary>
    IEnumerator SendECPNmessage()
    {
        WWWForm form = new WWWForm();
        
        form.AddField("user", SystemInfo.deviceUniqueIdentifier);

        WWW w = new WWW(phpFilesLocation +"/SendECPNmessageAll.php", form);
        yield return w;

        if (w.error != null)
        {

            w.Dispose();

        }
        else
        {
            var formText = w.text;
            w.Dispose();
        }
    }

    IEnumerator DeleteDeviceFromServer(string rID)
    {
        WWWForm form = new WWWForm();
        form.AddField("regID", rID);
        WWW w = new WWW(phpFilesLocation + "/UnregisterDeviceIDfromDB.php", form);

        yield return w;
        int errorCode = -1;
        if (w.error != null)
        {
            errorCode = -1;
            w.Dispose();
        }
        else
        {
            var formText = w.text;
            w.Dispose();
            // On success the response body is parsed as an integer, and devToken is then emptied
            // so GetDevToken returns an empty string.
            errorCode = int.Parse(formText);
            devToken = string.Empty;
        }
    }
    #endregion

    #region Cleanup
    void OnApplicationQuit()
    {
        Destroy(gameObject);
    }
    #endregion
}
