/*
 * Swipe directions as combinable bit flags, and the detection states waiting, failed and done.
 */
using System;

[Flags]
public enum SwipeDirection
{
	Left = 1,
	Right = 2,
	Horizontal = Left | Right,
	
	Up = 4,
	Down = 16,
	Vertical = Up | Down,
	
	All = Horizontal | Vertical
}

public enum SwipeDetectionStatus
{
	Waiting,
	Failed,
	Done
}
