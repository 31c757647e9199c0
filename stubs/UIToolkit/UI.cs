// Stand-in for UIToolkit's UI: the scale of points to screen pixels. 1 up to a 640-pixel-high screen
// (960 x 640), 2 from 1280 high, like the library's SD and HD art.
using System;
using UnityEngine;

public static class UI
{
	public static float scaleFactor
	{
		get { return Math.Max(1, Screen.height / 640); }
	}
}
