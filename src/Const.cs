/*
 * Gathers the string names the game looks things up by: scenes, web view commands and query keys,
 * PlayerPrefs keys, prefab names, asset bundle names and lists of sprite names, along with a few
 * static helpers. Every member is static, so callers reach them through the class name even though
 * it derives from MonoBehaviour. The Get...BundleName helpers turn a sprite name into a bundle
 * name by wrapping it in a category prefix and suffix and lowercasing the result. The face and etc
 * variants first pick the matching entry from their arrays. findIgnoreName tests a name against
 * ignoreName, and DeleteLoadingPanel is a coroutine that removes the loading background after a
 * delay.
 */
using UnityEngine;
using System;
using System.Collections;

//========================================
// 定数定義用クラス
//========================================
public class Const : MonoBehaviour {
	/// --------------------
	/// シーン系定数
	/// --------------------

	/// <summary>
	/// スタート画面シーン
	/// </summary>
	public const string StartScene        = "Start";

	/// <summary>
	/// シリアルナンバー入力画面シーン
	/// </summary>
	public const string TicketCheckScene  = "TicketCheck";

	/// <summary>
	/// シナリオ画面シーン
	/// </summary>
	public const string ScenarioPartScene = "ScenarioPart";

	/// <summary>
	/// マイルーム画面シーン
	/// </summary>
	public const string MyRoomScene       = "MyRoom";

	/// <summary>
	/// ウェブビュー画面の遷移先シナリオ
	/// </summary>
	public const string WebView_Scenario = "Scenario";

	/// <summary>
	/// ウェブビュー画面のシナリオ画像遷移先
	/// </summary>
	public const string WebView_ScenarioMap = "ScenarioMap";
	/// <summary>
	/// Const strings are copied into each caller when that caller is compiled, so a changed value
	/// only reaches code that is rebuilt.
	/// </summary>
	public const string WebView_Accounting = "Accounting";
	public const string WebView_Stroll  = "Stroll";
	public const string WebView_DataTransfer = "DataTransfer";
	public const string WebView_DataTransferInputCode = "InputTransferCode";
	public const string WebView_IntimacyReset = "IntimacyReset";
	public const string WebView_PlaySE = "PlaySE";
	public const string WebView_ChangeLanguage = "ChangeLanguage";
	public const string WebView_Close = "Close";
	public const string WebView_GoToMyRoom = "MyPage";
	/// <summary>
	/// Title is also the value of TITLE_SCENE, while MyPage differs from MyRoomScene, so the web
	/// view names and the scene names cannot be swapped for one another.
	/// </summary>
	public const string WebView_GoToTitle = "Title";

	/// --------------------
	/// パラメータ系定数
	/// --------------------

	/// <summary>
	/// ウェブビュー画面のパラメータ：キャラクター名
	/// </summary>
	public const string WebViewParam_Character = "character";

	/// <summary>
	/// ウェブビュー画面のパラメータ：シナリオ名
	/// </summary>
	public const string WebViewParam_Scenario = "scenario";

	/// <summary>
	/// ウェブビュー画面のパラメータ：アイテム名
	/// </summary>
	public const string WebViewParam_Item = "item";

	/// <summary>
	/// ウェブビュー画面のパラメータ：エリア名
	/// </summary>
	public const string WebViewParam_Area = "area";

	/// <summary>
	/// ウェブビュー画面のパラメータ：シナリオタイプ名
	/// </summary>
	public const string WebViewParam_Type = "type";

  /// <summary>
  /// ウェブビュー画面のパラメータ：TU分
  /// </summary>
  public const string WebViewParam_Tu = "tu";

	/// <summary>
	/// ウェブビュー画面のパラメータ：アクション名
	/// </summary>
	public const string WebViewParam_Action = "action";
	public const string WebViewParam_Action_Play = "play";
	public const string WebViewParam_Action_MyRoom = "myroom";

	/// <summary>
	/// ウェブビュー画面のパラメータ：シナリオ選択方法：チケット
	/// </summary>
	public const string WebViewParam_Type_Ticket = "ticket";

	/// <summary>
	/// ウェブビュー画面のパラメータ：シナリオ選択方法：クエスト
	/// </summary>
	public const string WebViewParam_Type_Quest = "quest";

	/// <summary>
	/// 言語ID: ウェブビュー画面のパラメータ：言語ID
	/// </summary>
	public const string WebViewParam_Language = "language";

