using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as a new run of the example would, and drives it with the example's commands.
/// </summary>
static class Game
{
	public static readonly List<string> output = new List<string>();

	/// <summary>The game's static fields as a new run of the program finds them.</summary>
	static readonly Dictionary<FieldInfo, object> initial = typeof(GameManager).Assembly.GetTypes()
		.Where(t => !t.Name.Contains("<") && !t.IsGenericTypeDefinition)
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		.Where(f => !f.IsLiteral).ToDictionary(f => f, f => f.GetValue(null));

	/// <summary>A fresh run: the game's statics as at start-up, and its own records folder.</summary>
	public static void Start(string dataPath = null)
	{
		foreach (KeyValuePair<FieldInfo, object> field in initial)
		{
			if (field.Value is IList && !(field.Value is Array)) ((IList)field.Value).Clear();
			field.Key.SetValue(null, field.Value);
		}
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath ?? Path.Combine(Path.GetTempPath(), "records-" + Guid.NewGuid()));
		output.Clear();
		Host.output = output.Add;
		Program.Start();
	}

	public static void Run(params string[] commands)
	{
		foreach (string c in commands) Program.Execute(c);
	}

	public static List<string> Screen()
	{
		output.Clear();
		Program.Execute("screen");
		return new List<string>(output);
	}

	public static bool Shows(string text)
	{
		return Screen().Any(l => l.Contains(text));
	}

	public static GameObject Find(string name)
	{
		return SceneLoop.Objects.First(o => o.name == name);
	}

	/// <summary>Runs frames until the condition holds, at most the given seconds.</summary>
	public static void Until(Func<bool> condition, float seconds)
	{
		for (int f = 0; f < seconds * 50 && !condition(); f++) Host.Frame();
	}

	/// <summary>From the start menu into play, past the respawn's second.</summary>
	public static void Play()
	{
		Run("click START GAME", "click GOOO!!!", "wait 1.2");
	}
}
