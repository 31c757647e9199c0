/*
 * Drives a computer-controlled table-tennis player. SetDifficulty fills the random ranges for shot
 * target, height, side spin and movement speed, and the physics callbacks then draw from them. For
 * a serve, StartServe freezes the ball, ServeUpdate slides the player and ball toward a serve spot
 * each frame, and TakeServe launches the ball once the player arrives. During a rally,
 * OnBecomeActivePlayer moves toward a predicted return point, and OnTriggerEnter returns the ball
 * into a random region of the other half before drifting back toward an idle spot. MoveTo only
 * records a start, an end and a rate; FixedUpdate performs the eased move, and it stays idle while
 * isInServe is set.
 */
using System;
using UnityEngine;

public class AIPlayerController : PlayerBase
{
	/// <summary>
	/// Seconds left during which OnTriggerEnter ignores the ball. It is set to 0.5 after each hit
	/// or serve and counted down in Update.
	/// </summary>
	public float inactivityTimeout;

	/// <summary>
	/// While true, FixedUpdate skips movement and ServeUpdate walks toward servePosition; TakeServe
	/// clears it.
	/// </summary>
	public bool isInServe;

	public Vector3 servePosition;

	public PositionBounds positionBounds;

	public Vector3 returnPosition;

	public Vector3 idlePosition;

	/// <summary>
	/// Height that every SetPosition call forces, whatever y the target had.
	/// </summary>
	public float playerY = 5.67f;

	/// <summary>
	/// Vertical part of the spin vector given to each shot; SetDifficulty sets it per level.
	/// </summary>
	private float spiny = -6f;

	private MinMaxRange xspinRange;

	private MinMaxRegion kickRegion;

	private MinMaxRange heightRange;

	private MinMaxRange speedRange;

	private MinMaxRange predictSpin;

	public Vector3 startPos;

	public Vector3 endPos;

	public bool shouldMove;

	/// <summary>
	/// Progress from 0 to 1 along the current move; moveTimeMult is the progress per second.
	/// </summary>
	public float moveTime;

	public float moveTimeMult;

	public float speed = 25f;

	/// <summary>
	/// Progress runs at speed / distance per second, so the move lasts distance / speed seconds: 2
	/// units at speed 8 take 0.25 s. A zero distance gives an infinite rate, which FixedUpdate caps
	/// at 1 on its next step. The start is the current position, so a new call mid-move restarts
	/// from wherever the player is.
	/// </summary>
	private void MoveTo(Vector3 destination, float speed)
	{
		shouldMove = true;
		moveTime = 0f;
		endPos = destination;
		startPos = myTransform.position;
		moveTimeMult = speed / Vector3.Distance(startPos, endPos);
	}

	/// <summary>
	/// Bounds mirror onto whichever half of z the player starts in. With the player at negative z
	/// and a length of 10, z spans -1 to -12 and the idle spot sits at z = -5; x spans 1.5 table
	/// widths either side of centre.
	/// </summary>
	private void Awake()
	{
		Init();
		positionBounds = new PositionBounds();
		float y = myTransform.position.y;
		float side = Mathf.Sign(myTransform.position.z);
		positionBounds.min = new Vector3(-table.width * 1.5f, y, side * table.length * 0.1f);
		positionBounds.max = new Vector3(table.width * 1.5f, y, side * table.length * 1.2f);
		positionBounds.idlePos = new Vector3(0f, y, side * table.length * 0.5f);
		idlePosition = positionBounds.idlePos;
	}

