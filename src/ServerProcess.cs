using UnityEngine;
using System;
using System.Collections;
using SimpleJSON;

/// <summary>
/// HTTP client of the game's web API. Every request is a form post to SERVER_URL + the method's page;
/// the reply is JSON whose "status" is 0 on success, with the payload under "list". Callbacks get the
/// root node. Where the caller gives no error callback, a failure shows the network-error popup and
/// OK sends the same request again, so a waiting step never stalls silently.
/// </summary>
public class ServerProcess : MonoBehaviour
{
	public static string SERVER_URL = "http://127.0.0.1:8080/";

	private static ServerProcess mInstance = null;
	public static ServerProcess Instance
	{
		get
		{
			if( mInstance == null )
				mInstance = FindObjectOfType(typeof(ServerProcess)) as ServerProcess;
			if( mInstance == null )
			{
				GameObject container = new GameObject("ServerProcess");
				mInstance = container.AddComponent(typeof(ServerProcess)) as ServerProcess;
				DontDestroyOnLoad(container);
			}
			return mInstance;
		}
	}

	// Session key handed out by AuthInit and sent with every later request.
	private string mSessionKey = string.Empty;

	private WWWForm NewForm( string userId = null )
	{
		WWWForm form = new WWWForm();
		form.AddField( ServerRequestKeys.USER_ID, userId ?? UserData.Instance.UserId );
		form.AddField( ServerRequestKeys.KEY, mSessionKey );
		return form;
	}

	private void Post( string page, WWWForm form, Action<JSONNode> onSuccess, Action<JSONNode> onError = null )
	{
		StartCoroutine( PostProcess( page, form, onSuccess, onError ) );
	}

	// onError gets the reply root, or null when no reply came.
	private IEnumerator PostProcess( string page, WWWForm form, Action<JSONNode> onSuccess, Action<JSONNode> onError )
	{
		WWW w = new WWW( SERVER_URL.TrimEnd('/') + "/" + page, form );
		yield return w;

		JSONNode root = null;
		string error = w.error;
		if( string.IsNullOrEmpty( error ) )
		{
			try { root = SimpleJSON.JSON.Parse( w.text ); }
			catch( Exception e ) { error = e.Message; }
		}
		w.Dispose();

		if( root != null && root[ResponseJsonKeys.STATUS] != null && root[ResponseJsonKeys.STATUS].AsInt == ServerCommon.Protocol.RESPONSE_SUCCESS )
		{
			onSuccess( root );
			yield break;
		}

		AppSetting.Log( "ServerProcess " + page + " failed: " + ( root != null ? root.ToString() : error ) );
		if( onError != null )
		{
			onError( root );
		}
		else
		{
			ViewManager.Instance().ShowMessagePopup( MessageTitleType.NETWORK_ERROR, MessageButtonType.OK, StringTable.NETWORK_ERROR_RETRY_MESSAGE );
			ViewManager.Instance().SetMethod( delegate{ Post( page, form, onSuccess ); }, delegate{ Post( page, form, onSuccess ); } );
		}
	}

	public void GameNotification( Action<JSONNode> onComplete )
	{
		Post( "GameNotification", NewForm(), onComplete );
	}

	public void AuthInit( Action onComplete )
	{
		Post( "AuthInit", NewForm(), delegate( JSONNode root ) {
			mSessionKey = root[ResponseJsonKeys.LIST][ServerRequestKeys.KEY].Value;
			onComplete();
		});
	}

	public void GameSubsetInfo( Action<JSONNode> onComplete )
	{
		Post( "GameSubsetInfo", NewForm(), onComplete );
	}

	// isGuest: 1 for a saved guest id, 0 for a social account. The nickname goes along as "locale|name"
	// for the total ranking.
	public void SendLogin( string id, int isGuest, int isJoin, Action<JSONNode> onComplete )
	{
		WWWForm form = NewForm( id );
		form.AddField( "is_guest", isGuest );
		form.AddField( "is_join", isJoin );
		form.AddField( "nick_name", UserData.Instance.mLocale + "|" + UserData.Instance.mNickname );
		Post( "Login", form, onComplete );
	}

	public void SendJoinGuest( Action<JSONNode> onComplete )
	{
		Post( "JoinGuest", NewForm( string.Empty ), onComplete );
	}

