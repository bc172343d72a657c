// The start: a console host that does the engine's part for the game's scripts. It registers the
// scenes, runs frames and feeds the pointer, contacts and button clicks typed on standard input.
using System;
using System.Globalization;
using System.Linq;
using GoogleMobileAds.Api;
using Notification;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	static readonly Vector3 AWAY = new Vector3(0, -100, 0);

	public static int Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : null);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			try
			{
				Run(line);
			}
			catch (ArgumentException e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
		Host.Quit();
		return Host.ExceptionsLogged > 0 ? 1 : 0;
	}

	/// <summary>Launches the game as the engine does: the scenes in build order, then scene 0.</summary>
	public static void Start(string prefsFile)
	{
		Scenes.Register();
		Host.PrefsFile = prefsFile;
		UnityEngine.Random.InitState(1);
		Host.LoadFirstScene();
		// The Loader's frame, then the menu's first frames (Start and its end-of-frame waits).
		Host.Wait(0.05f);
	}

	public static void Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return;
		switch (words[0])
		{
			case "wait": Host.Wait(Seconds(Argument(words, 1))); break;
			case "tap":
				Vector3 at = Find(Argument(words, 1)).transform.position;
				Host.SetPointer(true, at);
				Host.Frame();
				Host.SetPointer(false, at);
				Host.Frame();
				break;
			case "hold":
				Host.SetPointer(true, AWAY);
				Host.Wait(Seconds(Argument(words, 1)));
				Host.SetPointer(false, AWAY);
				Host.Frame();
				break;
			case "click":
				if (!Host.Click(Find(Argument(words, 1))))
					throw new ArgumentException(words[1] + " is not a button");
				Host.Frame();
				break;
			case "touch":
			case "leave": Host.Touch(Find(Argument(words, 1)), Find(Argument(words, 2)), words[0] == "touch"); Host.Frame(); break;
			case "skip": RewardBasedVideoAd.Instance.viewerClosesEarly = true; break;
			case "show": Console.Write(Show()); break;
			default: Console.WriteLine("unknown command: " + words[0]); break;
		}
	}

	static string Argument(string[] words, int index)
	{
		if (index >= words.Length)
			throw new ArgumentException(words[0] + ": missing argument");
		return words[index];
	}

	static float Seconds(string word)
	{
		if (!float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
			throw new ArgumentException("not a number of seconds: " + word);
		return seconds;
	}

	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null)
			throw new ArgumentException("nothing named " + name + " on screen");
		return go;
	}

	static bool InPopup(Transform t)
	{
		return t != null && (t.gameObject == Notify.canvas || InPopup(t.parent));
	}

	/// <summary>What a player sees: the scene, each active text, the buttons on screen, an open popup and the coins.</summary>
	public static string Show()
	{
		var lines = new System.Text.StringBuilder();
		lines.AppendLine("scene: " + Application.loadedLevelName);
		var texts = Host.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Text>() != null).ToLookup(o => InPopup(o.transform));
		foreach (GameObject o in texts[false])
			lines.AppendLine("  " + o.name + ": " + o.GetComponent<Text>().text);
		lines.AppendLine("tap: " + string.Join(" ", Host.Objects.Where(o => o.activeInHierarchy && o.layer == 5).Select(o => o.name)));
		lines.AppendLine("click: " + string.Join(" ", Host.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Button>() != null).Select(o => o.name)));
		if (texts[true].Any())
			lines.AppendLine("popup: " + string.Join(" | ", texts[true].Select(o => o.GetComponent<Text>().text)));
		if (Manage.currSpriteLeft != null && Manage.currSpriteRight != null)
			lines.AppendLine("characters: " + Manage.currSpriteLeft.name + " / " + Manage.currSpriteRight.name);
		lines.AppendLine("coins: " + IStore.GetBalance("vc"));
		return lines.ToString();
	}
}
