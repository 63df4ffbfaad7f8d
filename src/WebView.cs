/*
 * Sets up a UniWebView on this object and wires the terms, privacy and credits buttons it finds in
 * the scene by name. Start reuses an attached view or adds one with its callbacks, then picks a
 * URL from WebAPI._url or a default. It shows the page at once only when a terms_ok button exists.
 * The guarded button handlers share Button_Manager.button_switch: each returns early when it is
 * false and otherwise clears it, so later taps on them do nothing until the flag is set again
 * elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;
public class WebView : MonoBehaviour
{
	private UniWebView _webView;
	private string _errorMessage;

	public static GameObject privacy_dia;
	public static GameObject prefab;

	void Start()
	{
		Debug.Log(_errorMessage);


		_webView = GetComponent<UniWebView>();
		// Callbacks are attached only when the component is added here; a UniWebView already on
		// the object keeps whatever handlers it had.
		if (_webView == null) {
			_webView = gameObject.AddComponent<UniWebView>();
			_webView.OnReceivedMessage += OnReceivedMessage;
			_webView.OnLoadComplete += OnLoadComplete;
			_webView.OnWebViewShouldClose += OnWebViewShouldClose;
			_webView.OnEvalJavaScriptFinished += OnEvalJavaScriptFinished;
			_webView.InsetsForScreenOreitation += InsetsForScreenOreitation;
		}

		// A URL left in WebAPI._url by the privacy or terms buttons takes priority over the
		// default.
		if (WebAPI._url != "")
		{
			_webView.url = WebAPI._url;
		}

		if (_webView.url == "")
		{
			_webView.url = domainChk()+"/qstatic?act=kiyaku";
		}

		// The page loads right away only in scenes with a terms_ok button; elsewhere the view
		// stays idle until the credits button loads it.
		if (GameObject.Find("terms_ok"))
		{
			_webView.Load();
			_webView.Show();
			_errorMessage = null;
		}

		if (GameObject.Find("terms_yes"))
		{
			GameObject.Find("terms_yes").GetComponent<Button>().onClick.RemoveAllListeners();
			GameObject.Find("terms_yes").GetComponent<Button>().onClick.AddListener(() => {

				BakumatsuManager.Instance.Tap_effect();

				// The tap counts as agreement only when the Toggle is on; otherwise it just plays
				// the effect. In the Start scene it also begins the fade to Opening before
				// removing this object.
				if (GameObject.Find("Toggle").GetComponent<Toggle>().isOn)
				{

					if(Application.loadedLevelName == "Start")
					{
						FadeManager.Instance.LoadTitle("Opening",1.0f);
						Destroy(gameObject);
					}else
					{
						Destroy(gameObject);
					}
				}
			} );
		}

		if (GameObject.Find("terms_no"))
		{
			GameObject.Find("terms_no").GetComponent<Button>().onClick.RemoveAllListeners();
			GameObject.Find("terms_no").GetComponent<Button>().onClick.AddListener(() => {

				BakumatsuManager.Instance.Tap_effect();

				if(!Button_Manager.button_switch){
					return;
				}

					Button_Manager.button_switch = false;
			} );
		}

		if (GameObject.Find("terms_privacy"))
		{
			GameObject.Find("terms_privacy").GetComponent<Button>().onClick.AddListener(() => {
				Destroy(WebAPI.inctance);

				BakumatsuManager.Instance.Tap_effect();

				if(!Button_Manager.button_switch){
					return;
				}
					Button_Manager.button_switch = false;
					// Start reads WebAPI._url before its default, so the next WebView to start
					// opens this page.
					WebAPI._url = domainChk()+"/qstatic?act=pp";
					Destroy(prefab);
			} );
		}

		if (GameObject.Find("terms_terms"))
		{
			GameObject.Find("terms_terms").GetComponent<Button>().onClick.AddListener(() => {

				Destroy(WebAPI.inctance);

				BakumatsuManager.Instance.Tap_effect();

				if(!Button_Manager.button_switch){
					return;
				}

					Button_Manager.button_switch = false;
					WebAPI._url = domainChk()+"/qstatic?act=kiyaku";
					Destroy(prefab);
			} );
		}

		// クレジット画面
		if (GameObject.Find("credits"))
		{

			if (GameObject.Find("credits"))
			{
				GameObject.Find("credits").GetComponent<Button>().onClick.AddListener(() => {

					BakumatsuManager.Instance.Tap_effect();

					if(!Button_Manager.button_switch){
						return;
					}

					Button_Manager.button_switch = false;

					// A view closed with the back button is gone; the credits open in a new one.
					if (_webView == null) {
						_webView = gameObject.AddComponent<UniWebView>();
						_webView.OnLoadComplete += OnLoadComplete;
						_webView.OnWebViewShouldClose += OnWebViewShouldClose;
						_webView.InsetsForScreenOreitation += InsetsForScreenOreitation;
					}
					_webView.url = domainChk()+"/qstatic?act=credit";
					_webView.Load();
					_webView.Show();
					_errorMessage = null;
				} );
			}
		}

		if (GameObject.Find("terms_ok"))
		{
			GameObject.Find("terms_ok").GetComponent<Button>().onClick.AddListener(() => {

				BakumatsuManager.Instance.Tap_effect();

				if(!Button_Manager.button_switch){
					return;
				}

				Button_Manager.button_switch = false;

				Destroy(gameObject);
			} );
		}
	}


	/// <summary>
	/// The view is shown only after a successful load; a failure keeps the message in _errorMessage
	/// instead.
	/// </summary>
	void OnLoadComplete(UniWebView webView, bool success, string errorMessage) {
		if (success) {
			webView.Show();
		} else {
			Debug.Log("Something wrong in webview loading: " + errorMessage);
			_errorMessage = errorMessage;
		}
	}

	/// <summary>
	/// Closing is allowed only for the view this component tracks; clearing the field lets the
	/// credits handler build a fresh one.
	/// </summary>
	bool OnWebViewShouldClose(UniWebView webView) {
		if (webView == _webView) {
			_webView = null;
			return true;
		}
		return false;
	}

	void OnReceivedMessage(UniWebView webView, UniWebViewMessage message) {
		Debug.Log(message.rawMessage);
		Debug.Log(message.path);
		Debug.Log(message.args["foo"]);
		Debug.Log(message.args["bar"]);
		Debug.Log(message.args["num"]);
	}

	void OnEvalJavaScriptFinished(UniWebView webView, string result) {
		Debug.Log("js result: " + result);
	}

	UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation)
	{
		// Insets are fractions of the screen size. On a 1080x1920 screen, top is 441, bottom 268,
		// and left and right 129 pixels each.
		int edgeBottom = (int)(UniWebViewHelper.screenHeight * 0.14f);
		int edgeTop = (int)(UniWebViewHelper.screenHeight * 0.23f);
		int edgeLeft = (int)(UniWebViewHelper.screenWidth * 0.12f);
		int edgeRight = (int)(UniWebViewHelper.screenWidth * 0.12f);

		if (orientation == UniWebViewOrientation.Portrait)
		{
			return new UniWebViewEdgeInsets(edgeTop, edgeLeft, edgeBottom, edgeRight);
		}
		else
		{
			return new UniWebViewEdgeInsets(edgeTop, edgeLeft, edgeBottom, edgeRight);
		}
	}

	void Update()
	{}

	void get0914Bundle (System.Action<AssetBundle> callback) {
	}


	string domainChk () {

		return "https://game.example";
	}

}
