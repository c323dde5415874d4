// Stand-in for UniWebView (the UniWebView component; its helper types are in src): no web page loads here, so
// Load reports a failed load through OnLoadComplete on the next frame.
using System;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	bool loading;

	public event Action<UniWebView, UniWebViewMessage> OnReceivedMessage;
	public event Func<UniWebView, bool> OnWebViewShouldClose;
	public event Action<UniWebView, bool, string> OnLoadComplete;

	public string url { get; set; }
	public bool autoShowWhenLoadComplete { get; set; }
	public bool bouncesEnable { get; set; }

	public void SetShowSpinnerWhenLoading(bool show) { }
	public void ShowToolBar(bool animate) { }
	public void Load() { loading = true; }

	void Update()
	{
		if (!loading) return;
		loading = false;
		if (OnLoadComplete != null) OnLoadComplete(this, false, "No web page can be loaded: " + url);
	}
}
