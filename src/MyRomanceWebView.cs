/*
 * Opens a server page in a UniWebView over the current scene and turns the messages that page
 * sends back into game actions. A button tap, or Start in the MyRoom scene when there is no
 * button, runs ViewInit. ViewInit blocks scene input, builds the view once, hangs it under a
 * canvas picked by showType and loads a URL on the shared base address. OnLoadComplete either
 * shows the page or tears it down with an error dialog, and OnReceivedMessage routes each message
 * path to scenario start, purchases, page changes, data transfer, intimacy reset or a scene
 * change. Server work runs as WebAPI coroutines whose end is found by polling static flags once
 * per frame; each wait clears its flag afterwards so the next request waits again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using bakumatsu.api;
using Utage;

/// <summary>
/// Holds the web view, its callbacks, and the purchase, scenario and transfer flows for one
/// showType.
/// </summary>
public class MyRomanceWebView : MonoBehaviour
{
    UserDB user = new UserDB();
    public AdvEngine engine;
    /// <summary>
    /// Finds an AdvEngine in the scene on first read and caches it in engine, so an engine assigned
    /// in the inspector is used as is.
    /// </summary>
    public AdvEngine Engine { get { return engine ?? (engine = FindObjectOfType<AdvEngine>()); } }

    /// <summary>
    /// Its InitData coroutines build the current intimacy data before a reset, and its finishInit
    /// flag is what ResetIntimacyData polls.
    /// </summary>
    public UpdateIntimacyPoint intimacyPointData = new UpdateIntimacyPoint();

    [SerializeField]
    public string open_url;
    [SerializeField]
    public WebAPI webApi;

	public UserData getUserData(){
		return user.getUser();
	}

    [SerializeField]
    public ShowType showType;
    public enum ShowType { MyRoom, DataTransfer,MyRomance };

    [SerializeField]
    public Button ViewButton;

    /// <summary>
    /// Set false when a view opens and true again only in OnLoadComplete, so repeated taps before
    /// the load finishes are ignored.
    /// </summary>
    public bool tapFlg = true;

    public bool buyFinishFlg = false;

    //2017/07/07デフォルトIDを型管理
    public string questID;

    private string _errorMessage;
    /// <summary>
    /// Built on the first open and reused by later opens; OnWebViewShouldClose clears it so the
    /// next open builds a new one.
    /// </summary>
    public UniWebView _webView;
    public GameObject webViewGameObject;


    void Start() {

        _errorMessage = string.Empty;

        //遷移ボタンがある場合
        if (ViewButton != null){
            //ボタンにイベントを登録
            ViewButton.onClick.RemoveAllListeners();
            ViewButton.onClick.AddListener(ViewInit);
        }
        else if (Application.loadedLevelName == "MyRoom"){
            ViewInit();
        }
    }

    //読み込みイベント
    private void ViewInit(){
        //多重タップでのバグ防止
        if (tapFlg){

            tapFlg = false;

            // The base address from domainChk is also copied to BakumatsuManager.open_url so other
            // code builds URLs against the same server.
            _errorMessage = string.Empty;

            //サーバごとにURLを取得
            open_url = domainChk();

            //URL渡し
            BakumatsuManager.open_url = open_url;

            var eventSystemObj = FindObjectOfType<EventSystem>();
            if (eventSystemObj != null)
            {
                // Disabling the EventSystem stops uGUI taps from reaching the scene under the
                // page; load failure, MyPage, Title, Close, OnWebViewShouldClose and a finished
                // transfer on the Start scene turn it back on.
                eventSystemObj.enabled = false;
            }

            //create web view object if not exist
            if (_webView == null)
            {
                webViewGameObject = new GameObject("WebView");
                // Callbacks are attached only here, when the view is new, so reopening a kept view
                // adds no duplicate handlers.
                _webView = webViewGameObject.AddComponent<UniWebView>();

                //set callbacks receiver
                _webView.OnReceivedMessage += OnReceivedMessage;
                _webView.OnLoadComplete += OnLoadComplete;
                _webView.OnWebViewShouldClose += OnWebViewShouldClose;

                //set inset depends on screen orieatation
                _webView.InsetsForScreenOreitation += InsetsForScreenOreitation;

                // Static references let ReloadQuest and other classes reach this view and its
                // GameObject.
                BakumatsuManager._questWebView = _webView;
                BakumatsuManager._baseWebView = webViewGameObject;
            }

            string makeURL = string.Empty;
            GameObject target;
            Transform targetTransform;

            // Branches on the enum's name, and the default branch repeats MyRoom. Each branch
            // finds its anchor object by name and parents the view with worldPositionStays false,
            // so the view takes the anchor's local layout.
            switch (showType.ToString()){
                case "MyRoom":
                    DefaultSoundManager.Instance.PlayBGM(0);

                    target = GameObject.Find("WebViewCanvas").gameObject;
                    targetTransform = target.GetComponent<Transform>();
                    webViewGameObject.transform.SetParent(targetTransform, false);

                    Debug.Log("MyRoom");
                    makeURL= webApi.makeMyRoomURL(open_url);
                    Debug.Log("URL:" + makeURL);
                    _webView.url = makeURL;
                    break;
                case "DataTransfer":

                    Debug.Log("DataTransfer");

                    target = GameObject.Find("DateTransfer").gameObject;
                    targetTransform = target.GetComponent<Transform>();
                    webViewGameObject.transform.SetParent(targetTransform, false);

                    // The user goes in as a query value: for a UserID of 123 the path after the
                    // base address is /qmp?act=trans&userID=123.
                    makeURL = open_url + "/qmp?act=trans&userID=" + WebAPI.Instance.UserID;
                    Debug.Log("URL:" + makeURL);
                    _webView.url = makeURL;
                    break;
                case "MyRomance":

                    Debug.Log("MyRomance");

                    target = GameObject.Find("MyRomance").gameObject;
                    targetTransform = target.GetComponent<Transform>();
                    webViewGameObject.transform.SetParent(targetTransform, false);

                    makeURL = open_url + "/qmp?act=romance";
                    Debug.Log("URL:" + makeURL);
                    _webView.url = makeURL;
                    break;
                default:
                    //MyRoom
                    Debug.Log("MyRoom");
                    target = GameObject.Find("WebViewCanvas").gameObject;
                    targetTransform = target.GetComponent<Transform>();
                    webViewGameObject.transform.SetParent(targetTransform, false);

                    makeURL = webApi.makeMyRoomURL(open_url);
                    Debug.Log("URL:" + makeURL);
                    _webView.url = makeURL;
                    break;
            }

            _webView.Load();
            _errorMessage = null;
        }
    }


    void Update() {

    }

    private void OnLoadComplete(UniWebView webView, bool success, string errorMessage) {

        // On success the page is shown with no slide edge over 0.4 seconds; on failure input is
        // restored, the view's GameObject is destroyed and ErrorAction puts up the connection
        // dialog.
        if (success) {

            webView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
        } else {
            var eventSystemObj = FindObjectOfType<EventSystem>();
            if (eventSystemObj != null)
            {
                eventSystemObj.enabled = true;
            }

            Debug.Log("Something wrong in webview loading: " + errorMessage);
            _errorMessage = errorMessage;

            DestroyObject(webViewGameObject);

            ErrorAction();

        }

        // Runs after both outcomes, so the MyRoom loading cover is hidden whether the page loaded
        // or not.
        if (showType.ToString() == "MyRoom")
        {
            GameObject target = GameObject.Find("WebViewCanvas").gameObject;

            Transform child = target.transform.FindChild("LoadingBackground");
            GameObject childObject = child.gameObject;
            childObject.SetActive(false);
        }

        // Opening is allowed again only from here.
        tapFlg = true;

    }

    //WebViewからのメッセージ受信
    private void OnReceivedMessage(UniWebView webView, UniWebViewMessage message) {

        // The path checks are separate ifs, but each compares against a distinct name, so one
        // message runs at most one branch.
        Debug.Log("Received a message from native");
        Debug.Log(message.rawMessage);

        //シナリオ開始
        if (string.Equals(message.path, "Scenario")) {
            TouchSound();

            Debug.Log("character:" + message.args["character"].ToString());
            Debug.Log("sheet:tsv_" + message.args["character"].ToString());
            Debug.Log("scenario:" + message.args["scenario"].ToString());

            string characterId = message.args["character"].ToString();
            string scenario = message.args["scenario"].ToString();

            // An empty scenario falls back to the character's first one: character 3 gives 301_01.
            if (scenario == string.Empty) {
                scenario = characterId + "01_01";
            }

            // int.Parse throws a FormatException if character is not a whole number.
            getUserData().setPrimaryDeck(int.Parse(characterId));

            // Opening lives in sheet tsv_<id>, while other scenarios use tsv_<id>01, so character
            // 3 with scenario 301_02 goes to sheet tsv_301.
            if (scenario == "Opening") {
                getUserData().setScenario("tsv_" + characterId, scenario);
            } else {
                getUserData().setScenario("tsv_" + characterId + "01", scenario);
            }

            // UpdateUserData refreshes player and item data, then leaves for the TicketCheck
            // scene.
            StartCoroutine(UpdateUserData());
        }

        //シナリオマップから開始
        if (string.Equals(message.path, "ScenarioMap")) {
            // Same flow as Scenario, except that an empty scenario is passed on unchanged.
            TouchSound();

            Debug.Log("character:" + message.args["character"].ToString());
            Debug.Log("sheet:tsv_" + message.args["character"].ToString());
            Debug.Log("scenario:" + message.args["scenario"].ToString());

            string characterId = message.args["character"].ToString();
            string scenario = message.args["scenario"].ToString();

            getUserData().setPrimaryDeck(int.Parse(characterId));

            if (scenario == "Opening") {
                getUserData().setScenario("tsv_" + characterId, scenario);
            } else {
                getUserData().setScenario("tsv_" + characterId + "01", scenario);
            }

            StartCoroutine(UpdateUserData());
        }

        //課金
        if (string.Equals(message.path, "Accounting")) {
            TouchSound();

            // Stored so ReloadQuest can reload this view after the store flow.
            BakumatsuManager._questWebView = _webView;

            // type picks the product flow: ticket clears questID, and quest copies area into it or
            // clears it. Both default tu to qmp when it is absent, and item is parsed as an index
            // into WebAPI.shop_list. Any other type does nothing.
            if (message.args["type"].ToString() == "ticket") {

                if (message.args.ContainsKey("tu")) {
                    BakumatsuManager.tu = message.args["tu"].ToString();
                } else {
                    BakumatsuManager.tu = "qmp";
                }

                BakumatsuManager.questID = string.Empty;

                OnClickBuyTicket(int.Parse(message.args["item"].ToString()));

            } else if (message.args["type"].ToString() == "quest") {

                if (message.args.ContainsKey("tu")) {
                    BakumatsuManager.tu = message.args["tu"].ToString();
                } else {
                    BakumatsuManager.tu = "qmp";
                }

                if (message.args.ContainsKey("area")) {
                    BakumatsuManager.questID = message.args["area"].ToString();
                } else {
                    BakumatsuManager.questID = string.Empty;
                }

                OnClickBuySweetBean(int.Parse(message.args["item"].ToString()));
            }
        }

        //散策
        if (string.Equals(message.path, "Stroll")) {

            if (message.args["action"].ToString() == "play") {

                // Random.Range with ints excludes the upper bound, so the stroll BGM is track 1 or
                // 2, while track 0 plays for MyRoom.
                int bgmNo = Random.Range(1, 3);
                DefaultSoundManager.Instance.PlayBGM(bgmNo);
                Debug.Log("PlayBGM:" + bgmNo.ToString());

                // Reuses the current view by setting a new URL, then calling Load and Show without
                // recreating it.
                string makeURL = webApi.makePageURL(open_url, "quest", message.args["area"].ToString());
                Debug.Log("URL:" + makeURL);

                _webView.url = makeURL;
                _webView.Load();
                _webView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);

            } else if (message.args["action"].ToString() == "myroom") {

                DefaultSoundManager.Instance.PlayBGM(0);

                string makeURL = webApi.makeMyRoomURL(open_url);
                Debug.Log("URL:" + makeURL);

                _webView.url = makeURL;
                _webView.Load();
                _webView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
            }
        }

        //データ引き継ぎ
        if (string.Equals(message.path, "DataTransfer")) {
            TouchSound();

            BakumatsuManager._questWebView = _webView;

            // Only waits for the intimacy transfer; the page itself is left as it is.
            StartCoroutine(UpdateIntimacyData());
        }

        //親密度リセット
        if (string.Equals(message.path, "IntimacyReset")) {
            TouchSound();

            BakumatsuManager._questWebView = _webView;

            // Without character, all intimacy data is reset; with it, only that character's.
            if (!message.args.ContainsKey("character")) {
                StartCoroutine(ResetIntimacyData());
            } else {
                Debug.Log("IntimacyReset : " + message.args["character"].ToString());
                StartCoroutine(ResetIntimacyData(message.args["character"].ToString()));
            }
        }

        if (string.Equals(message.path, "PlaySE")) {
            TouchSound();
        }

        //引き継ぎコード入力
        if (string.Equals(message.path, "InputTransferCode")) {
            TouchSound();

            // When both values are present the code is sent; otherwise the transfer page is
            // reloaded with err=0103 and the code typed so far, so an empty code gives
            // code=&err=0103 in the query.
            if (message.args["inputcode"].ToString() != string.Empty
                && message.args["userID"].ToString() != string.Empty) {

                Debug.Log(message.args["inputcode"].ToString());
                Debug.Log(message.args["userID"].ToString());

                string code = message.args["inputcode"].ToString();
                string userID = message.args["userID"].ToString();

                StartCoroutine(DataTransferInputCode(code, userID));

            } else {

                string makeURL = open_url + "/qmp?act=trans&code=" + message.args["inputcode"].ToString() + "&err=0103&userID=" + WebAPI.Instance.UserID;
                Debug.Log("URL:" + makeURL);

                // Uses the view that sent the message rather than _webView.
                webView.url = makeURL;
                webView.Load();
            }
        }

        if (string.Equals(message.path, "MyPage")) {
            // Input is turned back on before the scene change.
            var eventSystemObj = FindObjectOfType<EventSystem>();
            if (eventSystemObj != null)
            {
                eventSystemObj.enabled = true;
            }

            SceneManager.LoadScene("MyRoom");
        }

        if (string.Equals(message.path, "Title")) {
            var eventSystemObj = FindObjectOfType<EventSystem>();
            if (eventSystemObj != null)
            {
                eventSystemObj.enabled = true;
            }

            SceneManager.LoadScene("Start");
        }

        if (string.Equals(message.path, "Close")) {
            var eventSystemObj = FindObjectOfType<EventSystem>();
            if (eventSystemObj != null)
            {
                eventSystemObj.enabled = true;
            }

            // Destroys the view's GameObject without loading a scene.
            DestroyObject(webViewGameObject);
        }
    }

    void TouchSound()
    {
        // Plays BakumatsuManager's tap effect, which the message branches use as their touch
        // sound.
        BakumatsuManager.Instance.Tap_effect();
    }

    /// <summary>
    /// Starts InitData and checks finishInit at the end of each frame until it turns true, then
    /// tells the page the reset is done through reset=ok.
    /// </summary>
    IEnumerator ResetIntimacyData()
    {
        //現在の親密度データをCSVで作成
        StartCoroutine(intimacyPointData.InitData());

        //csvファイルができたらフラグがtrueになって抜ける
        while (intimacyPointData.finishInit == false)
        {
            yield return new WaitForEndOfFrame();
        }

        //親密度バグ用に戻しておく。
        intimacyPointData.finishInit = false;

        _webView.url = open_url + "/qmp?reset=ok";
        _webView.Load();
    }

    /// <summary>
    /// Same as the version without a parameter, but InitData gets one character id.
    /// </summary>
    IEnumerator ResetIntimacyData(string characterId)
    {
        //現在の親密度データをCSVで作成
        StartCoroutine(intimacyPointData.InitData(characterId));

        //csvファイルができたらフラグがtrueになって抜ける
        while (intimacyPointData.finishInit == false)
        {
            yield return new WaitForEndOfFrame();
        }

        //親密度バグ用に戻しておく。
        intimacyPointData.finishInit = false;

        _webView.url = open_url + "/qmp?reset=ok";
        _webView.Load();
    }

    IEnumerator UpdateIntimacyData()
    {
        // Starts the intimacy data transfer and waits on WebAPI.trans_intimacyboolFlg, clearing it
        // once seen.
        StartCoroutine(WebAPI.Instance.trans_intimacydata());

        while(WebAPI.trans_intimacyboolFlg == false)
        {
            yield return new WaitForEndOfFrame();
        }

        WebAPI.trans_intimacyboolFlg = false;
    }

    IEnumerator UpdateUserData()
    {
        // Player data and then the item list are fetched one after the other; each flag is cleared
        // right after it is seen, so later waits on the same flag don't pass at once.
        StartCoroutine(WebAPI.Instance.Player_Data());

        while(WebAPI.info_bool == false)
        {
            yield return new WaitForEndOfFrame();
        }
        //Json項目フラグを下げる
        WebAPI.info_bool = false;
        StartCoroutine(WebAPI.Instance.Item_List());

        while(WebAPI.itemlist_bool == false)
        {
            yield return new WaitForEndOfFrame();
        }

        WebAPI.itemlist_bool = false;

        // The ticket count is rebuilt from the item list by summing rows for items 1000 and 1001,
        // so rows (1000,2), (1001,3) and (2000,5) give 5. A count that is not a number throws.
        BakumatsuManager.ticket_count = 0;

        for(int i = 0; i < WebAPI.item_list.Count; i++)
        {
            if(WebAPI.item_list[i][0] == "1000" || WebAPI.item_list[i][0] == "1001")
            {
                BakumatsuManager.ticket_count += int.Parse(WebAPI.item_list[i][1]);
            }
        }

        DefaultSoundManager.Instance.StopBGM();
        BakumatsuManager.auto_flg = false;

        SceneManager.LoadScene("TicketCheck");
    }

    IEnumerator DataTransferInputCode(string code, string userID)
    {
        // Cleared before the request so values left from an earlier attempt can't be read as this
        // one's result.
        WebAPI.InputCode = string.Empty;
        WebAPI.ErrorCode = string.Empty;

        StartCoroutine(WebAPI.Instance.trans_cordsend(code, userID));

        while (WebAPI.trans_boolFlg == false)
        {
            yield return new WaitForEndOfFrame();
        }

        WebAPI.trans_boolFlg = false;

        // An error is shown only when both InputCode and ErrorCode came back; otherwise the
        // transfer counts as done.
        if (WebAPI.InputCode != string.Empty
            && WebAPI.ErrorCode != string.Empty) {

            string makeURL = open_url + "/qmp?act=trans&code=" + WebAPI.InputCode + "&err=" + WebAPI.ErrorCode + "&userID=" + WebAPI.Instance.UserID;

            Debug.Log("URL:" + makeURL);

            _webView.url = makeURL;
            _webView.Load();

        } else { 

        // On the Start scene, completion shows the title's CompleteDialog and closes the view;
        // elsewhere the page loads with fix=1.
        if (Application.loadedLevelName == "Start")
         {
            GameObject titleContext = GameObject.Find("TitleContext").gameObject;
            GameObject completeDialog = titleContext.transform.FindChild("TitleCanvas/CompleteDialog").gameObject;
            completeDialog.SetActive(true);

            DestroyObject(webViewGameObject);

            var eventSystemObj = FindObjectOfType<EventSystem>();
            if (eventSystemObj != null)
            {
                eventSystemObj.enabled = true;
            }
            }
        else
        {
            string makeURL = open_url + "/qmp?act=trans&fix=1";
                Debug.Log("URL:" + makeURL);

            _webView.url = makeURL;
            _webView.Load();
        }
        }
    }

    public static void ErrorAction()
    {

        // Needs a WebViewCanvas in the scene to host the dialog; its text and OK button are then
        // found by name across the whole scene.
        GameObject dialog = Instantiate(Resources.Load<GameObject>("Prefab/Default/Dialog_Default2").gameObject);
        GameObject target = GameObject.Find("WebViewCanvas").gameObject;
        Transform targetTransform = target.GetComponent<Transform>();
        dialog.transform.SetParent(targetTransform, false);

        GameObject.Find("Dialog_Default_Text2").GetComponent<Text>().text = "Error occurred. \n There is a problem connecting to the Internet.";
        GameObject.Find("Dialog_Default_OK").GetComponent<Button>().onClick.RemoveAllListeners();
        GameObject.Find("Dialog_Default_OK").GetComponent<Button>().onClick.AddListener(() => {
            // button_switch is set false before acting so a second tap does nothing, and this
            // handler doesn't set it back.
            if (Button_Manager.button_switch)
            {
                //２重タップでのバグ防止
                Button_Manager.button_switch = false;
                BakumatsuManager.Instance.Tap_effect();

            // Clears the session, returns to the Start scene and destroys WebAPI.error_dialog.
            WebAPI.Session = string.Empty;
                SceneManager.LoadScene("Start");

                Destroy(WebAPI.error_dialog);
            }
        });
    }

    /// <summary>
    /// Only the view this component owns may close; its reference is cleared so the next tap builds
    /// a new one, and scene input is turned on again as the Close message does.
    /// </summary>
    bool OnWebViewShouldClose(UniWebView webView) {
        if (webView == _webView) {
            _webView = null;
            var eventSystemObj = FindObjectOfType<EventSystem>();
            if (eventSystemObj != null)
            {
                eventSystemObj.enabled = true;
            }

            DestroyObject(webViewGameObject);
            // Returning true lets UniWebView go on closing; a close request from any other view is
            // refused.
            return true;
        }
        return false;
    }

    /// <summary>
    /// Both orientations get zero insets, so the view fills the whole screen.
    /// </summary>
    UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation) {

        if (orientation == UniWebViewOrientation.Portrait) {
            return new UniWebViewEdgeInsets(0, 0, 0, 0);
        } else {
            return new UniWebViewEdgeInsets(0, 0, 0, 0);
        }
    }

    //購入チェック
    //チケット
    public void OnClickBuyTicket(int num){

        // store_lock is shared and set before the check coroutine starts, so a second purchase
        // call while it is set does nothing; nothing in this class clears it.
        if (BakumatsuManager.store_lock == false)
        {
            //購入フローロック[重要！]
            BakumatsuManager.store_lock = true;

            StartCoroutine(ChkBuyTicket(num));
        }
    }

    /// <summary>
    /// Refreshes player data first, then passes the shop entry at index num to the store; num must
    /// be a valid shop_list index.
    /// </summary>
    IEnumerator ChkBuyTicket(int num){

        //所持金を取得

        StartCoroutine(WebAPI.Instance.Player_Data());

        while(WebAPI.info_bool == false)
        {
            yield return new WaitForEndOfFrame();
        }

        WebAPI.info_bool = false;

		WebAPI.ShopInfo shopInfo = WebAPI.shop_list[num];

		//ストアにチケット購入をTokenオブジェクトに渡して
		BakumatsuManager.Instance.storeTicket(
			num.ToString()
			,shopInfo.item
			,shopInfo.cnt
			,shopInfo.google);

        //処理終了したら抜ける
        yield break;
    }

    //スイートタップ
    public void OnClickBuySweetBean(int num){

        if (BakumatsuManager.store_lock == false)
        {
            //購入フローロック[重要！]
            BakumatsuManager.store_lock = true;

            StartCoroutine(ChkBuySweetBean(num));
        }
    }

    /// <summary>
    /// Same flow as ChkBuyTicket, but hands the entry to storeSweetBean.
    /// </summary>
    IEnumerator ChkBuySweetBean(int num){

        //所持金を取得

        StartCoroutine(WebAPI.Instance.Player_Data());

        while(WebAPI.info_bool == false)
        {
            yield return new WaitForEndOfFrame();
        }

        WebAPI.info_bool = false;

		WebAPI.ShopInfo shopInfo = WebAPI.shop_list[num];


		//ストアにチケット購入をTokenオブジェクトに渡して
		BakumatsuManager.Instance.storeSweetBean(
			num.ToString()
			,shopInfo.item
			,shopInfo.cnt
			,shopInfo.google);

        yield break;
    }

    public static void ReloadQuest(string url)
    {

        // Works on the view last stored in BakumatsuManager._questWebView by ViewInit or a message
        // branch.
        UniWebView qWebview = BakumatsuManager._questWebView;
		Debug.Log("WebView再読み込み");
        qWebview.url = url;
        qWebview.Reload();
    }

    string domainChk()
    {

        // Returns the same fixed base address on every call.
        string urlString = "https://night.studio.example";

        return urlString;
    }
}