	// query: "COLUMN;value,COLUMN;value" as UserData builds it.
	public void SendUpdateUserData( string query, Action onComplete, Action onError = null )
	{
		WWWForm form = NewForm();
		form.AddField( ServerRequestKeys.DATA, query );
		Post( "UpdateUserData", form, delegate( JSONNode root ) { onComplete(); }, onError == null ? null : new Action<JSONNode>( delegate( JSONNode root ) { onError(); } ) );
	}

	public void SendRewardInfo( Action<JSONNode> onComplete )
	{
		Post( "RewardInfo", NewForm(), onComplete );
	}

	public void SendRewardConfirm( Action<JSONNode> onComplete )
	{
		Post( "RewardConfirm", NewForm(), onComplete );
	}

	public void SendRankInfo( Action<JSONNode> onComplete, Action onError )
	{
		Post( "RankInfo", NewForm(), onComplete, delegate( JSONNode root ) { onError(); } );
	}

	// The result is "&"-joined tokens of a two-letter code and an amount, e.g. "GD300&TN1".
	public void SendGotcha( Action<string> onComplete, Action<string, string> onError )
	{
		Gotcha( "Gotcha", onComplete, onError );
	}

	public void SendFreeGotcha( Action<string> onComplete, Action<string, string> onError )
	{
		Gotcha( "FreeGotcha", onComplete, onError );
	}

	private void Gotcha( string page, Action<string> onComplete, Action<string, string> onError )
	{
		Post( page, NewForm(), delegate( JSONNode root ) {
			onComplete( root[ResponseJsonKeys.LIST]["result"].Value );
		}, delegate( JSONNode root ) {
			onError( root == null ? string.Empty : root[ResponseJsonKeys.STATUS].Value, root == null ? string.Empty : root[ResponseJsonKeys.MSG].Value );
		});
	}

	// Play-item flags and their ratios (one more ratio than flags) for SAProb, and the terminate notice
	// id and message. onFail: the server refused; onError: no reply.
	public void CheckProbRequest( Action<string[], int[], int, string> onComplete, Action onFail, Action onError )
	{
		Post( "CheckProb", NewForm(), delegate( JSONNode root ) {
			JSONNode list = root[ResponseJsonKeys.LIST];
			string[] flags = new string[list["flags"].Count];
			for( int i = 0; i < flags.Length; i++ )
				flags[i] = list["flags"][i].Value;
			int[] ratios = new int[list["ratios"].Count];
			for( int i = 0; i < ratios.Length; i++ )
				ratios[i] = list["ratios"][i].AsInt;
			onComplete( flags, ratios, list[ResponseJsonKeys.CHECK_TERMINATE][0].AsInt, list[ResponseJsonKeys.CHECK_TERMINATE][1].Value );
		}, delegate( JSONNode root ) {
			if( root == null )
				onError();
			else
				onFail();
		});
	}

	public void VerifyReceipt_android( string signedData, string signature, Action onComplete, Action onError )
	{
		WWWForm form = NewForm();
		form.AddField( ServerRequestKeys.SIGNED_DATA, signedData );
		form.AddField( ServerRequestKeys.SIGNATURE, signature );
		Post( "VerifyReceipt", form, delegate( JSONNode root ) { onComplete(); }, delegate( JSONNode root ) { onError(); } );
	}

	public void SendPayment( int amount, string description, string productId, Action onComplete )
	{
		WWWForm form = NewForm();
		form.AddField( "amount", amount );
		form.AddField( "description", description );
		form.AddField( "product_id", productId );
		Post( "Payment", form, delegate( JSONNode root ) { onComplete(); } );
	}

	// Also keeps the sent token in the encrypted prefs, where ECPNManager compares the next one.
	public void StoreDeviceID( string regId, int os, Action onComplete )
	{
		WWWForm form = NewForm();
		form.AddField( ServerRequestKeys.OS, os );
		form.AddField( ServerRequestKeys.DEVICE_TOKEN, regId );
		Post( "StoreDeviceID", form, delegate( JSONNode root ) {
			GameDataHandler.instance.mUserInfo.mEncryptPlayPrefs.SetString( ServerCommon.DeviceTokenCheckKey, regId );
			if( onComplete != null )
				onComplete();
		});
	}
}
