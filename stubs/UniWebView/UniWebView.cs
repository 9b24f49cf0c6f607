// Stand-in for the UniWebView plug-in (v2 API), a native web view: a renderer that draws nothing and fetches
// nothing. Load records the URL (url) in its history and reports OnLoadComplete with success on the next frame;
// the Android back key (escape) goes back in the history, or asks OnWebViewShouldClose and closes the view.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum UniWebViewTransitionEdge { None, Top, Left, Bottom, Right }

public class UniWebViewEdgeInsets
{
	public int top, left, bottom, right;

	public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
	{
		top = aTop;
		left = aLeft;
		bottom = aBottom;
		right = aRight;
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

	public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);
	public bool toolBarShow;
	public bool backButtonEnable = true;

	readonly List<string> history = new List<string>();

	/// <summary>The URL loaded last (null before any).</summary>
	public string url { get { return history.Count > 0 ? history[history.Count - 1] : null; } }

	public void SetHeaderField(string key, string value)
	{
	}

	public void Load(string aUrl)
	{
		history.Add(aUrl);
		StartCoroutine(ReportLoaded());
	}

	public void Show(bool fade, UniWebViewTransitionEdge direction, float duration, Action finishAction)
	{
		if (finishAction != null) {
			finishAction();
		}
	}

	public bool CanGoBack()
	{
		return history.Count > 1;
	}

	public void GoBack()
	{
		if (CanGoBack()) {
			history.RemoveAt(history.Count - 1);
			StartCoroutine(ReportLoaded());
		}
	}

	IEnumerator ReportLoaded()
	{
		yield return null;
		if (OnLoadComplete != null) {
			OnLoadComplete(this, true, null);
		}
	}

	void Update()
	{
		if (!backButtonEnable || !Input.GetKeyUp(KeyCode.Escape)) {
			return;
		}
		if (CanGoBack()) {
			GoBack();
		} else if (OnWebViewShouldClose == null || OnWebViewShouldClose(this)) {
			Destroy(this);
		}
	}
}