	/// <summary>
	/// Any item other than medium or hard falls through to the easy settings. Harder levels widen
	/// the target region, raise side spin and move speed, and use a stronger negative spiny; hard
	/// also narrows maxPaddleRotation from 30 to 20.
	/// </summary>
	public void SetDifficulty(PlayerInventory.Item difficulty)
	{
		// These defaults are overwritten by every case, except spiny, which easy keeps.
		spiny = -6f;
		float halfWidth = table.width * 0.4f;
		// kickRegion z values are positive here and get mirrored onto the opponent's half at shot
		// time.
		kickRegion = new MinMaxRegion(new Vector3(-halfWidth, table.topY, table.length * 0.2f), new Vector3(halfWidth, table.topY, table.length * 0.45f));
		heightRange = new MinMaxRange(2.4f, 3.2f);
		speedRange = new MinMaxRange(6.5f, 8f);
		xspinRange = new MinMaxRange(0f, 0f);
		predictSpin = new MinMaxRange(0.5f, 0.5f);
		switch (difficulty)
		{
		case PlayerInventory.Item.EasyModeItem:
		default:
			speed = 7.5f;
			maxPaddleRotation = 30f;
			speedRange = new MinMaxRange(4.5f, 7.5f);
			heightRange = new MinMaxRange(2.4f, 2.9f);
			predictSpin = new MinMaxRange(0.3f, 0.7f);
			halfWidth = table.width * 0.35f;
			xspinRange = new MinMaxRange(0f, 6f);
			kickRegion = new MinMaxRegion(new Vector3(-halfWidth, table.topY, table.length * 0.1f), new Vector3(halfWidth, table.topY, table.length * 0.25f));
			break;
		case PlayerInventory.Item.MediumModeItem:
			speed = 9f;
			maxPaddleRotation = 30f;
			speedRange = new MinMaxRange(5f, 8f);
			heightRange = new MinMaxRange(2.2f, 2.7f);
			halfWidth = table.width * 0.45f;
			xspinRange = new MinMaxRange(2f, 13f);
			kickRegion = new MinMaxRegion(new Vector3(-halfWidth, table.topY, table.length * 0.15f), new Vector3(halfWidth, table.topY, table.length * 0.4f));
			predictSpin = new MinMaxRange(0.5f, 0.9f);
			spiny = -8f;
			break;
		case PlayerInventory.Item.HardModeItem:
			speed = 10.5f;
			maxPaddleRotation = 20f;
			speedRange = new MinMaxRange(6.25f, 9.8f);
			heightRange = new MinMaxRange(2.55f, 3.5f);
			halfWidth = table.width * 0.5f;
			kickRegion = new MinMaxRegion(new Vector3(-halfWidth, table.topY, table.length * 0.15f), new Vector3(halfWidth, table.topY, table.length * 0.48f));
			predictSpin = new MinMaxRange(0.5f, 1f);
			xspinRange = new MinMaxRange(7f, 16f);
			spiny = -12.5f;
			break;
		}
	}

	public override void OnBecomeActivePlayer()
	{
		// Blends the apex that accounts for side spin with the one that ignores it. A weight near
		// 1 trusts the spin-aware point, and easy's 0.3–0.7 range reads spin less reliably than
		// hard's 0.5–1.
		float spinWeight = Mathf.Clamp01(predictSpin.RandomInRange());
		Vector3 apex = ball.script.highestPositionAfterRebound * spinWeight + ball.script.seemingHighestPositionAfterRebound * (1f - spinWeight);
		Vector3 landing = ball.script.landingPosition;
		float dz = apex.z - landing.z;
		float dx = apex.x - landing.x;
		// The player stands on the line from the bounce point toward the apex: 0.2 stops short and
		// 1.1 overshoots. With landing x 0, z 2 and apex x 1, z 4, a fraction of 0.5 gives x 0.5,
		// z 3. apex.y is ignored.
		float fraction = UnityEngine.Random.Range(0.2f, 1.1f);
		returnPosition.z = landing.z + dz * fraction;
		returnPosition.x = landing.x + dx * fraction;
		returnPosition.y = myTransform.position.y;
		MoveTo(returnPosition, speedRange.RandomInRange());
	}

	public override void StartServe()
	{
		isInServe = true;
		// Kinematic keeps the ball from falling while the player walks to the serve spot.
		ball.script.MakeKinematic(true);
		servePosition = new Vector3(0f, myTransform.position.y, 0f);
		// Serve x is random within 40% of the width either side of centre; z is half the table
		// length on the player's own side.
		servePosition.x = UnityEngine.Random.Range(-table.width * 0.4f, table.width * 0.4f);
		servePosition.z = Mathf.Sign(myTransform.position.z) * table.length / 2f;
	}

	public override void ReceiveServe()
	{
		MoveTo(idlePosition, speed);
	}

	private void Update()
	{
		// Counts down to zero or slightly below; OnTriggerEnter only checks for > 0.
		if (inactivityTimeout > 0f)
		{
			inactivityTimeout -= Time.deltaTime;
		}
		ServeUpdate();
	}

	private void SetPosition(Vector3 pos)
	{
		pos.y = playerY;
		myTransform.position = pos;
		setRotationFromPosition(pos);
	}

	private void ServeUpdate()
	{
		if (!isInServe)
		{
			return;
		}
		// Slerp by a fraction of Time.deltaTime closes only part of the remaining gap each frame,
		// so the approach slows near the target and the 0.1 threshold below is what ends it.
		SetPosition(Vector3.Slerp(myTransform.position, servePosition, Time.deltaTime));
		// The ball follows the player's x so it stays in line with the paddle during the walk.
		Vector3 position = ball.transform.position;
		position.x = myTransform.position.x;
		ball.transform.position = position;
		if (Vector3.Distance(myTransform.position, servePosition) < 0.1f)
		{
			StartCoroutine("TakeServe");
		}
	}

