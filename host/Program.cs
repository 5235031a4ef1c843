// The start: plays Unity's part for the game's scripts. It registers the scenes (Scenes.cs),
// starts the game server's stand-in (unless GAME_SERVER_URL is set), builds the boot scene, runs
// the player loop and reads typed commands from standard input.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static int Main()
	{
		Scenes.Register();
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL")))
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", GameServer.Start(0).Url);
		PlayerLoop.LoadNow(Scene.Loading.ToString());
		string line;
		while (!PlayerLoop.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			try { Console.Out.Write(Run(line)); }
			catch (Exception e) { Console.WriteLine("! " + e.GetBaseException().Message); }
		}
		if (!PlayerLoop.QuitRequested) PlayerLoop.Quit();
		return 0;
	}

	/// <summary>Runs one typed command and returns what it prints.</summary>
	public static string Run(string line)
	{
		int space = line.IndexOf(' ');
		string verb = space < 0 ? line : line.Substring(0, space), arg = space < 0 ? "" : line.Substring(space + 1).Trim();
		switch (verb)
		{
			case "wait": PlayerLoop.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); return "";
			case "tap": Tap(arg); break;
			case "click": Click(arg); break;
			case "gui": GUI.Press(arg); break;
			case "type": GUI.Type(arg); return "";
			case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg)); break;
			case "pause": PlayerLoop.Pause(true); break;
			case "resume": PlayerLoop.Pause(false); break;
			case "screen": return Screen();
			case "calls": return Calls();
			case "quit": PlayerLoop.Quit(); return "";
			default: return "! unknown command: " + verb + "\n";
		}
		PlayerLoop.Frame();
		return "";
	}

	/// <summary>Calls a public method on the live component of a type ("Type.Method@object": on the object of that name), as an NGUI button's handler would.</summary>
	static void Tap(string arg)
	{
		string[] parts = arg.Split(new[] { ' ' }, 2), named = parts[0].Split(new[] { '@' }, 2);
		int dot = named[0].LastIndexOf('.');
		string typeName = named[0].Substring(0, dot), methodName = named[0].Substring(dot + 1), objectName = named.Length > 1 ? named[1] : null;
		Type type = typeof(GameStart).Assembly.GetType(typeName) ?? typeof(UIButton).Assembly.GetType(typeName)
			?? throw new ArgumentException("no type " + typeName);
		Component target = PlayerLoop.FindLive(type, objectName) ?? throw new ArgumentException("no live " + typeName + (objectName == null ? "" : " on " + objectName));
		int n = parts.Length > 1 ? 1 : 0;
		MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.Where(m => m.Name == methodName && m.GetParameters().Length >= n && m.GetParameters().Count(p => !p.IsOptional) <= n)
			.OrderBy(m => m.GetParameters().Length).First();
		object[] args = method.GetParameters().Select((p, i) => i < n ? Convert.ChangeType(parts[1], p.ParameterType) : p.DefaultValue).ToArray();
		UICamera.selectedObject = target.gameObject;
		try { method.Invoke(target, args); }
		catch (TargetInvocationException e) { PlayerLoop.Report(e.InnerException); }
	}

	/// <summary>Sends OnClick to the active object of that name, as NGUI does to the object a touch lands on; else taps a playing movie's button of that instance name.</summary>
	static void Click(string name)
	{
		GameObject target = GameObject.Find(name);
		if (target == null && UnityEngine.Object.FindObjectsOfType<LWFObject>().Any(movie => movie.lwf != null && movie.lwf.PressButton(name))) return;
		if (target == null) throw new ArgumentException("no active object " + name);
		UICamera.selectedObject = target;
		target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>What the phone, the SDKs and the sound were asked since the last "calls", one a line; clears the records.</summary>
	static string Calls()
	{
		string text = string.Concat(AndroidDevice.Calls.Select(c => "device: " + c + "\n").Concat(SdkRecord.Calls.Select(c => "sdk: " + c + "\n"))
			.Concat(AudioSource.Played.Select(c => "sound: " + c + "\n")));
		AndroidDevice.Calls.Clear();
		SdkRecord.Clear();
		AudioSource.Played.Clear();
		return text;
	}

	/// <summary>The loaded scene, the shown dialogs, the text of every active label, the cards on show and the OnGUI controls.</summary>
	public static string Screen()
	{
		var text = new System.Text.StringBuilder();
		text.AppendLine("scene: " + Application.loadedLevelName);
		UIManager ui = UIManager.Instance;
		text.AppendLine("dialogs: " + (ui == null ? "" : string.Join(", ", ui.ShowingDialogList)));
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
			if (!string.IsNullOrEmpty(label.text)) text.AppendLine(label.name + ": " + label.text);
		// Each card by the picture a player sees: its face, or its back (a child card) while that is up.
		foreach (UI2DSprite card in UnityEngine.Object.FindObjectsOfType<UI2DSprite>())
			if (IsCard(card) && !IsCard(card.transform.parent.GetComponent<UI2DSprite>()))
				text.AppendLine(card.name + ": " + card.GetComponentsInChildren<UI2DSprite>().Last(IsCard).sprite2D.name);
		foreach (string s in GUI.Buttons) text.AppendLine("[" + s + "]");
		foreach (string s in GUI.Labels) text.AppendLine("gui: " + s);
		return text.ToString();
	}

	static bool IsCard(UI2DSprite image) { return image != null && image.isVisible && Scenes.Cards.Contains(image.sprite2D); }
}