	/// <summary>
	/// 端末変更転送コード: ウェブビュー画面のパラメータ：端末変更転送コード
	/// </summary>
	public const string WebViewParam_Inputcode = "inputcode";
		
	/// <summary>
	/// ユーザーID：webview用
	/// </summary>
	public const string WebViewParam_userID = "userID";

  /// <summary>
  /// 開く時マットを外さない画面名前リスト
  /// </summary>
  public const string OpenView_MyRoom = "MyRoom";
  /// <summary>
  /// The OpenView names are separate constants, not an array, so a new screen in this group needs
  /// its own field; OpenView_MyRoom holds the same string as MyRoomScene.
  /// </summary>
  public const string OpenView_DataTransfer = "DataTransfer";
  public const string OpenView_MyRomance = "MyRomance";
	/// <summary>
	/// 本番サーバーアドレス
	/// </summary>
	public const string DevelopServerAddress = "203.0.113.10";



  /// <summary>
  /// 引継ぎコードが空白の場合のエラーメッセージ
  /// </summary>
  public const string BlankMessaage = "Please enter the transfer code.";


  /// <summary>
  /// 入力された引継ぎコードが誤る場合のエラーメッセージ
  /// </summary>
  public const string MissCodeMessaage = "The entered transfer code is incorrect.";
	// 名前で使用しない文字列
	// string.Compare(s) == 0 || string.Equals() == true なら有効とみなさない
	public static string[] ignoreName = {
		"龍馬",
		"以蔵",
		"半平太",
		"小五郎",
		"晋作",
		"慎太郎",
		"総司",
		"歳三",
		"利通",
		"平助",
		"退助",
		"\"",
		"(後ろ姿)",
		"(後ろ姿）",
		"(後ろ姿）",
	};

	/// <summary>
	/// From here on the fields are static but not const: they are read at run time, any code may
	/// reassign them, and every later reader sees the new value.
	/// </summary>
	public static string ANONYMOUS = "NOT FIND THE SPRITE NAME";

  /// <summary>
  /// The values are the PlayerPrefs keys themselves, so renaming one leaves data saved under the
  /// old key unread.
  /// </summary>
  public static string PLAYERPREFS_ASSETBUNDLE_VERSION_FIRST = "assetbundle_version_first";
  public static string PLAYERPREFS_ASSETBUNDLE_VERSION_SECOND = "assetbundle_version_second";
  public static string PLAYERPREFS_ASSETBUNDLE_VERSION_TEMP = "assetbundle_version_temp";

  public static string PLAYERPREFS_ASSETBUNDLE_ASSET_LATEST_LOADED = "assetLatestLoaded";


	/////------------------------------------
	//// Scène
	///---------------------------------------
  public static string SCENARIO_SCENE = "Scenario";
  public static string TITLE_SCENE = "Title";
  /// <summary>
  /// Holds the same string as StartScene, so either constant names that scene.
  /// </summary>
  public static string SCENE_START = "Start";
  public static string SCENE_DOWNLOAD = "DownloadScene";


	/////------------------------------------
	//// PREFAB DEFINE
	///---------------------------------------

	public static string TOUCH_EFFECT_1 = "touch_effect 1";
	
	// Scenes group
	public static string OPENING_SCENE_PF = "Opening_Scene";
	public static string OUTING_SCENE_PF = "Outing_Scene";
	public static string SCENARIO_SCENE_PF = "Scenario_Scene";
	public static string TITLE_SCENE_PF = "Title_Scene";
	
	/// <summary>
	/// DeleteLoadingPanel searches for this name followed by (Clone), the default name Unity gives
	/// an instantiated copy, so the two strings have to change together.
	/// </summary>
	public static string LOADING_BG_pF = "Lording_BG";
	public static string AUTO_SKIP_PF = "Auto_Skip";
	
	// Dialogs group
	public static string CANCEL_DIALOG_PF = "Cancel_Dialog";
	public static string CANVAS_PF = "Canvas";
	public static string CANVAS2_PF = "Canvas2";
	public static string CHANGE_DIALOG_PF = "Change_Dialog";
	public static string CHAR_DIALOG_PF = "Char_Dialog";
	public static string CODE_DIALOG_PF = "Code_Dialog";
	public static string COMPETE_DIALOG_PF = "Complete_Dialog";
	
	
	public static string FADE_MANAGER_PF = "FadeManager";
	public static string GAME_OBJ_CV_PF = "GameObjectCV";