	private System.Collections.IEnumerator TakeServe()
	{
		ball.script.MakeKinematic(false);
		yield return new WaitForFixedUpdate();
		// Frames without a fixed step may have started more than one; the first to resume serves.
		if (!isInServe)
		{
			yield break;
		}

		Vector3 target = kickRegion.RandomInRegion();
		// Negating by the player's z sign puts the target on the opposite half: a player at z > 0
		// aims at negative z.
		target.z = -Mathf.Sign(myTransform.position.z) * target.z;

		// Side spin takes the sign opposite to the target's x, so a target at x 0.3 gets negative
		// x spin.
		float xSpin = -Mathf.Sign(target.x) * xspinRange.RandomInRange();

		Vector3 spin = new Vector3(xSpin, spiny, 0f);
		float height = 3f;
		// Serves use a fixed apex height of 3 and half the spin of a rally shot.
		ServeBall(target, height, spin * 0.5f);
		// The 0.5 s timeout stops the trigger from returning the ball this player has just served.
		inactivityTimeout = 0.5f;
		isInServe = false;
	}

	private void FixedUpdate()
	{
		if (isInServe)
		{
			return;
		}
		if (shouldMove)
		{
			moveTime += Time.fixedDeltaTime * moveTimeMult;
			if (moveTime >= 1f)
			{
				moveTime = 1f;
				shouldMove = false;
			}
			// Smoothstep easing: progress 0.5 maps to 0.5 and 0.25 to 0.15625, so the move starts
			// and ends slowly.
			float t = moveTime * moveTime * (3f - 2f * moveTime);
			SetPosition(Vector3.Slerp(startPos, endPos, t));
		}
	}

	private void OnTriggerEnter(Collider colider)
	{
		if (inactivityTimeout > 0f) return;

		// Returns only a ball in play after match.ballHitOpponentSide is set, and only while this
		// player is the active one or there is none.
		if (colider.gameObject.name != "Ball" || isInServe || !match.isBallInGame || !match.ballHitOpponentSide || (match.activePlayer != null && match.activePlayer.gameObject != gameObject)) return;

		Vector3 target = kickRegion.RandomInRegion();
		target.z = -Mathf.Sign(myTransform.position.z) * target.z;

		float height = heightRange.RandomInRange();
		float xSpin = 0f;
		// Side spin applies only to short targets within a quarter of the table length from z = 0.
		// The easy region's 0.1–0.25 depth nearly always qualifies; the hard region's 0.15–0.48
		// qualifies only in part.
		if (Mathf.Abs(target.z) < 0.25f * table.length)
		{
			xSpin = -Mathf.Sign(target.x) * xspinRange.RandomInRange();
		}
		Vector3 spin = new Vector3(xSpin, spiny, 0f);

		KickBall(target, height, spin);
		ball.script.ShowMarker(ball.script.landingPosition);
		inactivityTimeout = 0.5f;
		// The new idle spot starts from the default and moves a random 0–90% of the way toward
		// where the player hit from, on each axis separately: from idle x 0 toward player x 2, a
		// draw of 0.5 gives x 1.
		idlePosition = positionBounds.idlePos;
		idlePosition.x += UnityEngine.Random.Range(0f, 0.9f) * (myTransform.position.x - idlePosition.x);
		idlePosition.z += UnityEngine.Random.Range(0f, 0.9f) * (myTransform.position.z - idlePosition.z);
		idlePosition.y = myTransform.position.y;
		// The retreat uses a quarter of the level's highest move speed, for example 2.45 on hard.
		MoveTo(idlePosition, speedRange.max / 4f);
	}

	/// <summary>
	/// Unity's float Random.Range can return either end, so a range whose min equals max, like the
	/// default predictSpin, always yields that value.
	/// </summary>
	public class MinMaxRange
	{
		public float min;

		public float max;

		public MinMaxRange(float min, float max)
		{
			this.min = min;
			this.max = max;
		}

		public float RandomInRange()
		{
			return UnityEngine.Random.Range(min, max);
		}
	}

	/// <summary>
	/// Each axis is drawn independently, so the point is uniform over the box; a flat box with
	/// equal y bounds, as kickRegion uses, fixes that axis.
	/// </summary>
	public class MinMaxRegion
	{
		public Vector3 min;

		public Vector3 max;

		public MinMaxRegion(Vector3 min, Vector3 max)
		{
			this.min = min;
			this.max = max;
		}

		public Vector3 RandomInRegion()
		{
			float x = UnityEngine.Random.Range(min.x, max.x);
			float y = UnityEngine.Random.Range(min.y, max.y);
			float z = UnityEngine.Random.Range(min.z, max.z);
			return new Vector3(x, y, z);
		}
	}

	/// <summary>
	/// Awake fills min, max and idlePos; ClampPosition limits each axis to those bounds on its own.
	/// </summary>
	public class PositionBounds
	{
		public Vector3 min;

		public Vector3 max;

		public Vector3 idlePos;

		public Vector3 ClampPosition(Vector3 position)
		{
			position.x = Mathf.Clamp(position.x, min.x, max.x);
			position.y = Mathf.Clamp(position.y, min.y, max.y);
			position.z = Mathf.Clamp(position.z, min.z, max.z);
			return position;
		}
	}
}
