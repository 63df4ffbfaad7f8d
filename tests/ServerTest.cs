/*
 * Starts a GameServer.Server seeded from seed.json on a free loopback port, points GAME_SERVER at
 * it and captures Console output for assertions. Dispose restores the console and stops the server
 * before the base class deletes the data folder. The helpers register this device with the seed
 * account and tap Start. They also wait on conditions, and a timeout message includes the scene
 * description and the last 40 log lines.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using bakumatsu.api;
using UnityEngine;
using Xunit;

/// <summary>A test against the game server stand-in, run in-process on a free loopback port.</summary>
public abstract class ServerTest : PlayerTest
{
	protected GameServer.Server server;
	protected readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected ServerTest()
	{
		// Port 0 lets the system pick a free port. The probe is stopped so that the server can
		// bind that port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server = new GameServer.Server(port, Path.Combine(AppContext.BaseDirectory, "seed.json"));
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
		Console.SetOut(output);
	}

	public override void Dispose()
	{
		Console.SetOut(console);
		server.Dispose();
		base.Dispose();
	}

	protected JsonObject SeedAccount { get { return server.Data["accounts"][0].AsObject(); } }

	/// <summary>This device holds the seed account, with the tutorial and prologue done.</summary>
	protected void RegisteredDevice()
	{
		UserData user = new UserDB().getUser();
		// Only the userID is copied from the seed account into the local profile.
		user.registUser(new JSONObject("{\"userID\":\"" + (string)SeedAccount["userID"] + "\"}"));
		user.finishTutorial();
		user.finishPrologue();
	}

	/// <summary>Boots, lets the logo end and taps Start.</summary>
	protected void TapStart()
	{
		TitleShown();
		Program.Tap("FixingUI/StartButton");
	}

	protected void Until(Func<bool> condition) { Assert.True(Host.RunUntil(condition), "timed out\n" + Host.Describe() + string.Join("\n", log.Select(entry => entry.message).TakeLast(40))); }

	protected void LoggedIn()
	{
		RegisteredDevice();
		TapStart();
		Until(() => Application.loadedLevelName == "MyRoom");
	}

	protected static string ErrorText()
	{
		GameObject text = GameObject.Find("Dialog_Default_Text2");
		// Null means no error dialog is open.
		return text == null ? null : text.GetComponent<UnityEngine.UI.Text>().text;
	}
}
