// Stand-in for UIToolkit's Easing: the curves the tweens use, each taking and giving 0..1.
using System;

public static class Easing
{
	public static class Linear
	{
		public static float easeIn(float t) { return t; }
		public static float easeOut(float t) { return t; }
		public static float easeInOut(float t) { return t; }
	}

	public static class Exponential
	{
		public static float easeIn(float t) { return t == 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1)); }
		public static float easeOut(float t) { return t == 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t); }
	}

	public static class Back
	{
		public static float easeIn(float t) { const float s = 1.70158f; return t * t * ((s + 1) * t - s); }
	}
}
