// Test helper: starts the game the way the host does, in a data folder of its own, after putting
// every static field of the game and its stand-ins back to its first value.
// Its static helpers serve every test file (global using static).
global using static TestGame;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

public sealed class TestGame : IDisposable
{
	static readonly Type[] engine = { typeof(PlayerLoop), typeof(Resources), typeof(UnityEngine.GUI), typeof(Input), typeof(Time), typeof(PlayerPrefs) };
	static readonly List<Type> types = typeof(GameStart).Assembly.GetTypes().Concat(typeof(UIButton).Assembly.GetTypes())
		.Where(t => !t.IsGenericTypeDefinition && !engine.Contains(t) && !t.IsDefined(typeof(CompilerGeneratedAttribute), true)).ToList();
	static List<Action> restore;
	/// <summary>The game server's stand-in, started once for the test run; each test starts with it empty.</summary>
	public static readonly GameServer Server = GameServer.Start(0);
	public readonly string Dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	/// <summary>A fresh game: statics reset, an empty data folder, the boot scene built (unless start is false).</summary>
	public TestGame(bool start = true)
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Dir);
		Server.Reset();
		Reset();
		if (start) PlayerLoop.LoadNow(Scene.Loading.ToString());
	}

	static void Reset()
	{
		PlayerLoop.Reset();
		ResetStatics();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.Url);
		UnityEngine.Debug.enabled = false;
		Scenes.Register();
	}

	/// <summary>
	/// Puts every static field of the game and its stand-ins back to its first value (recorded once,
	/// after the types' initializers ran), and has the tables' caches read the new data folder.
	/// </summary>
	static void ResetStatics()
	{
		if (restore == null) restore = Snapshot();
		else foreach (Action a in restore) a();
		ReloadTables();
	}

	static List<Action> Snapshot()
	{
		var actions = new List<Action>();
		foreach (Type t in types) RuntimeHelpers.RunClassConstructor(t.TypeHandle);
		foreach (Type t in types)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsLiteral) continue;
				object first = f.FieldType == typeof(SqliteDatabase) ? null : f.GetValue(null), copy = Copy(first);
				if (!f.IsInitOnly) actions.Add(() => f.SetValue(null, Copy(copy)));
				else if (first is IList list) actions.Add(() => { list.Clear(); foreach (object o in (IEnumerable)copy) list.Add(o); });
				else if (first is IDictionary dict) actions.Add(() => { dict.Clear(); foreach (DictionaryEntry e in (IDictionary)copy) dict[e.Key] = e.Value; });
			}
		return actions;
	}

	static object Copy(object value)
	{
		if (value is Array a) return a.Clone();
		if (!(value is ICollection)) return value;
		ConstructorInfo ctor = value.GetType().GetConstructors().FirstOrDefault(c => c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType.IsInstanceOfType(value));
		return ctor == null ? value : ctor.Invoke(new[] { value });
	}

	/// <summary>The tables' caches (one CRUD per table, shared by the services) read the database again.</summary>
	static void ReloadTables()
	{
		const BindingFlags inst = BindingFlags.Instance | BindingFlags.NonPublic;
		foreach (object crud in ((IDictionary)typeof(CRUDFactory).GetField("dic", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Values.Cast<object>().Distinct())
		{
			Type t = crud.GetType();
			while (!t.IsGenericType || t.GetGenericTypeDefinition() != typeof(CRUD<>)) t = t.BaseType;
			((IDictionary)t.GetField("dict", inst).GetValue(crud)).Clear();
			t.GetField("inited", inst).SetValue(crud, false);
			t.GetField("onChange", inst).SetValue(crud, null);
			t.GetMethod("SetTableName").Invoke(crud, new object[] { ((GotTableName)crud).GetTableName() });
		}
	}

	/// <summary>Quits and starts again on the same data folder, as a second run of the host would.</summary>
	public void Restart()
	{
		PlayerLoop.Quit();
		Reset();
		PlayerLoop.LoadNow(Scene.Loading.ToString());
	}

	public string Do(string command) { return Program.Run(command); }
	public void Wait(float seconds) { PlayerLoop.Run(seconds); }
	public string Screen() { return Program.Screen(); }
	public string Scene_ { get { return Application.loadedLevelName; } }
	public T Find<T>() where T : Component { return (T)PlayerLoop.FindLive(typeof(T)); }

	/// <summary>Waits up to a limit for a condition, a frame at a time.</summary>
	public bool WaitFor(Func<bool> condition, float seconds = 10)
	{
		for (int i = 0; i < seconds * 30 && !condition(); i++) PlayerLoop.Frame();
		return condition();
	}

	/// <summary>A first run (tutorial on) on Top, the promotion gate cleared so gated calls reach the server (host: "tap SDKsOnOffManager.set_isPromotion False").</summary>
	public static TestGame FirstRun()
	{
		var game = new TestGame();
		game.Wait(2);
		SDKsOnOffManager.instance.isPromotion = false;
		return game;
	}

	/// <summary>
	/// A game past the tutorial (tutorial and opening off, then the given PlayerPrefs pairs), its save changed
	/// by setup before the start, two seconds after the start: on Top, or on Mypage when a raid is due.
	/// </summary>
	public static TestGame PastTheTutorial(Action setup = null, params string[] prefs)
	{
		var game = new TestGame(false);
		PlayerPrefs.SetString("tutorial", "off");
		PlayerPrefs.SetString("opening", "off");
		for (int i = 0; i < prefs.Length; i += 2) PlayerPrefs.SetString(prefs[i], prefs[i + 1]);
		if (setup != null) setup();
		PlayerLoop.LoadNow(Scene.Loading.ToString());
		game.Wait(2);
		return game;
	}

	/// <summary>PastTheTutorial, then on to Mypage (unless a due raid went there) and two seconds there.</summary>
	public static TestGame AtMypage(Action setup = null, params string[] prefs)
	{
		TestGame game = PastTheTutorial(setup, prefs);
		if (game.Scene_ != "Mypage") game.Do("tap ToppageController.ToMyPage");
		game.Wait(2);
		Assert.Equal("Mypage", game.Scene_);
		return game;
	}

	/// <summary>The PlayerPrefs pair of a raid due a minute ago (the start then goes straight to Mypage).</summary>
	public static string[] RaidDue { get { return new[] { "next_event", DateTime.Now.AddMinutes(-1).ToString() }; } }

	/// <summary>Changes the saved UserInfo and saves it.</summary>
	public static void SaveUser(Action<UserInfo> change) { UserInfo u = UserInfoService.GetUserInfo(); change(u); UserInfoService.SaveUserInfo(u, false); }
	/// <summary>Saves that many soldiers.</summary>
	public static void SetSoldiers(long n) { SaveUser(u => u.Soldiers = n); }
	/// <summary>Whether the dialog is in the showing list.</summary>
	public static bool Showing(DialogName name) { return UIManager.Instance.ShowingDialogList.Contains(name); }
	/// <summary>The text of the UILabel on the named object.</summary>
	public static string Label(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }
	/// <summary>Asserts the game has thrown nothing, listing what it threw.</summary>
	public static void NoExceptions() { Assert.True(PlayerLoop.Exceptions.Count == 0, string.Join("\n", PlayerLoop.Exceptions)); }

	/// <summary>Seeds both random sources the battles draw from (the engine's and ProportionValue's).</summary>
	public static void Seed(int seed)
	{
		UnityEngine.Random.InitState(seed);
		typeof(ProportionValue).GetField("random", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new System.Random(seed));
	}

	/// <summary>Runs body with the local clock at the given hour (through the time zone), as the game reads DateTime.Now.</summary>
	public static void AtHour(int hour, Action body)
	{
		string old = Environment.GetEnvironmentVariable("TZ");
		int offset = ((hour - DateTime.UtcNow.Hour) % 24 + 36) % 24 - 12;
		Environment.SetEnvironmentVariable("TZ", offset <= 0 ? "Etc/GMT+" + -offset : "Etc/GMT-" + offset);
		TimeZoneInfo.ClearCachedData();
		try { Assert.Equal(hour, DateTime.Now.Hour); body(); }
		finally { Environment.SetEnvironmentVariable("TZ", old); TimeZoneInfo.ClearCachedData(); }
	}

	public void Dispose()
	{
		PlayerLoop.Reset();
		try { Directory.Delete(Dir, true); } catch (IOException) { }
	}
}
