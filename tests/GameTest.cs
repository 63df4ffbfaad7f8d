using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a new device: an empty data folder, no objects, and the game's
/// static fields back at their first values.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	static readonly List<(FieldInfo, object)> initial = typeof(WebAPI).Assembly.GetTypes()
		.Where(t => !t.ContainsGenericParameters)
		.SelectMany(t => { RuntimeHelpers.RunClassConstructor(t.TypeHandle); return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic); })
		.Where(f => !f.IsLiteral && !f.IsInitOnly)
		.Select(f => (f, Copy(f.GetValue(null)))).ToList();

	/// <summary>A fresh copy of a first value, so that a test's changes to a list do not last.</summary>
	static object Copy(object value)
	{
		if (value is Array array) return array.Clone();
		if (value is ICollection && value.GetType().IsGenericType) return Activator.CreateInstance(value.GetType(), value);
		return value;
	}

	protected GameTest()
	{
		Directory.CreateDirectory(dataPath);
		Environment.SetEnvironmentVariable("UNITY_DATA_PATH", dataPath);
		Environment.SetEnvironmentVariable("GAME_SERVER", null);
		Environment.SetEnvironmentVariable("APP_VERSION", null);
		Relaunch();
	}

	/// <summary>The app starts anew on the same device: the data folder stays.</summary>
	protected virtual void Relaunch()
	{
		Host.Reset();
		foreach ((FieldInfo field, object value) in initial) field.SetValue(null, Copy(value));
	}

	public virtual void Dispose()
	{
		Host.Reset();
		Directory.Delete(dataPath, true);
	}
}
