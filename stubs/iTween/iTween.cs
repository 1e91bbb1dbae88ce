// Stand-in for the iTween asset (class iTween): each tween is an iTween component added to the
// target object. It waits its delay, then runs on the frames' Update over "time" seconds of game
// time, applying the ease (ValueTo sends its value to "onupdate" each frame), sends "oncomplete"
// (with "oncompleteparams") to the object at the end, loops as asked, and removes itself when done. A new tween of the same kind on the same object
// stops the older one when it starts; Stop removes an object's tweens.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType { none, pingPong }

	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad,
		easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart,
		easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine,
		easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc,
		linear, spring,
		easeInBounce, easeOutBounce, easeInOutBounce,
		easeInBack, easeOutBack, easeInOutBack,
		easeInElastic, easeOutElastic, easeInOutElastic,
		punch
	}

	enum Kind { MoveTo, ScaleTo, ColorTo, ValueTo, PunchScale, ShakeScale }

	Kind kind;
	Hashtable args;
	float time, delay, elapsed;
	EaseType ease;
	LoopType loop;
	bool running, stopped, reverse;
	object from, to;
	Color[] fromColors;

	// ---- starting tweens ----

	/// <summary>Moves the object to "position" (world) over "time" seconds.</summary>
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.MoveTo, args); }

	/// <summary>Scales the object to "scale" (local scale).</summary>
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.ScaleTo, args); }

	/// <summary>Changes the colour of the object's renderers (its children's too) to "color".</summary>
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, Kind.ColorTo, args); }

	/// <summary>Runs a value from "from" to "to" (float, Vector3 or Color) and sends it to "onupdate" each frame.</summary>
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.ValueTo, args); }

	/// <summary>Pushes the scale out by "amount" and lets it wobble back to where it was.</summary>
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, Kind.PunchScale, args); }

	/// <summary>Shakes the scale at random by up to "amount", dying down to where it was.</summary>
	public static void ShakeScale(GameObject target, Hashtable args) { Launch(target, Kind.ShakeScale, args); }

	/// <summary>Removes every tween on the object.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>())
			t.Dispose();
	}

	/// <summary>A Hashtable from key, value, key, value...</summary>
	public static Hashtable Hash(params object[] keysAndValues)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
			table[keysAndValues[i]] = keysAndValues[i + 1];
		return table;
	}

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = (Hashtable)args.Clone();
		t.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		t.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		t.ease = args.ContainsKey("easetype") ? ToEnum<EaseType>(args["easetype"]) : EaseType.easeOutExpo;
		t.loop = args.ContainsKey("looptype") ? ToEnum<LoopType>(args["looptype"]) : LoopType.none;
	}

	/// <summary>Ease and loop types are given as the enum or by name.</summary>
	static T ToEnum<T>(object value) where T : struct
	{
		return value is T ? (T)value : (T)Enum.Parse(typeof(T), value.ToString(), true);
	}

	void Dispose()
	{
		stopped = true;
		Destroy(this);
	}

	// ---- running ----

	void Update()
	{
		if (stopped)
			return;
		if (!running)
		{
			delay -= Time.deltaTime;
			if (delay > 0f)
				return;
			Begin();
			elapsed = -delay;
		}
		else
			elapsed += Time.deltaTime;

		float percent = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		Apply(reverse ? 1f - percent : percent);
		if (kind == Kind.ValueTo && args.ContainsKey("onupdate"))
			Send((string)args["onupdate"], Current(reverse ? 1f - percent : percent));
		if (percent < 1f || stopped)
			return;

		if (loop == LoopType.none)
		{
			Dispose();
			if (args.ContainsKey("oncomplete"))
				Send((string)args["oncomplete"], args.ContainsKey("oncompleteparams") ? args["oncompleteparams"] : null);
			return;
		}
		elapsed = 0f;
		if (loop == LoopType.pingPong)
			reverse = !reverse;
	}

	/// <summary>Reads the start values once the delay is over and stops older tweens of the same kind.</summary>
	void Begin()
	{
		running = true;
		foreach (iTween other in GetComponents<iTween>())
			if (other != this && other.kind == kind && other.running && !other.stopped)
				other.Dispose();
		switch (kind)
		{
			case Kind.MoveTo:
				from = transform.position;
				to = (Vector3)args["position"];
				break;
			case Kind.ScaleTo:
				from = transform.localScale;
				to = (Vector3)args["scale"];
				break;
			case Kind.ColorTo:
				Renderer[] renderers = GetComponentsInChildren<Renderer>();
				fromColors = new Color[renderers.Length];
				for (int i = 0; i < renderers.Length; i++)
					fromColors[i] = renderers[i].material.color;
				to = (Color)args["color"];
				break;
			case Kind.ValueTo:
				from = args["from"];
				to = args["to"];
				break;
			case Kind.PunchScale:
			case Kind.ShakeScale:
				from = transform.localScale;
				to = (Vector3)args["amount"];
				break;
		}
	}

	/// <summary>The tweened value at a point of the run (0 start, 1 end).</summary>
	object Current(float percent)
	{
		float e = Ease(ease, percent);
		if (from is Color)
		{
			Color a = (Color)from, b = (Color)to;
			return new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e);
		}
		if (from is Vector3)
			return Vector3.LerpUnclamped((Vector3)from, (Vector3)to, e);
		float fa = Convert.ToSingle(from), fb = Convert.ToSingle(to);
		return fa + (fb - fa) * e;
	}

	void Apply(float percent)
	{
		switch (kind)
		{
			case Kind.MoveTo:
				transform.position = (Vector3)Current(percent);
				break;
			case Kind.ScaleTo:
				transform.localScale = (Vector3)Current(percent);
				break;
			case Kind.ColorTo:
				Renderer[] renderers = GetComponentsInChildren<Renderer>();
				for (int i = 0; i < renderers.Length && i < fromColors.Length; i++)
				{
					from = fromColors[i];
					renderers[i].material.color = (Color)Current(percent);
				}
				break;
			case Kind.PunchScale:
				transform.localScale = (Vector3)from + (Vector3)to * Punch(percent);
				break;
			case Kind.ShakeScale:
				Vector3 amount = (Vector3)to * (1f - percent);
				Vector3 shake = new Vector3(UnityEngine.Random.Range(-amount.x, amount.x), UnityEngine.Random.Range(-amount.y, amount.y), UnityEngine.Random.Range(-amount.z, amount.z));
				transform.localScale = percent >= 1f ? (Vector3)from : (Vector3)from + shake;
				break;
		}
	}

	// ---- curves ----

	/// <summary>Out and back with a dying wobble: 0 at both ends, about 0.8 at its first peak.</summary>
	static float Punch(float t)
	{
		return t >= 1f ? 0f : Mathf.Sin(t * 3f * Mathf.PI) * (1f - t);
	}

	static float BounceOut(float t)
	{
		const float n = 7.5625f, d = 2.75f;
		if (t < 1f / d)
			return n * t * t;
		if (t < 2f / d)
		{
			t -= 1.5f / d;
			return n * t * t + 0.75f;
		}
		if (t < 2.5f / d)
		{
			t -= 2.25f / d;
			return n * t * t + 0.9375f;
		}
		t -= 2.625f / d;
		return n * t * t + 0.984375f;
	}

	static float PowerIn(float t, float p) { return Mathf.Pow(t, p); }
	static float PowerOut(float t, float p) { return 1f - Mathf.Pow(1f - t, p); }
	static float PowerInOut(float t, float p) { return t < 0.5f ? Mathf.Pow(2f, p - 1f) * Mathf.Pow(t, p) : 1f - Mathf.Pow(-2f * t + 2f, p) / 2f; }

	/// <summary>How far along the way the value is at time fraction t (may overshoot for back, elastic, spring).</summary>
	static float Ease(EaseType type, float t)
	{
		const float back = 1.70158f, backInOut = back * 1.525f;
		const float elastic = 2f * Mathf.PI / 3f, elasticInOut = 2f * Mathf.PI / 4.5f;
		switch (type)
		{
			case EaseType.easeInQuad: return PowerIn(t, 2f);
			case EaseType.easeOutQuad: return PowerOut(t, 2f);
			case EaseType.easeInOutQuad: return PowerInOut(t, 2f);
			case EaseType.easeInCubic: return PowerIn(t, 3f);
			case EaseType.easeOutCubic: return PowerOut(t, 3f);
			case EaseType.easeInOutCubic: return PowerInOut(t, 3f);
			case EaseType.easeInQuart: return PowerIn(t, 4f);
			case EaseType.easeOutQuart: return PowerOut(t, 4f);
			case EaseType.easeInOutQuart: return PowerInOut(t, 4f);
			case EaseType.easeInQuint: return PowerIn(t, 5f);
			case EaseType.easeOutQuint: return PowerOut(t, 5f);
			case EaseType.easeInOutQuint: return PowerInOut(t, 5f);
			case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
			case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
			case EaseType.easeInOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
			case EaseType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * t - 10f);
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeInOutExpo:
				if (t <= 0f || t >= 1f)
					return t;
				return t < 0.5f ? Mathf.Pow(2f, 20f * t - 10f) / 2f : (2f - Mathf.Pow(2f, -20f * t + 10f)) / 2f;
			case EaseType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
			case EaseType.easeOutCirc: return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
			case EaseType.easeInOutCirc:
				return t < 0.5f ? (1f - Mathf.Sqrt(1f - 4f * t * t)) / 2f : (Mathf.Sqrt(1f - (-2f * t + 2f) * (-2f * t + 2f)) + 1f) / 2f;
			case EaseType.linear: return t;
			case EaseType.spring: return 1f - (1f - t) * Mathf.Cos(t * 3.5f * Mathf.PI);
			case EaseType.easeInBounce: return 1f - BounceOut(1f - t);
			case EaseType.easeOutBounce: return BounceOut(t);
			case EaseType.easeInOutBounce: return t < 0.5f ? (1f - BounceOut(1f - 2f * t)) / 2f : (1f + BounceOut(2f * t - 1f)) / 2f;
			case EaseType.easeInBack: return (back + 1f) * t * t * t - back * t * t;
			case EaseType.easeOutBack: return 1f + (back + 1f) * Mathf.Pow(t - 1f, 3f) + back * Mathf.Pow(t - 1f, 2f);
			case EaseType.easeInOutBack:
				return t < 0.5f
					? Mathf.Pow(2f * t, 2f) * ((backInOut + 1f) * 2f * t - backInOut) / 2f
					: (Mathf.Pow(2f * t - 2f, 2f) * ((backInOut + 1f) * (t * 2f - 2f) + backInOut) + 2f) / 2f;
			case EaseType.easeInElastic:
				if (t <= 0f || t >= 1f)
					return t;
				return -Mathf.Pow(2f, 10f * t - 10f) * Mathf.Sin((t * 10f - 10.75f) * elastic);
			case EaseType.easeOutElastic:
				if (t <= 0f || t >= 1f)
					return t;
				return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * elastic) + 1f;
			case EaseType.easeInOutElastic:
				if (t <= 0f || t >= 1f)
					return t;
				return t < 0.5f
					? -(Mathf.Pow(2f, 20f * t - 10f) * Mathf.Sin((20f * t - 11.125f) * elasticInOut)) / 2f
					: Mathf.Pow(2f, -20f * t + 10f) * Mathf.Sin((20f * t - 11.125f) * elasticInOut) / 2f + 1f;
			case EaseType.punch: return Punch(t);
		}
		return t;
	}

	/// <summary>Sends a callback by name to the tweened object.</summary>
	void Send(string method, object value)
	{
		if (value == null)
			gameObject.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		else
			gameObject.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}
}