	public static string HISTORY_LINE_PF = "History_Line";
	public static string HOW_TO_PLAY_PF = "Howtoplay";

	
	public static string INC_ROGO_PF = "incRogo";
	public static string ITEM_PF = "Item";
	
	public static string KIRAKIRA_PF = "Kirakira";
	
	public static string LOGIN_DIALOG_PF = "Login_Dialog";
	
	public static string MAIN_CAMERA_PF = "Main Camera";
	public static string MAIN_SCENARIO_CHAR_PF = "main_scenario_char";
	public static string MEMORY_CHAR_PF = "Memory_char";
	public static string MEMORY_IMAGE_PF = "memory_image";
	
	public static string NAME_DIALOG_PF = "Name_Dialog";
	
	public static string OPTION_PF = "Option";
	
	public static string PRIVATE_DIALOG_PF = "Privacy_Dialog";
	
	public static string REGIST_DIALOG_PF = "Regist_Dialog";
	public static string REGIST_ERR_PF = "Regist_ERR";
	
	public static string SAVE_DIALOG_PF = "Save_Dialog";
	public static string SCENARIO_PF = "Scenario";
	public static string SCENARIO_MANAGER_PF = "ScenarioManager";
	public static string SELECT_AREA_EFFECT_PF = "select_area_effect";
	public static string SELECT_CHAR_PF = "select_char";
	public static string SLIDING_DOOR_PF = "Sliding_door";
	public static string SOUND_MANAGER_PF = "SoundManager";
	public static string STORE_DIALOG_PF = "Store_Dialog";
	public static string STORY_MAP_PF = "StoryMap";
	public static string SUB_TIEL_PF = "Subtitel";
	public static string TERMS_PF = "Terms";
	public static string TERMS_OPENING_PF = "TERMS_Opening";
	
	// Ticket
	public static string TICKET_DIALOG_PF = "Ticket_Dialog";
	
	public static string TITLE_DIALOG_PF = "Title_Dialog";
	
	/// <summary>
	/// Same value as TOUCH_EFFECT_1 at the start of this section.
	/// </summary>
	public static string TOUCH_EFFECT_1_PF = "touch_effect 1";
	
	public static string TRANFER_DIALOG_PF = "Transfer_Dialog";
	public static string UPDATE_DIALOG_PF = "Update_Dialog";
	
	public static string WIPE_DOWN_OUT_PF = "Wipe_Down_Out";
	public static string WIPE_OUT_PF = "Wipe_Out";
	public static string WIPE_UP_OUT_PF = "Wipe_Up_Out";
	
	// Zukan
	//Event
	public static string EVENT_MAIN_PF = "Event_Main";
	public static string EVENT_RESULT_PF = "Event_Result";
	public static string EVENT_START_PF = "Event_Start";
	
	//Outing
	public static string OUTING_COMPLETE_PF = "Outing_Complete";
	public static string OUTING_ENTER_PF = "Outing_Enter";
	public static string OUTING_MAIN_PF = "Outing_Main";
	public static string OUTING_POPUP_PF = "Outing_Popup";
	
	// Vertical
	public static string CHAPTER_PF = "chapter";
	public static string EMPTY_BOX_PF = "Empty_Box";
	public static string SCENE1_PF = "Scene1";
	public static string SCENE2_PF = "Scene2";
	public static string SCENE3_PF = "Scene3";
	public static string SCENE4_PF = "Scene4";
	public static string SCENE5_PF = "Scene5";
	public static string SCENE6_PF = "Scene6";
	public static string SCENE7_PF = "Scene7";
	public static string SCENE8_PF = "Scene8";
	public static string SCENE9_PF = "Scene9";
	public static string SCENE10_PF = "Scene10";
	public static string SCENE11_PF = "Scene11";
	public static string SCENE12_PF = "Scene12";
	public static string SCENE13_PF = "Scene13";
	public static string SCENE14_PF = "Scene14";
	public static string SCENE15_PF = "Scene15";
	public static string VERTICAL_BOX_PF = "Vartical_Box";
	
	
	//Option
	public static string ENDING_PF = "ending";
	public static string GAME_HOW_TO_PF = "gamehowto";
	/// <summary>
	/// GAME_SETTING_PF and GAME_SETTINGS_PF hold different strings, Gamesetting and GameSettings,
	/// so they name different prefabs.
	/// </summary>
	public static string GAME_SETTING_PF = "Gamesetting";
	public static string GAME_SETTINGS_PF = "GameSettings";
	public static string HOW_TO_PF = "Howto";
	public static string ITEM_BOX_PF = "itembox";
	public static string MEMORYS_PF = "Memorys";
	public static string MEMORYS_STIL_PF = "Memorys_stil";
	public static string OUTING_PF = "Outing";
	public static string OUTING2_PF = "Outing2";
	public static string OUTING3_PF = "Outing3";
	
