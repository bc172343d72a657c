// Stand-in for the LeanTween tween library: a small working replacement covering only the calls the
// game makes (scale, scaleX, scaleY, moveLocal, rotateLocal, rotateAroundLocal, alpha, color,
// delayedCall; setLoopPingPong, setRepeat, setEase, setDelay). Tweens are advanced each frame on
// scaled time by an updater object that is created on first use and kept across scene loads.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType { linear, easeOutBack, easeInOutSine }

public static class LeanTween
{
	static LeanTweenUpdater updater;
	static readonly List<LTDescr> active = new List<LTDescr>();
	// Tweens made during a frame join on the next frame, whatever the order of the Updates.
	static readonly List<LTDescr> pending = new List<LTDescr>();

	public static LTDescr scale(GameObject go, Vector3 to, float time) { return Add(new LTDescr(LTDescr.Kind.Scale, go, to, time)); }
	public static LTDescr scaleX(GameObject go, float to, float time) { return Add(new LTDescr(LTDescr.Kind.ScaleX, go, new Vector3(to, 0, 0), time)); }
	public static LTDescr scaleY(GameObject go, float to, float time) { return Add(new LTDescr(LTDescr.Kind.ScaleY, go, new Vector3(to, 0, 0), time)); }
	public static LTDescr moveLocal(GameObject go, Vector3 to, float time) { return Add(new LTDescr(LTDescr.Kind.MoveLocal, go, to, time)); }
	public static LTDescr rotateLocal(GameObject go, Vector3 eulerTo, float time) { return Add(new LTDescr(LTDescr.Kind.RotateLocal, go, eulerTo, time)); }

	public static LTDescr rotateAroundLocal(GameObject go, Vector3 axis, float addDegrees, float time)
	{
		return Add(new LTDescr(LTDescr.Kind.RotateAround, go, new Vector3(axis.x * addDegrees, axis.y * addDegrees, axis.z * addDegrees), time));
	}

	/// <summary>Fades the SpriteRenderer's colour alpha, or the UI Image's when there is no SpriteRenderer.</summary>
	public static LTDescr alpha(GameObject go, float to, float time) { return Add(new LTDescr(LTDescr.Kind.Alpha, go, new Vector3(to, 0, 0), time)); }

	/// <summary>Blends the SpriteRenderer's colour (or the UI Image's) to <paramref name="to"/>, alpha included.</summary>
	public static LTDescr color(GameObject go, Color to, float time)
	{
		var d = new LTDescr(LTDescr.Kind.Color, go, new Vector3(0, 0, 0), time);
		d.toC = to;
		return Add(d);
	}

	/// <summary>Calls <paramref name="callback"/> after <paramref name="delay"/> seconds (with setRepeat(n): n times, one delay apart).</summary>
	public static LTDescr delayedCall(float delay, Action callback)
	{
		var d = new LTDescr(LTDescr.Kind.Call, null, new Vector3(0, 0, 0), delay);
		d.callback = callback;
		return Add(d);
	}

	static LTDescr Add(LTDescr d)
	{
		// A destroyed updater (e.g. the host reset the engine) takes its tweens with it.
		if (updater == null) {
			active.Clear();
			pending.Clear();
			var go = new GameObject("LeanTween");
			updater = go.AddComponent<LeanTweenUpdater>();
			UnityEngine.Object.DontDestroyOnLoad(go);
		}
		pending.Add(d);
		return d;
	}

	internal static void Tick(LeanTweenUpdater from, float dt)
	{
		if (!ReferenceEquals(from, updater)) return;
		Exception first = null;
		foreach (var d in active.ToArray()) {
			bool done;
			try { done = d.Advance(dt); }
			catch (Exception e) { done = true; first ??= e; } // a failing tween is dropped
			if (done) active.Remove(d);
		}
		active.AddRange(pending);
		pending.Clear();
		// Let the engine log the exception as it does for any Update, after all tweens had their turn.
		if (first != null) ExceptionDispatchInfo.Capture(first).Throw();
	}
}

/// <summary>The updater object's component: advances every tween once per frame.</summary>
internal sealed class LeanTweenUpdater : MonoBehaviour
{
	public void Update() { LeanTween.Tick(this, Time.deltaTime); }
}

public class LTDescr
{
	internal enum Kind { Scale, ScaleX, ScaleY, MoveLocal, RotateLocal, RotateAround, Alpha, Color, Call }

	const float Eps = 1e-5f;
	readonly Kind kind;
	readonly GameObject target;     // null for delayedCall
	readonly float time;
	Vector3 toV, fromV, lerpTo;     // vectors; for ScaleX/ScaleY/Alpha only x is used
	internal Color toC;
	Color fromC;
	internal Action callback;
	float delay, elapsed;
	int loops = 1, done;            // loops < 0: endless
	bool repeatSet, pingPong, started, back;
	LeanTweenType ease = LeanTweenType.linear;
	SpriteRenderer sprite;
	Image image;

	internal LTDescr(Kind kind, GameObject target, Vector3 to, float time)
	{
		this.kind = kind; this.target = target; toV = to; this.time = Math.Max(0f, time);
	}

