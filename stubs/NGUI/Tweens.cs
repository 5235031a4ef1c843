// Stand-in for NGUI's tweeners (TweenColor, TweenAlpha, TweenPosition, TweenScale, TweenRotation): a stand-in
// that moves the value from where it is to the end value over the duration in game time, then disables itself.
using UnityEngine;

/// <summary>
/// NGUI's UITweener also has delays, easing curves, repeat styles and finish callbacks, and this
/// stub has only the duration.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	float duration;
	float elapsed;

	protected abstract void Sample(float f);

	protected static T Prepare<T>(GameObject go, float duration) where T : UITweener
	{
		T tw = go.GetComponent<T>();
		if (tw == null) tw = go.AddComponent<T>();
		tw.duration = duration;
		tw.elapsed = 0f;
		tw.enabled = true;
		return tw;
	}

	protected T Run<T>() where T : UITweener
	{
		if (duration <= 0f) { Sample(1f); enabled = false; }
		return (T)this;
	}

	/// <summary>
	/// NGUI's tweeners ignore Time.timeScale by default, while this one advances with game time.
	/// </summary>
	protected void Update()
	{
		float f = Time.Progress(ref elapsed, duration);
		Sample(f);
		if (f >= 1f) enabled = false;
	}
}

public class TweenColor : UITweener
{
	Color from, to;

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tw = Prepare<TweenColor>(go, duration);
		UIWidget w = go.GetComponent<UIWidget>();
		tw.from = w != null ? w.color : color;
		tw.to = color;
		return tw.Run<TweenColor>();
	}

	protected override void Sample(float f)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = Color.Lerp(from, to, f);
	}
}

public class TweenAlpha : UITweener
{
	float from, to;

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tw = Prepare<TweenAlpha>(go, duration);
		UIPanel p = go.GetComponent<UIPanel>();
		UIWidget w = go.GetComponent<UIWidget>();
		tw.from = p != null ? p.alpha : w != null ? w.color.a : alpha;
		tw.to = alpha;
		return tw.Run<TweenAlpha>();
	}

	protected override void Sample(float f)
	{
		float a = Mathf.Lerp(from, to, f);
		UIPanel p = GetComponent<UIPanel>();
		if (p != null) { p.alpha = a; return; }
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) { Color c = w.color; c.a = a; w.color = c; }
	}
}

public class TweenPosition : UITweener
{
	Vector3 from, to;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tw = Prepare<TweenPosition>(go, duration);
		tw.from = go.transform.localPosition;
		tw.to = pos;
		return tw.Run<TweenPosition>();
	}

	protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
	Vector3 from, to;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tw = Prepare<TweenScale>(go, duration);
		tw.from = go.transform.localScale;
		tw.to = scale;
		return tw.Run<TweenScale>();
	}

	protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenRotation : UITweener
{
	Quaternion from, to;

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation tw = Prepare<TweenRotation>(go, duration);
		tw.from = go.transform.localRotation;
		tw.to = rot;
		return tw.Run<TweenRotation>();
	}

	protected override void Sample(float f) { transform.localRotation = Quaternion.Slerp(from, to, f); }
}