	public static string PURCHASE_PF = "purchase";
	public static string PURCHASE_HISTORY_PF = "purchase_History";
	public static string SCENARIO_CHAR_SELECT_PF = "Scenario_char_select";
	public static string SCENARIO_CHAR_SELECT2_PF = "Scenario_char_select2";
	public static string SCENARIO_SELECT_PF = "Scenario_select";
	public static string SCENARIO_SELECT_PROLOGUE_PF = "Scenario_select_prologue";
	public static string SHOP_PF = "shop";
	public static string SHOP_LIST_PF = "shop_list";
	public static string STORY_PF = "story";
	public static string SUB_SYSTEM_OPTION_PF = "sub_system option";
	public static string SUBMENU_PF = "SubMenu";


  //webview undo
  public static string WEBVIEW_PF = "WebVIew";

	/////------------------------------------
	/// ASSET BUNDLE
	///---------------------------------------
	
	// Loading
  public static string LOADING_AB = "loading.lording_bg";
	
	
	// Effect
  public static string EFFECTS_BA = "effects";
	
	
	// Scenes
  public static string SCENES_AB = "scenes";
  public static string TITLE_SCENE_AB = "title_scene_ab";
  public static string SCENARIO_SCENE_AB = "scenario_scene_ab";
	
	
	// Dialogs
  public static string CANCEL_DIALOG_AB = "dialogs"; 
  /// <summary>
  /// These fields and CANCEL_DIALOG_AB all hold dialogs, so every dialog listed here comes from one
  /// bundle; moving one dialog to a bundle of its own means changing only its field.
  /// </summary>
  public static string CHANGE_DIALOG_AB = "dialogs"; 
  public static string CHAR_DIALOG_AB = "dialogs"; 
  public static string CODE_DIALOG_AB = "dialogs"; 
  public static string COMPLETE_DIALOG_AB = "dialogs"; 
  public static string LOGIN_DIALOG_AB = "dialogs"; 
  public static string NAME_DIALOG_AB = "dialogs"; 
  public static string PRIVACY_DIALOG_AB = "dialogs"; 
  public static string REGIST_DIALOG_AB = "dialogs"; 
  public static string SAVE_DIALOG_AB = "dialogs"; 
  public static string STORE_DIALOG_AB = "dialogs"; 
  public static string TICKET_DIALOG_AB = "dialogs"; 
  public static string TITLE_DIALOG_AB = "dialogs"; 
  public static string TRANSFER_DIALOG_AB = "dialogs"; 
  public static string UPDATE_DIALOG_AB = "dialogs"; 
	
	public static string INC_ROGO_AB = "incrogo";

  /// <summary>
  /// Shares the instructions bundle with SUBTITLE_AB below.
  /// </summary>
  public static string REGIST_ERR_AB = "instructions";
	
	/// <summary>
	/// Same bundle name as EFFECTS_BA above.
	/// </summary>
	public static string SELECT_AREA_EFFECT_AB = "effects";
	
	// main_items
  public static string STORY_MAP_AB = "mainitems";
	
	// subtitle
  public static string SUBTITLE_AB = "instructions";
	
	// Terms
  public static string TERM_OPENING_AB = "terms.term_opening";

	
	
	// Zukan
  public static string EVENT_START_AB = "control_actions";
  /// <summary>
  /// EMPTY_BOX_AB, SCENE_AB and VERTICAL_BOX_AB all name the appitems bundle.
  /// </summary>
  public static string EMPTY_BOX_AB = "appitems";
  public static string SCENE_AB = "appitems";
  public static string VERTICAL_BOX_AB = "appitems";

	
	
