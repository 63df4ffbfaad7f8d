// Stand-in for the UniWebView plug-in: a web view that fetches its page (http through GAME_SERVER, or
// a file:// path) and reports the load a frame later. The host plays the page's part: it sends the
// page's uniwebview:// links and the close request to the view that was shown last.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using UnityEngine;

public enum UniWebViewOrientation { Portrait }
public enum UniWebViewTransitionEdge { None }

public struct UniWebViewEdgeInsets
{
	public int top, left, bottom, right;
	public UniWebViewEdgeInsets(int top, int left, int bottom, int right) { this.top = top; this.left = left; this.bottom = bottom; this.right = right; }
}

public struct UniWebViewMessage
{
	public string rawMessage;
	public string path;
	public Dictionary<string, string> args;
}

public class UniWebView : MonoBehaviour
{
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
	public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);
	public delegate void EvalJavaScriptFinishedDelegate(UniWebView webView, string result);
	public delegate UniWebViewEdgeInsets InsetsForScreenOreitationDelegate(UniWebView webView, UniWebViewOrientation orientation);

	public event LoadCompleteDelegate OnLoadComplete;
	public event ReceivedMessageDelegate OnReceivedMessage;
	public event WebViewShouldCloseDelegate OnWebViewShouldClose;
	public event EvalJavaScriptFinishedDelegate OnEvalJavaScriptFinished;
	public event InsetsForScreenOreitationDelegate InsetsForScreenOreitation;

	public string url = "";
	public bool toolBarShow;

	internal static readonly List<UniWebView> shown = new List<UniWebView>();
	WWW request;
	string fileText, fileError, page = "";
	int requestFrame;
	bool loading;

	/// <summary>Host: the view shown last that is still there.</summary>
	public static UniWebView Shown { get { return shown.LastOrDefault(v => v != null && v.gameObject.activeInHierarchy); } }
	/// <summary>Host: the page the view holds.</summary>
	public string Page { get { return page; } }

	public void Load()
	{
		loading = true;
		requestFrame = Engine.frame;
		request = null;
		fileText = fileError = null;
		if (url.StartsWith("file://", StringComparison.Ordinal))
		{
			try { fileText = File.ReadAllText(url.Substring("file://".Length)); }
			catch (Exception e) { fileError = e.Message; }
		}
		else request = new WWW(url);
	}

	public void Reload() { Load(); }

	public void LoadHTMLString(string htmlString, string baseUrl)
	{
		Load();
		request = null;
		fileText = htmlString;
		fileError = null;
	}

	public void Show(bool fade = false, UniWebViewTransitionEdge direction = UniWebViewTransitionEdge.None, float duration = 0.4f, Action finishAction = null)
	{
		shown.Remove(this);
		shown.Add(this);
		if (InsetsForScreenOreitation != null) InsetsForScreenOreitation(this, UniWebViewOrientation.Portrait);
		if (finishAction != null) finishAction();
	}

	internal override void EngineTick()
	{
		if (!loading || Engine.frame <= requestFrame || (request != null && !request.isDone)) return;
		loading = false;
		string error = request != null ? request.error : fileError;
		page = error == null ? (request != null ? request.text : fileText) : "";
		if (OnLoadComplete != null) OnLoadComplete(this, error == null, error);
	}

	/// <summary>Host: the page follows a link; a uniwebview://path?key=value one comes to the game as a message.</summary>
	public void SendFromPage(string link)
	{
		const string scheme = "uniwebview://";
		if (!link.StartsWith(scheme, StringComparison.Ordinal)) { url = link; Load(); return; }
		string[] parts = link.Substring(scheme.Length).Split('?', 2);
		UniWebViewMessage message = new UniWebViewMessage
		{
			rawMessage = link,
			path = parts[0].Trim('/'),
			args = (parts.Length > 1 ? parts[1] : "").Split('&', StringSplitOptions.RemoveEmptyEntries)
				.Select(pair => pair.Split('=', 2)).ToDictionary(kv => WebUtility.UrlDecode(kv[0]), kv => kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "")
		};
		if (OnReceivedMessage != null) OnReceivedMessage(this, message);
	}

	/// <summary>Host: the device's back button asks the view to close.</summary>
	public void RequestClose()
	{
		if (OnWebViewShouldClose != null && OnWebViewShouldClose(this)) Destroy(this);
	}

	internal override string Describe()
	{
		if (!shown.Contains(this)) return "[web view " + url + " not shown]";
		string text = WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(page, "<[^>]*>", " "), @"\s+", " ").Trim());
		return "[web view " + url + " shows: " + (text.Length > 600 ? text.Substring(0, 600) + "…" : text) + "]";
	}
}
