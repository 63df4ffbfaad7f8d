/*
 * Drives the debug console and the Top scene with Host clicks and steps, then checks what
 * Host.Describe reports and what the shared log captured. In the console test the order of steps
 * matters. Messages logged after the console opens are listed, and each filter toggle narrows that
 * list. All is clicked before Clear, so the empty list that follows comes from clearing and not
 * from a filter.
 */
using UnityEngine;
using Xunit;

public class ConsoleTests : PlayerTest
{
	[Fact]
	public void DebugConsoleListsFiltersClearsAndHides()
	{
		Boot();
		Host.Click("Console:False");
		Host.Step(2);
		string shown = Host.Describe();
		Assert.Contains("gui window Debug.Log", shown);
		Assert.Contains("gui button Console:True", shown);
		Debug.Log("hello");
		Debug.Log("hello");
		Debug.LogError("broken");
		Host.Step();
		// Two identical messages appear as one label carrying a count of 2.
		Assert.Contains("gui label [Log:2] hello", Host.Describe());
		Assert.Contains("gui label [Error] broken", Host.Describe());
		Assert.Contains("gui label [Log] TitleViewSetting Init", Host.Describe());

		Host.Click("Error");
		Host.Step(2);
		Assert.DoesNotContain("hello", Host.Describe());
		Assert.Contains("gui toggle[x] Error", Host.Describe());
		Host.Click("Warning");
		Host.Step(2);
		// With Error and Warning both selected, none of the logged entries is listed.
		Assert.DoesNotContain("gui label", Host.Describe());
		Host.Click("Log");
		Host.Step(2);
		Assert.Contains("[Log:2] hello", Host.Describe());
		Host.Click("All");
		Host.Click("Clear");
		Host.Step(2);
		Assert.DoesNotContain("gui label", Host.Describe());
		Host.Click("Hide");
		Host.Step(2);
		Assert.DoesNotContain("gui window", Host.Describe());
		Assert.Contains("gui button Console:False", Host.Describe());
	}

	[Fact]
	public void TopScriptsLogTheirWork()
	{
		Host.Load("Top");
		Host.Step();
		// Only entries that start with Employee are compared, in the order they were logged.
		Assert.Equal(new[] { "Employee number: 101", "Employee name: Claude Vige", "Employee number: 202", "Employee name: Hoge Hoge" },
			log.FindAll(entry => entry.message.StartsWith("Employee")).ConvertAll(entry => entry.message));
		Host.Click("Yes");
		Host.Step();
		Host.Click("No");
		Host.Step();
		Assert.Equal("No", log[log.Count - 1].message);
		Assert.Equal("Yes", log[log.Count - 2].message);
		Assert.Contains("gui box this is Dialog", Host.Describe());
	}
}
