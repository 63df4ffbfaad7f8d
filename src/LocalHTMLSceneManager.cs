/*
 * Shows HTML in a UniWebView, loaded either from a file under StreamingAssets or from an inline
 * string. Both load calls go through one helper that finds or builds the view object, so repeated
 * calls reuse a single view.
 */
using UnityEngine;
public class LocalHTMLSceneManager : MonoBehaviour
{
	public string fileName;
	public string htmlText;

	public void LoadFromFile()
	{
		UniWebView webView = CreateWebView();
		// The helper turns the relative name into a file URL for the current platform, so fileName
		// must be a path inside StreamingAssets.
		webView.url = UniWebViewHelper.streamingAssetURLForPath(this.fileName);
		webView.Load();
		webView.Show();
	}

	public void LoadFromText()
	{
		UniWebView webView = CreateWebView();
		webView.LoadHTMLString(this.htmlText, null);
		webView.Show();
	}

	/// <summary>
	/// An existing "WebView" object and its UniWebView component are reused.
	/// </summary>
	private UniWebView CreateWebView() {
		GameObject webObj = GameObject.Find("WebView");
		if (webObj == null) {
			webObj = new GameObject("WebView");
		}
		UniWebView webView = webObj.GetComponent<UniWebView>();
		if (webView == null) {
			webView = webObj.AddComponent<UniWebView>();
		}
		// The toolbar is switched on for every call, including when an existing view is reused.
		webView.toolBarShow = true;
		return webView;
	}
}