	// Outing
  public static string ENDING_AB = "option_title";
  /// <summary>
  /// This field, ENDING_AB above it, and every field down to WEBVIEW_AB hold option_title, so all
  /// those prefabs come from that one bundle.
  /// </summary>
  public static string GAME_HOW_TO_AB = "option_title";
  public static string GAME_SETTINGS_AB = "option_title";
  public static string ITEM_BOX_AB = "option_title";
  public static string MEMORYS_AB = "option_title";
	public static string OUTING_AB = "option_title";
	public static string OUTING2_AB = "option_title";
	public static string OUTING3_AB = "option_title";
	
	
  public static string PURCHASE_HISTORY_AB = "option_title";
  public static string SCENARIO_CHAR_SELECT_AB = "option_title";
  public static string SHOP_AB = "option_title";
  public static string SHOP_LIST_AB = "option_title";
  public static string STORY_AB = "option_title";
  public static string SUB_SYSTEM_OPTION_AB = "option_title";
  public static string SUBMENU_AB = "option_title";

  //webviewundo
  public static string WEBVIEW_AB = "option_title";




	/////------------------------------------
	/// SCENE SE
	///---------------------------------------
    public static string BKMT_BGM00TITLE_AB = "bkmt_bgm00title";


	/////------------------------------------
	/// SCENARIO VOICE
	///---------------------------------------
	public static string BKMT_BGM_AB = "bkmt_bgm";

	public static string SE_AB = "se";
	
	
	
	
	/////------------------------------------
	// TSV DEFINE CONST
	/// ---------------------------------------
	
	public static string TSV_AB_PRE = "tsv_";
	
	/// <summary>
	/// Suffix that pairs with TSV_AB_PRE; it ends in _assetbundle, unlike the _image_assetsbundle
	/// suffix that most helpers below append.
	/// </summary>
	public static string TSV_AB_AF = "_assetbundle";
	
	
	
	
	/// <summary>
	///  asset_bundle_download ここから必要
	/// </summary>
	public static string ASSET_BUNDLE_VERSION = "BUNDLE_VERSION.txt";
	
	/// <summary>
	/// Same prefix that GetStillBundleName prepends to a sprite name.
	/// </summary>
	public static string STILL_AB_PRE = "still_";



	public static string image_assetsbundle_0902 = "0902_image_assetsbundle";
  public static string image_assetsbundle_0906 = "0906_image_assetsbundle";
  public static string image_assetsbundle_0914 = "0914_image_assetsbundle";

	public static string outing_image_assetsbundle 			= "outing_image_assetsbundle";

	public static string popup_still_image_assetsbundle 	= "popup_still_image_assetsbundle";

	public static string popup_image_assetsbundle 			= "popup_image_assetsbundle";

	public static string storymapui_image_assetsbundle 		= "storymapui_image_assetsbundle";

	public static string subtitle_image_assetsbundle 		= "subtitle_image_assetsbundle";
	
	public static string still_image_assetsbundle 			= "still_image_assetsbundle1";

