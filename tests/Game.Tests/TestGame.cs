// Test helper: starts the game the way the host does, in a data folder of its own, after putting
// every static field of the game and its stand-ins back to its first value.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

public sealed class TestGame : IDisposable
{
	static readonly Type[] engine = { typeof(PlayerLoop), typeof(Resources), typeof(UnityEngine.GUI), typeof(Input), typeof(Time), typeof(PlayerPrefs), typeof(Scenes) };
	static readonly List<Action> restore = Snapshot();
	public readonly string Dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	/// <summary>A fresh game: statics reset, an empty data folder, the boot scene built (unless start is false).</summary>
	public TestGame(bool start = true)
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Dir);
		Reset();
		if (start) PlayerLoop.LoadNow(Scene.Loading.ToString());
	}

	static void Reset()
	{
		PlayerLoop.Reset();
		foreach (Action a in restore) a();
		UnityEngine.Debug.enabled = false;
		Scenes.Register();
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

	public void Dispose()
	{
		PlayerLoop.Reset();
		try { Directory.Delete(Dir, true); } catch (IOException) { }
	}

	/// <summary>Records every static field of the game's and the stand-ins' types and how to put it back.</summary>
	static List<Action> Snapshot()
	{
		var actions = new List<Action>();
		foreach (Assembly asm in new[] { typeof(GameStart).Assembly, typeof(UIButton).Assembly })
			foreach (Type t in asm.GetTypes())
			{
				if (t.IsGenericTypeDefinition || engine.Contains(t) || t.IsDefined(typeof(CompilerGeneratedAttribute), true)) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsLiteral || f.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
					object first;
					try { first = f.GetValue(null); } catch (Exception) { continue; }
					object copy = Copy(first);
					if (!f.IsInitOnly) actions.Add(() => f.SetValue(null, Copy(copy)));
					else if (first is IList list) actions.Add(() => { list.Clear(); foreach (object o in (IEnumerable)copy) list.Add(o); });
					else if (first is IDictionary dict) actions.Add(() => { dict.Clear(); foreach (DictionaryEntry e in (IDictionary)copy) dict[e.Key] = e.Value; });
				}
			}
		return actions;
	}

	static object Copy(object value)
	{
		if (!(value is ICollection) || value is Array) return value is Array a ? a.Clone() : value;
		ConstructorInfo ctor = value.GetType().GetConstructors().FirstOrDefault(c => c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType.IsInstanceOfType(value));
		return ctor == null ? value : ctor.Invoke(new[] { value });
	}
}
