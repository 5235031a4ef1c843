// Stand-in for the LeanTween tweening library: a stand-in whose runner object (tweenEmpty) moves each tween
// linearly over its time in game time, sets the end value and runs onComplete; onUpdate gets each value.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
	internal GameObject go;
	internal int kind; // 0 move, 1 moveLocal, 2 rotateLocal
	internal Vector3 from, to;
	internal float time, passed;
	internal Action onComplete;
	internal Action<Vector3> onUpdate;

	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

	/// <summary>
	/// Only the Vector3 form of onUpdate exists here, while LeanTween's LTDescr also has
	/// setOnUpdate overloads for float and other value types.
	/// </summary>
	public LTDescr setOnUpdate(Action<Vector3> onUpdate) { this.onUpdate = onUpdate; return this; }
}

public class LeanTween : MonoBehaviour
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static GameObject runner;

	// The runner's object: while it is inactive the tweens wait.
	public static GameObject tweenEmpty { get { init(400); return runner; } }

	public static int maxSearch { get { return tweens.Count; } }

	/// <summary>
	/// The argument is ignored in this stub, while LeanTween uses it to size its pool of tweens.
	/// </summary>
	public static void init(int maxSimultaneousTweens)
	{
		if (runner != null) return;
		tweens.Clear();
		runner = new GameObject("~LeanTween");
		runner.AddComponent<LeanTween>();
		DontDestroyOnLoad(runner);
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, 0, gameObject.transform.position, to, time); }

	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, 1, gameObject.transform.localPosition, to, time); }

	public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, 2, gameObject.transform.localEulerAngles, to, time); }

	public static void cancel(GameObject gameObject)
	{
		for (int i = 0; i < tweens.Count; i++)
			if (tweens[i] != null && tweens[i].go == gameObject) tweens[i] = null;
	}

	public static void cancelAll(bool callComplete)
	{
		List<LTDescr> all = new List<LTDescr>(tweens);
		tweens.Clear();
		if (!callComplete) return;
		foreach (LTDescr d in all)
			if (d != null && d.onComplete != null) d.onComplete();
	}

	public static void removeTween(int i)
	{
		if (i >= 0 && i < tweens.Count) tweens[i] = null;
	}

	static LTDescr Add(GameObject go, int kind, Vector3 from, Vector3 to, float time)
	{
		init(400);
		LTDescr d = new LTDescr { go = go, kind = kind, from = from, to = to, time = time };
		tweens.Add(d);
		return d;
	}

	void Update()
	{
		for (int i = 0; i < tweens.Count; i++)
		{
			LTDescr d = tweens[i];
			if (d == null) continue;
			if (d.go == null) { tweens[i] = null; continue; }
			float f = Time.Progress(ref d.passed, d.time);
			Vector3 v = Vector3.Lerp(d.from, d.to, f);
			Transform t = d.go.transform;
			if (d.kind == 0) t.position = v;
			else if (d.kind == 1) t.localPosition = v;
			else t.localRotation = Quaternion.Euler(v);
			if (d.onUpdate != null) d.onUpdate(v);
			if (f < 1f || i >= tweens.Count || tweens[i] != d) continue;
			tweens[i] = null;
			if (d.onComplete != null) d.onComplete();
		}
		tweens.RemoveAll(d => d == null);
	}
}
