// Stand-in for the iTween tweening library and its iTweenEvent component: a stand-in where MoveTo and
// ShakePosition run linearly in game time ("time", "delay", "islocal"), then send "oncomplete" as a message.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Hashtable args;
	bool shake, local, started;
	float time, delay, passed;
	Vector3 from, to, amount;
	int frames;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false); }

	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, true); }

	static void Launch(GameObject target, Hashtable args, bool shake)
	{
		// A new tween of the same kind replaces the one running on the object, as iTween does.
		foreach (iTween old in target.GetComponents<iTween>())
			if (old.shake == shake) { old.enabled = false; Destroy(old); }
		iTween tw = target.AddComponent<iTween>();
		tw.args = args;
		tw.shake = shake;
		tw.time = tw.Number("time", 1f);
		tw.delay = tw.Number("delay", 0f);
		tw.local = args.ContainsKey("islocal") && Convert.ToBoolean(args["islocal"]);
	}

	Vector3 Position
	{
		get { return local ? transform.localPosition : transform.position; }
		set { if (local) transform.localPosition = value; else transform.position = value; }
	}

	float Number(string key, float otherwise) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise; }

	Vector3 Axes(Vector3 v) { return new Vector3(Number("x", v.x), Number("y", v.y), Number("z", v.z)); }

	void Update()
	{
		float f = Time.Progress(ref passed, time, delay);
		if (passed < delay) return;
		if (!started)
		{
			started = true;
			from = Position;
			if (shake) amount = args["amount"] is Vector3 ? (Vector3)args["amount"] : Axes(Vector3.zero);
			else to = args["position"] is Vector3 ? (Vector3)args["position"] : Axes(from);
		}
		if (f < 1f)
		{
			// The shake swings to alternate sides, dying down over its time.
			float s = (++frames % 2 == 0 ? 1f : -1f) * (1f - f);
			Position = shake ? from + amount * s : Vector3.Lerp(from, to, f);
			return;
		}
		Position = shake ? from : to;
		enabled = false;
		Destroy(this);
		string method = args["oncomplete"] as string;
		if (string.IsNullOrEmpty(method)) return;
		GameObject receiver = args["oncompletetarget"] as GameObject;
		if (receiver == null) receiver = gameObject;
		if (args.ContainsKey("oncompleteparams")) receiver.SendMessage(method, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		else receiver.SendMessage(method, null, SendMessageOptions.DontRequireReceiver);
	}
}

public class iTweenEvent : MonoBehaviour
{
	public string tweenName = "";
	public Dictionary<string, object> Values = new Dictionary<string, object>();
	GameObject target;

	public void SetObjectTarget(GameObject target) { this.target = target; }

	// Runs the move its Values describe ("position" or "x"/"y"/"z", "time", "delay", "islocal", "oncomplete"...).
	public void Play()
	{
		Hashtable args = new Hashtable();
		foreach (KeyValuePair<string, object> kv in Values) args[kv.Key] = kv.Value;
		iTween.MoveTo(target != null ? target : gameObject, args);
	}
}
