// Stand-in for the NGUI asset's tweens (UITweener, TweenColor) and EventDelegate: a tween runs
// while enabled, moves its value from `from` to `to` over `duration` seconds of game time, then
// disables itself and runs its onFinished delegates.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float factor;
	bool forward = true;

	protected abstract void OnUpdate(float factor);

	void Update()
	{
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		factor = Mathf.Clamp01(factor + (forward ? step : -step));
		OnUpdate(factor);
		if (forward ? factor >= 1f : factor <= 0f)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	public void ResetToBeginning()
	{
		factor = forward ? 0f : 1f;
		OnUpdate(factor);
	}

	public void Play(bool playForward)
	{
		forward = playForward;
		enabled = true;
	}

	public void PlayForward() { Play(true); }
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	/// <summary>The colour of the widget on this object.</summary>
	public Color value
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : from; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; }
	}

	protected override void OnUpdate(float factor) { value = Color.Lerp(from, to, factor); }
}

public class EventDelegate
{
	MonoBehaviour target;
	string methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	/// <summary>Calls the target's method by name; a destroyed target is skipped.</summary>
	public bool Execute()
	{
		if (target == null)
			return false;
		UnityEngine.Engine.Call(target, methodName);
		return true;
	}

	/// <summary>Runs each delegate in turn; the list may change while it runs.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		for (int i = 0; i < list.Count; i++)
			list[i].Execute();
	}
}
