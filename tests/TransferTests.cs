/*
 * Exercises account transfer against the test server in three ways: the native title dialog, the
 * transfer web page on the title and in MyRoom, and MyRoom posting and resetting intimacy points.
 * Outcomes are read from the local user record, PlayerPrefs, the request log in output, and the
 * intimacy.csv file in dataPath.
 */
using System;
using System.IO;
using System.Text;
using bakumatsu.api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TransferTests : ServerTest
{
	/// <summary>
	/// Carriage returns are stripped, so expected text only needs \n line breaks.
	/// </summary>
	string Csv { get { return File.ReadAllText(Path.Combine(dataPath, "intimacy.csv")).Replace("\r", ""); } }

	[Fact]
	public void TitleTransferDialogTakesTheAccountOver()
	{
		TitleShown();
		Program.Tap("FixingUI/TransferButton");
		// Program.Set takes an object name and a value and writes the transfer code into the
		// Trance_Text field.
		Program.Set("Trance_Text TRANSFER1");
		Program.Tap("TransferDialog/Transfer");
		Until(() => Child("TitleCanvas/CompleteDialog").activeSelf);
		Until(() => WebAPI.trans_boolFlg);
		// After the transfer, the local user record holds the transferred account, with the
		// tutorial and prologue already done.
		UserData user = new UserDB().getUser();
		Assert.Equal("A1b2C3d4E5f6G7h8I9j0Kl", user.userId);
		Assert.Equal("F7300112", user.friendCode);
		Assert.Equal("Sakura", user.name);
		// The player name is kept in PlayerPrefs as Base64 of its UTF-8 bytes, not as plain text.
		Assert.Equal(Convert.ToBase64String(Encoding.UTF8.GetBytes("Sakura")), PlayerPrefs.GetString(InputManage.player_first_nameKey, null));
		Assert.Equal(3, PlayerPrefs.GetInt(BakumatsuManager.ticket_Key, 0));
		Assert.Equal(1, user.primaryDeckId);
		Assert.False(user.tutorialFlag || user.prologueFlag);
		// Transferred points are written as one id,points row per line.
		Assert.Equal("1,120\n2,45\n5,10\n", Csv);

		Host.Run(0.6f);
		Program.Tap("CompleteDialog/OK");
		Assert.False(Child("TitleCanvas/TransferDialog").activeSelf);
		Assert.False(Child("TitleCanvas/CompleteDialog").activeSelf);
		Host.Run(0.6f);
		Program.Tap("FixingUI/StartButton");
		Until(() => Application.loadedLevelName == "MyRoom");
		NoExceptionLogged();
	}

	[Fact]
	public void TransferDialogRefusesEmptyAndWrongCodesAndCancels()
	{
		TitleShown();
		Program.Tap("FixingUI/TransferButton");
		// An empty code is refused locally with a message, before any request is made.
		Program.Tap("TransferDialog/Transfer");
		Assert.Equal("Please enter the transfer code.", ErrorText());
		Program.Set("Trance_Text WRONG");
		Program.Tap("TransferDialog/Transfer");
		// The empty-code error dialog is still open, so this tap must not reach the server: no
		// act=trans2 request shows up in the log.
		Host.Run(0.3f);
		Assert.DoesNotContain("act=trans2", output.ToString());
		Host.Run(0.6f);
		Program.Tap("Dialog_Default_OK");
		Host.Step();
		Assert.Null(ErrorText());
		Host.Run(0.6f);
		Program.Tap("TransferDialog/Transfer");
		// Once the dialog is dismissed, the wrong code goes to the server and is refused, leaving
		// the transfer flag and the registration flag unset.
		Until(() => ErrorText() == "The entered transfer code is incorrect.");
		Assert.False(WebAPI.trans_boolFlg);
		Assert.False(new UserDB().getUser().registFlag);

		Host.Run(0.6f);
		// Cancel sends act=tran_cancel and stores "0" under trans_bool.
		Program.Tap("TransferDialog/Cancel");
		Until(() => output.ToString().Contains("act=tran_cancel"));
		Assert.Equal("0", PlayerPrefs.GetString("trans_bool", null));
		Assert.False(Child("TitleCanvas/CompleteDialog").activeSelf);
	}

	[Fact]
	public void WebViewTransferOnTheTitleAndInMyRoom()
	{
		TitleShown();
		Program.Tap("DateTransfer/Open");
		Until(() => UniWebView.Shown != null);
		Assert.Contains("/qmp?act=trans&userID=", UniWebView.Shown.url);
		Assert.Contains("Data transfer", UniWebView.Shown.Page);
		Program.Tap("FixingUI/StartButton");
		// While the transfer page is shown, taps on the title are logged as input being off
		// instead of being handled.
		Assert.Contains("input is off", output.ToString());

		UniWebView.Shown.SendFromPage("uniwebview://InputTransferCode?inputcode=&userID=A1b2C3d4E5f6G7h8I9j0Kl");
		Until(() => UniWebView.Shown.Page.Contains("Error 0103"));
		UniWebView.Shown.SendFromPage("uniwebview://InputTransferCode?inputcode=NOPE&userID=A1b2C3d4E5f6G7h8I9j0Kl");
		Until(() => UniWebView.Shown.url.Contains("code=NOPE&err=0701"));
		UniWebView.Shown.SendFromPage("uniwebview://InputTransferCode?inputcode=TRANSFER1&userID=A1b2C3d4E5f6G7h8I9j0Kl");
		Until(() => Child("TitleCanvas/CompleteDialog").activeSelf);
		// One step after a successful transfer, the web view is closed and the EventSystem is
		// enabled again.
		Host.Step();
		Assert.Null(UniWebView.Shown);
		Assert.True(UnityEngine.Object.FindObjectOfType<UnityEngine.EventSystems.EventSystem>().enabled);
		Assert.Equal("1,120\n2,45\n5,10\n", Csv);

		Host.Run(0.6f);
		Program.Tap("CompleteDialog/OK");
		Host.Run(0.6f);
		Program.Tap("FixingUI/StartButton");
		// In MyRoom the view opens by itself, and the same code sent there ends on a page whose
		// URL has fix=1.
		Until(() => Application.loadedLevelName == "MyRoom" && UniWebView.Shown != null);
		UniWebView.Shown.SendFromPage("uniwebview://InputTransferCode?inputcode=TRANSFER1&userID=A1b2C3d4E5f6G7h8I9j0Kl");
		Until(() => UniWebView.Shown.url.EndsWith("/qmp?act=trans&fix=1") && UniWebView.Shown.Page.Contains("complete"));
		NoExceptionLogged();
	}

	[Fact]
	public void MyRoomPostsThePointsAndResetsThem()
	{
		// The file is written before login, so these are the points that MyRoom posts.
		File.WriteAllText(Path.Combine(dataPath, "intimacy.csv"), "1,130\n2,50\n5,12\n");
		LoggedIn();
		Until(() => UniWebView.Shown != null);
		UniWebView.Shown.SendFromPage("uniwebview://DataTransfer");
		Until(() => UniWebView.Shown.url.EndsWith("/qmp?act=trans&step=3") && UniWebView.Shown.Page.Contains("ready to move"));
		// The server keeps the posted points as a JSON object keyed by character id. The lock
		// keeps the server thread from changing the data while it is read.
		lock (server.Data) Assert.Equal("{\"1\":130,\"2\":50,\"5\":12}", SeedAccount["intimacy"].ToJsonString());

		MyRomanceWebView room = GameObject.Find("WebViewCanvas").GetComponent<MyRomanceWebView>();
		// Resetting one character sets only that row to zero, and does it before the message call
		// returns. The view then moves to reset=ok.
		UniWebView.Shown.SendFromPage("uniwebview://IntimacyReset?character=2");
		Assert.Equal("1,130\n2,0\n5,12\n", Csv);
		Until(() => UniWebView.Shown.url.EndsWith("/qmp?reset=ok"));
		Assert.False(room.intimacyPointData.finishInit);
		// With no character given, every row is reset.
		UniWebView.Shown.SendFromPage("uniwebview://IntimacyReset");
		Assert.Equal("1,0\n2,0\n5,0\n", Csv);
		Until(() => !room.intimacyPointData.finishInit);

		// Even with the file deleted, a reset writes the same three ids back at zero, so the ids
		// are not read back from the file.
		File.Delete(Path.Combine(dataPath, "intimacy.csv"));
		UniWebView.Shown.SendFromPage("uniwebview://IntimacyReset");
		Assert.Equal("1,0\n2,0\n5,0\n", Csv);
		NoExceptionLogged();
	}
}
