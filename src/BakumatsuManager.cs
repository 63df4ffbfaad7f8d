/*
 * Singleton manager, kept across scene loads, that holds static state shared by the store, web
 * views and ticket counts. Start lets only the Instance copy survive and totals tickets from
 * WebAPI.item_list. Both store methods clear the Google Play receipt fields, record the buying id,
 * start the pre-buy coroutine, request the purchase, start the receipt coroutine and then clear
 * store_lock.
 */
using UnityEngine;
using System.Security.Cryptography;
using bakumatsu.api;

public class BakumatsuManager : SingletonMonoBehaviour<BakumatsuManager> {
	UserDB user = new UserDB();

	public UserData getUserData() {
		return user.getUser();
	}

	public static string ticket_Key = "ticket";
	public static string love_Key = "love";

	public static string productid;
	public static string receipt;
	public static bool store_comp = true;
	public static bool store_lock;
	public static bool opening_flg;
	public static bool auto_flg;

	//ソーシャルアプリのため、タブレットサイズの場合はアスペクトが端末と違う場合がある
	public static Vector2 rect;

	//GooglePlay用
	public static string gpToken;
	public static string gpJson;
	public static string gpSig;
	public static bool rogo_bool = true;
	//問合せ先
	//middle/public/maintenance/mail_form
	public static string open_url;
	public static string questID;
	//メイン用
	public static UniWebView _questWebView;
	public static string tu;
	public static GameObject _baseWebView;

	public static int ticket_count;
	public static int ticket_pool;

	void Awake() {

	}

	public void Start() {
		// Any copy other than Instance destroys itself before it touches the shared counters.
		if (this != BakumatsuManager.Instance) {
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(gameObject);

		ticket_count = 0;

		// Entries are read as [id, count], and only ids 1000 and 1001 are counted; e.g. (1000, 3)
		// and (1001, 2) give ticket_count 5. int.Parse throws on a count that is not a number.
		for (int i = 0; i < WebAPI.item_list.Count; i++) {
			if (WebAPI.item_list[i][0] == "1000" || WebAPI.item_list[i][0] == "1001") {
				ticket_count = ticket_count + int.Parse(WebAPI.item_list[i][1]);
			}
		}
	}

	public void Update() {
	}

	public void storeTicket(string builtNo, string itemId, int cnt, string productId){
		Debug.Log("Unity BuitNo:" + builtNo + " itemID:" + itemId + " cnt:" + cnt + " productID:" + productId);

		gpToken = string.Empty;
		gpJson = string.Empty;
		gpSig = string.Empty;

		WebAPI.buyingId = builtNo;
		// StartCoroutine runs PreBuyEnergy up to its first yield before BuyProductID is called,
		// and after that it runs alongside Receipt2.
		StartCoroutine(WebAPI.Instance.PreBuyEnergy(itemId, cnt, productId));

		Purchaser.Instance.BuyProductID(builtNo);
		StartCoroutine(WebAPI.Instance.Receipt2());

		ticket_pool = cnt;
		// The saved value is ticket_count as it stands, without cnt, which is kept separately in
		// ticket_pool.
		PlayerPrefs.SetInt(ticket_Key, ticket_count);
		PlayerPrefs.Save();
		store_lock = false;

	}

	public void storeSweetBean(string builtNo, string itemId, int cnt, string productId){
		Debug.Log("itemID:" + itemId+" cnt:"+cnt+" productID:" + productId);

		gpToken = string.Empty;
		gpJson = string.Empty;
		gpSig = string.Empty;

		WebAPI.buyingId = builtNo;
		StartCoroutine(WebAPI.Instance.PreBuyEnergy(itemId, cnt, productId));

		Purchaser.Instance.BuyProductID(builtNo);
		StartCoroutine(WebAPI.Instance.Receipt2());

		store_lock = false;

	}

	public void Tap_effect() {
		DefaultSoundManager.Instance.PlaySE(1);
	}

	public void Tap_effectScenario(GameObject parentObj) {
		DefaultSoundManager.Instance.PlaySE(1);
	}
}
