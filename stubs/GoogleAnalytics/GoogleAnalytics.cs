// Stand-in for the Google Analytics plugin: each hit is printed as a line.
using UnityEngine;

public class GoogleAnalytics
{
	static GoogleAnalytics mInstance;

	public static GoogleAnalytics instance()
	{
		if (mInstance == null)
		{
			mInstance = new GoogleAnalytics();
			Debug.Log("GA: session start");
		}
		return mInstance;
	}

	public void TrackView(string view)
	{
		Debug.Log("GA: view " + view);
	}

	public void TrackEvent(string category, string action, string label, long value)
	{
		Debug.Log("GA: event " + category + " / " + action + " / " + label + " / " + value);
	}

	public void CloseSession()
	{
		Debug.Log("GA: session close");
	}
}
