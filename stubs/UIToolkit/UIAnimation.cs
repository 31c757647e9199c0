// Stand-in for UIToolkit's UIAnimation: a tween of an object's localPosition, localScale or alpha
// over scaled time, run once a frame by UIToolkit. A new tween of the same property replaces the old.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIAnimation
{
	static List<UIAnimation> running = new List<UIAnimation>();
	UIObject target;
	UIAnimationProperty property;
	Vector3 start, end;
	float duration, elapsed;
	Func<float, float> ease;

	internal UIAnimation(UIObject target, UIAnimationProperty property, Vector3 start, Vector3 end, float duration, Func<float, float> ease)
	{
		this.target = target;
		this.property = property;
		this.start = start;
		this.end = end;
		this.duration = duration;
		this.ease = ease;
		running.RemoveAll(a => a.target == target && a.property == property);
		running.Add(this);
		apply(start);
	}

	void apply(Vector3 value)
	{
		if (property == UIAnimationProperty.Position)
			target.localPosition = value;
		else if (property == UIAnimationProperty.Scale)
			target.localScale = value;
		else
		{
			Color c = target.color;
			c.a = value.x;
			target.color = c;
		}
	}

	internal static void tick(float deltaTime)
	{
		foreach (UIAnimation a in running.ToArray())
		{
			a.elapsed += deltaTime;
			float t = a.duration > 0 ? Math.Min(1f, a.elapsed / a.duration) : 1f;
			a.apply(a.start + (a.end - a.start) * a.ease(t));
			if (t >= 1)
				running.Remove(a);
		}
	}

	internal static void clear()
	{
		running.Clear();
	}
}
