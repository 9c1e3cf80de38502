// Stand-in for gree unity-webview's WebViewObject. No browser runs: it keeps the URL, margins, visibility
// and the scripts it is asked to evaluate.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public Action<string> Callback { get; private set; }
	public string Url { get; private set; }
	public bool Visibility { get; private set; }
	public int[] Margins { get; private set; }
	public readonly List<string> EvaluatedJS = new List<string>();

	public void Init(Action<string> cb) { Callback = cb; }
	public void LoadURL(string url) { Url = url; }
	public void SetMargins(int left, int top, int right, int bottom) { Margins = new[] { left, top, right, bottom }; }
	public void SetVisibility(bool v) { Visibility = v; }
	public void EvaluateJS(string js) { EvaluatedJS.Add(js); }
}
