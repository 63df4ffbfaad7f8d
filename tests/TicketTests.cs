/*
 * Drives the TicketCheck gate, its ticket and store dialogs, and purchases against the in-process
 * server. ToGate sets the user's deck and scenario and loads the gate. Shown looks for a dialog
 * under TicketCheckCanvas, and Items reads the seed account's item counts under a lock on
 * server.Data. In these tests a purchase made without ApproveNextPurchaseForTest ends in
 * OnPurchaseFailed. Each test then checks tickets, items, storetime lines and log messages.
 */
using System;
using System.Linq;
using bakumatsu.api;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class TicketTests : ServerTest
{
	void ToGate(int deck, string sheet, string label)
	{
		UserData user = new UserDB().getUser();
		user.setPrimaryDeck(deck);
		user.setScenario(sheet, label);
		Application.LoadLevel("TicketCheck");
		Host.Step();
		Assert.Equal("TicketCheck", Application.loadedLevelName);
	}

	static bool Shown(string dialog) { return GameObject.Find("TicketCheckCanvas/" + dialog) != null; }

	int Items(string id) { lock (server.Data) return (int)SeedAccount["items"][id]; }

	[Fact]
	public void GateLetsFreeAndReadChaptersThroughAndAsksForTheRest()
	{
		LoggedIn();
		// Each of these four deck and scenario pairs passes the gate straight to ScenarioPart.
		foreach ((int deck, string sheet, string label) in new[] { (1, "tsv_1", "105_01"), (3, "tsv_301", "301_01"), (2, "tsv_201", "1001_02"), (3, "tsv_301", "302_01") })
		{
			ToGate(deck, sheet, label);
			Until(() => Application.loadedLevelName == "ScenarioPart");
		}
		// 303_01 stops at the gate: with tickets the ticket dialog opens, and with ticket_count 0
		// the store dialog opens.
		ToGate(3, "tsv_301", "303_01");
		Until(() => Shown("TicketDialog"));
		Assert.False(Shown("StoreDialog"));

		BakumatsuManager.ticket_count = 0;
		ToGate(3, "tsv_301", "303_01");
		Until(() => Shown("StoreDialog"));
		Assert.False(Shown("TicketDialog"));
		NoExceptionLogged();
	}

	[Fact]
	public void TicketDialogUsesOneTicketAndItsNoAsksFirst()
	{
		LoggedIn();
		ToGate(3, "tsv_301", "303_01");
		Until(() => Shown("TicketDialog"));
		// NO asks for confirmation first, and that dialog's NO closes it.
		Program.Tap("TicketDialog/NO");
		Assert.True(Shown("TicketConfirmationDialog"));
		Program.Tap("TicketConfirmationDialog/NO");
		Assert.False(Shown("TicketConfirmationDialog"));

		Program.Tap("TicketDialog/YES");
		// A second YES tap is refused and logs DubleTap.
		Program.Tap("TicketDialog/YES");
		Assert.Contains(log, entry => entry.message == "<color=red>DubleTap</color>");
		Until(() => Application.loadedLevelName == "ScenarioPart");
		Assert.Equal(0, Items("1001"));
		Assert.Equal(2, Items("1000"));
		Assert.Equal(0, PlayerPrefs.GetInt(BakumatsuManager.ticket_Key, -1));

		// With ticket_count set to 2, the next use lowers item 1000 from 2 to 1 and saves 1.
		BakumatsuManager.ticket_count = 2;
		ToGate(3, "tsv_301", "304_01");
		Until(() => Shown("TicketDialog"));
		Program.Tap("TicketDialog/YES");
		Until(() => Application.loadedLevelName == "ScenarioPart");
		Assert.Equal(1, Items("1000"));
		Assert.Equal(1, PlayerPrefs.GetInt(BakumatsuManager.ticket_Key, -1));

		ToGate(3, "tsv_301", "305_01");
		Until(() => Shown("TicketDialog"));
		Program.Tap("TicketDialog/NO");
		// Confirming NO leaves the gate for MyRoom.
		Program.Tap("TicketConfirmationDialog/YES");
		Host.Step();
		Assert.Equal("MyRoom", Application.loadedLevelName);
	}

	[Fact]
	public void StoreDialogOpensTheShopListAndAnUnpaidPurchaseLeavesTheTickets()
	{
		LoggedIn();
		BakumatsuManager.ticket_count = 0;
		ToGate(3, "tsv_301", "303_01");
		Until(() => Shown("StoreDialog"));
		Program.Tap("StoreDialog/NO");
		Assert.True(Shown("StoreTicketConfirmationDialog"));
		Program.Tap("StoreTicketConfirmationDialog/NO");
		Assert.False(Shown("StoreTicketConfirmationDialog"));
		Program.Tap("StoreDialog/YES");
		Assert.True(Shown("ShopList/PopupImage/Button2"));
		Program.Tap("ShopList/ReturnButton");
		Assert.False(Shown("ShopList"));
		Program.Tap("StoreDialog/YES");

		// Two pack buttons tapped back to back: the second logs DubleTap. The first purchase is
		// declined without changing tickets, the pool or items.
		Program.Tap("PopupImage/Button1");
		Program.Tap("PopupImage/Button2");
		Assert.Contains(log, entry => entry.message == "<color=red>DubleTap</color>");
		Until(() => log.Any(entry => entry.message.StartsWith("OnPurchaseFailed")));
		Assert.Contains(log, entry => entry.message == "OnPurchaseFailed: FAIL. Product: 'com.example.game.ticket3', PurchaseFailureReason: PaymentDeclined");
		Assert.False(BakumatsuManager.store_lock);
		Assert.Equal(0, BakumatsuManager.ticket_count);
		Assert.Equal(3, BakumatsuManager.ticket_pool);
		Assert.Equal(2, Items("1000"));
		Assert.Equal("TicketCheck", Application.loadedLevelName);

		Host.Run(0.6f);
		Program.Tap("StoreDialog/NO");
		Program.Tap("StoreTicketConfirmationDialog/YES");
		Host.Step();
		Assert.Equal("MyRoom", Application.loadedLevelName);
		Until(() => UniWebView.Shown != null);
		// A page link of type quest starts a purchase of item 2 and stores area 4 and tu on
		// BakumatsuManager.
		UniWebView.Shown.SendFromPage("uniwebview://Accounting?type=quest&item=2&tu=quest&area=4");
		Until(() => log.Count(entry => entry.message.StartsWith("OnPurchaseFailed")) == 2);
		Assert.Equal("4", BakumatsuManager.questID);
		Assert.Equal("quest", BakumatsuManager.tu);
		Assert.Contains(log, entry => entry.message.Contains("'com.example.game.ticket10'"));
	}

	[Fact]
	public void PaidPurchaseAddsThePackAndReloadsTheGate()
	{
		LoggedIn();
		BakumatsuManager.ticket_count = 0;
		ToGate(3, "tsv_301", "303_01");
		Until(() => Shown("StoreDialog"));
		Program.Tap("StoreDialog/YES");
		// An approved 3-ticket purchase raises item 1000 from 2 to 5, sets ticket_count to 6,
		// writes a storetime line and reloads the gate.
		UnityPurchasing.ApproveNextPurchaseForTest();
		Program.Tap("PopupImage/Button1");
		Until(() => WebAPI.storetime.Count == 1);
		Assert.EndsWith("    3tickets bundle", WebAPI.storetime[0]);
		Assert.Equal(5, Items("1000"));
		Assert.Equal(6, BakumatsuManager.ticket_count);
		Assert.Contains("\"purchaseToken\":\"" + BakumatsuManager.gpToken + "\"", BakumatsuManager.gpJson);
		Assert.Contains("Store: purchase of 1 confirmed", output.ToString());
		Host.Step();
		Assert.Equal("TicketCheck", Application.loadedLevelName);
		Until(() => Shown("TicketDialog"));

		Host.Load("MyRoom");
		Until(() => UniWebView.Shown != null);
		UnityPurchasing.ApproveNextPurchaseForTest();
		// A ticket purchase from the page adds the 10 pack (5 to 15). History_purchase1 then shows
		// the newest storetime line, and the web view opens the page named by tu.
		UniWebView.Shown.SendFromPage("uniwebview://Accounting?type=ticket&item=2&tu=qmp");
		Until(() => WebAPI.storetime.Count == 2);
		Assert.EndsWith("    10tickets bundle", WebAPI.storetime[1]);
		Assert.Equal(15, Items("1000"));
		Host.Step();
		Assert.Equal(WebAPI.storetime[1], GameObject.Find("History_purchase1").GetComponent<Text>().text);
		Until(() => UniWebView.Shown.url.Contains("/qmp?userID=") && UniWebView.Shown.Page.Contains("MyRoom of Sakura"));
		NoExceptionLogged();
	}

	[Fact]
	public void ADeclinedPurchaseLeavesNothingWaitingForALaterPaidOne()
	{
		LoggedIn();
		BakumatsuManager.ticket_count = 0;
		ToGate(3, "tsv_301", "303_01");
		Until(() => Shown("StoreDialog"));
		Program.Tap("StoreDialog/YES");
		Program.Tap("PopupImage/Button2");
		Until(() => log.Any(entry => entry.message.StartsWith("OnPurchaseFailed")));
		Host.Run(0.6f);
		// After a declined purchase, an approved one completes once, with no Error_Dialog log.
		UnityPurchasing.ApproveNextPurchaseForTest();
		Program.Tap("PopupImage/Button1");
		Until(() => Shown("TicketDialog"));
		Assert.False(Host.RunUntil(() => log.Any(entry => entry.message == "Error_Dialog"), 1));
		Assert.Equal(5, Items("1000"));
		Assert.Single(WebAPI.storetime, line => line.EndsWith("    3tickets bundle"));
	}

	[Fact]
	public void AFailedReceiptCheckShowsThePurchaseError()
	{
		LoggedIn();
		WebAPI api = WebAPI.Instance;
		UnityPurchasing.ApproveNextPurchaseForTest();
		Purchaser.Instance.BuyProductID("1");
		Until(() => !string.IsNullOrEmpty(BakumatsuManager.gpSig));
		// GAME_SERVER now points at a closed port, so the receipt check fails with the purchase
		// error and adds no storetime line.
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:1");
		WebAPI.prebuy_bool = true;
		api.StartCoroutine(api.Receipt2());
		Until(() => ErrorText() != null);
		Assert.Equal("Error occurred.\nFailed to purchase the ticket.", ErrorText());
		Assert.Empty(WebAPI.storetime);
	}

	[Fact]
	public void RestoreIsNotSupportedHereAndTheManagerCountsTickets()
	{
		// Boot counts items 1000 and 1001 as tickets (4 plus 3) and leaves out item 2000.
		WebAPI.item_list.Add(new System.Collections.Generic.List<string> { "1000", "4" });
		WebAPI.item_list.Add(new System.Collections.Generic.List<string> { "1001", "3" });
		WebAPI.item_list.Add(new System.Collections.Generic.List<string> { "2000", "9" });
		Boot();
		Assert.Equal(7, BakumatsuManager.ticket_count);
		Purchaser.Instance.RestorePurchases();
		Assert.Equal("RestorePurchases FAIL. Not initialized.", log.Last().message);

		WebAPI.shop_list.Add(1, new WebAPI.ShopInfo { google = "g1", apple = "a1", cnt = 3 });
		// After InitializePurchasing with one shop entry, restore reports the platform as
		// unsupported.
		Purchaser.Instance.InitializePurchasing();
		Host.Step();
		Purchaser.Instance.RestorePurchases();
		Assert.Equal("RestorePurchases FAIL. Not supported on this platform. Current = Android", log.Last().message);
	}
}
