/*
 * Prepares the title screen and drives its Start button. Start resolves UI references from the
 * inspector or by path under TitleContext, sets which logo and dialogs show, and stretches the
 * full-screen panels to the canvas size. The Start button runs AppCheckState, which fetches the
 * service state. CheckState then either shows a message or update dialog and stops, or lets the
 * flow go on to UserLogin or the TicketCheck scene. UserLogin chains session, item, player,
 * character and shop requests, polling a static WebAPI value every frame for each, and then loads
 * MyRoom.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Common;
using System;

public class TitleViewSetting : MonoBehaviour
{

	//表示オブジェクト
	[SerializeField]
	GameObject titleContextObject;
	[SerializeField]
	GameObject incRogoObject;
	[SerializeField]
	GameObject termsObject;
	[SerializeField]
	GameObject verCheckDialogObject;
	
	[SerializeField]
	Button startButton;
	
	/// <summary>
	/// Static, so the value outlives a scene reload; it gates the Start button and is set back to
	/// true by Start, the dialog callbacks and the end of UserLogin.
	/// </summary>
	public static bool isPushReloadButton = true;
	
	/// <summary>
	/// ユーザデータ保存キー.
	/// </summary>
	public static string player_first_nameKey = "player_first_name";

	//ユーザデータ
	bakumatsu.api.UserDB user = new bakumatsu.api.UserDB ();
	public bakumatsu.api.UserData getUserData() {
		return user.getUser ();
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		// Reset here because an earlier visit to this scene may have left the static flag false.
		isPushReloadButton = true;
		Init ();
		TransformReSizing ();
	}

	private void Init ()
	{
		Debug.Log ("TitleViewSetting Init");
		//ロゴの表示非表示切替
		
		if (titleContextObject == null)
			titleContextObject = GameObject.Find ("TitleContext").gameObject;
		
		if (incRogoObject == null)
			incRogoObject = titleContextObject.transform.FindChild ("TitleCanvas/incRogo").gameObject;
		
		// The logo is shown according to BakumatsuManager.rogo_bool, and the user's logo flag is
		// then set to false.
		if (BakumatsuManager.rogo_bool) {
			incRogoObject.SetActive (true);
		} else {
			incRogoObject.SetActive (false);
		}
		getUserData().setRogoFlg(false);

		//スタートボタンの制御
		if (startButton == null)
			startButton = titleContextObject.transform.FindChild ("TitleCanvas/FixingUI/StartButton").GetComponent<Button> ();
		
		//スタートボタンにコールバックを登録
		startButton.onClick.RemoveAllListeners ();
		// Clearing first matters because the maintenance dialog's cancel calls Start again, which
		// reruns Init and would otherwise add a second OnClickStart.
		startButton.onClick.AddListener (OnClickStart);
			
		if (termsObject == null)
			termsObject = titleContextObject.transform.FindChild ("TitleCanvas/TermsDialog").gameObject;
		if (verCheckDialogObject == null)
			verCheckDialogObject = titleContextObject.transform.FindChild ("TitleCanvas/VerCheckDialog").gameObject;
		verCheckDialogObject.SetActive (false);

		// The terms dialog is shown only when the user's tutorialFlag is true.
		if (!getUserData().tutorialFlag)
			termsObject.SetActive (false);
		else
			termsObject.SetActive (true);

		//バージョン表示を非表示にする
		GameObject gameVer = titleContextObject.transform.FindChild ("TitleCanvas/FixingUI/VersionText").gameObject;
		gameVer.SetActive (false);

	}

	/// <summary>
	/// Transforms the re sizing.
	/// </summary>
	private void TransformReSizing(){
		
		// The canvas size is kept in BakumatsuManager.rect and copied to each full-screen panel so
		// each panel matches the canvas.
		BakumatsuManager.rect = GameObject.Find ("TitleCanvas").GetComponent<RectTransform> ().sizeDelta;

		GameObject backGround = titleContextObject.transform.FindChild ("TitleCanvas/FixingUI/TitleBackGround").gameObject;
		GameObject completeDialog = titleContextObject.transform.FindChild ("TitleCanvas/CompleteDialog").gameObject;
		GameObject verCheckDialog = titleContextObject.transform.FindChild ("TitleCanvas/VerCheckDialog").gameObject;
		GameObject termsDialog = titleContextObject.transform.FindChild ("TitleCanvas/TermsDialog").gameObject;

		backGround.GetComponent<RectTransform> ().sizeDelta = BakumatsuManager.rect;
		completeDialog.GetComponent<RectTransform> ().sizeDelta = BakumatsuManager.rect;
		verCheckDialog.GetComponent<RectTransform> ().sizeDelta = BakumatsuManager.rect;
		termsDialog.GetComponent<RectTransform> ().sizeDelta = BakumatsuManager.rect;
		incRogoObject.GetComponent<RectTransform> ().sizeDelta = BakumatsuManager.rect;

		GameObject privacyDialog = titleContextObject.transform.FindChild ("TitleCanvas/PrivacyDialog").gameObject;
		privacyDialog.GetComponent<RectTransform> ().sizeDelta = BakumatsuManager.rect;

	}

	/// <summary>
	/// Raises the click start event.
	/// </summary>
	private void OnClickStart ()
	{
		if (isPushReloadButton) {
			isPushReloadButton = false;
			BakumatsuManager.Instance.Tap_effect ();
			// isPushReloadButton stays false through the check, so further taps do nothing until a
			// dialog callback or UserLogin sets it back.
			StartCoroutine (AppCheckState());
		}
	}

	/// <summary>
	/// Apps the state of the check.
	/// </summary>
	/// <returns>The check state.</returns>
	public IEnumerator AppCheckState(){
		StartCoroutine (WebAPI.Instance.CheckAppService());
		
		//JSON取得終了待ち
		while (!WebAPI.service_bool) {
			yield return new WaitForEndOfFrame();
		}
		
		//Bool 初期化
		WebAPI.service_bool = false;
		//サーバメンテナンスやバージョンチェックへ
		if(CheckState()){
			//ログイン処理に移行
			if(!getUserData().tutorialFlag && !getUserData().prologueFlag) {
				// When both tutorialFlag and prologueFlag are false, the player logs in and goes
				// to MyRoom; otherwise TicketCheck loads directly.
				StartCoroutine (UserLogin ());
			}else{
				Application.LoadLevel ("TicketCheck");
			}
		}
	}

	/// <summary>
	/// User login.
	/// </summary>
	/// <returns>The login.</returns>
	public IEnumerator UserLogin() {

		//WebAPIのstart処理を行い、
		//sessionIdを生成した上で、USERDATA取得まで出来てればスタート処理行ける
		WebAPI.Session = String.Empty;
		// Session is emptied before OnstartClicked so the loop below waits for the new value
		// instead of accepting an earlier one.
		WebAPI.Instance.OnstartClicked();
		
		//sessionが取得できるまで待ち
		while(WebAPI.Session == String.Empty) {
			yield return new WaitForEndOfFrame();
		}

		StartCoroutine (WebAPI.Instance.Item_List());
		
		//JSON取得終了待ち
		while (!WebAPI.itemlist_bool) {
			yield return new WaitForEndOfFrame();
		}
		
		//Bool 初期化
		WebAPI.itemlist_bool = false;

		// ticket_count is zeroed and then summed over rows with code 1000 or 1001, so counts 2 and
		// 1 give 3.
		BakumatsuManager.ticket_count = 0;
		for(int i=0; i < WebAPI.item_list.Count; i++){
			if(WebAPI.item_list[i][0] == "1000" || WebAPI.item_list[i][0] == "1001") {
				BakumatsuManager.ticket_count += int.Parse(WebAPI.item_list[i][1]);
			}
		}

		//情報取得
		StartCoroutine (WebAPI.Instance.Player_Data ());
		
		//JSON取得終了待ち
		while (!WebAPI.info_bool) {
			yield return new WaitForEndOfFrame();
		}
		
		//bool初期化
		WebAPI.info_bool = false;
		StartCoroutine (WebAPI.Instance.Character_Data ());
		
		//JSON取得終了待ち
		while (WebAPI.char_list.Count == 0) {
			// The character and shop requests count as finished once their list is non-empty, not
			// by a flag.
			yield return new WaitForEndOfFrame();
		}

		//情報取得
		StartCoroutine (WebAPI.Instance.Shop_Data ());
		
		//JSON取得終了待ち
		while (WebAPI.shop_list.Count == 0) {
			yield return new WaitForEndOfFrame();
		}

		isPushReloadButton = true;
		Application.LoadLevel ("MyRoom");
	}

	private bool CheckState(){
		// Any serviceState other than 1 shows the server's message for that state and stops the
		// flow.
		if (WebAPI.serviceState != "1") {
			string strMessage = string.Empty;
			if (WebAPI.serviceMessageDic.ContainsKey (WebAPI.serviceState)) {
				Dictionary<string, string> questionMessageDic = WebAPI.serviceMessageDic [WebAPI.serviceState];
				Debug.Log(Application.systemLanguage.ToString());
				//systemLanguage
				if (questionMessageDic.ContainsKey (Application.systemLanguage.ToString ())) {
					// The message is chosen by the system language name, such as Japanese, and
					// falls back to the English entry; a state missing from serviceMessageDic gets
					// a fixed text.
					strMessage = questionMessageDic [Application.systemLanguage.ToString ()];
				} else {
					strMessage = questionMessageDic ["English"];
				}
			} else {
				strMessage = "Not Get Message .";
			}

			(verCheckDialogObject.transform.FindChild ("MessageText")).GetComponent<Text> ().text = strMessage;
			verCheckDialogObject.SetActive (true);

			verCheckDialogObject.transform.FindChild ("Code_Cancel").GetComponent<Button> ().onClick.RemoveAllListeners (); 
			verCheckDialogObject.transform.FindChild ("Code_Cancel").GetComponent<Button> ().onClick.AddListener (delegate() {
				// Cancel reruns Start, which hides this dialog in Init and re-enables the Start
				// button.
				Start();
				isPushReloadButton = true;
			});
			return false;
		}

		string appVer = GetAppVersionUtils.GetAppVersion ();
		Debug.Log ("Install App version : " + appVer);
		// When CheckLatestVersion returns true for WebAPI.AndroidVer, the update prompt appears,
		// and its button opens WebAPI.AndroidURL.
		if (GetAppVersionUtils.CheckLatestVersion (WebAPI.AndroidVer)) {
			(verCheckDialogObject.transform.FindChild ("MessageText")).GetComponent<Text> ().text = "Please update the application .";
			verCheckDialogObject.SetActive (true);

			verCheckDialogObject.transform.FindChild ("Code_Cancel").GetComponent<Button> ().onClick.RemoveAllListeners (); 
			verCheckDialogObject.transform.FindChild ("Code_Cancel").GetComponent<Button> ().onClick.AddListener (delegate() {
				Application.OpenURL(WebAPI.AndroidURL);
				verCheckDialogObject.SetActive (false);
				isPushReloadButton = true;
			});

			return false;
		}


		return true;
	}
	
	/// <summary>
	/// Encodes the string as UTF-8 bytes and then as Base64; FromBase64 reverses both steps.
	/// </summary>
	private static string ToBase64(string s)
	{
		return Convert.ToBase64String(
			System.Text.Encoding.UTF8.GetBytes(s));
	}
	
	private static string FromBase64(string s)
	{
		return System.Text.Encoding.UTF8.GetString(
			Convert.FromBase64String(s));
	}
}
