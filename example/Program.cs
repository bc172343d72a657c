// The start: a console host that does the engine's part for the game's scripts. It registers the
// scenes, runs frames and feeds the pointer, contacts and button clicks typed on standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using Notification;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	static readonly Vector3 AWAY = new Vector3(0, -100, 0);

	public static int Main(string[] args)
	{
		int buttonExceptions = 0;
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
			catch (TargetInvocationException e)
			{
				// A clicked button's method threw: logged and counted, as the engine does.
				Console.Error.WriteLine(e.InnerException);
				buttonExceptions++;
			}
		}
		Host.Quit();
		return Host.ExceptionsLogged + buttonExceptions > 0 ? 1 : 0;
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
			case "wait": Host.Wait(Seconds(words[1])); break;
			case "tap":
				Vector3 at = Find(words[1]).transform.position;
				Host.SetPointer(true, at);
				Host.Frame();
				Host.SetPointer(false, at);
				Host.Frame();
				break;
			case "hold":
				Host.SetPointer(true, AWAY);
				Host.Wait(Seconds(words[1]));
				Host.SetPointer(false, AWAY);
				Host.Frame();
				break;
			case "click": Click(words[1], words.Length > 2 ? words[2] : null); Host.Frame(); break;
			case "touch":
			case "leave": Host.Touch(Find(words[1]), Find(words[2]), words[0] == "touch"); Host.Frame(); break;
			case "skip": RewardBasedVideoAd.Instance.viewerClosesEarly = true; break;
			case "show": Console.Write(Show()); break;
			default: Console.WriteLine("unknown command: " + words[0]); break;
		}
	}

	static float Seconds(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null)
			throw new ArgumentException("no active object named " + name);
		return go;
	}

	/// <summary>A UI button: [NAME/]Type.Method, with an optional argument (an object's name for a GameObject).</summary>
	static void Click(string target, string argument)
	{
		int slash = target.LastIndexOf('/');
		string objectName = slash < 0 ? null : target.Substring(0, slash);
		string[] typeAndMethod = target.Substring(slash + 1).Split('.');
		Type type = new[] { typeof(Manage).Assembly, typeof(Host).Assembly }.SelectMany(a => a.GetTypes()).First(t => t.Name == typeAndMethod[0]);
		Component component = (objectName == null ? Host.Objects.Where(o => o.activeInHierarchy) : new[] { Find(objectName) })
			.Select(o => o.GetComponent(type)).FirstOrDefault(c => c != null);
		if (component == null)
			throw new ArgumentException("no active " + type.Name);
		MethodInfo method = component.GetType().GetMethods().First(m => m.Name == typeAndMethod[1] && m.GetParameters().Length == (argument == null ? 0 : 1));
		object[] arguments = argument == null ? new object[0] : new object[] { method.GetParameters()[0].ParameterType == typeof(GameObject) ? Find(argument) : argument };
		method.Invoke(method.IsStatic ? null : component, arguments);
	}

	static bool InPopup(Transform t)
	{
		return t != null && (t.gameObject == Notify.canvas || InPopup(t.parent));
	}

	/// <summary>What a player sees: the scene, each active text, an open popup and the coins.</summary>
	public static string Show()
	{
		var lines = new System.Text.StringBuilder();
		lines.AppendLine("scene: " + Application.loadedLevelName);
		var texts = Host.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Text>() != null).ToLookup(o => InPopup(o.transform));
		foreach (GameObject o in texts[false])
			lines.AppendLine("  " + o.name + ": " + o.GetComponent<Text>().text);
		if (texts[true].Any())
			lines.AppendLine("popup: " + string.Join(" | ", texts[true].Select(o => o.GetComponent<Text>().text)));
		if (Manage.currSpriteLeft != null && Manage.currSpriteRight != null)
			lines.AppendLine("characters: " + Manage.currSpriteLeft.name + " / " + Manage.currSpriteRight.name);
		lines.AppendLine("coins: " + IStore.GetBalance("vc"));
		return lines.ToString();
	}
}
