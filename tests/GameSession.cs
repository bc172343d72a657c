using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Launches the game through the start's own scene builders and commands, on a clean engine with
/// every static field of the game and the plug-ins back at its first value.
/// </summary>
public static class GameSession
{
	static readonly List<(FieldInfo field, object value)> firstValues = new[] { typeof(Manage).Assembly, typeof(Billing).Assembly }
		.SelectMany(a => a.GetTypes())
		.Where(t => !t.ContainsGenericParameters && t.Namespace != "UnityEngine" && t.Namespace != "UnityEngine.UI")
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		.Where(f => !f.IsInitOnly && !f.IsLiteral)
		.Select(f => (f, f.GetValue(null)))
		.ToList();

	/// <summary>A clean engine and game state, with these saved prefs, before anything starts.</summary>
	public static void Reset(params (string key, object value)[] prefs)
	{
		Host.Reset();
		foreach (var (field, value) in firstValues)
			field.SetValue(null, value);
		Billing.Reset();
		foreach (var (key, value) in prefs)
		{
			if (value is int number)
				PlayerPrefs.SetInt(key, number);
			else
				PlayerPrefs.SetString(key, (string)value);
		}
	}

	/// <summary>The game launched as the start launches it: Loader, then the Gameplay menu.</summary>
	public static void Start(params (string key, object value)[] prefs)
	{
		Reset(prefs);
		Program.Start(null);
	}

	public static void Run(params string[] commands)
	{
		foreach (string command in commands)
			Program.Run(command);
	}

	public static GameObject Find(string name)
	{
		return Host.Objects.LastOrDefault(o => o.name == name);
	}

	public static bool Shown(string name)
	{
		GameObject go = GameObject.Find(name);
		return go != null;
	}

	public static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<Text>().text;
	}

	public static int Coins => IStore.GetBalance("vc");

	/// <summary>The prefs value the daily offer saves, for a time this many hours ago.</summary>
	public static string HoursAgo(double hours)
	{
		DateTime t = DateTime.Now.AddHours(-hours);
		return t.Year + "_" + t.Month + "_" + t.Day + "_" + t.Hour + "_" + t.Minute + "_" + t.Second;
	}

	/// <summary>A real round from the menu: Play, the first handover with a short steer, its gem.</summary>
	public static void PlayToFirstGem()
	{
		Run("tap Play", "wait 2", "touch Char1 BottomBlockLeft", "hold 0.05", "touch Char2 GemRight");
	}

	/// <summary>The flying character hits its spike; the game over comes 1.5 s later.</summary>
	public static void DieOnSpike(string flyer = "Char2", string spike = "SpikeRight")
	{
		Run("touch " + flyer + " " + spike, "wait 2");
	}

	public static void AssertNoException()
	{
		Assert.Equal(0, Host.ExceptionsLogged);
	}
}