	/// <summary>Goes to the target and back, forever unless setRepeat gives the number of round trips.</summary>
	public LTDescr setLoopPingPong() { pingPong = true; if (!repeatSet) loops = -1; return this; }

	/// <summary>Number of loops (round trips when ping-pong; calls for delayedCall). Negative: endless.</summary>
	public LTDescr setRepeat(int count) { repeatSet = true; loops = count == 0 ? 1 : count; return this; }

	public LTDescr setEase(LeanTweenType type) { ease = type; return this; }

	public LTDescr setDelay(float seconds) { delay = seconds; return this; }

	/// <summary>Moves the tween on by dt seconds; true when it has ended.</summary>
	internal bool Advance(float dt)
	{
		if (kind != Kind.Call && target == null) return true;
		if (!started) {
			delay -= dt;
			if (delay > 0) return false;
			dt = -delay;
			started = true;
			ReadStart();
		}
		elapsed += dt;
		while (elapsed + Eps >= time) {
			elapsed = Math.Max(0f, elapsed - time);
			// End of a leg.
			if (pingPong && !back) {
				SetExact(toV, toC);
				back = true;
			} else {
				if (kind == Kind.Call) callback?.Invoke();
				back = false;
				done++;
				bool last = loops >= 0 && done >= loops;
				if (pingPong || last) SetExact(pingPong ? fromV : toV, pingPong ? fromC : toC);
				if (last) return true;
				if (kind != Kind.Call && target == null) return true;
			}
			if (time <= 0) return false; // zero-length legs: at most one per frame
		}
		float p = Ease(time <= 0 ? 1 : elapsed / time);
		Apply(back ? 1 - p : p);
		return false;
	}

	float Ease(float p)
	{
		switch (ease) {
			case LeanTweenType.easeOutBack:
				const float c1 = 1.70158f, c3 = c1 + 1;
				float q = p - 1;
				return 1 + c3 * q * q * q + c1 * q * q;
			case LeanTweenType.easeInOutSine:
				return (float)(-(Math.Cos(Math.PI * p) - 1) / 2);
			default:
				return p;
		}
	}

	void ReadStart()
	{
		if (kind == Kind.Call) return;
		Transform t = target.transform;
		switch (kind) {
			case Kind.Scale: fromV = t.localScale; break;
			case Kind.ScaleX: fromV = new Vector3(t.localScale.x, 0, 0); break;
			case Kind.ScaleY: fromV = new Vector3(t.localScale.y, 0, 0); break;
			case Kind.MoveLocal: fromV = t.localPosition; break;
			case Kind.RotateLocal:
				fromV = t.localEulerAngles;
				// Turn the shorter way round to the target angles.
				lerpTo = new Vector3(fromV.x + Turn(fromV.x, toV.x), fromV.y + Turn(fromV.y, toV.y), fromV.z + Turn(fromV.z, toV.z));
				return;
			case Kind.RotateAround:
				fromV = t.localEulerAngles;
				toV = new Vector3(fromV.x + toV.x, fromV.y + toV.y, fromV.z + toV.z);
				break;
			case Kind.Alpha:
			case Kind.Color:
				sprite = target.GetComponent<SpriteRenderer>();
				if (sprite == null) image = target.GetComponent<Image>();
				fromC = GetColor();
				fromV = new Vector3(fromC.a, 0, 0);
				if (kind == Kind.Alpha) toC = new Color(fromC.r, fromC.g, fromC.b, toV.x);
				break;
		}
		lerpTo = toV;
	}

	static float Turn(float from, float to)
	{
		float d = (to - from) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	static float Lerp(float a, float b, float p) { return a + (b - a) * p; }

	void Apply(float p)
	{
		if (kind == Kind.Call) return;
		Vector3 v = new Vector3(Lerp(fromV.x, lerpTo.x, p), Lerp(fromV.y, lerpTo.y, p), Lerp(fromV.z, lerpTo.z, p));
		Color c = new Color(Lerp(fromC.r, toC.r, p), Lerp(fromC.g, toC.g, p), Lerp(fromC.b, toC.b, p), Lerp(fromC.a, toC.a, p));
		SetExact(v, c);
	}

	void SetExact(Vector3 v, Color c)
	{
		if (kind == Kind.Call || target == null) return;
		Transform t = target.transform;
		Vector3 s;
		switch (kind) {
			case Kind.Scale: t.localScale = v; break;
			case Kind.ScaleX: s = t.localScale; t.localScale = new Vector3(v.x, s.y, s.z); break;
			case Kind.ScaleY: s = t.localScale; t.localScale = new Vector3(s.x, v.x, s.z); break;
			case Kind.MoveLocal: t.localPosition = v; break;
			case Kind.RotateLocal:
			case Kind.RotateAround: t.localEulerAngles = v; break;
			case Kind.Alpha: Color now = GetColor(); SetColor(new Color(now.r, now.g, now.b, c.a)); break;
			case Kind.Color: SetColor(c); break;
		}
	}

	Color GetColor()
	{
		if (sprite != null) return sprite.color;
		if (image != null) return image.color;
		return new Color(1, 1, 1, 1);
	}

	void SetColor(Color c)
	{
		if (sprite != null) sprite.color = c;
		else if (image != null) image.color = c;
	}
}
