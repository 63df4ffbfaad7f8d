/*
 * Registers the scenes, loads the one named by the first argument or build index 0, then loops
 * forever: it applies queued commands, steps one frame and sleeps to keep frames in real time. A
 * background thread moves console lines into a blocking queue, so the frame loop never waits on
 * input. Run dispatches each command, and a wait holds later commands back while frames go on.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Plays the game as the Unity player would: loads build index 0 (or the scene named as the
/// argument), runs frames in real time and applies the commands read from standard input between
/// frames.
/// </summary>
public static class Program
{
	const string Help = "commands: tap PATH | set PATH VALUE | send PATH METHOD [ARG] | click LABEL | page URL | back | pause | resume | wait SECONDS | show | quit";

	public static int Main(string[] args)
	{
		Scenes.Register();
		BlockingCollection<string> commands = new BlockingCollection<string>();
		new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) commands.Add(line);
			// When standard input ends, quit is queued behind the remaining lines, so a piped
			// script ends the run even without its own quit.
			commands.Add("quit");
		}) { IsBackground = true }.Start();

		if (args.Length > 0) Host.Load(args[0]); else Host.Load(0);
		Console.WriteLine(Help);
		Stopwatch clock = Stopwatch.StartNew();
		double nextFrame = 0, waitUntil = 0;
		while (true)
		{
			// TryTake never blocks, so every queued command runs before the frame unless a wait
			// moves waitUntil ahead: wait 2 read at 5 s holds the next command until the first
			// pass at or after 7 s.
			while (clock.Elapsed.TotalSeconds >= waitUntil && commands.TryTake(out string command))
			{
				if (command.Trim() == "quit") return 0;
				double wait = Run(command.Trim());
				if (wait > 0) waitUntil = clock.Elapsed.TotalSeconds + wait;
			}
			Host.Step();
			// nextFrame advances by each frame's deltaTime, and the loop sleeps only when it is
			// ahead of the clock. A late frame gets no sleep, so frames run back to back until
			// they catch up.
			nextFrame += Time.deltaTime;
			double ahead = nextFrame - clock.Elapsed.TotalSeconds;
			if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
		}
	}

	/// <summary>Applies one command; returns the seconds to wait before the next.</summary>
	public static double Run(string command)
	{
		if (command == "" || command.StartsWith("#")) return 0;
		Console.WriteLine("> " + command);
		// Splits at the first space only, so the rest keeps its spaces: set A/B Ann Lee gives the
		// word set and the rest A/B Ann Lee.
		string[] words = command.Split(' ', 2);
		string rest = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			case "tap": Tap(rest); break;
			case "set": Set(rest); break;
			case "send": Send(rest); break;
			case "click": Host.Click(rest); break;
			case "page": WithView(view => view.SendFromPage(rest)); break;
			case "back": WithView(view => view.RequestClose()); break;
			case "pause": Host.Pause(true); break;
			case "resume": Host.Pause(false); break;
			// Parsed in the invariant culture, so 0.5 is half a second in any locale; text that is
			// not a number throws out of Run.
			case "wait": return double.Parse(rest, CultureInfo.InvariantCulture);
			case "show": Console.Write(Host.Describe()); break;
			default: Console.WriteLine(Help); break;
		}
		return 0;
	}

	static GameObject Find(string path)
	{
		// GameObject.Find sees only active objects, so a child of an inactive panel gives null
		// here even when the path is right.
		GameObject go = GameObject.Find(path);
		if (go == null) Console.WriteLine("no active object " + path);
		return go;
	}

	/// <summary>A finger on a button or toggle; nothing reaches it while the scene's input is off.</summary>
	public static void Tap(string path)
	{
		GameObject go = Find(path);
		if (go == null) return;
		EventSystem input = UnityEngine.Object.FindObjectOfType<EventSystem>();
		// A tap is refused only when an EventSystem exists and is disabled; with no EventSystem at
		// all, the tap goes through.
		if (input != null && !input.enabled) { Console.WriteLine("input is off"); return; }
		Toggle toggle = go.GetComponent<Toggle>();
		if (toggle != null) toggle.isOn = !toggle.isOn;
		Button button = go.GetComponent<Button>();
		if (button != null) button.onClick.Invoke();
		else if (toggle == null) Console.WriteLine(path + " takes no taps");
	}

	/// <summary>Types into an input field or text, or moves a slider.</summary>
	public static void Set(string pathAndValue)
	{
		int space = pathAndValue.IndexOf(' ');
		string path = space < 0 ? pathAndValue : pathAndValue.Substring(0, space);
		string value = space < 0 ? "" : pathAndValue.Substring(space + 1);
		GameObject go = Find(path);
		if (go == null) return;
		if (go.GetComponent<InputField>() is InputField field) field.text = value;
		else if (go.GetComponent<Text>() is Text text) text.text = value;
		else if (go.GetComponent<Slider>() is Slider slider) slider.value = float.Parse(value, CultureInfo.InvariantCulture);
		else Console.WriteLine(path + " takes no value");
	}

	/// <summary>An event from an animation or the inspector: calls the method on the object's components.</summary>
	public static void Send(string pathMethodArg)
	{
		string[] words = pathMethodArg.Split(' ', 3);
		GameObject go = Find(words[0]);
		if (go == null || words.Length < 2) return;
		// Every component that has a matching method is called. A match takes one parameter when
		// an argument is given and none without.
		foreach (Component c in go.GetComponents<Component>())
		{
			MethodInfo method = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(m => m.Name == words[1] && m.GetParameters().Length == (words.Length > 2 ? 1 : 0));
			if (method == null) continue;
			object[] args = null;
			if (words.Length > 2)
			{
				Type type = method.GetParameters()[0].ParameterType;
				// A PointerEventData parameter gets a fresh instance and the text is ignored;
				// other types convert the text, e.g. 2.5 for a float.
				args = new[] { type == typeof(PointerEventData) ? new PointerEventData() : Convert.ChangeType(words[2], type, CultureInfo.InvariantCulture) };
			}
			try { method.Invoke(c, args); }
			catch (TargetInvocationException e) { Console.WriteLine("[Exception] " + e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
		}
	}

	static void WithView(Action<UniWebView> act)
	{
		UniWebView view = UniWebView.Shown;
		if (view == null) Console.WriteLine("no web view is shown");
		else act(view);
	}
}
