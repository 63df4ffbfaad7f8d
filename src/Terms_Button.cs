/*
 * Handles the title screen's option buttons. Terms and Privacy open a web-view prefab under the
 * title canvas, sized to the canvas and pointed at a server page. The other handlers answer the
 * terms and privacy dialogs or hide this object. Each handler plays the tap effect, then checks
 * the shared Button_Manager.button_switch and claims it by setting it false before acting.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;

public class Terms_Button : MonoBehaviour
{
	//ボタンを連打しないためのフラグ
	public bool touchFlg = true;

	//ユーザデータ
	bakumatsu.api.UserDB user = new bakumatsu.api.UserDB ();
	public bakumatsu.api.UserData getUserData() {
		return user.getUser ();
	}

	/// <summary>
	/// 利用規約表示
	/// </summary>
	public void Terms()
	{
		if (touchFlg) {
			touchFlg = false;
			Vector2 rect = GameObject.Find ("TitleCanvas").GetComponent<RectTransform> ().sizeDelta;

			//タップエフェクト
			BakumatsuManager.Instance.Tap_effect ();

			//連打防止のフラグ初期化
			if (!Button_Manager.button_switch) {
				// Restoring touchFlg before the early return keeps later taps working; leaving it
				// false would make Terms ignore every further call.
				touchFlg = true;
				return;
			} else {
				Button_Manager.button_switch = false;
			}
			// The prefab is loaded from Resources and kept in the static WebView.prefab; the
			// canvas size was read first so the new view can take the same sizeDelta.
			WebView.prefab = Instantiate (Resources.Load ("Prefab/title_option/WebViewCanvas")) as GameObject;
			// Passing false keeps the prefab's local layout instead of preserving its world
			// position under the new parent.
			WebView.prefab.transform.SetParent (GameObject.Find ("TitleContext/TitleCanvas").transform, false);
			// The page address is the fixed prefix from getServerDomain with the action name
			// kiyaku appended.
			WebAPI._url = getServerDomain () + "kiyaku";
			WebView.prefab.GetComponent<RectTransform> ().sizeDelta = rect;
			// Only this header sprite and the action name differ between the terms and privacy
			// views.
			WebView.prefab.transform.FindChild ("BackGround/WebVIew_title").GetComponent<Image> ().sprite 
				= Resources.Load<Sprite> ("Sprite/Start/terms_of_use_title");
			touchFlg = true;
		}
	}

	/// <summary>
	/// プライバシー表示
	/// </summary>
	public void Privacy()
	{
		if (touchFlg) {
			touchFlg = false;
			Vector2 rect = GameObject.Find ("TitleCanvas").GetComponent<RectTransform> ().sizeDelta;

			//タップエフェクト
			BakumatsuManager.Instance.Tap_effect ();
	
			//連打防止のフラグ初期化
			if (!Button_Manager.button_switch) {
				touchFlg = true;
				return;
			} else {
				Button_Manager.button_switch = false;
			}
			WebView.prefab = Instantiate (Resources.Load ("Prefab/title_option/WebViewCanvas")) as GameObject;
			WebView.prefab.transform.SetParent (GameObject.Find ("TitleContext/TitleCanvas").transform, false);
			// Same steps as Terms, with the action pp and the privacy title sprite.
			WebAPI._url = getServerDomain () + "pp";
			WebView.prefab.GetComponent<RectTransform> ().sizeDelta = rect;
			WebView.prefab.transform.FindChild ("BackGround/WebVIew_title").GetComponent<Image> ().sprite 
				= Resources.Load<Sprite> ("Sprite/Start/privacy_policy_title");
			touchFlg = true;
		}
	}

	/// <summary>
	/// 利用規約の確認ダイアログ[YES]
	/// </summary>
	public void Terms_Yes()
	{
		//タップエフェクト
		BakumatsuManager.Instance.Tap_effect ();
		
		//連打防止のフラグ初期化
		if (!Button_Manager.button_switch) {
			return;
		}

		// The scene changes only when the current scene is Start; elsewhere the tap does nothing
		// more.
		if (Application.loadedLevelName == "Start") {
			Application.LoadLevel ("TicketCheck");
		}
	}

	/// <summary>
	/// 利用規約の確認ダイアログ[NO]
	/// </summary>
	public void Terms_No()
	{
		//タップエフェクト
		BakumatsuManager.Instance.Tap_effect ();
		
		//連打防止のフラグ初期化
		if (!Button_Manager.button_switch) {
			return;
		} else {
			Button_Manager.button_switch = false;
		}
		GameObject TitleCanvas = GameObject.Find ("TitleContext/TitleCanvas").gameObject;
		// transform.Find is used because it finds the dialog while it is inactive, which
		// GameObject.Find would not.
		GameObject privacyDialogObj = TitleCanvas.transform.Find ("PrivacyDialog").gameObject;

		//プライバシーダイアログを表示する
		privacyDialogObj.SetActive (true);

		//プライバシーダイアログのYes
		GameObject.Find ("Privacy_Dialog_YES").GetComponent<Button> ().onClick.RemoveAllListeners ();
		// The buttons are found by global name, which only works after the dialog was activated
		// above; listeners are cleared first so repeated calls never stack handlers.
		GameObject.Find ("Privacy_Dialog_YES").GetComponent<Button> ().onClick.AddListener (delegate () {
			//タップエフェクト
			BakumatsuManager.Instance.Tap_effect ();
			
			//連打防止のフラグ初期化
			if (!Button_Manager.button_switch) {
				return;
			} else {
				Button_Manager.button_switch = false;
			}
			privacyDialogObj.SetActive (false);
		});

		//プライバシーダイアログのNo
		GameObject.Find ("Privacy_Dialog_NO").GetComponent<Button> ().onClick.RemoveAllListeners ();
		GameObject.Find ("Privacy_Dialog_NO").GetComponent<Button> ().onClick.AddListener (delegate() {
			//タップエフェクト
			BakumatsuManager.Instance.Tap_effect ();
			
			//連打防止のフラグ初期化
			if (!Button_Manager.button_switch) {
				return;
			} else {
				Button_Manager.button_switch = false;
			}
			privacyDialogObj.SetActive (false);
		});
	}

	/// <summary>
	/// OK_Button
	/// </summary>
	public void Terms_Ok()
	{
		//タップエフェクト
		BakumatsuManager.Instance.Tap_effect ();
		
		//連打防止のフラグ初期化
		if (!Button_Manager.button_switch) {
			return;
		} else {
			Button_Manager.button_switch = false;
		}

		//ダイアログのオフにする
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// Returns a fixed prefix; callers append a page action name to build WebAPI._url.
	/// </summary>
	public string getServerDomain () {
		string domain = "https://night.example/qstatic?act=";
		return domain;
	}
}