	/// <summary>
	/// Entries that GetFaceBundleName searches for inside a sprite name; each is twelve characters
	/// long and none contains another.
	/// </summary>
	public static string[] face_image_assetsbundle = new string[] {
		"Bkmt_hiziF00",
		"Bkmt_hiziF01",
		"Bkmt_hiziF02",
		
		"Bkmt_inuiF00",
		"Bkmt_inuiF01",
		"Bkmt_inuiF02",
		
		"Bkmt_izouF00",
		"Bkmt_izouF01",
		"Bkmt_izouF02",
		
		"Bkmt_katsF00",
		"Bkmt_katsF01",
		"Bkmt_katsF02",

    	"Bkmt_okitF00",
		"Bkmt_okitF01",
		"Bkmt_okitF02",
		
		"Bkmt_okubF00",
		"Bkmt_okubF01",
		"Bkmt_okubF02",
		
		"Bkmt_ryomF00",
		"Bkmt_ryomF01",
		"Bkmt_ryomF02",
		
		"Bkmt_snskF00",
		"Bkmt_snskF01",
		"Bkmt_snskF02",
		
		"Bkmt_stroF00",
		"Bkmt_stroF01",
		"Bkmt_stroF02",
		
		"Bkmt_takeF00",
		"Bkmt_takeF01",
		"Bkmt_takeF02",
		
		"Bkmt_todoF00",
		"Bkmt_todoF01",
		"Bkmt_todoF02"
	};
	
	
	/// <summary>
	/// GetBGBundleName does not read this array; it wraps whatever name it is given, so a name
	/// missing from this list still yields a bundle name.
	/// </summary>
	public static string[] bg_image_assetsbundle = new string[] {
		"Bkmt_BG00000",
		"Bkmt_BG00001",
		"Bkmt_BG00002",
		
		"Bkmt_BG00003",
		"Bkmt_BG00004",
		"Bkmt_BG00005",
		
		"Bkmt_BG00006",
		"Bkmt_BG00007",
		"Bkmt_BG00008",
		
		"Bkmt_BG00009",
		"Bkmt_BG00010",
		"Bkmt_BG00011",
		
		"Bkmt_BG00012",
		"Bkmt_BG00013",
		"Bkmt_BG00014",
		
		"Bkmt_BG00015",
		"Bkmt_BG00016",
		"Bkmt_BG00017",
		
		
		
		"Bkmt_BG00018",
		"Bkmt_BG00019",
		"Bkmt_BG00020",
		
		"Bkmt_BG00021",
		"Bkmt_BG00022",
		"Bkmt_BG00023",
		
		"Bkmt_BG00024",
		"Bkmt_BG00025",
		"Bkmt_BG00026",
		
		"Bkmt_BG00027",
		"Bkmt_BG00028",
		"Bkmt_BG00029",
		
		"Bkmt_BG00030",
		"Bkmt_BG00031",
		"Bkmt_BG00032",
		
		"Bkmt_BG00033",
		"Bkmt_BG00034",
		"Bkmt_BG00035",
		
		
		"Bkmt_BG00036",
		"Bkmt_BG00037",
		"Bkmt_BG00038",
		
		"Bkmt_BG00039",
		"Bkmt_BG00040",
		"Bkmt_BG00041",
		
		"Bkmt_BG00042",
		"Bkmt_BG00043",
		"Bkmt_BG00044",
		
		"Bkmt_BG00045",
		"Bkmt_BG00046",
		"Bkmt_BG00047",
		
		"Bkmt_BG00048",
		"Bkmt_BG00049",
		"Bkmt_BG00050",
		
		"Bkmt_BG00051",
		"Bkmt_BG00052",
		"Bkmt_BG00053",
		
		
		"Bkmt_BG00054",
		"Bkmt_BG00055",
		"Bkmt_BG00056",
		
		"Bkmt_BG00057",
		"Bkmt_BG00058",
		"Bkmt_BG00059",
		
		"Bkmt_BG00060",
		"Bkmt_BG00061",
		"Bkmt_BG00062",
		
		"Bkmt_BG00063",
		"Bkmt_BG00064",
		"Bkmt_BG00065",
		
		"Bkmt_BG00066",
		"Bkmt_BG00067",
		"Bkmt_BG00068",
		
		"Bkmt_BG00069",
		"Bkmt_BG00070",
		"Bkmt_BG00071",
		
		
		"Bkmt_BG00072",
		"Bkmt_BG00072_2",
		"Bkmt_BG00073",
		"Bkmt_BG00074",
		
		"Bkmt_BG00075",
		"Bkmt_BG00076",
		"Bkmt_BG00077",
		
		"Bkmt_BG00078",
		"Bkmt_BG00079",
		"Bkmt_BG00080",
		
		"Bkmt_BG00081",
		"Bkmt_BG00082",
		"Bkmt_BG00083",
		
		"Bkmt_BG00084",
		"Bkmt_BG00085",
		"Bkmt_BG00086",
		
		"Bkmt_BG00087",
		"Bkmt_BG00088",
		"Bkmt_BG00089",
		
		"Bkmt_BG00090",
		"Bkmt_BG00091",
		"Bkmt_BG00092",
		
		"Bkmt_BG00093",
		"Bkmt_BG00094",
		"Bkmt_BG00095",
		
		"Bkmt_BG00096",
		"Bkmt_BG00097",
		"Bkmt_BG00098",
		
		"Bkmt_BG00099",
		"Bkmt_BG01002",
		"Bkmt_BG01005",
		
		"Bkmt_BG01007",
		"Bkmt_BG01008",
		"Bkmt_BG01009",
		
		"Bkmt_BG01010",
		"Bkmt_BG01011",
		"Bkmt_BG01012",
		
		"Bkmt_BG01013",
		"Bkmt_BG10032",
		"Bkmt_BG10033",
		
		"Bkmt_BG10034",
		"Bkmt_BG10035",
		"Bkmt_BG10101"
	};
	
	
	/// <summary>
	/// Like the background list, this array is not read by GetCharaBundleName, which wraps any name
	/// it receives.
	/// </summary>
	public static string[] chara_image_assetsbundle = new string[] {
		"Bkmt_hiziC00",
		"Bkmt_hiziC01",
		"Bkmt_hiziC02",
		"Bkmt_hiziC03",
		
		"Bkmt_inuiC00",
		"Bkmt_inuiC01",
		"Bkmt_inuiC02",
		"Bkmt_inuiC03",
		"Bkmt_inuiC04",
		"Bkmt_inuiC05",
		
		"Bkmt_izouC00",
		"Bkmt_izouC01",
		
		"Bkmt_izouC02",
		"Bkmt_izouC03",
		"Bkmt_izouC04",
		"Bkmt_izouC05",
		
		"Bkmt_katsC00",
		"Bkmt_katsC01",
		"Bkmt_katsC02",
		"Bkmt_katsC03",
		"Bkmt_katsC04",
		"Bkmt_katsC05",

    	"Bkmt_okitC00",
		"Bkmt_okitC01",
		"Bkmt_okitC02",
		"Bkmt_okitC03",
		
		"Bkmt_okubC00",
		"Bkmt_okubC01",
		"Bkmt_okubC02",
		"Bkmt_okubC03",
		"Bkmt_okubC04",
		"Bkmt_okubC05",
		
		"Bkmt_ryomC00",
		"Bkmt_ryomC01",
		"Bkmt_ryomC02",
		"Bkmt_ryomC03",
		"Bkmt_ryomC04",
		"Bkmt_ryomC05",
	
		"Bkmt_snskC00",
		"Bkmt_snskC01",
		"Bkmt_snskC02",
		"Bkmt_snskC03",
		"Bkmt_snskC04",
		"Bkmt_snskC05",
		
		"Bkmt_stroC00",
		"Bkmt_stroC01",
		"Bkmt_stroC02",
		"Bkmt_stroC03",
		"Bkmt_stroC04",
		"Bkmt_stroC05",
		
		"Bkmt_takeC00",
		"Bkmt_takeC01",
		"Bkmt_takeC02",
		"Bkmt_takeC03",
		"Bkmt_takeC04",
		"Bkmt_takeC05",
		
		"Bkmt_todoC00",
		"Bkmt_todoC01",
		"Bkmt_todoC02",
		"Bkmt_todoC03"
	};
	
