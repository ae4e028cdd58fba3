/*
 * Static helpers shared across the game, including two JSON workflows over static state: Parse
 * fills mRoot for GetValue to read, while AddToJson, UpdateValue, ToStringByEncodeJson and Clear
 * build an outgoing object in mCurrentEncodeString. The rest covers PlayerPrefs storage of longs,
 * UTF-16 text files, string formatting and truncation, an experience-to-level count, and opening
 * or closing an in-game web view together with its close button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Text;

public class Util
{

	/// <summary>
	/// Outgoing key/value pairs, shared by every caller until Clear runs.
	/// </summary>
	private static Hashtable mCurrentEncodeString = new Hashtable();
	public static SimpleJSON.JSONNode mRoot = null;

	/// <summary>
	/// Reads from the tree Parse last stored; before any successful Parse, mRoot is null and the
	/// indexer call throws.
	/// </summary>
	public static SimpleJSON.JSONNode GetValue(string key){
		SimpleJSON.JSONNode value = mRoot[key];
		if (value == null) {
			return null;
		}
		return value;
	}

	public static bool Parse(string data){
		try{
			// On failure the assignment never happens, so mRoot keeps the previously parsed tree.
			mRoot = SimpleJSON.JSON.Parse(data);
		}catch(Exception ex){
			return false;
		}
		return true;
	}

	public static bool HasKey(object key){
		if (mCurrentEncodeString.ContainsKey(key)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Null values are rejected; a key already present makes Hashtable.Add throw, which returns
	/// false and leaves the existing value, so changes go through UpdateValue.
	/// </summary>
	public static bool AddToJson(object key, object value){
		if (value == null) {
			return false;
		}
		try{
			mCurrentEncodeString.Add(key, value);
		}catch(Exception ex){
			return false;
		}
		return true;
	}

	/// <summary>
	/// Only replaces existing keys; an unknown key throws ArgumentException, so AddToJson must come
	/// first.
	/// </summary>
	public static bool UpdateValue(object key, object value){
		if (mCurrentEncodeString.ContainsKey(key)) {
			mCurrentEncodeString[key] = value;
			return true;
		} else {
			throw new ArgumentException();
		}
	}

	public static string ToStringByEncodeJson(){
		foreach (DictionaryEntry entry in mCurrentEncodeString) {
		}
		string retString = JSON.JsonEncode(mCurrentEncodeString);
		return retString;
	}

	public static void Clear(){
		mCurrentEncodeString.Clear();
	}

	/// <summary>
	/// Both strings must decode to JSON objects for the Hashtable casts. Source values win on
	/// shared keys: source {"a":1} onto target {"a":0,"b":2} gives {"a":1,"b":2}.
	/// </summary>
	public static string MergeJsonString(string source, string target){
		Hashtable sourceHashTable = (Hashtable)JSON.JsonDecode(source);
		Hashtable targetHashTable = (Hashtable)JSON.JsonDecode(target);

		foreach (DictionaryEntry entry in sourceHashTable) {
			object value = sourceHashTable[entry.Key];
			targetHashTable[entry.Key] = value;
		}

		// An empty merged object is reported as NullReferenceException.
		if (targetHashTable.Keys.Count <= 0) {
			throw new NullReferenceException();
		}

		return JSON.JsonEncode(targetHashTable);
	}

	public static void SetEventDataOnPlayerPrefs(List<GameData.UserEventData> eventDatas){
		List<string> eventJsons = new List<string>();
		foreach (GameData.UserEventData data in eventDatas) {
		}
	}

	/// <summary>
	/// Treats a successful DNS lookup as being online; the call blocks until resolution finishes,
	/// and any exception means false.
	/// </summary>
	public static bool CheckConnection(){
		try{
			System.Net.Dns.GetHostEntry("www.google.com");
			return true;
		}catch{
			return false;
		}
	}

	public static void SetFakeTexture(UITexture texture){
	}


	public static string GetAnonymity(){
		string temp = System.DateTime.Now.Ticks.ToString();
		// Keeps the last two digits of the tick count, e.g. ticks ending in 4567 give "No
		// name#67", so there are only 100 distinct names.
		string name = "No name#" + temp.Substring(temp.Length - 2);
		return name;
	}

	/// <summary>
	/// Walks parents up to the root, prefixing each name: Btn under Panel under UI gives
	/// UI/Panel/Btn, returned wrapped in double quotes.
	/// </summary>
	public static string GetHierarchy(GameObject obj){
		string hierarchy = obj.name;
		while(obj.transform.parent != null){
			obj = obj.transform.parent.gameObject;
			hierarchy = obj.name + "/" + hierarchy;
		}
		return "\""+hierarchy + "\"";
	}

	/// <summary>
	/// Pads one-character strings to two, e.g. "5" becomes "05"; longer strings are returned as is.
	/// </summary>
	public static string GetZeroString(string s){
		if (s.Length <= 1) {
			return "0" + s;
		} else {
			return s;
		}
	}

	public static string GetCacheFilePath(){
		string filePath;
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			filePath = Application.persistentDataPath;
		} else if(Application.platform == RuntimePlatform.Android) {
			filePath = Application.persistentDataPath;
		} else {
			filePath = Application.persistentDataPath;
		}
		return filePath;
	}

	public static void SetLongOnPlayPrefs(string key, long val){
		// PlayerPrefs has no long setter, so the eight bytes in machine byte order are stored as
		// Base64 text; GetLongOnPlayPrefs reverses this.
		byte[] returnBytes = BitConverter.GetBytes(val);
		PlayerPrefs.SetString(key, Convert.ToBase64String(returnBytes));
	}

	public static long GetLongOnPlayPrefs(string key){
		byte[] bytes = Convert.FromBase64String(PlayerPrefs.GetString(key));
		// An empty decoded array yields 0 instead of being passed to ToInt64.
		if (bytes.GetLength(0) != 0) {
			return BitConverter.ToInt64(bytes, 0);
		}
		return 0;
	}

	/// <summary>
	/// Counts the thresholds round(2^i * 100) that exp reaches, with i stepping by tenths upward
	/// from myLevel/10 (integer division). Equality counts and stops; the first larger threshold
	/// stops. For myLevel 0 and exp 150, thresholds 100, 107, 115, 123, 132 and 141 are passed but
	/// 152 is not, so 6 is returned. The count starts at 0 whatever myLevel is.
	/// </summary>
	public static int CaculateLevel(int myLevel, long exp){
		float num = myLevel / 10;
		double tempLevel = 0;
		int result = 0;
		bool isWhile = false;
		while (isWhile == false) {
			// Rounding each step to one decimal keeps i on exact tenths instead of accumulating
			// float error, giving ten steps per integer band.
			for (float i = num; i < num + 1; i = (float)System.Math.Round(i + 0.1f, 1)) {
				tempLevel = System.Math.Round(System.Math.Pow(2, i) * 100);
				if(exp > tempLevel){
					result = result + 1;
				}else if(exp == tempLevel){
					result = result + 1;
					return result;
				}else {
					return result;
				}
			}
			num ++;
		}
		return 0;
	}

	public static void SaveTextFile(string filePath , string text){
		// FileMode.Create overwrites an existing file; text is written as UTF-16, which
		// LoadTextFile expects.
		FileStream fs = new FileStream (filePath, FileMode.Create, FileAccess.Write);
		StreamWriter sw = new StreamWriter(fs, Encoding.Unicode);
		sw.Write(text);
		sw.Close ();
	}

	public static string LoadTextFile(string filePath){
		FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
		StreamReader sr = new StreamReader(fs, Encoding.Unicode);
		string result = sr.ReadToEnd();
		sr.Close();
		return result;
	}

	/// <summary>
	/// Builds an error code line and, when a message is given, a newline followed by a message
	/// line.
	/// </summary>
	public static void ShowAlertErrorMessage(string code, string message){
		string result = string.Empty;
		if (code != null) {
			result += "Error Code : " + code;
		}
		if (message != null) {
			result += "\n";
			result += "Error Message : " + message;
		}
	}

	/// <summary>
	/// Coroutine to run with StartCoroutine; on a download error the texture and its object are
	/// left untouched.
	/// </summary>
	public static IEnumerator DownLoadProFilePicture(string url, UITexture texture) {
		WWW w = new WWW(url);
		yield return w;
		if (w.error != null) {
		} else {
			texture.mainTexture = w.texture;
			texture.gameObject.SetActive(true);
			w.Dispose();
		}
	}

	/// <summary>
	/// Inserts a comma before every third digit left of the decimal point, e.g. "1234567" becomes
	/// "1,234,567" and "1234.5" becomes "1,234.5".
	/// </summary>
	public static string CommaFotmat(string str){
		if(str.Length <= 3) return str;
		
		StringBuilder sb = new StringBuilder(str);
		int cnt=0;
		int flag=0;
		int i=0;
		for(i=0;i<sb.Length;i++){
			if(sb[i].ToString() == "."){
				break;
			}
		}
		// Inserting at j shifts only characters to its right, so walking j leftward stays on
		// unshifted digits. Raising flag with each comma lifts the lower bound so no comma lands
		// at the front: for "123456" the loop ends before j reaches 0.
		for(int j=i-1;j>=flag;j--){
			if(++cnt%3 == 0){
				sb.Insert(j,',');
				flag++;
			}
		}
		return sb.ToString();
	}

	public static string GetKakaoNickname(string name, int count)
	{
		// Runs ReplaceEmoji, then truncates by weighted length.
		name = ReplaceEmoji(name);
		return GetLimitStringByByte(name, count);
	}

	/// <summary>
	/// Byte단위로 글자를 제한 합니다. 한글은 2byte 아스키는 Byte
	/// </summary>
	public static string GetLimitStringByByte(string name, int count)
	{
		string result = string.Empty;

		float byteCount = 0;
		for (int i = 0; i < name.Length; i++)
		{
			if(byteCount < count)
			{
				string sub = name.Substring(i, 1);
				// Characters needing more than one byte in Encoding.Default weigh 1.43, others 1.
				// A character is added while the running weight is below count, so the last one
				// can overshoot. With count 3, "abcde" gives "abc...", and "..." is added only
				// when characters remain.
				byteCount += System.Text.Encoding.Default.GetByteCount(sub) > 1 ? 1.43f : 1;
				result += sub;
			}
			else
			{
				result += "...";
				break;
			}
		}

		return result;
	}

	/// <summary>
	/// Byte단위로 글자를 제한 합니다. 한글은 2byte 아스키는 Byte
	/// </summary>
	public static string GetLimitStringByteCount(string str, int count)
	{
		// Copies the first count UTF-8 bytes; a shorter string leaves trailing zero bytes that
		// decode as NUL characters, and a multi-byte character cut at the end decodes as a
		// replacement character.
		byte[] bs = System.Text.Encoding.UTF8.GetBytes(str);
		// This is the byte array that will be the output
		byte[] bytesToEncode = new byte[count];
		for (int i = 0; i < bytesToEncode.Length; i++)
		{
			if(i < bs.Length)
				bytesToEncode[i] = (byte)bs[i];
		}
		return System.Text.Encoding.UTF8.GetString(bytesToEncode);
	}

	public static string ReplaceEmoji(string str)
	{
		// Null and empty input both become an empty string; other text passes through unchanged.
		if (String.IsNullOrEmpty(str))
			return string.Empty;

		return str;
	}

	/// <summary>
	/// ngui text line정렬 바로 적용 안되서 추가.
	/// </summary>
	/// <returns>The alignment format.</returns>
	/// <param name="str">String.</param>
	public static string LineAlignmentFormat(string str)
	{
		// Turns the literal two-character sequence backslash-n into a newline followed by a
		// carriage return.
		return str.Replace("\\n", "\n\r");
	}

	//오늘과 다른날인가 확인.
	public static int DiffDay(DateTime source)
	{
		// Whole calendar days between the two dates, so the 31st against the next 1st gives 1.
		return Math.Abs((System.DateTime.Now.Date - source.Date).Days);
	}

	// need bottom bar ? 
	//close target : active send message 
	//close callback : method name
	public static void ShowWebview(WebViewObject wo, string url, bool useBottomBar, GameObject closeTarget = null, string closeCallback = null){
		wo.gameObject.SetActive (true);
		wo.Init (
			cb: (msg) => {}
		);
		// The bottom margin reserves 7.5% of the screen height for the close bar when one is used,
		// e.g. 144 pixels on a 1920-high screen, and nothing otherwise.
		int bottomBarSize = useBottomBar ? (int)(Screen.height * 0.075f) : 0;
		wo.SetMargins(0, 0, 0, bottomBarSize);
		wo.SetVisibility(true);
		wo.LoadURL(url);
		// Expects Anchor(BottomRight) with a WebviewClose child in the scene; Btn_Close is rewired
		// to send closeCallback to closeTarget only when both are given, otherwise it keeps its
		// previous target.
		GameObject closeBtn = GameObject.Find ("Anchor(BottomRight)").transform.FindChild ("WebviewClose").gameObject as GameObject;
		if (closeBtn != null) {
			closeBtn.SetActive (useBottomBar);
			if((closeTarget != null) && (closeCallback != null)){
				closeBtn.transform.FindChild("Btn_Close").GetComponent<UIButtonMessage>().target = closeTarget;
				closeBtn.transform.FindChild("Btn_Close").GetComponent<UIButtonMessage>().functionName = closeCallback;
			}
		}
	}

	public static void CloseWebview(WebViewObject wo){
		// Calls the plugin's OnDestroy directly to release the native view before the object is
		// hidden.
		wo.OnDestroy ();
		wo.gameObject.SetActive (false);
		GameObject closeBtn = GameObject.Find ("Anchor(BottomRight)").transform.FindChild ("WebviewClose").gameObject as GameObject;
		if (closeBtn != null) {
			closeBtn.SetActive (false);
		}
	}
	

	public static void AndroidShowWebView(string url) {
	}

	public static void AndroidInlineWebViewShow(string url, int x, int y, int width, int height) {
	}
}
