/*
 * Decides, when the scene loads, whether the player goes straight into the next scenario, spends a
 * ticket first or is sent to the store. Start reads the user's current sheet and next label:
 * opening sheets and labels that ScenarioCheck accepts load ScenarioPart at once. Any other label
 * runs ReadCheck, which asks the server whether the scenario was already read and otherwise shows
 * the store or ticket dialog according to BakumatsuManager.ticket_count. Accepting the ticket
 * dialog runs UseTicketCheck, which refreshes the item list, spends a ticket and loads the
 * scenario. Each server call is a WebAPI coroutine whose end is signalled by a static flag, polled
 * every frame and cleared afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using Common;

public class TicketCheck : MonoBehaviour {

	//プレイフラグ
	public bool playScenarioFlg = false;

	//購入完了フラグ
	public bool buyFinishFlg = false;

	//チケット利用フラグ
	public bool useItemFlg = false;

	//ReadCheckフラグ
	public bool readCheckFlg = false;

	/// <summary>
	/// 現在チャプター名
	/// </summary>
	public string nowScenarioSeet = "";
	/// <summary>
	/// チケットダイアログ表示GameObject
	/// </summary>
	[SerializeField]
	GameObject ticketDialogObject;
	
	/// <summary>
	/// チケット使用確認ダイアログ用GameObject
	/// </summary>
	[SerializeField]
	GameObject ticketConfirmationDialogObject;
	
	
	/// <summary>
	/// チケット購入確認ダイアログ用Obj
	/// </summary>
	[SerializeField]
	GameObject storeTicketConfirmationDialogObject;
	
	/// <summary>
	/// ストアダイアログ表示用Obj
	/// </summary>
	[SerializeField]
	GameObject storeDialogObject;
	/// <summary>
	/// ショップリスト表示用オブジェクト
	/// </summary>
	[SerializeField]
	GameObject shopListObject;

	//user
	bakumatsu.api.UserDB user = new bakumatsu.api.UserDB();
	public bakumatsu.api.UserData getUserData() { return user.getUser(); }

	// Use this for initialization
	void Start () {
		// Init runs first so every dialog is hidden before any branch below may show one.
		Init ();
		nowScenarioSeet = getUserData ().nowScenarioSheet;
		string nextScenarioLabel = getUserData().nextScenarioLabel;
		// The sheets tsv_Opening and tsv_1 skip both the label check and the ticket step.
		if (nowScenarioSeet == "tsv_Opening" || nowScenarioSeet == "tsv_1") {
			Application.LoadLevel("ScenarioPart");
		
		} else {
			/*シナリオチェック a → TRUE　初回シナリオ
			 * b → FALSE　初回シナリオ以外*/
			if(ScenarioCheck(nextScenarioLabel)){
				Application.LoadLevel ("ScenarioPart");
			}else{
				UseTicketDialog (nextScenarioLabel);
			}
		}
	}

	/// <summary>
	/// Returns true when the label equals primaryDeckId followed by 01_01, or contains 1001
	/// anywhere; with a primaryDeckId of 3, the label 301_01 passes.
	/// </summary>
	bool ScenarioCheck(string nextScenarioLabel){
		bool flg = false;
		string shodaiLabel = getUserData().primaryDeckId + "01_01";
		if(shodaiLabel == nextScenarioLabel){
			flg = true;
		}else if (nextScenarioLabel.IndexOf ("1001") >= 0) {
			flg = true;
		}else{
			flg = false;
		}
		return flg;
	}

	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Each reference left unset in the inspector is looked up by path under TicketCheckContext and
	/// then hidden; FindChild reaches inactive children, but GameObject.Find needs the context root
	/// to be active.
	/// </summary>
	private void Init(){

		//ダイアログを非表示にする
		GameObject TicketCheckContext = GameObject.Find ("TicketCheckContext").gameObject;
		if (ticketDialogObject == null)
			ticketDialogObject = TicketCheckContext.transform.FindChild ("TicketCheckCanvas/TicketDialog").gameObject;
		ticketDialogObject.SetActive (false);
		
		if (ticketConfirmationDialogObject == null)
			ticketConfirmationDialogObject = TicketCheckContext.transform.FindChild ("TicketCheckCanvas/TicketConfirmationDialog").gameObject;
		ticketConfirmationDialogObject.SetActive (false);
		
		if (storeDialogObject == null)
			storeDialogObject = TicketCheckContext.transform.FindChild ("TicketCheckCanvas/StoreDialog").gameObject;
		storeDialogObject.SetActive (false);
		
		if (storeTicketConfirmationDialogObject == null)
			storeTicketConfirmationDialogObject = TicketCheckContext.transform.FindChild ("TicketCheckCanvas/StoreTicketConfirmationDialog").gameObject;
		storeTicketConfirmationDialogObject.SetActive (false);

		if (shopListObject == null)
			shopListObject = TicketCheckContext.transform.FindChild ("TicketCheckCanvas/ShopList").gameObject;
		shopListObject.SetActive (false);
	}

	/// <summary>
	/// チケットダイアログ表示・ストアダイアログ表示
	/// </summary>
	/// <param name="nextScenarioLabel">Next scenario label.</param>
	public void UseTicketDialog(string nextScenarioLabel){
		// readCheckFlg is set only at the end of ReadCheck, so once a check has finished, further
		// calls start nothing.
		if (!readCheckFlg) {
			StartCoroutine (ReadCheck (nextScenarioLabel));
		}
	}

	/// <summary>
	/// Registers the answers of the store dialog and of its confirmation dialog, then shows the
	/// store dialog; each button is cleared first so a repeated setup leaves one listener. The
	/// confirmation YES shares OnClickConfirmationTicketDialogYes with the ticket flow.
	/// </summary>
	public void StoreDialogSetup(){
		//Yesボタンにコールバックを登録
		storeDialogObject.transform.FindChild ("YES").GetComponent<Button> ().onClick.RemoveAllListeners ();
		storeDialogObject.transform.FindChild ("YES").GetComponent<Button> ().onClick.AddListener (OnClickStoreDialogYes);

		//Noボタンにコールバックを登録
		storeDialogObject.transform.FindChild ("NO").GetComponent<Button> ().onClick.RemoveAllListeners ();
		storeDialogObject.transform.FindChild ("NO").GetComponent<Button> ().onClick.AddListener (OnClickStoreDialogNo);

		//戻るボタンダイアログのYesボタンにコールバックを登録
		storeTicketConfirmationDialogObject.transform.FindChild ("YES").GetComponent<Button> ().onClick.RemoveAllListeners ();
		storeTicketConfirmationDialogObject.transform.FindChild ("YES").GetComponent<Button> ().onClick.AddListener (OnClickConfirmationTicketDialogYes);
		
		//戻るボタンダイアログのNoボタンにコールバックを登録
		storeTicketConfirmationDialogObject.transform.FindChild ("NO").GetComponent<Button> ().onClick.RemoveAllListeners ();
		storeTicketConfirmationDialogObject.transform.FindChild ("NO").GetComponent<Button> ().onClick.AddListener (OnClickConfirmationStoreTicketDialogNo);

		storeDialogObject.SetActive (true);
	}

	/// <summary>
	/// Same wiring for the ticket dialog; the store dialog is hidden so only the ticket dialog is
	/// visible.
	/// </summary>
	public void TicketDialogSetup(){
		//Yesボタンにコールバックを登録
		ticketDialogObject.transform.FindChild ("YES").GetComponent<Button> ().onClick.RemoveAllListeners ();
		ticketDialogObject.transform.FindChild ("YES").GetComponent<Button> ().onClick.AddListener (OnClickTicketDialogYes);
		
		//Noボタンにコールバックを登録
		ticketDialogObject.transform.FindChild ("NO").GetComponent<Button> ().onClick.RemoveAllListeners ();
		ticketDialogObject.transform.FindChild ("NO").GetComponent<Button> ().onClick.AddListener (OnClickTicketDialogNo);
		
		//戻るボタンダイアログのYesボタンにコールバックを登録
		ticketConfirmationDialogObject.transform.FindChild ("YES").GetComponent<Button> ().onClick.RemoveAllListeners ();
		ticketConfirmationDialogObject.transform.FindChild ("YES").GetComponent<Button> ().onClick.AddListener (OnClickConfirmationTicketDialogYes);
		
		//戻るボタンダイアログのNoボタンにコールバックを登録
		ticketConfirmationDialogObject.transform.FindChild ("NO").GetComponent<Button> ().onClick.RemoveAllListeners ();
		ticketConfirmationDialogObject.transform.FindChild ("NO").GetComponent<Button> ().onClick.AddListener (OnClickConfirmationTicketDialogNo);
		
		storeDialogObject.SetActive (false);
		ticketDialogObject.SetActive (true);
	}

	IEnumerator ReadCheck(string nextScenarioLabel){
		// The request runs as its own coroutine; this one learns that it has ended only through
		// checkReadScenario_bool.
		StartCoroutine (WebAPI.Instance.CheckReadScenario (nextScenarioLabel));

		//JSON取得終了待ち
		while (!WebAPI.checkReadScenario_bool) {
			// WaitForEndOfFrame makes the loop test the flag once per frame.
			yield return new WaitForEndOfFrame();
		}
		
		//Bool 初期化
		WebAPI.checkReadScenario_bool = false;

		// The flag was cleared above so a later request is waited on afresh. A scenario already
		// read opens without a ticket; otherwise a count below 1, such as 0, shows the store, and
		// any positive count shows the ticket dialog.
		if(WebAPI.scenarioRead_bool){
			Application.LoadLevel ("ScenarioPart");
		}
		else if(BakumatsuManager.ticket_count < 1){
			//ストアダイアログ表示
			StoreDialogSetup ();
		}else{
			//チケットダイアログ表示
			TicketDialogSetup();
		}
		readCheckFlg = true;
	}
	
	/// <summary>
	/// チケットダイアログのYESボタンコールバック（シナリオへ遷移）
	/// </summary>
	public void OnClickTicketDialogYes() {
		// playScenarioFlg stays true until UseTicketCheck finishes, so further taps only log a
		// message.
		if (!playScenarioFlg) {
			//タップエフェクト
			BakumatsuManager.Instance.Tap_effect();
		
			playScenarioFlg = true;

			//チケット使用
			StartCoroutine(UseTicketCheck());
		}else {
			Debug.Log("<color=red>DubleTap</color>");
		}
	}

	IEnumerator UseTicketCheck() {

		//item 数量取
		StartCoroutine (WebAPI.Instance.Item_List());

		//JSON取得終了待ち
		while (!WebAPI.itemlist_bool) {
			yield return new WaitForEndOfFrame();
		}

		//Bool 初期化
		WebAPI.itemlist_bool = false;
		// Each item row is read as a code and a count string. The count of the last row with code
		// 1000 or 1001 is kept, so rows 1000 with 2 and 1001 with 0 leave ticket_count at 0.
		// int.Parse throws if the count is not an integer.
		for(int i=0; i < WebAPI.item_list.Count; i++){
			if(WebAPI.item_list[i][0] == "1000" || WebAPI.item_list[i][0] == "1001") {
				BakumatsuManager.ticket_count = int.Parse(WebAPI.item_list[i][1]);
			}
		}

		//フラグ（チケットコード）チケットを使った / チケットを使わない(無料チケット)				
		for(int i=0; i < WebAPI.item_list.Count; i++){
			if(WebAPI.item_list[i][0] == "1001") {
				if (WebAPI.item_list[i][1] != "0") {
					// Item_Use is started by name on the WebAPI instance, so it runs on that
					// object, and renaming the method would not be caught at compile time.
					WebAPI.Instance.StartCoroutine("Item_Use","1001");
					useItemFlg = true;
				}else{
					WebAPI.Instance.StartCoroutine("Item_Use","1000");
					useItemFlg = true;
				}
				break;
			}

			if(WebAPI.item_list[i][0] == "1000") {
				if (WebAPI.item_list[i][1] != "0") {
					WebAPI.Instance.StartCoroutine("Item_Use","1000");
					useItemFlg = true;
				}else{
					WebAPI.Instance.StartCoroutine("Item_Use","1001");
					useItemFlg = true;
				}
				break;
			} 		
		}

		//チケット使用でエラーが出た場合のループ処理
		while (!WebAPI.itemUse_bool) {
			yield return new WaitForEndOfFrame();
		}
		WebAPI.itemUse_bool = false;
		//Userデータを変更して保存する
		PlayerPrefs.SetInt(BakumatsuManager.ticket_Key, BakumatsuManager.ticket_count);
		PlayerPrefs.Save();
		Debug.Log ("Save Success!!");
		Debug.Log (nowScenarioSeet);
		ticketDialogObject.SetActive(false);
		playScenarioFlg = false;
		Application.LoadLevel ("ScenarioPart");
	}
				
	/// <summary>
	/// チケットダイアログのnoのボタンコールバック
	/// </summary>
	public void OnClickTicketDialogNo() {
		//タップエフェクト
		BakumatsuManager.Instance.Tap_effect();

		// Declining the ticket opens a confirmation dialog on top; its YES leaves for MyRoom and
		// its NO only closes it.
		ticketConfirmationDialogObject.SetActive(true);
	}
	
	/// <summary>
	/// チケット確認ダイアログのYESボタンのコールバック
	/// </summary>
	public void OnClickConfirmationTicketDialogYes() {
		//タップエフェクト
		BakumatsuManager.Instance.Tap_effect();

		Application.LoadLevel("MyRoom");
	}
	
	/// <summary>
	/// チケット確認ダイアログのNOボタンのコールバック
	/// </summary>
	public void OnClickConfirmationTicketDialogNo() {
		//タップエフェクト
		BakumatsuManager.Instance.Tap_effect();

		ticketConfirmationDialogObject.SetActive(false);
	}
	
	/// <summary>
	/// ストアダイアログのYESボタンのコールバック
	/// </summary>
	public void OnClickStoreDialogYes() {

		//ショップリストのボタンにコールバックを登録
		shopListObject.transform.Find ("PopupImage/Button1").GetComponent<Button> ().onClick.RemoveAllListeners ();
		// Each button passes a fixed number, 1 or 2, that ChkUserData later uses to index
		// WebAPI.shop_list.
		shopListObject.transform.Find ("PopupImage/Button1").GetComponent<Button> ().onClick.AddListener (delegate {OnClickBuyTicket(1);});
		shopListObject.transform.Find ("PopupImage/Button2").GetComponent<Button> ().onClick.RemoveAllListeners ();
		shopListObject.transform.Find ("PopupImage/Button2").GetComponent<Button> ().onClick.AddListener (delegate {OnClickBuyTicket(2);});
		shopListObject.transform.Find ("ReturnButton").GetComponent<Button> ().onClick.RemoveAllListeners ();
		shopListObject.transform.Find ("ReturnButton").GetComponent<Button> ().onClick.AddListener (OnClickBuyBack);
		shopListObject.SetActive (true);
	}
	
	/// <summary>
	/// ストアダイアログのNOボタンのコールバック
	/// </summary>
	public void OnClickStoreDialogNo() {
		//タップエフェクト
		BakumatsuManager.Instance.Tap_effect();

		storeTicketConfirmationDialogObject.SetActive(true);
	}
	
	/// <summary>
	/// 購入チケット確認ダイアログのNOボタンのコールバック
	/// </summary>
	public void OnClickConfirmationStoreTicketDialogNo() {
		//タップエフェクト
		BakumatsuManager.Instance.Tap_effect();

		storeTicketConfirmationDialogObject.SetActive (false);
	}

	public void OnClickBuyTicket(int num){
		// store_lock is a static flag on BakumatsuManager; this method sets it and does not clear
		// it, so purchase taps are ignored while it stays set.
		if (!BakumatsuManager.store_lock) {
			//タップエフェクト
			BakumatsuManager.Instance.Tap_effect ();
			BakumatsuManager.store_lock = true;

			StartCoroutine (ChkUserData(num));
		} else {
			Debug.Log ("<color=red>DubleTap</color>");
		}
	}

	public void OnClickBuyBack() {
		//タップエフェクト
		BakumatsuManager.Instance.Tap_effect();

		shopListObject.SetActive(false);
	}

	/// <summary>
	/// チケット情報チェック
	/// </summary>
	/// <returns>The user data.</returns>
	IEnumerator ChkUserData(int num){
		//情報取得
		StartCoroutine (WebAPI.Instance.Player_Data ());
		
		//JSON取得終了待ち
		while (!WebAPI.info_bool) {
			// Player data is refreshed before the purchase starts.
			yield return new WaitForEndOfFrame();
		}

		//bool初期化
		WebAPI.info_bool = false;

		//タップエフェクト
		BakumatsuManager.Instance.Tap_effect ();

		// shop_list is indexed with num. num, as text, is then passed to storeTicket together with
		// the entry's item, cnt and google fields.
		WebAPI.ShopInfo sInfo = WebAPI.shop_list [num];
		BakumatsuManager.Instance.storeTicket (num.ToString (),sInfo.item, sInfo.cnt,sInfo.google);
	}
}