	/// <summary>
	/// Substrings searched by GetETCBundleName. An entry contained in another ("icon" in "icon2")
	/// causes a duplicate-match error; the last match wins, so the shorter entry stands first.
	/// </summary>
	public static string[] etc_image_assetsbundle = new string[] {
		"Bkmt_L00",
		
		"Default",
		"Default-568h@2x",
		"Default@2x",
		
		"Effect",

		"icon",
		"icon-60@2x",
		"icon-72@2x",
		"icon2",
		"icon_ipad",
		"official_rogo",
		"UI",
		"underdogs_logo_default02",
		"Volume_String_jjijyou"
	};


	/// <summary>
	/// Returns true when the name should not be used: when it is null or empty, or when it equals
	/// an ignoreName entry as a whole string. A name that only contains an entry plus extra text
	/// returns false.
	/// </summary>
	public static bool findIgnoreName(string name)
	{
		// 取り出せていない
		if(string.IsNullOrEmpty(name)) {
			// Null or empty counts as a hit, so a name that was never read is treated like a
			// listed one; returning here also keeps name.Equals below from running on null.
			return true;
		}

		for (int i = 0; i < ignoreName.Length; i++ ) {
			// string.Compare uses the current culture and name.Equals compares ordinally, and a
			// match by either is enough. Entries that differ by one character each need their own
			// line, because only whole strings match.
			if(string.Compare(ignoreName[i], name) == 0 || name.Equals(ignoreName[i])) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Builds the background bundle name from any sprite name, so Bkmt_BG00012 becomes
	/// bg_bkmt_bg00012_image_assetsbundle. The whole result is lowercased, sprite part included,
	/// and a null name gives bg__image_assetsbundle because concatenation treats null as empty.
	/// </summary>
	public static string GetBGBundleName(string spriteName)
	{
		string result = spriteName;

		result = "bg_" + result + "_image_assetsbundle";

		result = result.ToLower();

		return result;
	}

	/// <summary>
	/// Works like GetBGBundleName but uses the still_ prefix and the suffix _image_assetbundle,
	/// which lacks the s the other helpers use; a sprite X1 becomes still_x1_image_assetbundle.
	/// </summary>
	public static string GetStillBundleName(string spriteName)
	{
		string result = spriteName;

		result = "still_" + result + "_image_assetbundle";

		result = result.ToLower();

		return result;

	}
	
	/// <summary>
	/// Finds which etc_image_assetsbundle entry the sprite name contains and wraps it. Every entry
	/// is tested, so a name containing two entries logs an error and keeps the one later in the
	/// array: Default@2x contains both Default and Default@2x and ends as
	/// etc_default@2x_image_assetsbundle.
	/// </summary>
	public static string GetETCBundleName(string spriteName)
	{
		string result = string.Empty;
		foreach(string bundleName in etc_image_assetsbundle) {
			// Contains is case-sensitive and lowercasing happens only afterwards, so a sprite
			// spelled ui does not match UI; spriteName must not be null.
			if(spriteName.Contains(bundleName)) {
				if(result != string.Empty) {
					Debug.LogError("Found more than 1 etc bundle name with sprite: " + spriteName + "result: " + result + "f: " + bundleName);
				}
				result = bundleName;
			}
		}

		// With no match the method logs an error and returns string.Empty rather than a wrapped
		// name.
		if(result == string.Empty) {
			Debug.LogError("Not found any etc bundle name with sprite: " + spriteName);
		} else {
			result = "etc_" + result + "_image_assetsbundle";
			result = result.ToLower();
		}

		return result;
	}
	
	/// <summary>
	/// Same scheme as GetBGBundleName with the chara_ prefix, so Bkmt_okitC02 becomes
	/// chara_bkmt_okitc02_image_assetsbundle.
	/// </summary>
	public static string GetCharaBundleName(string spriteName)
	{
		string result = spriteName;
		
		result = "chara_" + result + "_image_assetsbundle";
		
		result = result.ToLower();
		
		return result;
	}
	
	/// <summary>
	/// Picks the face_image_assetsbundle entry the sprite name is built on and wraps it.
	/// Bkmt_ryomF01_a contains Bkmt_ryomF01 and the rest is _a, so the result is
	/// face_bkmt_ryomf01_image_assetsbundle. With no accepted entry it logs an error and returns an
	/// empty string.
	/// </summary>
	public static string GetFaceBundleName(string spriteName)
	{
		string result = string.Empty;
		foreach(string faceName in face_image_assetsbundle) {
			if(spriteName.Contains(faceName))
			{
				bool isValid = false;
				// Remove drops the first faceName.Length characters of the whole sprite name, not
				// the matched text, so the check below looks right after the entry only when the
				// sprite name starts with it.
				string sub = spriteName.Remove(0, faceName.Length);
				// An exact match leaves nothing; otherwise the next character must be an
				// underscore, so Bkmt_ryomF01 and Bkmt_ryomF01_x are accepted while Bkmt_ryomF010
				// is not.
				if(string.IsNullOrEmpty(sub)) {
					isValid = true;
				} else if(sub[0] == '_'){
					isValid = true;
				}

				if(isValid)
				{
					// A second accepted entry logs an error and replaces the first, so the last
					// accepted entry in array order is kept.
					if(result != string.Empty) {
						Debug.LogError("Found more than 1 face bundle name with sprite: " + spriteName + "result: " + result + "f: " + faceName);
					}
					result = faceName;
				}
			}
		}
		
		if(result == string.Empty) {
			Debug.LogError("Not found any face bundle name with sprite: " + spriteName);
		} else {
			result = "face_" + result + "_image_assetsbundle";
			result = result.ToLower();
		}
		
		return result;
	}

	/// <summary>
	/// Static coroutine, so it runs only when some MonoBehaviour passes it to StartCoroutine; it
	/// removes the loading background four seconds after that.
	/// </summary>
	public static IEnumerator DeleteLoadingPanel() {
		// WaitForSeconds counts scaled time, so the wait does not finish while Time.timeScale is
		// zero.
		yield return new WaitForSeconds(4f);
		// GameObject.Find returns only active objects, and only the first one with this name, so a
		// second or inactive copy stays in place; the null check covers a panel already gone.
		GameObject loading = GameObject.Find("Lording_BG(Clone)");
		if(loading != null) {
			GameObject.Destroy(loading);
		}
	}
}
