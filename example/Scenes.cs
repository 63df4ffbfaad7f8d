/*
 * Builds in code every scene and prefab the game loads. Register hands Host one builder per scene
 * name and one per resource path. Each builder creates GameObjects, adds components, fills
 * inspector fields directly or by field name through Host.Set, and wires buttons with persistent
 * listeners. Scene builders return nothing, while prefab builders return their root object.
 * Animate sets up the timed messages that AnimationEvents plays. Start, TicketCheck, ScenarioPart,
 * MyRoom and Top call Input for an EventSystem and a Button_Manager; Boot, Opening and Empty have
 * neither.
 */
using System.Collections;
using Utage;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The scenes and prefabs that the Unity editor would hold, built in code with just the objects,
/// components, inspector values and button wiring that the scripts look up (shared/scenes.md).
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// Boot holds a single object, RootObj, with RootObjScript on it.
		Host.RegisterScene("Boot", () => Add<RootObjScript>(Obj("RootObj")));
		Host.RegisterScene("Start", Start);
		Host.RegisterScene("TicketCheck", TicketCheck);
		Host.RegisterScene("ScenarioPart", ScenarioPart);
		Host.RegisterScene("MyRoom", MyRoom);
		Host.RegisterScene("Opening", () => { GameObject go = Obj("Opening"); Add<Title_Sound>(go); Add<RemovoSame>(go); });
		Host.RegisterScene("Empty", () => { });
		Host.RegisterScene("Top", Top);

		// These keys match the paths that Start and Top pass to Resources.Load for
		// Prefab/Regist_ERR and Top/Cell.
		Host.RegisterPrefab("Prefab/DefaultSoundManager", SoundManager);
		Host.RegisterPrefab("Prefab/Lording_BG", () => LoadingPanel("Lording_BG", null));
		Host.RegisterPrefab("Prefab/Default/Dialog_Default2", () =>
		{
			// The text and the OK button sit one level down, under a child literally named
			// GameObject, so their paths go through it.
			GameObject dialog = Panel("Dialog_Default2", null);
			GameObject inner = Obj("GameObject", dialog);
			Add<Text>(Obj("Dialog_Default_Text2", inner));
			Add<Button>(Obj("Dialog_Default_OK", inner));
			return dialog;
		});
		Host.RegisterPrefab("Prefab/title_option/WebViewCanvas", () =>
		{
			GameObject canvas = Panel("WebViewCanvas", null);
			Add<WebView>(canvas);
			Add<Image>(Obj("WebVIew_title", Obj("BackGround", canvas)));
			Add<Button>(Obj("terms_ok", canvas));
			return canvas;
		});
		Host.RegisterPrefab("Prefab/Regist_ERR", () =>
		{
			GameObject error = Panel("Regist_ERR", null);
			Label("Regist_ERR_Text", error, "The name you chose is too long.\nPlease input another.");
			return error;
		});
		Host.RegisterPrefab("Scene/Title_Scene", () => Obj("Title_Scene"));
		Host.RegisterPrefab("Scene/Scenario_Scene", () => Obj("Scenario_Scene"));
		Host.RegisterPrefab("Top/Cell", () =>
		{
			GameObject cell = Obj("Cell");
			Add<Image>(cell);
			Add<Text>(Obj("Text", cell));
			return cell;
		});
	}

	// ---- building blocks ----

	public static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		// Parenting uses worldPositionStays false, which keeps the new object's local transform.
		// SetActive comes last. An inactive object stays out of GameObject.Find, so Tap, Set and
		// Send in Program cannot reach it or its children until something activates it.
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.SetActive(active);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	/// <summary>A full-screen panel, 1080×1920.</summary>
	static GameObject Panel(string name, GameObject parent, bool active = true)
	{
		GameObject go = Obj(name, parent, active);
		((RectTransform)go.transform).sizeDelta = new Vector2(1080, 1920);
		return go;
	}

	/// <summary>A button wired in the inspector to a component's public method (or SetActive).</summary>
	static Button Btn(string name, GameObject parent, Object target = null, string method = null, object argument = null)
	{
		Button button = Add<Button>(Obj(name, parent));
		// With no target, no listener is added and a tap on the button calls nothing. The argument
		// goes into the persistent listener, as true does for SetActive.
		if (target != null) button.onClick.AddPersistentListener(target, method, argument);
		return button;
	}

	static Text Label(string name, GameObject parent, string text = "")
	{
		Text label = Add<Text>(Obj(name, parent));
		label.text = text;
		return label;
	}

	/// <summary>An animation: a timer that sends its events to the object once it shows.</summary>
	static void Animate(GameObject go, params (float time, string method)[] events)
	{
		// Copies the pairs into the two parallel arrays of AnimationEvents. Play waits for each
		// time in turn, so a smaller time listed after a larger one fires in the same frame as the
		// larger one.
		AnimationEvents animation = Add<AnimationEvents>(go);
		animation.times = new float[events.Length];
		animation.methods = new string[events.Length];
		for (int i = 0; i < events.Length; i++) { animation.times[i] = events[i].time; animation.methods[i] = events[i].method; }
	}

	static void Input()
	{
		Add<EventSystem>(Obj("EventSystem"));
		Add<Button_Manager>(Obj("Button_Manager"));
	}

	// ---- scenes ----

	static void Start()
	{
		GameObject managers = Obj("Managers");
		// Host.Set fills the go_err field of WebAPI by name with the Regist_ERR prefab registered
		// above.
		Host.Set(Add<WebAPI>(managers), "go_err", Resources.Load<GameObject>("Prefab/Regist_ERR"));
		Add<BakumatsuManager>(managers);
		Add<Purchaser>(managers);
		Add<Scene_Cash>(managers);
		GameObject canvas2 = Obj("Canvas2");
		Add<Canvas>(canvas2);
		Add<FadeManager>(canvas2);
		GameObject camera = Obj("Main Camera");
		camera.tag = "MainCamera";
		Add<Camera>(camera);
		Add<Canvas>(Panel("WebViewCanvas", null));
		Input();

		GameObject context = Obj("TitleContext");
		Add<TitleViewSetting>(context);
		// The title UI sits under TitleContext/TitleCanvas, so tap paths start there, e.g.
		// TitleContext/TitleCanvas/TermsDialog/YES.
		GameObject canvas = Panel("TitleCanvas", context);
		Add<Canvas>(canvas);

		GameObject logo = Panel("incRogo", canvas);
		// IncRogo gets its own object in incRogoObject, and incrogo_end is sent to the logo two
		// seconds after it shows.
		Host.Set(Add<IncRogo>(logo), "incRogoObject", logo);
		Animate(logo, (2f, "incrogo_end"));

		GameObject terms = Panel("TermsDialog", canvas);
		Terms_Button termsButton = Add<Terms_Button>(terms);
		Btn("YES", terms, termsButton, "Terms_Yes");
		Btn("NO", terms, termsButton, "Terms_No");
		Btn("OK", terms, termsButton, "Terms_Ok");

		// Starts inactive, and its two buttons have no listeners.
		GameObject privacy = Panel("PrivacyDialog", canvas, false);
		Btn("Privacy_Dialog_YES", privacy);
		Btn("Privacy_Dialog_NO", privacy);

		GameObject verCheck = Panel("VerCheckDialog", canvas);
		Label("MessageText", verCheck);
		Btn("Code_Cancel", verCheck);

		// Inactive at first; its three buttons call methods of the Data_Transfer on the dialog,
		// and so does the OK button of CompleteDialog.
		GameObject transfer = Panel("TransferDialog", canvas, false);
		Data_Transfer dataTransfer = Add<Data_Transfer>(transfer);
		Label("Trance_Text", transfer);
		Btn("Transfer", transfer, dataTransfer, "Transfer_On_Click");
		Btn("Cancel", transfer, dataTransfer, "Cancel_On_Click");
		Btn("Issue", transfer, dataTransfer, "Issue_On_Click");

		GameObject complete = Panel("CompleteDialog", canvas, false);
		Btn("OK", complete, dataTransfer, "OK_On_Click");

		GameObject dateTransfer = Obj("DateTransfer", canvas);
		MyRomanceWebView transferView = Add<MyRomanceWebView>(dateTransfer);
		transferView.showType = MyRomanceWebView.ShowType.DataTransfer;
		transferView.ViewButton = Btn("Open", dateTransfer);

		// Inactive, so its WebView, its Toggle and its five buttons without listeners are out of
		// reach of GameObject.Find until it is activated.
		GameObject termsPanel = Panel("TermsPanel", canvas, false);
		Add<WebView>(termsPanel);
		foreach (string name in new[] { "terms_yes", "terms_no", "terms_privacy", "terms_terms", "credits" }) Btn(name, termsPanel);
		Add<Toggle>(Obj("Toggle", termsPanel));

		GameObject fixing = Obj("FixingUI", canvas);
		Btn("StartButton", fixing);
		Label("VersionText", fixing, "ver " + (System.Environment.GetEnvironmentVariable("APP_VERSION") ?? "1.0.0"));
		Add<Image>(Panel("TitleBackGround", fixing));
		Btn("TermsButton", fixing, termsButton, "Terms");
		Btn("PrivacyButton", fixing, termsButton, "Privacy");
		// These two buttons run SetActive(true) on the inactive TransferDialog and TermsPanel, so
		// a tap on either makes that panel and its buttons findable.
		Btn("TransferButton", fixing, transfer, "SetActive", true);
		Btn("TermsPanelButton", fixing, termsPanel, "SetActive", true);

		GameObject console = Obj("DebugConsole");
		Add<GUIConsole>(console);
		Add<GUIConsoleButton>(console);
	}

	static void TicketCheck()
	{
		Input();
		GameObject context = Obj("TicketCheckContext");
		Add<TicketCheck>(context);
		GameObject canvas = Panel("TicketCheckCanvas", context);
		Add<Canvas>(canvas);
		// Four dialogs of the same shape, all inactive, each with YES and NO buttons that have no
		// listeners; their paths differ only in the dialog name.
		foreach (string name in new[] { "TicketDialog", "TicketConfirmationDialog", "StoreDialog", "StoreTicketConfirmationDialog" })
		{
			GameObject dialog = Panel(name, canvas, false);
			Btn("YES", dialog);
			Btn("NO", dialog);
		}
		GameObject shop = Panel("ShopList", canvas, false);
		GameObject popup = Obj("PopupImage", shop);
		Btn("Button1", popup);
		Btn("Button2", popup);
		Btn("ReturnButton", shop);
	}

	static void ScenarioPart()
	{
		Input();
		GameObject canvas = Panel("Canvas-AdvUI", null);
		Add<Canvas>(canvas);
		Add<AdvEngine>(Obj("AdvEngine"));
		Add<Scenario_Scene>(Obj("Scenario_Scene"));
		// The objects are built in the order of names, so fade_obj holds char, char2, face, face2,
		// BG and BG2 at indexes 0 to 5.
		GameObject[] sprites = new GameObject[6];
		string[] names = { "char", "char2", "face", "face2", "BG", "BG2" };
		for (int i = 0; i < names.Length; i++) Add<SpriteRenderer>(sprites[i] = Obj(names[i]));
		Add<Fade_Anim>(Obj("Fade_Anim")).fade_obj = sprites;
		GameObject nameDialog = Panel("NameDialog", canvas);
		GameObject close = Obj("Close", Obj("Panel", nameDialog));
		// The Close button's listener calls OnerrClicked on a Destroy_Parent that sits on the
		// button itself.
		Add<Button>(close).onClick.AddPersistentListener(Add<Destroy_Parent>(close), "OnerrClicked");
	}

	static void MyRoom()
	{
		Input();
		GameObject canvas = Panel("WebViewCanvas", null);
		Add<Canvas>(canvas);
		Panel("LoadingBackground", canvas);
		MyRomanceWebView room = Add<MyRomanceWebView>(canvas);
		room.showType = MyRomanceWebView.ShowType.MyRoom;
		// FindObjectOfType searches when this builder runs, so the field is null if no WebAPI
		// exists at that moment; the romance view gets the same reference.
		room.webApi = Object.FindObjectOfType<WebAPI>();

		GameObject romance = Obj("MyRomance");
		MyRomanceWebView romanceView = Add<MyRomanceWebView>(romance);
		romanceView.showType = MyRomanceWebView.ShowType.MyRomance;
		romanceView.webApi = room.webApi;
		romanceView.ViewButton = Btn("ViewButton", romance);

		GameObject option = Obj("Option");
		Add<Slider>(Obj("BGM_Slider", option)).value = 1;
		Add<Slider>(Obj("SE_Slider", option)).value = 1;
		GameObject history = Obj("purchase_History");
		for (int i = 0; i < 10; i++) Label("History_purchase" + i, history);
	}

	static void Top()
	{
		Input();
		GameObject canvas = Panel("Canvas", null);
		Add<Canvas>(canvas);
		Add<RectTransrform>(canvas);
		Panel("Outing_BG", canvas);
		Panel("BG", canvas);

		GameObject top = Obj("Top", canvas);
		Navigator navigator = Add<Navigator>(top);
		Btn("ToStart", top, navigator, "NavigateTo", 1);
		Btn("ToMyRoom", top, navigator, "NavigateTo", 4);

		TopSceneManager countdown = Add<TopSceneManager>(Obj("TopSceneManager", canvas));
		countdown.countDownText = Label("CountDownText", countdown.gameObject);
		countdown.webview = Obj("TopWebView", countdown.gameObject, false);
		Add<Image>(countdown.webview);

		LocalHTMLSceneManager local = Add<LocalHTMLSceneManager>(Obj("LocalHTML", canvas));
		local.fileName = "local.html";
		local.htmlText = "<html><body><p>Hello from a string</p></body></html>";
		Btn("LoadFromFile", local.gameObject, local, "LoadFromFile");
		Btn("LoadFromText", local.gameObject, local, "LoadFromText");

		GameObject scroll = Obj("ScrollView", canvas);
		// The prefab field of ScrollController is set by name to the Transform of the Cell prefab.
		// The vertical scrollbar of the scroll rect has a Handle image child.
		Host.Set(Add<ScrollController>(Obj("Content", scroll)), "prefab", Resources.Load<GameObject>("Top/Cell").transform);
		ScrollRectPlus scrollRect = Add<ScrollRectPlus>(scroll);
		GameObject scrollbar = Obj("Scrollbar", scroll);
		scrollRect.verticalScrollbar = Add<Scrollbar>(scrollbar);
		Add<Image>(Obj("Handle", scrollbar));

		GameObject input = Obj("InputManage", canvas);
		InputManage names = Add<InputManage>(input);
		names.first_name = Add<InputField>(Obj("InputnameField", input));
		Btn("Save", input, names, "Save");

		GameObject tap = Obj("Tap_Destroy", canvas);
		// TapButton calls TapDestroy on the Tap_Destroy component of its parent object.
		Btn("TapButton", tap, Add<Tap_Destroy>(tap), "TapDestroy");
		Add<Obj_Destory>(Obj("Obj_Destory", canvas));
		Add<Dialog>(Obj("Dialog"));
		Add<SiblingIndex>(Obj("SiblingIndex", canvas));
		Add<Gettest>(Obj("Gettest"));
		Add<Animationheader>(Obj("Door", canvas));

		// Built by the same helper as the Lording_BG prefab, so it has the same three dots and
		// timed events.
		LoadingPanel("Loading", canvas);
	}

	// ---- prefabs ----

	static GameObject SoundManager()
	{
		GameObject go = Obj("DefaultSoundManager");
		go.tag = "SoundManager";
		DefaultSoundManager sound = Add<DefaultSoundManager>(go);
		sound.BGM = new[] { new AudioClip("bgm_title", 90), new AudioClip("bgm_stroll1", 90), new AudioClip("bgm_stroll2", 90) };
		sound.SE = new[] { new AudioClip("se_tap", 0.3f) };
		sound.Voice = new[] { new AudioClip("voice_1", 2) };
		return go;
	}

	/// <summary>A loading picture whose animation shows its three dots one by one.</summary>
	static GameObject LoadingPanel(string name, GameObject parent)
	{
		GameObject panel = Panel(name, parent);
		Add<Image>(panel);
		Loading_Image loading = Add<Loading_Image>(panel);
		// ParentObj gets the panel. Each pass of the loop then fills one dot field: i = 2 makes a
		// child Dot2 with an Image and stores it in Dot2Obj.
		Host.Set(loading, "ParentObj", panel);
		for (int i = 1; i <= 3; i++) { GameObject dot = Obj("Dot" + i, panel); Add<Image>(dot); Host.Set(loading, "Dot" + i + "Obj", dot); }
		Animate(panel, (0.5f, "AddDot1"), (1f, "AddDot2"), (1.5f, "AddDot3"));
		return panel;
	}
}

/// <summary>The player's animation clip: sends each event to its object at its time after the object shows.</summary>
public class AnimationEvents : MonoBehaviour
{
	public float[] times;
	public string[] methods;

	/// <summary>
	/// Each enable starts Play anew, so deactivating and reactivating the object replays the events
	/// from time zero.
	/// </summary>
	void OnEnable() { StartCoroutine(Play()); }

	IEnumerator Play()
	{
		float shown = Time.time;
		for (int i = 0; i < times.Length; i++)
		{
			while (Time.time - shown < times[i]) yield return null;
			// SendMessage reaches every component on this object that has a method of that name.
			gameObject.SendMessage(methods[i]);
		}
	}
}
