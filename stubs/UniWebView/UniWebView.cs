// Stand-in for the UniWebView plug-in (v2 API), a native web view: a renderer that draws nothing and fetches
// nothing. Load records the URL (url) and reports OnLoadComplete with success on the next frame. No one follows a
// link in the page, so there is no page to go back to, and no back key closes the view.
using System;
using System.Collections;
using UnityEngine;

public enum UniWebViewTransitionEdge { None }

/// <summary>The view's margins; nothing is drawn, so they are not kept.</summary>
public class UniWebViewEdgeInsets
{
	public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
	{
	}
}

public static class UniWebViewHelper
{
	/// <summary>The screen width in the web view's units (a screen of density 1: pixels).</summary>
	public static int screenWidth { get { return Screen.width; } }
}

public class UniWebView : MonoBehaviour
{
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

	public event LoadCompleteDelegate OnLoadComplete;
	public event WebViewShouldCloseDelegate OnWebViewShouldClose;

	public UniWebViewEdgeInsets insets;
	public bool toolBarShow;
	public bool backButtonEnable = true;

	/// <summary>The URL loaded last (null before any).</summary>
	public string url { get; private set; }

	public void SetHeaderField(string key, string value)
	{
	}

	public void Load(string aUrl)
	{
		url = aUrl;
		StartCoroutine(ReportLoaded());
	}

	public void Show(bool fade, UniWebViewTransitionEdge direction, float duration, Action finishAction)
	{
	}

	public bool CanGoBack()
	{
		return false;
	}

	public void GoBack()
	{
	}

	IEnumerator ReportLoaded()
	{
		yield return null;
		if (OnLoadComplete != null) {
			OnLoadComplete(this, true, null);
		}
	}
}
