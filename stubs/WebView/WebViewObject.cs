// Stand-in for the WebView plugin's WebViewObject (an in-app browser): the URL is printed.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	bool mVisible;

	public bool IsVisible { get { return mVisible; } }

	public void Init(Action<string> cb = null)
	{
	}

	public void LoadURL(string url)
	{
		Debug.Log("WebView: " + url);
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
	}

	public void SetVisibility(bool visible)
	{
		mVisible = visible;
	}

	public void SetBottomBar(bool use)
	{
	}

	public void OnDestroy()
	{
		mVisible = false;
	}
}
