using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>A test that runs the game in the player's scenes and keeps its log.</summary>
public abstract class PlayerTest : GameTest
{
	protected readonly List<(string message, LogType type)> log = new List<(string, LogType)>();

	protected override void Relaunch()
	{
		base.Relaunch();
		Scenes.Register();
		Application.logMessageReceived += (message, stackTrace, type) => log.Add((message, type));
	}

	/// <summary>Loads Boot and steps until its RootObjScript has loaded the title.</summary>
	protected void Boot()
	{
		Host.Load(0);
		Host.Step(2);
		Assert.Equal("Start", Application.loadedLevelName);
	}

	/// <summary>Boots and lets the logo end, so the title waits for a tap.</summary>
	protected void TitleShown()
	{
		Boot();
		Host.Run(2.1f);
	}

	protected static GameObject Child(string path) { return GameObject.Find("TitleContext").transform.Find(path).gameObject; }

	protected void NoExceptionLogged() { Assert.DoesNotContain(log, entry => entry.type == LogType.Exception); }
}
