using System;
using UnityEngine;

/// <summary>
/// Sits on "Main Camera". PlayerPaddleController glides it toward the ball and back to idlePosition.
/// </summary>
public class CameraController : MonoBehaviour
{
	public Vector3 idlePosition;

	public Vector3 startPos;

	public Vector3 endPos;

	public bool shouldMove;

	public float moveTime;

	public float moveTimeMult;

	/// <summary>
	/// The trip takes distance/speed seconds, as AIPlayerController.MoveTo.
	/// </summary>
	public void MoveTo(Vector3 destination, float speed)
	{
		shouldMove = true;
		moveTime = 0f;
		endPos = destination;
		startPos = transform.position;
		moveTimeMult = speed / Vector3.Distance(startPos, endPos);
	}

	/// <summary>
	/// A target nearer than minDistance leaves the camera where it is.
	/// </summary>
	public void MoveTo(Vector3 destination, float speed, float minDistance)
	{
		if (Vector3.Distance(transform.position, destination) < minDistance)
		{
			return;
		}
		MoveTo(destination, speed);
	}

	private void FixedUpdate()
	{
		if (shouldMove)
		{
			moveTime += Time.fixedDeltaTime * moveTimeMult;
			if (moveTime >= 1f)
			{
				shouldMove = false;
			}
			// Smoothstep easing, as the AI player moves.
			float t = moveTime * moveTime * (3f - 2f * moveTime);
			transform.position = Vector3.Slerp(startPos, endPos, t);
		}
	}
}
