/*
 * Covers the web-view flows against the test server: terms and privacy pages from the title, the
 * terms dialog buttons, the consent panel that leads into the opening, MyRoom page messages,
 * scenario and title navigation, failed loads, and the Top countdown page. InputOn shows whether
 * the EventSystem is enabled, which the tests use to check that input is blocked while a view is
 * shown.
 */
using System;
using System.Linq;
using bakumatsu.api;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class WebViewTests : ServerTest
{
	static bool InputOn { get { return UnityEngine.Object.FindObjectOfType<EventSystem>().enabled; } }

	[Fact]
	public void TermsAndPrivacyPagesOpenFromTheTitle()
	{
		TitleShown();
		// Two quick taps open only one WebView, and the first tap decides which one: the terms
		// title and URL.
		Program.Tap("FixingUI/TermsButton");
		Program.Tap("FixingUI/PrivacyButton");
		GameObject canvas = GameObject.Find("TitleCanvas/WebViewCanvas(Clone)");
		Assert.Single(Host.FindAll<WebView>());
		Assert.Equal(new Vector2(1080, 1920), canvas.GetComponent<RectTransform>().sizeDelta);
		Assert.Equal("terms_of_use_title", canvas.transform.Find("BackGround/WebVIew_title").GetComponent<Image>().sprite.name);
		Until(() => UniWebView.Shown != null && UniWebView.Shown.Page.Contains("Terms of Use"));
		Assert.Equal("https://night.example/qstatic?act=kiyaku", UniWebView.Shown.url);

		Host.Run(0.6f);
		// terms_ok removes the WebView after one step.
		Program.Tap("terms_ok");
		Host.Step();
		Assert.Empty(Host.FindAll<WebView>());
		Host.Run(0.6f);
		// With the order reversed, the privacy page opens instead.
		Program.Tap("FixingUI/PrivacyButton");
		Program.Tap("FixingUI/TermsButton");
		Assert.Single(Host.FindAll<WebView>());
		Assert.Equal("privacy_policy_title", GameObject.Find("WebVIew_title").GetComponent<Image>().sprite.name);
		Until(() => UniWebView.Shown != null && UniWebView.Shown.Page.Contains("Privacy Policy"));

		Host.Run(0.6f);
		Program.Tap("terms_ok");
		Host.Step();
		Host.Run(0.6f);
		// Terms can still be opened after two open-and-close rounds.
		Program.Tap("FixingUI/TermsButton");
		Until(() => UniWebView.Shown != null && UniWebView.Shown.Page.Contains("Terms of Use"));
		NoExceptionLogged();
	}

	[Fact]
	public void TermsDialogButtons()
	{
		TitleShown();
		// NO on the terms dialog opens the privacy dialog, and both YES and NO on that dialog
		// close it.
		Program.Tap("TermsDialog/NO");
		Assert.True(Child("TitleCanvas/PrivacyDialog").activeSelf);
		Host.Run(0.6f);
		Program.Tap("Privacy_Dialog_YES");
		Assert.False(Child("TitleCanvas/PrivacyDialog").activeSelf);
		Host.Run(0.6f);
		Program.Tap("TermsDialog/NO");
		Host.Run(0.6f);
		Program.Tap("Privacy_Dialog_NO");
		Assert.False(Child("TitleCanvas/PrivacyDialog").activeSelf);
		Host.Run(0.6f);
		Program.Tap("TermsDialog/OK");
		Assert.False(Child("TitleCanvas/TermsDialog").activeSelf);
		// OK hides the terms dialog, so it is turned back on here before YES is tested, which
		// loads TicketCheck.
		Child("TitleCanvas/TermsDialog").SetActive(true);
		Host.Run(0.6f);
		Program.Tap("TermsDialog/YES");
		Host.Step();
		Assert.Equal("TicketCheck", Application.loadedLevelName);
		NoExceptionLogged();
	}

	[Fact]
	public void ConsentPanelFadesToTheOpening()
	{
		TitleShown();
		// The panel opens right after a tap that closed the shared switch.
		Program.Tap("TermsDialog/NO");
		Program.Tap("FixingUI/TermsPanelButton");
		Host.Step();
		Host.Run(0.6f);
		// Without the Toggle turned on, terms_yes keeps Start loaded. The Toggle is tapped before
		// the second terms_yes.
		Program.Tap("terms_yes");
		Host.Step();
		Assert.Equal("Start", Application.loadedLevelName);

		Program.Tap("credits");
		Until(() => UniWebView.Shown != null && UniWebView.Shown.Page.Contains("Credits"));
		// RequestClose removes the credits view within one step, and credits can be opened again
		// afterwards.
		UniWebView.Shown.RequestClose();
		Host.Step();
		Assert.Null(UniWebView.Shown);
		Host.Run(0.6f);
		Program.Tap("credits");
		Until(() => UniWebView.Shown != null && UniWebView.Shown.Page.Contains("Credits"));
		Host.Run(0.6f);
		Program.Tap("terms_privacy");
		// The privacy and terms links only set WebAPI._url.
		Assert.Equal("https://game.example/qstatic?act=pp", WebAPI._url);
		Host.Run(0.6f);
		Program.Tap("terms_terms");
		Assert.Equal("https://game.example/qstatic?act=kiyaku", WebAPI._url);

		Program.Tap("Toggle");
		Program.Tap("terms_yes");
		Host.Step();
		// Consenting loads Empty with the loading indicator under Canvas2 and the panel gone.
		// Opening follows 3.1 s later with music playing.
		Assert.Equal("Empty", Application.loadedLevelName);
		Assert.Equal("Canvas2", FadeManager.loading.transform.parent.name);
		Assert.Null(GameObject.Find("TermsPanel"));
		Host.Run(3.1f);
		Assert.Equal("Opening", Application.loadedLevelName);
		Assert.True(DefaultSoundManager.Instance.PlayingBGM());
		// 4.1 s later the loading background clone is gone while news_bool is still false, and it
		// turns true 3 s after that.
		Host.Run(4.1f);
		Assert.Null(GameObject.Find("Lording_BG(Clone)"));
		Assert.False(FadeManager.news_bool);
		Host.Run(3);
		Assert.True(FadeManager.news_bool);
		NoExceptionLogged();
	}

	[Fact]
	public void MyRoomViewAndItsPageMessages()
	{
		LoggedIn();
		Until(() => UniWebView.Shown != null);
		// Input stays off while the MyRoom view is shown.
		Assert.False(InputOn);
		UniWebView view = UniWebView.Shown;
		Assert.Equal("WebViewCanvas", view.transform.parent.name);
		// The MyRoom URL is built from the user id, the session key and the app version.
		Assert.Equal("https://night.studio.example/qmp?userID=A1b2C3d4E5f6G7h8I9j0Kl&key=" + WebAPI.Session + "&appVer=1.0.0", view.url);
		Assert.Null(GameObject.Find("LoadingBackground"));
		Assert.Contains("MyRoom of Sakura", view.Page);

		// A Stroll play message changes the page and starts a bgm_stroll track. ReloadQuest then
		// reloads the page with a different area.
		view.SendFromPage("uniwebview://Stroll?action=play&area=3");
		Until(() => view.Page.Contains("Stroll: area 3"));
		Assert.StartsWith("bgm_stroll", PlayingBgm());
		MyRomanceWebView.ReloadQuest("https://night.studio.example/quest?quest=5");
		Until(() => view.Page.Contains("Stroll: area 5"));
		view.SendFromPage("uniwebview://Stroll?action=myroom");
		Until(() => view.Page.Contains("MyRoom of Sakura"));
		// Going back to MyRoom switches to bgm_title. After 0.4 s no one-shot source is playing,
		// so the se_tap clip played by PlaySE is the only one.
		Assert.Equal("bgm_title", PlayingBgm());
		Host.Run(0.4f);
		Assert.Empty(Playing(false));
		view.SendFromPage("uniwebview://PlaySE");
		Assert.Equal("se_tap", Playing(false).Single());
		// Close removes the view and turns input back on.
		view.SendFromPage("uniwebview://Close");
		Host.Step();
		Assert.True(InputOn);
		Assert.Null(UniWebView.Shown);

		Program.Tap("MyRomance/ViewButton");
		Until(() => UniWebView.Shown != null && UniWebView.Shown.Page.Contains("Romance"));
		Assert.Equal("MyRomance", UniWebView.Shown.transform.parent.name);
		// MyPage replaces the romance view with the MyRoom page.
		UniWebView.Shown.SendFromPage("uniwebview://MyPage");
		Host.Step();
		Until(() => UniWebView.Shown != null && UniWebView.Shown.Page.Contains("MyRoom"));

		// ScenarioMap stores the character as the primary deck, the label as the next scenario,
		// and the sheet as tsv_ followed by the part of the label before the underscore. Music
		// then stops.
		UniWebView.Shown.SendFromPage("uniwebview://ScenarioMap?character=2&scenario=201_01");
		Until(() => Application.loadedLevelName == "ScenarioPart");
		UserData user = new UserDB().getUser();
		Assert.Equal(2, user.primaryDeckId);
		Assert.Equal("tsv_201", user.nowScenarioSheet);
		Assert.Equal("201_01", user.nextScenarioLabel);
		Assert.False(DefaultSoundManager.Instance.PlayingBGM());
		NoExceptionLogged();
	}

	/// <summary>The clips playing on the looping (music) or the one-shot (sound effect) sources.</summary>
	static string[] Playing(bool loop)
	{
		// Stopped sources and sources of the other loop kind are filtered out before the clip
		// names are taken.
		return DefaultSoundManager.Instance.gameObject.GetComponents<AudioSource>().Where(s => s.isPlaying && s.loop == loop).Select(s => s.clip.name).ToArray();
	}

	/// <summary>
	/// Single throws unless exactly one looping source is playing, so the caller also checks that
	/// only one music track plays.
	/// </summary>
	static string PlayingBgm() { return Playing(true).Single(); }

	[Fact]
	public void ScenarioMessageTitleMessageBackButtonAndAFailedLoad()
	{
		LoggedIn();
		Until(() => UniWebView.Shown != null);
		// An empty scenario falls back to the first label for the character: for character 3,
		// label 301_01 on sheet tsv_301.
		UniWebView.Shown.SendFromPage("uniwebview://Scenario?character=3&scenario=");
		// Either scene is accepted as the end of this message. Both paths are checked with a
		// ticket count of 3.
		Until(() => Application.loadedLevelName == "TicketCheck" || Application.loadedLevelName == "ScenarioPart");
		Assert.Equal("301_01", new UserDB().getUser().nextScenarioLabel);
		Assert.Equal("tsv_301", new UserDB().getUser().nowScenarioSheet);
		Assert.Equal(3, BakumatsuManager.ticket_count);

		Host.Load("MyRoom");
		Until(() => UniWebView.Shown != null);
		// The Title message returns to Start with input turned back on.
		UniWebView.Shown.SendFromPage("uniwebview://Title");
		Host.Step();
		Assert.Equal("Start", Application.loadedLevelName);
		Assert.True(InputOn);
		Host.Run(2.1f);
		Program.Tap("FixingUI/StartButton");
		Until(() => Application.loadedLevelName == "MyRoom");
		// Logging in again from the title keeps the seeded account's session.
		Assert.Equal((string)SeedAccount["session"], WebAPI.Session);
		Assert.Null(ErrorText());
		Until(() => UniWebView.Shown != null);
		UniWebView.Shown.RequestClose();
		Host.Step();
		Assert.Null(UniWebView.Shown);
		Assert.True(InputOn);

		Host.Load("MyRoom");
		Until(() => UniWebView.Shown != null);
		// The server is made unreachable only after the view is up, so the next page load fails.
		// The view closes, an error dialog shows with input on, and OK goes back to Start.
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:1");
		UniWebView.Shown.SendFromPage("uniwebview://Stroll?action=myroom");
		Until(() => ErrorText() != null);
		Assert.Equal("Error occurred. \n There is a problem connecting to the Internet.", ErrorText());
		Assert.Null(UniWebView.Shown);
		Assert.True(InputOn);
		Host.Run(0.6f);
		Program.Tap("Dialog_Default_OK");
		Host.Step();
		Assert.Equal("Start", Application.loadedLevelName);
	}

	[Fact]
	public void TitleTransferViewWithNoNetworkShowsTheConnectionDialog()
	{
		// The server is unreachable before the title is shown, so opening the transfer page shows
		// the connection error instead of a view.
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:1");
		TitleShown();
		Program.Tap("DateTransfer/Open");
		Until(() => ErrorText() != null);
		Assert.Equal("Error occurred. \n There is a problem connecting to the Internet.", ErrorText());
		Assert.True(InputOn);
		Host.Run(0.6f);
		Program.Tap("Dialog_Default_OK");
		Host.Step();
		Assert.Null(ErrorText());
		Assert.Equal("Start", Application.loadedLevelName);
		NoExceptionLogged();
	}

	[Fact]
	public void TopCountdownAndLocalPages()
	{
		Host.Load("Top");
		// At 1.05 s the countdown reads 9 s. After 9 more seconds it reads 0 s and TopWebView
		// exists.
		Host.Run(1.05f);
		Text countdown = GameObject.Find("CountDownText").GetComponent<Text>();
		Assert.Equal("Show web view in 9s", countdown.text);
		Assert.Null(GameObject.Find("TopWebView"));
		Host.Run(9);
		Assert.Equal("Show web view in 0s", countdown.text);
		Assert.NotNull(GameObject.Find("TopWebView"));

		Program.Tap("LoadFromFile");
		Until(() => UniWebView.Shown != null && UniWebView.Shown.Page.Contains("Hello from StreamingAssets"));
		Program.Tap("LoadFromText");
		Until(() => UniWebView.Shown.Page.Contains("Hello from a string"));
		// Loading from a file and then from text reuses the same single UniWebView component.
		Assert.Single(GameObject.Find("WebView").GetComponents<UniWebView>());
		NoExceptionLogged();
	}
}
