using UnityEngine;
using System;

/// <summary>
/// Android bridge: locale, language, device id, toasts and the in-app store go through the phone's
/// Java plugin. Its answers come back by UnitySendMessage to this object's GameObject.
/// </summary>
public class NativeManager : MonoBehaviour 
{
	const string PLUGIN_CLASS = "com.bingo.plugin.NativePlugin";

	static NativeManager mInstance;
	public static NativeManager instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(NativeManager)) as NativeManager;
			}
			
			if (mInstance == null)
			{
				GameObject obj = new GameObject("NativeManager");
				mInstance = obj.AddComponent(typeof(NativeManager)) as NativeManager;
			}
			return mInstance;
		}
	}

	Action<string> mOnPurchaseComplete;
	Action<string> mOnPurchaseError;

	AndroidJavaClass Plugin()
	{
		return new AndroidJavaClass(PLUGIN_CLASS);
	}

	public void SetLocale()
	{
		UserData.Instance.mLocale = Plugin().CallStatic<string>("getLocale");
	}

	public void SetLanguage()
	{
		UserData.Instance.mLanguage = Plugin().CallStatic<string>("getLanguage");
	}

	public string GetDevicesUuid()
	{
		return Plugin().CallStatic<string>("getDeviceUuid");
	}

	public void ShowToast(string msg)
	{
		Plugin().CallStatic("showToast", msg);
	}

	public void InitializePurchase(string key)
	{
		Plugin().CallStatic("initPurchase", key, gameObject.name);
	}

	/// <summary>
	/// onComplete gets "order!@#$^^!@#$signedData!@#$^^!@#$signature"; onError gets the store's
	/// message. A newer purchase replaces the callbacks of one still waiting.
	/// </summary>
	public void Purchase(string sku, Action<string> onComplete, Action<string> onError)
	{
		mOnPurchaseComplete = onComplete;
		mOnPurchaseError = onError;
		Plugin().CallStatic("purchase", sku, gameObject.name);
	}

	#region Custom Receivers
	/// <summary>
	/// Receives "order!@#$^^!@#$signedData!@#$^^!@#$signature" from the store.
	/// </summary>
	public void OnPurchaseSuccess(string data)
	{
		Action<string> onComplete = mOnPurchaseComplete;
		mOnPurchaseComplete = null;
		mOnPurchaseError = null;
		if (onComplete != null)
			onComplete(data);
	}

	public void OnPurchaseFailed(string msg)
	{
		Action<string> onError = mOnPurchaseError;
		mOnPurchaseComplete = null;
		mOnPurchaseError = null;
		if (onError != null)
			onError(msg);
	}
	#endregion
}
