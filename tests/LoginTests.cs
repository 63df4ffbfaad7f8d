/*
 * Runs the title, login, registration and server-call flows against the in-process game server
 * from ServerTest. Each case is steered by editing server.Data before Start is tapped. The tests
 * tap through the UI with Program.Tap and wait with Until. They then read WebAPI's static fields,
 * PlayerPrefs and the dialog text under TitleContext. The UI culture and the GAME_SERVER variable
 * are changed during a test and put back, because later steps read them.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using bakumatsu.api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoginTests : ServerTest
{
	[Fact]
	public void RegisteredPlayerLogsInThroughToMyRoom()
	{
		// Each piece is read under its own key, whatever order the server lists them in.
		JsonObject pieces = SeedAccount["pieces"].AsObject();
		// Moving key 0 to the end reorders the pieces object. The checks on piece_list[0] and [1]
		// then show that each piece is read by its key, not by its position.
		JsonNode first = pieces["0"];
		pieces.Remove("0");
		pieces["0"] = first;
		// The cntMax of 7 set on piece 1 shows up as the third entry of piece_list[1].
		pieces["1"]["cntMax"] = 7;
		LoggedIn();
		Assert.Equal((string)SeedAccount["session"], WebAPI.Session);
		Assert.Equal(3, BakumatsuManager.ticket_count);
		Assert.Equal("1.0.0", ServerDefine.APP_VER);
		Assert.Equal(new[] { "1", "2", "5" }, WebAPI.char_list.Keys);
		Assert.Equal(3, WebAPI.shop_list[1].cnt);
		Assert.Equal(new[] { "0", "0", "0" }, WebAPI.piece_list[2]);
		Assert.Equal("5", WebAPI.piece_list[0][2]);
		Assert.Equal(new[] { "2", "1", "7" }, WebAPI.piece_list[1]);
		// Two more frames are stepped before the OnInitialized: PASS log entry is checked.
		Host.Step(2);
		Assert.Contains(log, entry => entry.message == "OnInitialized: PASS");
		NoExceptionLogged();
	}

	[Fact]
	public void NewPlayerGoesThroughTheGateToTheOpeningChapter()
	{
		TapStart();
		// With no registered user, the Start tap leads to the ticket gate and, two frames later,
		// to ScenarioPart with no session.
		Until(() => Application.loadedLevelName == "TicketCheck");
		Host.Step(2);
		Assert.Equal("ScenarioPart", Application.loadedLevelName);
		Assert.True(string.IsNullOrEmpty(WebAPI.Session));
		NoExceptionLogged();
	}

	[Fact]
	public void ServiceStateOtherThanOneShowsTheServersMessage()
	{
		CultureInfo culture = CultureInfo.CurrentUICulture;
		try
		{
			// Service 2 stops the login and shows the server's maintenance message; the ja-JP
			// culture selects the Japanese text.
			server.Data["status"]["Service"] = 2;
			CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
			TapStart();
			Until(() => Child("TitleCanvas/VerCheckDialog").activeSelf);
			Assert.Equal("ただいまメンテナンス中です。しばらくお待ちください。", Child("TitleCanvas/VerCheckDialog/MessageText").GetComponent<Text>().text);

			Program.Tap("VerCheckDialog/Code_Cancel");
			Assert.False(Child("TitleCanvas/VerCheckDialog").activeSelf);
			// Under fr-FR the same message comes out in English.
			CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
			Program.Tap("FixingUI/StartButton");
			Until(() => Child("TitleCanvas/VerCheckDialog").activeSelf);
			Assert.StartsWith("The server is under maintenance", Child("TitleCanvas/VerCheckDialog/MessageText").GetComponent<Text>().text);

			Program.Tap("VerCheckDialog/Code_Cancel");
			// Service 3 has no message, so the fallback text is shown and the scene stays Start.
			server.Data["status"]["Service"] = 3;
			Program.Tap("FixingUI/StartButton");
			Until(() => Child("TitleCanvas/VerCheckDialog").activeSelf);
			Assert.Equal("Not Get Message .", Child("TitleCanvas/VerCheckDialog/MessageText").GetComponent<Text>().text);
			Assert.Equal("Start", Application.loadedLevelName);
		}
		finally { CultureInfo.CurrentUICulture = culture; }
	}

	[Fact]
	public void NewerStoreVersionAsksForAnUpdate()
	{
		// A store version of 1.0.1, above the app's 1.0.0, makes the title ask for an update.
		// Cancel then opens the store link and sets isPushReloadButton.
		server.Data["status"]["Android"] = "1.0.1";
		TapStart();
		Until(() => Child("TitleCanvas/VerCheckDialog").activeSelf);
		Assert.Equal("Please update the application .", Child("TitleCanvas/VerCheckDialog/MessageText").GetComponent<Text>().text);
		Program.Tap("VerCheckDialog/Code_Cancel");
		Assert.Contains("OpenURL https://play.example/store/apps/game-client", output.ToString());
		Assert.False(Child("TitleCanvas/VerCheckDialog").activeSelf);
		Assert.True(TitleViewSetting.isPushReloadButton);
	}

	[Fact]
	public void ErrorDialogOpensUnderTheScenesCanvasAndItsOkReturnsToStartForANewLogin()
	{
		string live = Environment.GetEnvironmentVariable("GAME_SERVER");
		// Loopback port 1 has no server, so the login call fails and the error dialog opens under
		// TitleCanvas.
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:1");
		TapStart();
		Until(() => ErrorText() != null);
		Assert.Equal("TitleCanvas", GameObject.Find("Dialog_Default2(Clone)").transform.parent.name);
		Assert.Equal("Error occurred. \n Please log in again.", ErrorText());
		Host.Run(0.6f);
		Program.Tap("Dialog_Default_OK");
		Program.Tap("Dialog_Default_OK");
		// Two OK taps in a row leave exactly one AudioSource playing.
		Assert.Single(DefaultSoundManager.Instance.gameObject.GetComponents<AudioSource>(), source => source.isPlaying);
		Host.Step();
		Assert.Null(ErrorText());

		// The gate asks the unreachable server for a chapter's read state; elsewhere a bad status (no session: 0702).
		new UserDB().getUser().setScenario("tsv_301", "302_01");
		// In each scene the error dialog must be parented to that scene's own canvas, and its OK
		// must lead back to Start.
		foreach ((string scene, string parent) in new[] { ("TicketCheck", "TicketCheckCanvas"), ("ScenarioPart", "Canvas-AdvUI"), ("MyRoom", "WebViewCanvas") })
		{
			// From ScenarioPart on, the live server is restored so that Item_List reaches it.
			if (scene != "TicketCheck") Environment.SetEnvironmentVariable("GAME_SERVER", live);
			Host.Load(scene);
			Host.Step();
			if (scene != "TicketCheck") WebAPI.Instance.StartCoroutine(WebAPI.Instance.Item_List());
			Until(() => ErrorText() != null && GameObject.Find("Dialog_Default2(Clone)").transform.parent.name == parent);
			Host.Run(0.6f);
			Program.Tap("Dialog_Default_OK");
			Until(() => Application.loadedLevelName == "Start");
		}
		RegisteredDevice();
		Host.Run(2.1f);
		Host.Pause(true);
		Host.Pause(false);
		// After a pause and resume, no error dialog appears within one second, so a fresh Start
		// tap reaches MyRoom with the seed session.
		Assert.False(Host.RunUntil(() => ErrorText() != null, 1));
		Program.Tap("FixingUI/StartButton");
		Until(() => Application.loadedLevelName == "MyRoom");
		Assert.Equal((string)SeedAccount["session"], WebAPI.Session);
		Assert.Null(ErrorText());
	}

	[Fact]
	public void ResumeChecksTheSession()
	{
		LoggedIn();
		// After a resume with a valid session, the test waits for info_bool and expects no error
		// dialog.
		Host.Pause(true);
		Host.Pause(false);
		Until(() => WebAPI.info_bool);
		Assert.Null(ErrorText());
		// The server-side session of the seed account no longer matches, so the next resume opens
		// the error dialog under MyRoom's WebViewCanvas.
		SeedAccount["session"] = "expired";
		Host.Pause(true);
		Host.Pause(false);
		Until(() => ErrorText() != null);
		Assert.Equal("WebViewCanvas", GameObject.Find("Dialog_Default2(Clone)").transform.parent.name);
	}

	[Fact]
	public void RegistrationFromTheNameDialog()
	{
		Boot();
		Host.Load("ScenarioPart");
		// regist reads the name from WebAPI.text; the saved first name is the Base64 of its UTF-8
		// bytes.
		WebAPI.text = new GameObject("Name").AddComponent<Text>();
		WebAPI.text.text = "Hana";
		bool called = false;
		WebAPI.Instance.StartCoroutine(WebAPI.Instance.regist(() => called = true));
		Until(() => !string.IsNullOrEmpty(WebAPI.Session));
		Assert.True(called);
		Assert.Equal(Convert.ToBase64String(Encoding.UTF8.GetBytes("Hana")), PlayerPrefs.GetString(InputManage.player_first_nameKey, null));
		Assert.Equal(WebAPI.Session, (string)server.Data["accounts"][1]["session"]);
		Assert.True(new UserDB().getUser().registFlag);

		// An empty name is refused with an error prefab whose text has font size 40. The prefab is
		// destroyed so that the next Find sees only the next error.
		WebAPI.text.text = "";
		WebAPI.Instance.StartCoroutine(WebAPI.Instance.regist(null));
		Until(() => GameObject.Find("Regist_ERR_Text") != null);
		Text error = GameObject.Find("Regist_ERR_Text").GetComponent<Text>();
		Assert.Contains("You cannnot use this name.", error.text);
		Assert.Equal(40, error.fontSize);
		UnityEngine.Object.Destroy(GameObject.Find("Regist_ERR(Clone)"));
		Host.Step();

		// An over-long name is refused without running the callback, so called stays true and the
		// server still holds just two accounts.
		WebAPI.text.text = "Hanakotoba Sakura";
		WebAPI.Instance.StartCoroutine(WebAPI.Instance.regist(() => called = false));
		Until(() => GameObject.Find("Regist_ERR_Text") != null);
		Assert.Contains("too long", GameObject.Find("Regist_ERR_Text").GetComponent<Text>().text);
		Assert.True(called);
		Assert.Equal(2, server.Data["accounts"].AsArray().Count);
	}

	[Fact]
	public void StoryMapEpisodesItemsAndIntimacyReset()
	{
		LoggedIn();
		WebAPI api = WebAPI.Instance;
		api.StartCoroutine(api.map("1"));
		Until(() => WebAPI.wait_map);
		// map("1") fills storymap with rows of eight strings, and the seed gives two rows.
		Assert.Equal(2, WebAPI.storymap.Count);
		Assert.All(WebAPI.storymap, row => Assert.Equal(8, row.Count));
		Assert.Equal(new[] { "102", "1", "2", "2", "1", "0", "1", "0" }, WebAPI.storymap[1]);

		api.StartCoroutine(api.CheckReadScenario("302_01"));
		Until(() => WebAPI.checkReadScenario_bool);
		Assert.True(WebAPI.scenarioRead_bool);
		// The flag is cleared so that the next Until waits for a new check.
		WebAPI.checkReadScenario_bool = false;
		// After episode_process for 303_01, the read check reports that chapter as read.
		api.StartCoroutine(api.episode_process("303_01"));
		Until(() => WebAPI.episodeProcess_bool);
		api.StartCoroutine(api.CheckReadScenario("303_01"));
		Until(() => WebAPI.checkReadScenario_bool);
		Assert.True(WebAPI.scenarioRead_bool);

		api.StartCoroutine(api.Item_Add("1001"));
		// The item count is read under a lock on server.Data.
		Until(() => { lock (server.Data) return (int)SeedAccount["items"]["1001"] == 2; });

		api.StartCoroutine(api.reset_intimacydata());
		Until(() => WebAPI.trans_intimacyboolFlg);
		// reset_intimacydata leaves every intimacy point of the seed account at zero.
		Assert.All(SeedAccount["intimacy"].AsObject(), point => Assert.Equal(0, (int)point.Value));
		NoExceptionLogged();
	}
}
