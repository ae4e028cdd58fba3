// Stand-in for the Facebook SDK's FB (sign-in and Graph API) with a local stand-in user.
using System.Collections.Generic;
using System.Globalization;
using Facebook;
using Facebook.MiniJSON;

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }
}

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);
public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public string Text;
	public string Error;
	public FBResult(string text, string error = null) { Text = text; Error = error; }
}

public static class FB
{
	public static InitDelegate OnInitComplete;
	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get { return IsLoggedIn ? User.Id : ""; } }

	// The stand-in user's small Graph state.
	public static class User
	{
		public static string Id = "100000000000001";
		public static string Name = "Local Player";
		public static long Score;
		public static List<object> AppRequests = new List<object>();
	}

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		IsInitialized = true;
		IsLoggedIn = UnityEngine.PlayerPrefs.GetInt("fb_stand_in_login", 0) == 1; // the SDK keeps the session across starts
		OnInitComplete = onInitComplete;
		if (onInitComplete != null) onInitComplete();
	}

	/// <summary>
	/// The SDK shows a sign-in dialog the user may cancel; this stub always signs in at once and
	/// returns the local user's id.
	/// </summary>
	public static void Login(string scope, FacebookDelegate callback)
	{
		IsLoggedIn = true;
		UnityEngine.PlayerPrefs.SetInt("fb_stand_in_login", 1);
		if (callback != null) callback(new FBResult("{\"user_id\":\"" + User.Id + "\"}"));
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
	{
		// The SDK sends the query to Facebook's Graph API; here it is answered from the local User
		// fields, ignoring any query string.
		FBResult result = IsLoggedIn ? Graph(query.Split('?')[0].Replace("/v2.0", ""), method, formData) : new FBResult(null, "Not logged in");
		if (callback != null) callback(result);
	}

	static FBResult Graph(string path, HttpMethod method, Dictionary<string, string> form)
	{
		var me = new Dictionary<string, object> { { "id", User.Id }, { "name", User.Name } };
		if (method == HttpMethod.DELETE)
		{
			int removed = User.AppRequests.RemoveAll(r => ((Dictionary<string, object>)r)["id"].Equals(path.TrimStart('/')));
			return removed > 0 ? new FBResult("true") : new FBResult(null, "Unknown request " + path);
		}
		if (path == "/me/scores" && method == HttpMethod.POST)
		{
			User.Score = long.Parse(form["score"]);
			return new FBResult("true");
		}
		if (path == "/me/scores" || path == "/app/scores")
			return Answer("data", new List<object> { new Dictionary<string, object> { { "score", User.Score }, { "user", me } } });
		if (path == "/me/apprequests")
			return Answer("data", User.AppRequests);
		if (path == "/me")
		{
			me["locale"] = CultureInfo.CurrentCulture.Name == "" ? "en_US" : CultureInfo.CurrentCulture.Name.Replace('-', '_');
			me["picture"] = new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", "" } } } };
			me["friends"] = new Dictionary<string, object> { { "data", new List<object>() } };
			me["invitable_friends"] = new Dictionary<string, object> { { "data", new List<object>() } };
			return new FBResult(Json.Serialize(me));
		}
		return new FBResult(null, "Unsupported Graph path " + path);
	}

	static FBResult Answer(string key, object value)
	{
		return new FBResult(Json.Serialize(new Dictionary<string, object> { { key, value } }));
	}
}
