/*
 * A persistent singleton talks to the game server through Unity's WWW class. Each request runs as
 * a coroutine that builds a URL from the server domain, an endpoint name and a query suffix of
 * user ID, session key and app version. Responses are parsed with JSONObject into public static
 * fields that other scripts read. Many requests clear a static "_bool" flag on entry and set it on
 * success, so callers can poll for completion. The login coroutine stores the session key that
 * every later header carries, and most failures route to Error_Dialog, which clears that key and
 * reloads the Start scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using UnityEngine.SceneManagement;
using bakumatsu.api;

/// <summary>
/// Callers reach the shared object through WebAPI.Instance; most response data lives in static
/// fields, so it outlives scene loads.
/// </summary>
public class WebAPI : SingletonMonoBehaviour<WebAPI> {
	/// <summary>
	/// WebAPIリクエスト時に必要な情報をまとめておくクラス
	/// </summary>
	private String time;
	/// <summary>
	/// Filled from the "key" field of the auth response and sent as "&amp;key=" by createHeader.
	/// The error dialogs reset it to empty, which stops OnApplicationPause from re-checking the
	/// session.
	/// </summary>
	public static string Session = string.Empty;
	/// <summary>
	/// regist reads the name to register from this Text, so it must be assigned before regist runs.
	/// </summary>
	public static Text text;
	/// <summary>
	/// Prefab that regist instantiates under "Canvas-AdvUI" when the server rejects the chosen
	/// name.
	/// </summary>
	public GameObject go_err;
	/// <summary>
	/// Only read by Ondecision, where a null value lets the terms dialog show for unregistered
	/// users.
	/// </summary>
	public static GameObject inctance;
	/// <summary>
	/// Shared by Error_Dialog, Error_Dialog2 and Error_PurchaseDialog. Each destroys the current
	/// one before making a new one, and the OK button destroys it too.
	/// </summary>
	public static GameObject error_dialog;
	//===================================================
	// API情報
	//===================================================
	public static string _url = string.Empty;
	/// <summary>
	/// Local user store that supplies getUserData and absorbs the regist, login and transfer
	/// responses.
	/// </summary>
	private UserDB user = new UserDB ();

	/// <summary>
	/// Builds the form posted by trans_intimacydata and saves intimacy values from a successful
	/// transfer response.
	/// </summary>
	public UpdateIntimacyPoint intimacyPointData = new UpdateIntimacyPoint ();

	/// <summary>
	/// Code sent by trans_cancel; it is assigned outside this class.
	/// </summary>
	public static string trans_cord;
	public static string trans_success;
	/// <summary>
	/// Set by login and also written to PlayerPrefs under "InviteCode".
	/// </summary>
	public static string InviteCode;
	public static string trans_bool = "0";
	
	//===================================================
	// API通信が完了しているかどうかを示すフラグ
	//===================================================
	public static bool login_bool = false;
	/// <summary>
	/// Reset to false when Player_Data starts and set to true only after player_data and piece_list
	/// are rebuilt.
	/// </summary>
	public static bool info_bool = false;
	public static bool service_bool = false;
	public static bool itemlist_bool = false;
	public static bool itemUse_bool = false;
	/// <summary>
	/// trans_intimacydata and reset_intimacydata both drive this flag. It stays false when either
	/// request fails.
	/// </summary>
	public static bool trans_intimacyboolFlg = false;
	/// <summary>
	/// Both trans_cordsend overloads drive this flag. The parameterless one leaves it false on an
	/// empty or rejected code; the two-argument one sets it true on any parsed response.
	/// </summary>
	public static bool trans_boolFlg = false;
	public static bool regist_bool = false;
	public static bool checkReadScenario_bool = false;
	public static bool scenarioRead_bool = false;
	public static bool episodeProcess_bool = false;
	/// <summary>
	/// Set by PreBuyEnergy on success and consumed (reset to false) by Receipt or Receipt2, which
	/// wait for it.
	/// </summary>
	public static bool prebuy_bool = false;
	/// <summary>
	/// Passed to Purchaser.OnPurcheseFinished after a verified purchase; it is assigned outside
	/// this class.
	/// </summary>
	public static string buyingId = string.Empty;
	
	//===================================================
	// キャラクターの情報管理
	//===================================================
	public static List<int> char_num = new List<int> {1,2,5};
	
	//===================================================
	public static List<string> storetime = new List<string>();
	/// <summary>
	/// Rebuilt by Player_Data in the order energy, friendCode, inviteCode (indexes 0 to 2).
	/// </summary>
	public static List<string> player_data = new List<string>();
	/// <summary>
	/// Rebuilt by Item_List; each inner list is [id, count] as strings, with "0" for a missing
	/// field.
	/// </summary>
	public static List<List<string>> item_list = new List<List<string>>();
	/// <summary>
	/// Rebuilt by Player_Data; each inner list is [cast, cnt, cntMax], or three "0" entries when
	/// that piece index is absent.
	/// </summary>
	public static List<List<string>> piece_list = new List<List<string>>();
	//===================================================
	public static Dictionary<string,CharacterInfo> char_list = new Dictionary<string,CharacterInfo> ();
	/// <summary>
	/// Keyed by the shop entry's JSON key parsed as an int.
	/// </summary>
	public static Dictionary<int,ShopInfo> shop_list = new Dictionary<int,ShopInfo> ();
	private string session;
	
	public static int lovechar=0;

	//記録されてる物語の状態を格納する
	public static List<List<string>> storymap = new List<List<string>>();
	public static List<string> stroll=new List<string>();
	
	//通信完了しているかどうか
	public static bool wait_map = false;
	/// <summary>
	/// Receipt2 resets this to false after a completed purchase.
	/// </summary>
	public static bool dumpling_bool = false;
	/// <summary>
	/// login sets this from the "server" field; a response without that field leaves the previous
	/// value.
	/// </summary>
	public static bool developFlg = false;

	//トランスファーコードを格納
	public static string InputCode = string.Empty;
	/// <summary>
	/// Holds the failing status string from a transfer request, for display elsewhere.
	/// </summary>
	public static string ErrorCode = string.Empty;

	/// <summary>
	/// These four store-version fields are filled by CheckAppService from the "iOS", "Android" and
	/// "Store" nodes.
	/// </summary>
	public static string iOSVer = string.Empty;
	public static string AndroidVer = string.Empty;
	public static string iOSURL = string.Empty;
	public static string AndroidURL = string.Empty;

	/// <summary>
	/// Holds the serialized JSON text of the "Service" node (ToString), not its .str value.
	/// </summary>
	public static string serviceState = string.Empty;
	/// <summary>
	/// After CheckAppService this refers to the last inner dictionary it built.
	/// </summary>
	public static Dictionary<string,string> messageDic = new Dictionary<string, string>();

	/// <summary>
	/// Keyed "2", "3", and so on, as read by CheckAppService; each value maps message keys to their
	/// string values.
	/// </summary>
	public static Dictionary<string, Dictionary<string, string>> serviceMessageDic = new Dictionary<string, Dictionary<string, string>> ();

	/// <summary>
	/// Each call asks UserDB for the current user, so the properties below always read fresh
	/// values.
	/// </summary>
	public UserData getUserData () {
		return user.getUser ();
	}
	/// <summary>
	/// ユーザーIDを示す22桁の文字列
	/// </summary>
	/// <value>The user I.</value>
	public string UserID {
		// Used by createHeader and makeMyRoomURL as the userID query value.
		get {
			return getUserData ().userId;
		}
	}

	/// <summary>
	/// アプリケーションのバージョン識別値
	/// </summary>
	/// <value>The app version.</value>
	public string AppVersion {
		get {
			// Sent as appVer on every request that uses createHeader.
			return ServerDefine.APP_VER;
		}
	}
	private void Start () {
		// A second copy created by a scene load destroys itself, so Instance keeps pointing at the
		// first object.
		if (this != WebAPI.Instance)
		{
			// 警告：デストロイされるオブジェクトを通して参照を設定することは出来ない。
			GameObject.Destroy (this.gameObject);
		// すでに存在している自分を消すための終了処理
		return ;
		}	
		// Keeps the object alive across LoadLevel, so coroutines such as Receipt keep running
		// after they switch scenes.
		DontDestroyOnLoad (this.gameObject);

	}
	private void Update () {
		// While a "purchase_History" object exists, each frame writes storetime entries into
		// History_purchase0, History_purchase1, and so on. For example, two entries fill
		// History_purchase0 and History_purchase1, and store_box then returns to 0 for the next
		// frame.
		if (GameObject.Find ("purchase_History")) {
			foreach (string chk_store in storetime) {
							GameObject.Find ("History_purchase" + store_box).GetComponent<Text> ().text = chk_store;
							store_box++;
				}
				store_box = 0;
		}
	}
	private int store_box;

	void OnApplicationPause (bool pauseStatus) {
		// pauseStatus false means the app resumed; the session is re-checked only if a login has
		// stored a key.
		if (!pauseStatus) {
			if (Session != string.Empty){
			Debug.Log ("<color=red>applicationDidBecomeActive or onResume</color>");
			CheckSession ();
			}
		}
	}

	//セッションが変わっていないかアプリ復帰のタイミングでセッションチェックを促す
	public void CheckSession () {
		// Player_Data shows Error_Dialog on a network error or non-success status, which is how a
		// stale session surfaces on resume.
		StartCoroutine (Player_Data ());
		}

	private string url (string apiname) {
		// Plain concatenation. For example, url("auth") + createHeader() gives domain +
		// "auth&userID=u&key=k&appVer=v".
		return ServerDefine.getServerDomain () + apiname;
	}

	private string createHeader () {
		string userid = WebAPI.Instance.UserID;
		// Reads the static Session at call time, so a request started before login sends the empty
		// key.
		session = Session;
		string appver = WebAPI.Instance.AppVersion;
		string header = "&userID=" + userid + "&key=" + session + "&appVer=" + appver;
		return header;
	}

	public IEnumerator CheckAppService () {
		// Needs no session, so it can run before registration or login. service_bool becomes true
		// only when parsing completes.
		service_bool = false;
		WWW www = new WWW (url ("status"));
		Debug.Log( url ("status"));
		yield return www;

		// エラーがあったら抜ける
		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log (string.Format ("Fail Whale!\n{0}", www.error));
			Error_Dialog ();
			TitleViewSetting.isPushReloadButton = true;
			yield break;
		}
		
		// json here
		JSONObject json = new JSONObject (www.text);
		Debug.Log (json);
		if (json == null) {
			Error_Dialog ();
			yield break;
		}

		iOSVer = json ["iOS"].str;
		iOSURL = json ["Store"] ["iOS"].str;
		AndroidVer = json ["Android"].str;
		AndroidURL = json ["Store"] ["Android"].str;
		serviceState = json ["Service"].ToString();

		//メッセージ
		if(json ["Message"] != null){
			bool AddFlg = true;
			int msgCnt = 2;
			// Rebuilt on every call, so groups from an earlier response do not linger.
			serviceMessageDic = new Dictionary<string,Dictionary<string, string>>();
			while(AddFlg){
			if(json ["Message"][msgCnt.ToString()] != null){
					messageDic = new Dictionary<string, string>();
					// Copies each child key with its .str value, pairing keys[cnt] with list[cnt]
					// by position.
					for(int cnt=0; cnt<json ["Message"][msgCnt.ToString()].keys.Count; cnt++){
							messageDic.Add(json ["Message"][msgCnt.ToString()].keys[cnt], json ["Message"][msgCnt.ToString()].list[cnt].str);
					}
					serviceMessageDic.Add(msgCnt.ToString(), messageDic);
					msgCnt += 1;
				}else{
					AddFlg = false;
					}
				}
		}
		service_bool = true;
	}

	public IEnumerator regist (Action callback) {
		// Becomes true only in the default branch, after the user data is parsed.
		regist_bool = false;	// 初期化
		// The name is URL-escaped before being appended as userName; the unescaped text is what
		// gets saved locally.
		string escName = WWW.EscapeURL (text.text);
		string URL = url ("reg") + createHeader () + "&userName=" + escName;
		WWW www = new WWW (URL);		
		Debug.Log( url ("reg") + "&userName=" + escName);
		yield return www;
		// エラーがあったら抜ける
		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log (string.Format ("Fail Whale!\n{0}", www.error));
			Error_Dialog();
			yield break;
		}
		// json here
		JSONObject json = new JSONObject (www.text);
		Debug.Log (json);

	// The three name-rule statuses only show the go_err prefab under Canvas-AdvUI, and regist_bool
	// stays false.
	switch(json["status"].str){
	  case ServerDefine.ERR_INVALID_NAME_LENGTH:
			GameObject errorName = Instantiate (go_err);
			errorName.transform.SetParent (GameObject.Find ("Canvas-AdvUI").transform, false);
			errorName.transform.localScale = new Vector3 (1f, 1f, 1f);
			callback = null;
			break;
	case ServerDefine.ERR_INVALID_WORD:
			GameObject errorName2 = Instantiate (go_err);
			errorName2.transform.SetParent (GameObject.Find ("Canvas-AdvUI").transform, false);
			errorName2.transform.localScale = new Vector3 (1f, 1f, 1f);
			callback = null;
			break;
	case ServerDefine.ERR_PROHIBITION_WORD:
			GameObject errorName3 = Instantiate (go_err);
			errorName3.transform.SetParent (GameObject.Find ("Canvas-AdvUI").transform, false);
			errorName3.transform.localScale = new Vector3 (1f, 1f, 1f);
			
			callback = null;
			break;
	// The message text and font size depend on whether the escaped name is empty; the dialog is
	// also resized to BakumatsuManager.rect.
	case ServerDefine.ERR_BLANK_WORD:
			//同じID使用とか値不明の場合
			GameObject errorName4 = Instantiate (go_err);
			errorName4.transform.SetParent (GameObject.Find ("Canvas-AdvUI").transform, false);
			errorName4.transform.localScale = new Vector3 (1f, 1f, 1f);
			errorName4.GetComponent<RectTransform> ().sizeDelta = BakumatsuManager.rect;
			if (escName != string.Empty) {
					string regist_ERR = "<color=#04306CFF>";
					regist_ERR += "The name you chose is too long.\nPlease input another.";
					regist_ERR += "</color>";
					GameObject.Find ("Regist_ERR_Text").GetComponent<Text> ().text = regist_ERR;
					GameObject.Find ("Regist_ERR_Text").GetComponent<Text> ().fontSize = 36;
					GameObject.Find ("Regist_ERR_Text").GetComponent<Text> ().lineSpacing = 1.4f;
			} else {
					string regist_ERR = "<color=#04306CFF>";
					regist_ERR += "You cannnot use this name.\nPlese input another.";
					regist_ERR += "</color>";
					GameObject.Find ("Regist_ERR_Text").GetComponent<Text> ().text = regist_ERR;
					GameObject.Find ("Regist_ERR_Text").GetComponent<Text> ().fontSize = 40;
					GameObject.Find ("Regist_ERR_Text").GetComponent<Text> ().lineSpacing = 1.4f;
				}
			callback = null;
			break;
	// A generic error shows the re-login dialog without parsing or registering.
	case ServerDefine.ERR_ERROR:
			Error_Dialog ();
			break;
	// Any status not listed above counts as success. The user is parsed, the name is saved, and
	// login starts.
	default:
			user.parseRegist (json);
			// The name is stored as Base64 of its UTF-8 bytes. For example, "Ab" (bytes 0x41 0x62)
			// is saved as "QWI=".
			PlayerPrefs.SetString (InputManage.player_first_nameKey, Convert.ToBase64String (Encoding.UTF8.GetBytes (text.text)));
			PlayerPrefs.Save ();
			regist_bool = true;
			// StartCoroutine returns at login's first yield, so the callback below runs before the
			// auth response arrives.
			StartCoroutine ("login");
			if (callback != null) {
				callback ();
			}
			break;
	}
	}

	public IEnumerator login () {
		// Sends the current local ticket count along with the header.
		WWW www = new WWW (url ("auth") + createHeader () + "&ticket=" + BakumatsuManager.ticket_count);		
		Debug.Log (url ("auth") + "&ticket=" + BakumatsuManager.ticket_count);
		yield return www;
		// エラーがあったら抜ける
		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log (string.Format ("Fail Whale!\n{0}", www.error));
			TitleViewSetting.isPushReloadButton = true;
			yield break;
		}
		
		// json here
		JSONObject json = new JSONObject (www.text);
		Debug.Log (json ["status"]);

	if(json["status"].str != ServerDefine.RESULT_SUCCESS){
			Error_Dialog ();
			yield break;
	}
	// Every later createHeader call uses this key, so requests issued before this point carry the
	// previous key.
	Session = json ["key"].str;
	InviteCode = json ["inviteCode"].str;
	PlayerPrefs.SetString ("InviteCode", InviteCode);
	PlayerPrefs.Save ();

	// When a login bonus is present, the ticket count is replaced by the bonus item number, not
	// added to it, and saved. login_bool is set true but never reset here.
	if (json["loginBonus"] != null) {
			login_bool = true;
			Debug.Log ((int)json ["loginBonus"] ["item"].n);
			BakumatsuManager.ticket_count = (int)json ["loginBonus"] ["item"].n;
			PlayerPrefs.SetInt (BakumatsuManager.ticket_Key, (int)json ["loginBonus"] ["item"].n);
			PlayerPrefs.Save ();	
		}

	if (json ["server"] != null) {
		if (json ["server"].str == Const.DevelopServerAddress) {
			developFlg = true;
		}else{
			developFlg = false;
		}
	}
	Debug.Log ("SESSION    " + (string.IsNullOrEmpty (Session) ? "(none)" : "(set)"));
	// Runs after Session is set, so the user store sees the new login state.
	user.parseLogin (json);
	}
	public IEnumerator Player_Data () {
		info_bool = false;
		WWW www = new WWW (url ("playerData") + createHeader ());
		Debug.Log (url ("playerData"));
		yield return www;
		// エラーがあったら抜ける
		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log (string.Format ("Fail Whale!\n{0}", www.error));
			Error_Dialog ();
			TitleViewSetting.isPushReloadButton = true;
			yield break;
		}
		
		// json here
		JSONObject json = new JSONObject (www.text);
		Debug.Log (json);

	if(json["status"].str != ServerDefine.RESULT_SUCCESS){
			Error_Dialog ();
			yield break;
	}

	player_data = new List<string> ();	//最新情報取得ののち、前に取ってきた情報を消す
	player_data.Add (json ["energy"].str);
	player_data.Add (json ["friendCode"].str);	//フレンドコードはここで取得
	player_data.Add (json ["inviteCode"].str);
	// One piece entry is built per element of char_num, with keys "0", "1", and so on. Only the
	// list's length is used, so the initial list gives three entries.
	int id = 0;	//ブロマイド
	piece_list = new List<List<string>> ();	//最新情報取得のち、前に取ってきた情報を消す
		string[] item = { "cast", "cnt", "cntMax" };
		for (int i = 0; i < char_num.Count; i++) {
			var childList = new List<string> ();
			for (int cnt = 0; cnt < item.Length; cnt++) {
				// The condition checks that the piece entry exists. cntMax is read as a number and
				// turned into text, while cast and cnt are read as strings.
				if (json ["piece"] [id.ToString ()]) {
					if (item [cnt] == "cntMax") {
						childList.Add (json ["piece"] [id.ToString ()] [item [cnt]].n.ToString ());
					} else {
						childList.Add (json ["piece"] [id.ToString ()] [item [cnt]].str);
						Debug.Log (item [cnt] + "  :" + json ["piece"] [id.ToString ()] [item [cnt]].str);
					}
				} else {
					childList.Add ("0");
				}
			}
			piece_list.Add (childList);
			id++;
		}
		
		// A non-empty server name that differs from the local one overwrites both PlayerPrefs (as
		// Base64) and the user store.
		if(json["userName"].str != string.Empty && getUserData().name != json["userName"].str){
			PlayerPrefs.SetString(InputManage.player_first_nameKey, Convert.ToBase64String(Encoding.UTF8.GetBytes(json["userName"].str)));
			PlayerPrefs.Save();
			getUserData().setUserName(json["userName"].str);
		}
		info_bool = true;
	}

	public IEnumerator Item_List () {
		itemlist_bool = false;
		WWW www = new WWW (url ("itemList") + createHeader ());
		Debug.Log (url ("itemList"));
		yield return www;
		// エラーがあったら抜ける
		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log (string.Format ("Fail Whale!\n{0}", www.error));
			Error_Dialog ();
			TitleViewSetting.isPushReloadButton = true;
			yield break;
		}
		
		// json here
		JSONObject json = new JSONObject (www.text);
		Debug.Log (json);
		
		if(json["status"].str != ServerDefine.RESULT_SUCCESS){
			Error_Dialog ();
			yield break;
		}	
		
		// Replaced before the loop, so callers polling itemlist_bool never see a mix of old and
		// new entries.
		item_list = new List<List<string>> ();	//最新情報取得のちに、前に取ってきた情報を消す
		int id = 0;
		string[] item = {"id","count"};
		Debug.Log (json [id.ToString ()]);
		// Walks "item" children "0", "1", and so on until one is missing. For example, entries "0"
		// and "1" give two rows.
		while (json ["item"] [id.ToString ()] != null) {
			var childList = new List<string> ();
			for (int cnt = 0; cnt < item.Length; cnt++) {
				Debug.Log (item [cnt] + "  :" + json ["item"] [id.ToString ()] [item [cnt]]);
				if (json ["item"] [id.ToString ()] [item [cnt]] != null) {
					childList.Add (json ["item"] [id.ToString ()] [item [cnt]].str);
					Debug.Log (item [cnt] + "  :" + json ["item"] [id.ToString ()] [item [cnt]].str);
				} else {
					childList.Add ("0");
				}
			}
			item_list.Add (childList);
			id++;
		}
		itemlist_bool = true;
	}

	public IEnumerator Character_Data () {
		WWW www = new WWW (url ("castMaster") + createHeader ());
		Debug.Log (url ("castMaster"));
		yield return www;
		// エラーがあったら抜ける
		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log (string.Format ("Fail Whale!\n{0}", www.error));
			Error_Dialog ();
			TitleViewSetting.isPushReloadButton = true;
			yield break;
		}
		
		// json here
		JSONObject json = new JSONObject (www.text);
		Debug.Log (json);

	// Iterates children by position and uses the matching key from json.keys as the dictionary
	// key. char_list is not cleared here, so each key must be new, since Dictionary.Add throws on
	// a repeat.
	for (int i = 0; i < json.Count; i++) {
		Debug.Log (json [i].ToString());
		CharacterInfo caraInfo = new CharacterInfo();
		caraInfo.id=json [i] ["id"].str;	
		caraInfo.name=json [i] ["name"].str;	
		char_list.Add(json.keys [i].ToString(),caraInfo);
	}
		// An empty master list is treated as an error.
		if (char_list.Count == 0) {
			Error_Dialog();
			yield break;
		}
	}

	public IEnumerator Shop_Data () {
		WWW www = new WWW (url ("shopMaster") + createHeader ());
		Debug.Log (url ("shopMaster"));
		yield return www;
		// エラーがあったら抜ける
		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log (string.Format ("Fail Whale!\n{0}", www.error));
			Error_Dialog ();
			TitleViewSetting.isPushReloadButton = true;
			yield break;
		}
		
		// json here
		JSONObject json = new JSONObject (www.text);
		Debug.Log (json);

	for (int i = 0; i < json.Count; i++) {
		ShopInfo shopInfo = new ShopInfo();
		shopInfo.google=json [i] ["google"].str;
		shopInfo.apple = json [i] ["apple"].str;
		shopInfo.item = json [i] ["item"].str;
		shopInfo.name = json [i] ["name"].str;
		shopInfo.price = json [i] ["price"].str;
		// cnt and the entry key are parsed with int.Parse, so non-numeric text throws and ends the
		// coroutine.
		shopInfo.cnt = int.Parse(json [i] ["cnt"].str);
		shop_list.Add (int.Parse(json.keys [i]), shopInfo);
	}
	
		if (shop_list.Count == 0) {
			Error_Dialog();
			yield break;
		}
		// In-app purchasing is initialized only after at least one shop entry has loaded.
		Purchaser.Instance.InitializePurchasing ();
	}

	public IEnumerator episode_process (string episode) {
		episodeProcess_bool = false;
		// The episode label is appended unescaped as pdata; episodeProcess_bool becomes true only
		// on a success status.
		string URL = url ("episodeProceed") + createHeader () + "&pdata=" + episode;
		WWW www = new WWW (URL);
		Debug.Log (url ("episodeProceed") + "&pdata=" + episode);
		yield return www;
		// エラーがあったら抜ける
		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log (string.Format ("Fail Whale!\n{0}", www.error));
			Error_Dialog ();
			yield break;
		}
		// json here
		JSONObject json = new JSONObject (www.text);
		Debug.Log (json);
		if (json ["status"].str != ServerDefine.RESULT_SUCCESS) {
			Error_Dialog ();
			yield break;
		}
		
		episodeProcess_bool = true;
	}

	public IEnumerator map (string cast) {
		// Callers wait on wait_map; it stays false if the request fails.
		wait_map = false;
		WWW www = new WWW (url ("map") + createHeader () + "&cast=" + cast);
		Debug.Log (url ("map") + "&cast=" + cast);
		yield return www;
		// エラーがあったら抜ける
		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log (string.Format ("Fail Whale!\n{0}", www.error));
			Error_Dialog ();
			yield break;
		}

		// json here
		JSONObject json = new JSONObject (www.text);
		Debug.Log (json);

		//データ挿入前に前回取得したデータを削除
		storymap = new List<List<string>> ();
		//データ挿入
		int id = 0;	//シーン情報
		//new apiは支店対応。チャプター→シーン→支店→位置
		string[] item = { "id", "chapter", "scene", "choices", "branch", "myspot", "avail", "nid"};
		Debug.Log (json [id.ToString ()]);
		// Reads top-level keys "0", "1", and so on until one is missing. Each row holds the eight
		// fields in item order, with "0" for any missing field.
		while (json [id.ToString ()] != null) {
			var childList = new List<string> ();
			for (int cnt = 0; cnt < item.Length; cnt++) {
				if (json [id.ToString ()] [item [cnt]] != null) {
					childList.Add (json [id.ToString ()] [item [cnt]].str);
				} else {
					childList.Add ("0");
				}
			}
			storymap.Add (childList);
			id++;
		}
		wait_map = true;
	}

	/// <summary>
	/// Reports failures through the error dialog but sets no completion flag and stores nothing.
	/// </summary>
	public  IEnumerator Item_Add (string item_id) {
		WWW www = new WWW (url ("itemAdd") + createHeader () + "&itemId=" + item_id);
		Debug.Log (url ("itemAdd") + "&itemId=" + item_id);
		yield return www;
		// エラーがあったら抜ける
		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log (string.Format ("Fail Whale!\n{0}", www.error));
			Error_Dialog ();
			yield break;
		}
		// json here
		JSONObject json = new JSONObject (www.text);
		Debug.Log (json);
	if(json["status"].str != ServerDefine.RESULT_SUCCESS){
			Error_Dialog ();
			yield break;
	}
	}
	
	public IEnumerator Item_Use (string item_id) {
		itemUse_bool = false;
		WWW www = new WWW (url ("itemUse") + createHeader () + "&itemId=" + item_id);
		Debug.Log (url ("itemUse") + "&itemId=" + item_id);
		yield return www;
		// エラーがあったら抜ける
		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log (string.Format ("Fail Whale!\n{0}", www.error));
			Error_Dialog ();
			yield break;
		}
		// json here
		JSONObject json = new JSONObject (www.text);
		Debug.Log (json);
		if(json["status"].str != ServerDefine.RESULT_SUCCESS){
			Error_Dialog ();
			yield break;
	}
		//アイテム使用後、リストを作りなおして
		Dictionary<string, int> afterItem_list = new Dictionary<string, int> ();
		int id = 0;
		string[] item = {"id","count"};
		string inputId = string.Empty;
		int inputCnt = 0;
		while (json ["item"] [id.ToString ()] != null) {
			var childList = new List<string> ();
			for (int cnt = 0; cnt < item.Length; cnt++) {
				Debug.Log (item [cnt] + "  :" + json ["item"] [id.ToString ()] [item [cnt]]);
				if (json ["item"] [id.ToString ()] [item [cnt]] != null) {
					if(item [cnt] == "id"){
						inputId = json ["item"] [id.ToString ()] [item [cnt]].str;
					}else if(item [cnt] == "count"){
						// count is parsed with int.Parse, so non-numeric text throws.
						inputCnt = int.Parse(json ["item"] [id.ToString ()] [item [cnt]].str);
					}
				} 
			}
			//新しくリストを作りなおす
			afterItem_list.Add(inputId, inputCnt );
			id++;
		}
		//処理したいIDのカウント数を反映させる
		if(afterItem_list.ContainsKey(item_id)){
			BakumatsuManager.ticket_count = afterItem_list[item_id];
		}else{
			//アイテムなしの場合
			BakumatsuManager.ticket_count = 0;
		}
		itemUse_bool = true;
	}

	public IEnumerator trans_intimacydata () {
		trans_intimacyboolFlg = false;
		WWWForm form = new WWWForm ();
		// The request body comes from intimacyPointData, so it is sent as a form post rather than
		// query parameters.
		form = intimacyPointData.CharacterPointLoadToParam (form);
		WWW www = new WWW (url ("trans"), form);
		yield return www;
		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log (string.Format ("Fail Whale!\n{0}", www.error));
			yield break;
		}
		JSONObject json = new JSONObject (www.text);
		Debug.Log (json ["status"].str + json ["msg"].str);
		trans_success = json ["status"].str;
		// On success the quest web view loads the "/qmp?act=trans&step=3" page under
		// BakumatsuManager.open_url; otherwise the status is kept in ErrorCode.
		if (trans_success == ServerDefine.RESULT_SUCCESS) {
			string trans_URL = BakumatsuManager.open_url + "/qmp?act=trans&step=3";
			BakumatsuManager._questWebView.url = trans_URL;
			BakumatsuManager._questWebView.Load ();
		} else {
			ErrorCode = trans_success;
		}
		trans_intimacyboolFlg = true;
	}

#region "iOSからのシリアルID受け取り用"
	/// <summary>
	/// Builds its header from the given userID instead of the stored one. Network errors go to
	/// MyRomanceWebView.ErrorAction instead of the error dialog.
	/// </summary>
	public IEnumerator trans_cordsend (string code, string userID) {
		trans_boolFlg = false;
		string userid = userID;
		session = Session;
		string appver = WebAPI.Instance.AppVersion;
		string header = "&userID=" + userid + "&key=" + session + "&appVer=" + appver;
		Debug.Log (url ("trans2"));
		WWW www = new WWW (url ("trans2") + header + "&code=" + code);
		yield return www;
		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log (string.Format ("Fail Whale!\n{0}", www.error));
			MyRomanceWebView.ErrorAction ();
			yield break;
		}
		// json here
		JSONObject json = new JSONObject (www.text);
		trans_success = json ["status"].str;
		Debug.Log (json);
		// Success adopts the transferred account: user data, finished tutorial and prologue,
		// nickname, ticket count, and primary deck 1. Intimacy values are then saved.
		if (trans_success == ServerDefine.RESULT_SUCCESS) {
			user.parseRegist (json, userID);
			getUserData ().finishTutorial ();
			getUserData ().finishPrologue ();
			getUserData().setUserName(json["nickname"].str);
			InputManage.player_first_name = json["nickname"].str;
			PlayerPrefs.SetString (InputManage.player_first_nameKey, Convert.ToBase64String (Encoding.UTF8.GetBytes (json["nickname"].str)));
			PlayerPrefs.Save ();
			// ticket is parsed with int.Parse; a non-numeric value throws before the deck and
			// intimacy data are applied.
			PlayerPrefs.SetInt (BakumatsuManager.ticket_Key, int.Parse (json ["ticket"].str));
			BakumatsuManager.ticket_count = int.Parse (json ["ticket"].str);
			getUserData ().setPrimaryDeck (1);

			intimacyPointData.CharacterPointParamToSave (json);
		} else {
			// On failure the entered code and the status are kept for the caller to show.
			InputCode = code;
			ErrorCode = trans_success;
		}
		Debug.Log (www.text);
		trans_boolFlg = true;
	}
#endregion

	/// <summary>
	/// 중단 버튼 처리
	/// </summary>
	public IEnumerator trans_cancel () {
		// Sends trans_cord with the current header; the response is only logged and changes no
		// state.
		WWW www = new WWW (url ("tran_cancel") + createHeader () + "&code=" + trans_cord);
		Debug.Log (url ("tran_cancel"));
		yield return www;
		// エラーがあったら抜ける
		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log (string.Format ("Fail Whale!\n{0}", www.error));
			yield break;
		}
		// json here
		JSONObject json = new JSONObject (www.text);
		Debug.Log (json ["status"].str + json ["msg"].str);
	}



#region "TransferCodeのAPIここから"
	/// <summary>
	/// 転 送 
	/// </summary>
	public IEnumerator trans_cordsend () {
		trans_boolFlg = false;
		// An empty code shows a dialog without sending a request, and trans_boolFlg stays false.
		if (Data_Transfer.trans_send_cord == string.Empty) {
			TransferErrorDialog ("Please enter the transfer code.");
			yield break;
		}
		Debug.Log (url ("trans2"));
		WWW www = new WWW (url ("trans2") + createHeader () + "&code=" + Data_Transfer.trans_send_cord);
		yield return www;
		// エラーがあったら抜ける
		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log (string.Format ("Fail Whale!\n{0}", www.error));
			Error_Dialog ();
			yield break;
		}
		// json here
		JSONObject json = new JSONObject (www.text);
		trans_success = json ["status"].str;
		Debug.Log (json ["status"].str + json ["msg"].str);
		// Success first shows the title screen's CompleteDialog, then applies the account the same
		// way as the overload above. In this version parseRegist receives no user ID.
		if (trans_success == ServerDefine.RESULT_SUCCESS) {
			GameObject titleContext = GameObject.Find ("TitleContext").gameObject;
			GameObject completeDialog = titleContext.transform.FindChild ("TitleCanvas/CompleteDialog").gameObject;
			completeDialog.SetActive (true);
			user.parseRegist (json);
			getUserData ().finishTutorial ();
			getUserData ().finishPrologue ();
			getUserData().setUserName(json["nickname"].str);
			InputManage.player_first_name = json["nickname"].str;
			PlayerPrefs.SetString (InputManage.player_first_nameKey, Convert.ToBase64String (Encoding.UTF8.GetBytes (json["nickname"].str)));
			PlayerPrefs.Save ();
			PlayerPrefs.SetInt (BakumatsuManager.ticket_Key, int.Parse (json ["ticket"].str));
			BakumatsuManager.ticket_count = int.Parse (json ["ticket"].str);
			getUserData ().setPrimaryDeck (1);
			//generate the value of intimacy point into local

			intimacyPointData.CharacterPointParamToSave (json);
		} else {
			// A rejected code shows a dialog and exits, leaving trans_boolFlg false.
			TransferErrorDialog ("The entered transfer code is incorrect.");
			yield break;
		}

		Debug.Log (www.text);
		trans_boolFlg = true;
	}

	private void TransferErrorDialog (string str) {
		// The dialog is parented under TitleCanvas, so this is only usable in the title scene.
		GameObject transferErrorBrank = Instantiate (Resources.Load<GameObject> ("Prefab/Default/Dialog_Default2").gameObject);
		GameObject titleContext = GameObject.Find ("TitleContext").gameObject;
		Transform dialog_parent = titleContext.transform.FindChild ("TitleCanvas").GetComponent<Transform> ();
		transferErrorBrank.transform.SetParent (dialog_parent, false);
		GameObject.Find ("Dialog_Default_Text2").GetComponent<Text> ().text = str;
		GameObject.Find ("Dialog_Default_OK").GetComponent<Button> ().onClick.RemoveAllListeners ();
		GameObject.Find ("Dialog_Default_OK").GetComponent<Button> ().onClick.AddListener (() => {
			// Button_Manager.button_switch acts as a shared tap guard; the handler disables it
			// before acting, so a second tap is ignored until it is re-enabled elsewhere.
			if (!Button_Manager.button_switch) {
				return;
			}
			Button_Manager.button_switch = false;
			BakumatsuManager.Instance.Tap_effect ();
			Destroy (transferErrorBrank);
		});
	}
#endregion
#region "BAKUMATSU-9712対応"
	public IEnumerator reset_intimacydata () {
		// This method shares trans_intimacyboolFlg with trans_intimacydata; a network error leaves
		// it false without showing a dialog.
		trans_intimacyboolFlg = false;
		WWW www = new WWW (url ("reset_Intimacy") + createHeader ());
		Debug.Log (url ("reset_Intimacy"));
		yield return www;
		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log (string.Format ("Fail Whale!\n{0}", www.error));
			yield break;
		}
		JSONObject json = new JSONObject (www.text);
		if (json ["status"].str != ServerDefine.RESULT_SUCCESS) {
			Error_Dialog ();
			yield break;
		}

		Debug.Log (json ["status"].str + json ["msg"].str);
		trans_intimacyboolFlg = true;
	}
#endregion

	public IEnumerator PreBuyEnergy (string itemid, int count, string productid) {
		// Registers a pending purchase on the server; the returned purchaseId is later sent by
		// CmpBuyEnergy.
		WWW www = new WWW (url ("preBuyEnergy") + createHeader () + "&itemId=" + itemid + "&count=" + count + "&pId=" + productid);
		Debug.Log (url ("preBuyEnergy") + "&itemId=" + itemid + "&count=" + count + "&pId=" + productid);

		yield return www;
		// エラーがあったら抜ける
		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log (string.Format ("Fail Whale!\n{0}", www.error));
			Error_Dialog ();
			yield break;
		}
		// json here
		JSONObject json = new JSONObject (www.text);
		Debug.Log (json ["status"].str + json ["msg"].str);
		if (json ["status"].str != ServerDefine.RESULT_SUCCESS) {
			Error_Dialog ();
			yield break;
		}
		
		if (json ["status"].str == ServerDefine.RESULT_SUCCESS) {
			Debug.Log (">>>>>>>>>>>>>>>>>>>>>>PreBuyEnergy    " + json ["purchaseId"].str);
			BakumatsuManager.productid = json ["purchaseId"].str;
		}
		// Set only after a success status. Receipt and Receipt2 wait on this flag before verifying
		// a receipt.
		prebuy_bool = true;
	}

	/// <summary>
	/// Completes the purchase on the server and changes no local state; failures show the re-login
	/// dialog.
	/// </summary>
	public IEnumerator CmpBuyEnergy (string productid, string recipt) {
		WWW www = new WWW (url ("cmpBuyEnergy") + createHeader () + "&purchaseId=" + productid + "&receipt=" + recipt);
		Debug.Log (url ("cmpBuyEnergy") + "&purchaseId=" + productid + "&receipt=" + recipt);

		yield return www;
		// エラーがあったら抜ける
		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log (string.Format ("Fail Whale!\n{0}", www.error));
			Error_Dialog();
			yield break;
		}
		// json here
		JSONObject json = new JSONObject (www.text);
		Debug.Log (json ["status"].str + json ["msg"].str);

	
	if(json["status"].str != ServerDefine.RESULT_SUCCESS){
			Error_Dialog();
			yield break;
	}

	if (json ["status"].str == ServerDefine.RESULT_SUCCESS) {
			Debug.Log (">>>>>>>>>>>>>>>>>>>>>>CmpBuyEnergy");
		}
	}

#region "toAPI receipt"
	public IEnumerator Receipt () {
		// Waits frame by frame for PreBuyEnergy to finish, then clears the flag so the next
		// purchase needs a new pre-buy.
		while (!prebuy_bool) {
			yield return new WaitForEndOfFrame ();
		}
		prebuy_bool = false;
		// Also waits until the store receipt has been placed in BakumatsuManager.receipt.
		while (BakumatsuManager.receipt == string.Empty) {
			yield return new WaitForEndOfFrame ();
		}
		WWW www = new WWW (url ("receiptCheck") + createHeader () + "&receiptData=" + BakumatsuManager.receipt);
		Debug.Log (url ("receiptCheck") + "&receiptData=" + BakumatsuManager.receipt);

		yield return www;
		// エラーがあったら抜ける
		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log (string.Format ("Fail Whale!\n{0}", www.error));
			Error_PurchaseDialog ();

			yield break;
		}
		// json here
		JSONObject json = new JSONObject (www.text);
		Debug.Log (json ["status"].str + json ["msg"].str);

		if (json ["status"].str == ServerDefine.RESULT_SUCCESS) {
			// Completion runs before the local count changes. The pooled tickets are then added
			// and saved.
			yield return StartCoroutine (CmpBuyEnergy (BakumatsuManager.productid, BakumatsuManager.receipt));
			BakumatsuManager.ticket_count += BakumatsuManager.ticket_pool;
			PlayerPrefs.SetInt (BakumatsuManager.ticket_Key, BakumatsuManager.ticket_count);
			PlayerPrefs.Save ();
			// Yielding on the started coroutine waits until Item_List has rebuilt item_list.
			yield return WebAPI.Instance.StartCoroutine ("Item_List");
			// The in-memory count is then recomputed as the sum of counts for item ids "1000" and
			// "1001". For example, rows [1000,3], [1001,2] and [7,9] give 5.
			BakumatsuManager.ticket_count = 0;
			for (int cnt = 0; cnt < WebAPI.item_list.Count; cnt++) {
				if (WebAPI.item_list [cnt] [0] == "1000" || WebAPI.item_list [cnt] [0] == "1001") {
					BakumatsuManager.ticket_count += int.Parse (WebAPI.item_list [cnt] [1]);
				} 
			}
			//購入ダイアログのindex==0:3チケットパック
			if (BakumatsuManager.ticket_pool == 3) {
				WebAPI.storetime.Add (System.DateTime.Now.ToString ("yyyy/MM/dd HH;mm;ss") + "    3tickets bundle");
			} else {
				WebAPI.storetime.Add (System.DateTime.Now.ToString ("yyyy/MM/dd HH;mm;ss") + "    10tickets bundle");
			}
			Purchaser.Instance.OnPurcheseFinished (WebAPI.buyingId);

			// Reloading TicketCheck refreshes the count on screen; in MyRoom the quest web view
			// reloads the page built by makePageURL.
			if (Application.loadedLevelName == "TicketCheck") {	//軽い処理で結果返ってきてるときの対処
				Application.LoadLevel ("TicketCheck");
			} else if (Application.loadedLevelName == "MyRoom") {
				string URL = makePageURL (BakumatsuManager.open_url, BakumatsuManager.tu, BakumatsuManager.questID);
				BakumatsuManager._questWebView.url = URL;
				BakumatsuManager._questWebView.Reload ();	//購入後のWebViewの処理
			}
		} else {
			Error_Dialog ();
			yield break;
		}
	}

	public IEnumerator Receipt2 () {
		while (!prebuy_bool) {
			yield return new WaitForEndOfFrame ();
		}
		prebuy_bool = false;
		// The loop exits as soon as either gpJson or gpSig is non-empty.
		while (BakumatsuManager.gpJson == string.Empty && BakumatsuManager.gpSig == string.Empty) {
			yield return new WaitForEndOfFrame ();
		}
		WWW www = new WWW (url ("receiptCheckIAB") + createHeader () + "&signedData=" + BakumatsuManager.gpJson + "&signature=" + BakumatsuManager.gpSig);
		Debug.Log (url ("receiptCheckIAB") + "&signedData=" + BakumatsuManager.gpJson + "&signature=" + BakumatsuManager.gpSig);
		
		yield return www;
		// エラーがあったら抜ける
		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log (string.Format ("Fail Whale!\n{0}", www.error));
			Error_PurchaseDialog ();
			yield break;
		}
		Debug.Log (">>>>>>>>>>>>>>>>>>>>>>Receipt2 WWW");
		// json here
		JSONObject json = new JSONObject (www.text);
		Debug.Log (json ["status"].str + json ["msg"].str);
		if (json ["status"].str == ServerDefine.RESULT_SUCCESS) {
			Debug.Log (">>>>>>>>>>>>>>>>>>>>>>Receipt2 RESULT_SUCCESS");
			// Same completion flow as Receipt, except gpToken is sent to CmpBuyEnergy and
			// dumpling_bool is cleared.
			yield return StartCoroutine (CmpBuyEnergy (BakumatsuManager.productid, BakumatsuManager.gpToken));
			BakumatsuManager.ticket_count += BakumatsuManager.ticket_pool;
			PlayerPrefs.SetInt (BakumatsuManager.ticket_Key, BakumatsuManager.ticket_count);
			PlayerPrefs.Save ();
			yield return WebAPI.Instance.StartCoroutine ("Item_List");
			BakumatsuManager.ticket_count = 0;
			for (int cnt = 0; cnt < WebAPI.item_list.Count; cnt++) {
				if (WebAPI.item_list [cnt] [0] == "1000" || WebAPI.item_list [cnt] [0] == "1001") {
					BakumatsuManager.ticket_count += int.Parse (WebAPI.item_list [cnt] [1]);
				} 
			}	
			if (BakumatsuManager.ticket_pool == 3) {
				WebAPI.storetime.Add (System.DateTime.Now.ToString ("yyyy/MM/dd HH;mm;ss") + "    3tickets bundle");
			} else {
				WebAPI.storetime.Add (System.DateTime.Now.ToString ("yyyy/MM/dd HH;mm;ss") + "    10tickets bundle");
			}
			dumpling_bool = false;	//購入後に判定を戻す
			Purchaser.Instance.OnPurcheseFinished (WebAPI.buyingId);
			if (Application.loadedLevelName == "TicketCheck") {	//軽い処理で結果返ってきてるときの対処
				Application.LoadLevel ("TicketCheck");
			} else if (Application.loadedLevelName == "MyRoom") {
				string URL = makePageURL (BakumatsuManager.open_url, BakumatsuManager.tu, BakumatsuManager.questID);
				BakumatsuManager._questWebView.url = URL;
				BakumatsuManager._questWebView.Reload ();	//購入後のWebViewの処理
			}
		} else {
			Error_Dialog ();
			yield break;
		}
		

	}
#endregion

	/// <summary>
	/// The terms dialog is shown only for an unregistered user while inctance is null; otherwise it
	/// is hidden.
	/// </summary>
	public void Ondecision () {
		GameObject TitleContext = GameObject.Find ("TitleContext").gameObject;
		GameObject TermsDialog = TitleContext.transform.FindChild ("TitleCanvas/TermsDialog").gameObject;
		//利用規約承諾後、再度webAPIのオブジェクトを生成し初期化している。
		if (!getUserData ().registFlag) {
			if (inctance == null) {
				TermsDialog.SetActive (true);
			} else {
				TermsDialog.SetActive (false);
			}
		} else {
			TermsDialog.SetActive (false);
		}
	}

	public void OnstartClicked () {
		Debug.Log ("getUserData ().registFlag  " + getUserData ().registFlag);
		Debug.Log ("getUserData ().userId  " + getUserData ().userId);
		Debug.Log ("getUserData ().tutorialFlag  " + getUserData ().tutorialFlag);
		// Registered users log in directly; others go to the TicketCheck scene.
		if (getUserData().registFlag) {
			StartCoroutine("login");
		} else {
			Application.LoadLevel ("TicketCheck");
		}
	}

	public IEnumerator CheckReadScenario (string scenarioLabel) {
		checkReadScenario_bool = false;
		// The pdata parameter comes before the header here, unlike the other endpoints.
		WWW www = new WWW (url ("episodeCheck") + "&pdata=" + scenarioLabel + createHeader ());
		Debug.Log (url ("episodeCheck") + "&pdata=" + scenarioLabel);
		yield return www;
		// エラーがあったら抜ける
		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log (string.Format ("Fail Whale!\n{0}", www.error));
			Error_Dialog ();
			yield break;
		}
		JSONObject json = new JSONObject (www.text);
		Debug.Log (json);
		Debug.Log (json ["free"].str);
		if (json ["status"].str != ServerDefine.RESULT_SUCCESS) {
			Error_Dialog ();
			yield break;
		}
		//エピソードチェックの戻り値が0か1が入ってくる
		if (json ["free"].n == 1) {
			scenarioRead_bool = true;
		} else {
			scenarioRead_bool = false;
		}
		checkReadScenario_bool = true;
	}

	public void Error_Dialog () {
		Debug.Log ("Error_Dialog");
		// The previous dialog is removed before a new one is created.
		Destroy (error_dialog);
	error_dialog = Instantiate (Resources.Load<GameObject> ("Prefab/Default/Dialog_Default2").gameObject);
	GameObject parent;
	Transform error_Pos_;
	// The parent canvas depends on the current scene name; in an unlisted scene the dialog stays
	// unparented.
	switch (Application.loadedLevelName) {
	case	"Start":
				parent = GameObject.Find ("TitleContext").gameObject;
				error_Pos_ = parent.transform.FindChild ("TitleCanvas").GetComponent<Transform> ();
				error_dialog.transform.SetParent (error_Pos_, false);
				break;
	case	"ScenarioPart":
				parent = GameObject.Find ("Canvas-AdvUI").gameObject;
				error_Pos_ = parent.GetComponent<Transform> ();
				error_dialog.transform.SetParent (error_Pos_, false);
				break;
	case	"TicketCheck":
				parent = GameObject.Find ("TicketCheckContext").gameObject;
				error_Pos_ = parent.transform.FindChild ("TicketCheckCanvas").GetComponent<Transform> ();
				error_dialog.transform.SetParent (error_Pos_, false);
				break;
	case	"MyRoom":
				parent = GameObject.Find ("WebViewCanvas").gameObject;
				error_Pos_ = parent.GetComponent<Transform> ();
				error_dialog.transform.SetParent (error_Pos_, false);
				// In MyRoom the base web view is destroyed and the EventSystem is re-enabled so
				// the uGUI dialog can receive taps.
				DestroyObject (BakumatsuManager._baseWebView);
				//イベントシステムが無ければ取得してオンにする
				EventSystem eventSystemObj = FindObjectOfType<EventSystem> ();
				if (eventSystemObj != null) {
					eventSystemObj.enabled = true;
				}
				break;
	default :
				break;
				}
		error_dialog.GetComponent<RectTransform> ().localScale = new Vector3 (1f, 1f, 1f);
		error_dialog.transform.FindChild ("GameObject/Dialog_Default_Text2").GetComponent<Text> ().text = "Error occurred. \n Please log in again.";
		error_dialog.transform.FindChild ("GameObject/Dialog_Default_OK").GetComponent<Button> ().onClick.RemoveAllListeners ();
		error_dialog.transform.FindChild ("GameObject/Dialog_Default_OK").GetComponent<Button> ().onClick.AddListener (() => {
			if (!Button_Manager.button_switch) {
					return;
				}
			Button_Manager.button_switch = false;
			if (Application.loadedLevelName == "ScenarioPart") {
					GameObject EflashManager = GameObject.Find ("Canvas-AdvUI").gameObject;
					BakumatsuManager.Instance.Tap_effectScenario (EflashManager);
				}else{
					BakumatsuManager.Instance.Tap_effect ();
				}
				// Clearing Session before loading Start means the next start must log in again.
				Session = string.Empty;
				Application.LoadLevel ("Start");
				Destroy (error_dialog);
			});
	}

	/// <summary>
	/// Same layout as Error_Dialog, but the message also shows the given json and url text. The
	/// MyRoom branch keeps the web view and leaves the EventSystem unchanged.
	/// </summary>
	public void Error_Dialog2 (string json, string url) {
		Debug.Log ("Error_Dialog");
		//主に通信エラーの表示。エラー番号はデバッグ用です。
		Destroy (error_dialog);

	error_dialog = Instantiate (Resources.Load<GameObject> ("Prefab/Default/Dialog_Default2").gameObject);
	GameObject parent;
	Transform error_Pos_;
	switch (Application.loadedLevelName) {
	case	"Start":
				parent = GameObject.Find ("TitleContext").gameObject;
				error_Pos_ = parent.transform.FindChild ("TitleCanvas").GetComponent<Transform> ();
				error_dialog.transform.SetParent (error_Pos_, false);
				break;
	case	"ScenarioPart":
				parent = GameObject.Find ("Canvas-AdvUI").gameObject;
				error_Pos_ = parent.GetComponent<Transform> ();
				error_dialog.transform.SetParent (error_Pos_, false);
				break;
	case	"TicketCheck":
				parent = GameObject.Find ("TicketCheckContext").gameObject;
				error_Pos_ = parent.transform.FindChild ("TicketCheckCanvas").GetComponent<Transform> ();
				error_dialog.transform.SetParent (error_Pos_, false);
				break;
	case	"MyRoom":
				parent = GameObject.Find ("WebViewCanvas").gameObject;
				error_Pos_ = parent.GetComponent<Transform> ();
				error_dialog.transform.SetParent (error_Pos_, false);
				break;
	default :
				break;
				}
		error_dialog.GetComponent<RectTransform> ().localScale = new Vector3 (1f, 1f, 1f);
		error_dialog.transform.FindChild ("GameObject/Dialog_Default_Text2").GetComponent<Text> ().text = "Error occurred. \n Please log in again. \n" + json + "\n" + url;
		error_dialog.transform.FindChild ("GameObject/Dialog_Default_OK").GetComponent<Button> ().onClick.RemoveAllListeners ();
		error_dialog.transform.FindChild ("GameObject/Dialog_Default_OK").GetComponent<Button> ().onClick.AddListener (() => {
			if (!Button_Manager.button_switch) {
					return;
				}
			Button_Manager.button_switch = false;
			if (Application.loadedLevelName == "ScenarioPart") {
					GameObject EflashManager = GameObject.Find ("Canvas-AdvUI").gameObject;
					BakumatsuManager.Instance.Tap_effectScenario (EflashManager);
				}else{
					BakumatsuManager.Instance.Tap_effect ();
				}
				Session = string.Empty;
				Application.LoadLevel ("Start");
				Destroy (error_dialog);
			});
	}

	/// <summary>
	/// Same scene handling as Error_Dialog, including MyRoom web view removal, but with a
	/// purchase-failure message. OK still clears the session and returns to Start.
	/// </summary>
	public void Error_PurchaseDialog () {
	Debug.Log ("Error_PurchaseDialog");
	Destroy (error_dialog);
	error_dialog = Instantiate (Resources.Load<GameObject> ("Prefab/Default/Dialog_Default2").gameObject);
	GameObject parent;
	Transform error_Pos_;
	switch (Application.loadedLevelName) {
	case	"Start":
				parent = GameObject.Find ("TitleContext").gameObject;
				error_Pos_ = parent.transform.FindChild ("TitleCanvas").GetComponent<Transform> ();
				error_dialog.transform.SetParent (error_Pos_, false);
				break;
	case	"ScenarioPart":
				parent = GameObject.Find ("Canvas-AdvUI").gameObject;
				error_Pos_ = parent.GetComponent<Transform> ();
				error_dialog.transform.SetParent (error_Pos_, false);
				break;
	case	"TicketCheck":
				parent = GameObject.Find ("TicketCheckContext").gameObject;
				error_Pos_ = parent.transform.FindChild ("TicketCheckCanvas").GetComponent<Transform> ();
				error_dialog.transform.SetParent (error_Pos_, false);
				break;
	case	"MyRoom":
				parent = GameObject.Find ("WebViewCanvas").gameObject;
				error_Pos_ = parent.GetComponent<Transform> ();
				error_dialog.transform.SetParent (error_Pos_, false);
				DestroyObject (BakumatsuManager._baseWebView);
				//イベントシステムが無ければ取得してオンにする
				EventSystem eventSystemObj = FindObjectOfType<EventSystem> ();
				if (eventSystemObj != null) {
					eventSystemObj.enabled = true;
				}
				break;
	default :
				break;
				}
		error_dialog.GetComponent<RectTransform> ().localScale = new Vector3 (1f, 1f, 1f);
		error_dialog.transform.FindChild ("GameObject/Dialog_Default_Text2").GetComponent<Text> ().text = "Error occurred.\nFailed to purchase the ticket.";
		error_dialog.transform.FindChild ("GameObject/Dialog_Default_OK").GetComponent<Button> ().onClick.RemoveAllListeners ();
		error_dialog.transform.FindChild ("GameObject/Dialog_Default_OK").GetComponent<Button> ().onClick.AddListener (() => {
			if (!Button_Manager.button_switch) {
					return;
				}
			Button_Manager.button_switch = false;
			if (Application.loadedLevelName == "ScenarioPart") {
					GameObject EflashManager = GameObject.Find ("Canvas-AdvUI").gameObject;
					BakumatsuManager.Instance.Tap_effectScenario (EflashManager);
				}else{
					BakumatsuManager.Instance.Tap_effect ();
				}
				Session = string.Empty;
				Application.LoadLevel ("Start");
				Destroy (error_dialog);
			});
	}

#region "URLの作成"
	public string makeMyRoomURL (string url) {
		string userid = WebAPI.Instance.UserID;
		session = Session;
		string appver = WebAPI.Instance.AppVersion;
		// For example, url "U" gives "U/qmp?userID=u&key=k&appVer=v" with the current session key.
		return url + "/qmp?" + "userID=" + userid + "&key=" + session + "&appVer=" + appver;
		}
	public string makePageURL (string url, string tu, string questId) {
		//redirectURLを見てWebView側で呼びたいページのURLを作成
		string requestURL;
	// "quest" builds "/quest?quest=" plus questId; every other value, including "qmp", builds the
	// MyRoom URL.
	switch (tu) {
		case "qmp":
				requestURL = makeMyRoomURL (url);
				break;
		case "quest":
				requestURL = url + "/quest?quest=" + questId;
				break;
		default:
				requestURL = makeMyRoomURL (url);
				break;
		}
		return requestURL;
	}

	/// <summary>
	/// One entry in char_list, holding the id and name strings from the castMaster response.
	/// </summary>
	public class CharacterInfo {
		public string name;
		public string id;
	}

	/// <summary>
	/// One entry in shop_list, holding store fields from shopMaster; cnt is parsed to an int and
	/// the rest stay strings.
	/// </summary>
	public class ShopInfo {
		public string google;
		public string apple;
		public string item;
		public string name;
		public string price;
		public int cnt;
	}
#endregion
}
