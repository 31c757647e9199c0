/*
 * Moves a player's paddle with mouse or touch input. Each physics step the pointer ray is
 * projected onto a horizontal plane at paddle height. The paddle is placed there, kept at or below
 * the table-center z, and tilted by its x offset. Recent positions are queued to estimate swing
 * speed. When the ball reaches the paddle, through a trigger or a raycast check for a ball that
 * crossed it between steps, match-state checks decide whether to hit. The swing speed then becomes
 * a target point, height and spin. During a serve the ball tracks the paddle's x and stays
 * half-transparent until the serve is armed, and the camera is steered around hits, serves and
 * turns.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Holds the match, ball and table references and the hit helpers that concrete players share.
/// </summary>
public abstract class PlayerBase : MonoBehaviour {
    public MatchController.BallHolder ball;
    public MatchController.TableHolder table;
    public MatchController match;
    public float maxPaddleRotation = 45.0f;

    public Transform myTransform;

    public AudioClip paddleHitBallSound;
    public AudioSource mySource;
    public float maxPitch;
    public float minPitch;

    /// <summary>
    /// Must run before any member that touches ball, table, match, myTransform or mySource, which
    /// is why Awake below calls it first.
    /// </summary>
    public void Init() {
        GameObject matchObj = GameObject.Find("Match");
        match = matchObj.GetComponent<MatchController>();
        ball = MatchController.BallHolder.Create();
        table = MatchController.TableHolder.Create();
        myTransform = transform;
        mySource = GetComponent<AudioSource> ();
    }

    /// <summary>
    /// Tilt grows linearly with x relative to half the table width and is clamped. With
    /// maxPaddleRotation 60 and table width 10, x = 2.5 gives 30 degrees and x = 8 gives 96,
    /// clamped to 60. A paddle facing -z gets the opposite sign from one facing +z.
    /// </summary>
    public void setRotationFromPosition(Vector3 position) {
        float xRotation = Mathf.Clamp(maxPaddleRotation * position.x / (table.width / 2.0f),
            -maxPaddleRotation, maxPaddleRotation);
        
        Vector3 eulerAngles = myTransform.eulerAngles;
        eulerAngles.z = -Mathf.Sign(myTransform.forward.z) * xRotation;
        myTransform.eulerAngles = eulerAngles;
    }

    /// <summary>
    /// Volume also drives pitch, interpolated linearly from minPitch to maxPitch. For example,
    /// volume 0.5 with pitches 0.8 and 1.2 gives 1.0. A null clip plays nothing.
    /// </summary>
    public void PlaySound(AudioClip sound, float volume) {
        if(sound != null) { 
            mySource.volume = Mathf.Clamp01(volume);
            mySource.pitch = Mathf.Clamp(volume * (maxPitch - minPitch) + minPitch , minPitch, maxPitch);
            mySource.PlayOneShot(sound);
        }
    }

    /// <summary>
    /// Launches the ball, plays the hit sound with volume equal to ball speed over 40 (speed 20
    /// gives 0.5), then reports the hit to the match with this player's object.
    /// </summary>
    public void ServeBall(Vector3 pointOnTable, float hm, Vector3 spin) {
        ball.script.ServeBall(pointOnTable, hm, spin);
        PlaySound(paddleHitBallSound, ball.gameObject.GetComponent<Rigidbody>().velocity.magnitude/40.0f);
        match.OnPlayerHitBall(gameObject);
    }

    /// <summary>
    /// Kick with no spin.
    /// </summary>
    public void KickBall(Vector3 pointOnTable, float hm) {
        KickBall(pointOnTable, hm, Vector3.zero);
    }
    /// <summary>
    /// Same sound and match notification as ServeBall, but the ball goes through KickBallNetHeight.
    /// </summary>
    public void KickBall(Vector3 pointOnTable, float hm, Vector3 spin) {
        ball.script.KickBallNetHeight(pointOnTable, hm, spin);
        PlaySound(paddleHitBallSound, ball.gameObject.GetComponent<Rigidbody>().velocity.magnitude/40.0f);
        match.OnPlayerHitBall(gameObject);
    }

    /// <summary>
    /// Hooks each concrete player supplies for starting a serve, receiving one and becoming the
    /// active player.
    /// </summary>
    public abstract void StartServe();
    public abstract void ReceiveServe();
    public abstract void OnBecomeActivePlayer();
}

public class PlayerPaddleController : PlayerBase {
	/// <summary>
	/// Horizontal plane at the paddle's starting height that the pointer ray is cast onto.
	/// </summary>
	public Plane tablePlane;
    /// <summary>
    /// Table center z; FixedUpdate never lets the paddle's z go above this.
    /// </summary>
    public float tableCenterZ;
    
    /// <summary>
    /// One input sample: paddle position, screen pointer position and the step length it covers.
    /// </summary>
    public class Movement {
        public Vector3 position;
        public float deltaTime;
        public Vector3 mousePos;
        public Movement(Vector3 pos, Vector3 mousePos, float time) {
            this.position = pos;
            this.mousePos = mousePos;
            this.deltaTime = time;
        }
    }
    /// <summary>
    /// Clamps each axis independently between min and max.
    /// </summary>
    public class Vector3Range {
		public Vector3 min;
		public Vector3 max;
		public Vector3 Clamp(Vector3 position) {
			position.x = Mathf.Clamp(position.x, min.x, max.x);
			position.y = Mathf.Clamp(position.y, min.y, max.y);
			position.z = Mathf.Clamp(position.z, min.z, max.z);
			return position;
		}
	}
	/// <summary>
	/// Target zone for returns; only its y components, read as table z, are used by
	/// KickBallFromMovement.
	/// </summary>
	public class Area {
		public Vector2 position;
		public Vector2 size;
		public Area(Vector2 pos, Vector2 s) {
			position = pos;
			size = s;
		}
	}
	/// <summary>
	/// Same per-axis clamp as Vector3Range, used for camera targets.
	/// </summary>
	public class CameraBounds {
		public Vector3 min;
		public Vector3 max;
		public Vector3 Clamp(Vector3 position) {
			Vector3 validInputPosition = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
			return validInputPosition;
		}
	}

	public float minServeDistance = 0.5f;
	/// <summary>
	/// Seconds during which ColideWithBall ignores contacts; Update counts it down.
	/// </summary>
	public float inactivityTimeout;
	public bool isInServe;
	public bool canHitServe;
	/// <summary>
	/// Latched by the first button press or touch and cleared on pause; the paddle ignores the
	/// pointer until it is set.
	/// </summary>
	private bool madeFirstTouch = false;
	/// <summary>
	/// Seconds the paddle has stayed at least minServeDistance below the ball in z during a serve.
	/// </summary>
	public float timeBehindBall;
	public float timeNeededBehindBallToActivate = 0.5f;

    /// <summary>
    /// Paddle and ball positions from the last tunneling check; they are compared with the current
    /// ones to detect a crossing.
    /// </summary>
    public Vector3 prevMyPosition;
    public Vector3 prevBallPosition;
    /// <summary>
    /// Holds at most maxMovementQueueSize samples, so with 2 the speed comes from the last two
    /// steps.
    /// </summary>
    public Queue<Movement> movementQueue;
    public int maxMovementQueueSize;
    /// <summary>
    /// Swing speed limits: x within ±45, y forced to 0, z from 0 to 60, so swings toward -z count
    /// as zero forward speed.
    /// </summary>
    public Vector3Range speedRange;
    public Area targetArea;

	private CameraController camera;
	private CameraBounds cameraBounds;
	private float cameraSpeed = 4.0f;
	private float minDistanceForCameraMove;

	void Awake() {
        Init();
        movementQueue = new Queue<Movement>();
        maxMovementQueueSize = 2;
        // Overrides the base default of 45 degrees.
        maxPaddleRotation = 60.0f;

        speedRange = new Vector3Range();
        speedRange.min = new Vector3(-45.0f, 0.0f, 0.0f);
        speedRange.max = new Vector3(45.0f, 0.0f, 60.0f);

        float targetAreaMargin = 0.5f * table.width;
        // The zone spans the full table width in x and runs in z from 0.15 to 0.5 of the table
        // length.
        targetArea = new Area(new Vector2(-targetAreaMargin, table.length * 0.15f), new Vector2(targetAreaMargin * 2f, table.length * 0.35f));

		float paddleHeight = myTransform.position.y;

        tableCenterZ = table.transform.position.z;
        // Uses the paddle's height at startup, so later height changes don't move the plane.
        tablePlane = new Plane(Vector3.up, new Vector3(0.0f, paddleHeight, 0.0f));

        prevMyPosition = myTransform.position;
        prevBallPosition = ball.transform.position;

		camera = GameObject.Find("Main Camera").GetComponent<CameraController>();

		minDistanceForCameraMove = 0.2f * table.width;

		cameraBounds = new CameraBounds();
		float camXmargin = table.width * 0.45f;
		// Camera targets are limited to ±0.45 table widths in x, the idle height in y, and idle z
		// from -0.25 to +0.5 table lengths.
		cameraBounds.min = new Vector3(-camXmargin, camera.idlePosition.y, camera.idlePosition.z - table.length * 0.25f);
		cameraBounds.max = new Vector3(camXmargin, camera.idlePosition.y, camera.idlePosition.z + table.length * 0.5f);
	}

    /// <summary>
    /// Trims the oldest samples after enqueuing so the queue never exceeds its maximum.
    /// </summary>
    private void AddPositionToMovementQueue(Vector3 position, float deltaTime) {
        movementQueue.Enqueue(new Movement(position, Input.mousePosition, deltaTime));
        int numToRemove = Mathf.Max(0, movementQueue.Count - maxMovementQueueSize);
        for(int i = 0; i < numToRemove; i++) {
            movementQueue.Dequeue();
        }
    }
    /// <summary>
    /// Averages per-step velocities over consecutive samples. The first pass pairs the first sample
    /// with itself and adds zero. Two samples at z 0 and 0.5 with deltaTime 0.02 give z speed 25
    /// before clamping.
    /// </summary>
    private Vector3 SpeedFromMovement() {
        Vector3 speed = new Vector3();
        if(movementQueue.Count < 2) {
            return speed;
        }
        var iterator = movementQueue.GetEnumerator();
        iterator.MoveNext();
        Movement prev = iterator.Current;
        do {
            Movement current = iterator.Current;
            speed += (current.position - prev.position) / current.deltaTime / (movementQueue.Count-1);
            prev = current;
        } while (iterator.MoveNext());

        speed = speedRange.Clamp(speed);
        return speed;
    }

	/// <summary>
	/// While serving the hit goes through the serve path, which drops it unless the serve is armed;
	/// otherwise the ball is kicked and the camera returns to idle.
	/// </summary>
	private void DoKickBall(Vector3 positionOnTable, float height, Vector3 spin) {
		if(isInServe) {
			OnTriggerEnterServe(positionOnTable, height, spin);
		}
		else {
			KickBall(positionOnTable, height, spin);
			camera.MoveTo(camera.idlePosition, cameraSpeed);
		}
	}
    private void KickBallFromMovement() {
        // Sign of the paddle's half, used for the default target on the opposite half.
        int sign = (int)Mathf.Sign(myTransform.position.z);
        int oppositeSign = -sign;

		Vector3 ballPosition = ball.transform.position;
        Vector3 positionOnTable = new Vector3(0, 2.2f, 0.25f * table.length * oppositeSign);
        Vector3 spin = Vector3.zero;

        // Without two samples there is no speed, so the ball goes straight to a quarter-length
        // point at height 2.2 with no spin.
        if(movementQueue.Count < 2) {
			DoKickBall(positionOnTable, 2.2f, spin);
            return;
        }
        
        // Same averaging as SpeedFromMovement, plus the pointer's screen-space velocity.
        Vector3 speed = new Vector3();
        Vector3 mouseSpeed = new Vector3();
        var iterator = movementQueue.GetEnumerator();
        iterator.MoveNext();
        Movement prev = iterator.Current;
        do {
            Movement current = iterator.Current;
            speed += (current.position - prev.position) / current.deltaTime / (movementQueue.Count-1);
            mouseSpeed += (current.mousePos - prev.mousePos) / current.deltaTime / (movementQueue.Count-1);
            prev = current;
        } while (iterator.MoveNext());
		// Unclamped speed is kept because spin strength below may exceed the clamp range.
		Vector3 realSpeed = speed;
        speed = speedRange.Clamp(speed);

        const float minHighBallZSpeed = 0.55f;
		speed.x *= 1.0f;

        // Maps forward speed linearly into the target zone. With table length 20, speed.z 0 gives
        // 3 (0.15 L), 60 gives 10 (0.5 L), and 30 gives 6.5.
        float targetZ = (speed.z / speedRange.max.z) * targetArea.size.y + targetArea.position.y;
        Vector3 direction = speed.normalized;
        // If the pointer's sideways share is smaller than the paddle's and under 0.05, the
        // sideways aim is dropped and the ball goes straight.
        if(Mathf.Abs(mouseSpeed.normalized.x) < Mathf.Abs(direction.x)) {
			if(Mathf.Abs(mouseSpeed.normalized.x) < 0.05f) {
            	direction.x = 0;
			}
        }
        // Extrapolates x along the swing direction over the z distance between the ball and the
        // target.
        float targetX = direction.x * Mathf.Abs(targetZ - ballPosition.z) + ballPosition.x;

		float leftMarginX = -table.width * 0.5f;
		float rightMarginX = -leftMarginX;
		float outOfTableMargin = table.width * 0.35f;

		float distanceFromTable = Vector3.Distance(ball.script.highestPositionAfterRebound, ball.transform.position);
		Debug.Log("distance from " + distanceFromTable);

        // Slow swings (z speed at most 33, that is 0.55 of 60) get side spin against the swing's x
        // direction and aim 30% as wide. Faster ones land 25% shorter with y spin of 1.5 times the
        // speed fraction, capped at 6.5.
        if(speed.z <= minHighBallZSpeed * speedRange.max.z) {
            spin.x = -3.5f * speed.normalized.x;
            targetX *= 0.3f;
        } else {
			targetZ *= 0.75f;
			spin.y = -Mathf.Min(Mathf.Abs(1.5f * realSpeed.z / speedRange.max.z), 6.5f);
		}
		// Swings beyond the z limit get y spin of 3 times the raw speed fraction, capped at 7. A
		// raw z speed of 90 gives 4.5.
		if(realSpeed.z > speedRange.max.z) {
			spin.y = -Mathf.Min(Mathf.Abs(3.0f * realSpeed.z / speedRange.max.z), 7);
		}

		// Distance is measured from the ball to its highest point after rebound. Below 6 spin is
		// scaled by 2.5 and the sideways allowance by 1.35; below 7.5 they are scaled by 1.5 and
		// 1.1.
		if(distanceFromTable < 6.0f) {
			spin *= 2.5f;
			outOfTableMargin *= 1.35f;
			if(spin.z > 0) {
				targetZ *= 0.7f;
			}
		} else if(distanceFromTable < 7.5f) {
			spin *= 1.5f;
			outOfTableMargin *= 1.1f;
			if(spin.z > 0) {
				targetZ *= 0.7f;
			}
		}

		// A ball already past a side edge widens the allowance by its overshoot.
		if(ballPosition.x > rightMarginX) {
			outOfTableMargin += Mathf.Abs(ballPosition.x - rightMarginX);
		}
		if(ballPosition.x < leftMarginX) {
			outOfTableMargin += Mathf.Abs(ballPosition.x - leftMarginX);
		}
		// An aim past an edge is pulled inward toward 90% of the half width by at most the
		// allowance. With width 10 and allowance 3.5, targetX -8 moves by min(3.5, 3.5) to -4.5.
		if(targetX < leftMarginX) {
			targetX += Mathf.Min(outOfTableMargin, Mathf.Abs(targetX - leftMarginX*0.9f));
		}
		if(targetX > rightMarginX) {
			targetX -= Mathf.Min(outOfTableMargin, Mathf.Abs(targetX - rightMarginX*0.9f));
		}
		// A slow swing whose ball and aim are both past the same edge is redirected to the center
		// line.
		if((ballPosition.x > rightMarginX && targetX > rightMarginX) || (ballPosition.x < leftMarginX && targetX < leftMarginX)) {
			if(speed.z < 0.5f * speedRange.max.z) {
				targetX = 0;
			}
		}

		// Height is 3.6 beyond 0.2 of the length. Closer in it falls linearly from 3.6 at z 0 to
		// 3.1 at 0.2 L, so 0.1 L gives 3.35. Every case is then lowered by 0.1.
		const float heightZone = 0.2f;

		float tableHeightForCurrentZ;
		if(targetZ < heightZone * table.length) {
			tableHeightForCurrentZ = 3.1f + 0.5f*((heightZone - targetZ/table.length) / heightZone);
		}
		else {
			tableHeightForCurrentZ = 3.6f;
		}
		tableHeightForCurrentZ -= 0.1f;

		if(isInServe) {
			// Serves get 20% more spin.
			spin *= 1.2f;
		}
		DoKickBall(new Vector3(targetX, tableHeightForCurrentZ, targetZ), tableHeightForCurrentZ, spin);
    }

	/// <summary>
	/// Aims the camera at the ball's expected apex, with z set to half of the apex z shifted half a
	/// table length against this paddle's side, plus the idle z. The result is clamped to the
	/// camera bounds.
	/// </summary>
	public override void OnBecomeActivePlayer() {
		Vector3 targetPosition = ball.script.highestPositionAfterRebound;
		targetPosition.z = (ball.script.highestPositionAfterRebound.z - Mathf.Sign(myTransform.position.z) * table.length * 0.5f) * 0.5f + camera.idlePosition.z;
		targetPosition = cameraBounds.Clamp(targetPosition);
		camera.MoveTo(targetPosition, cameraSpeed, minDistanceForCameraMove);
	}

	public override void ReceiveServe () {
		camera.MoveTo(camera.idlePosition, cameraSpeed);
    }

	/// <summary>
	/// Resets the serve state and makes the ball half-transparent and kinematic, so it stays where
	/// it is placed until the serve is taken.
	/// </summary>
	public override void StartServe() {
		isInServe = true;
		canHitServe = false;
		timeBehindBall = 0.0f;
		
		Color ballColor = ball.gameObject.GetComponent<Renderer>().material.color;
		ballColor.a = 0.5f;
		ball.gameObject.GetComponent<Renderer>().material.color = ballColor;
		ball.script.MakeKinematic(true);

		camera.MoveTo(camera.idlePosition, cameraSpeed);
	}
	/// <summary>
	/// The timer runs only while the paddle is at least minServeDistance below the ball in z and
	/// resets otherwise. Once it exceeds the threshold canHitServe stays true for the rest of the
	/// serve. The ball's x tracks the paddle's x each frame.
	/// </summary>
	private void ServeUpdate() {
		if(!isInServe) {
			return;
		}
		if(myTransform.position.z < ball.transform.position.z - minServeDistance) {
			timeBehindBall += Time.deltaTime;
		}
		else {
			timeBehindBall = 0.0f;
		}
		if(timeBehindBall > timeNeededBehindBallToActivate) {
			canHitServe = true;
		}
		Color ballColor = ball.gameObject.GetComponent<Renderer>().material.color;
		ballColor.a = canHitServe ? 1.0f : 0.5f;
		ball.gameObject.GetComponent<Renderer>().material.color = ballColor;
		Vector3 position = ball.transform.position;
		position.x = myTransform.position.x;
		ball.gameObject.transform.position = position;
	}
	/// <summary>
	/// Ends the serve and restores full ball opacity.
	/// </summary>
	private void ServeTaken() {
		isInServe = false;
		Color ballColor = ball.gameObject.GetComponent<Renderer>().material.color;
		ballColor.a = 1.0f;
		ball.gameObject.GetComponent<Renderer>().material.color = ballColor;
	}

	void Update () {
		if(inactivityTimeout > 0) {
			inactivityTimeout -= Time.deltaTime;
		}
		ServeUpdate();
	}

    void FixedUpdate() {
        // Cleared on pause so the paddle doesn't jump to a stale pointer after resume until a touch
        // or a held mouse button.
        if(match.IsPaused == true) {
            // Serve arming is not cleared here; only the pointer latch is.
            madeFirstTouch = false;
            return;
        } 

        // Any held button or touch latches input. After that the paddle follows the pointer
        // without a button held.
        if (Input.GetMouseButton (0) || Input.touches.Length > 0) {
			madeFirstTouch = true;
		}
		if(!madeFirstTouch) {
			return;
		}

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        float rayDistance = 0.0f;
        // A ray parallel to or pointing away from the plane leaves the paddle where it is for this
        // step.
        if(!tablePlane.Raycast(ray, out rayDistance)) {
            return;
        }

        Vector3 position = ray.GetPoint(rayDistance);
        position.y = myTransform.position.y;

        // Keeps the paddle on its own half of the table.
        if(position.z > tableCenterZ) {
            position.z = tableCenterZ;
        }

        myTransform.position = position;
        
        setRotationFromPosition(position);

        // Samples are recorded at the fixed step, so SpeedFromMovement divides by fixedDeltaTime.
        AddPositionToMovementQueue(position, Time.fixedDeltaTime);

        CheckIfBallTunneledThrough();
    }

    /// <summary>
    /// Projects ball and paddle onto the paddle's forward axis for this step and the previous one.
    /// If the ball went from ahead of the paddle to not ahead, it crossed the paddle between steps
    /// without a trigger. The check confirms this with raycasts against the paddle collider,
    /// limited to the combined travel of both. The stored positions update only when the check runs
    /// past the serve guard.
    /// </summary>
    void CheckIfBallTunneledThrough() {
		if(isInServe && !canHitServe) {
			return;
		}

		var ballPosition = ball.transform.position;
		var paddlePosition = myTransform.position;
		Vector3 myForward = myTransform.forward;
		myForward.Normalize();
		bool isPrevBallBehindPaddle = Vector3.Dot(prevBallPosition, myForward) > Vector3.Dot(prevMyPosition, myForward);
		bool isBallBehindPaddle = Vector3.Dot(ballPosition, myForward) > Vector3.Dot(paddlePosition, myForward);

        if(isPrevBallBehindPaddle && !isBallBehindPaddle) {
            // The first ray runs from the ball back along its own motion. When the ball didn't
            // move or a serve is on, it uses the paddle's motion direction instead.
            Vector3 speed = prevBallPosition - ballPosition;
			float maxDistance = Vector3.Distance(paddlePosition, prevMyPosition) + Vector3.Distance(ballPosition, prevBallPosition);
            speed.Normalize();
            if(speed.sqrMagnitude == 0 || isInServe) {
				speed = paddlePosition - prevMyPosition;
                speed.Normalize();
            }
            RaycastHit hit;
            if (speed.sqrMagnitude > 0 && GetComponent<Rigidbody>().GetComponent<Collider>().Raycast(new Ray (ballPosition, speed), out hit, maxDistance)) {
                ColideWithBall();
            } else {
				// Fallback ray from the ball's previous position along the paddle's motion.
				speed = paddlePosition - prevMyPosition;
                speed.Normalize();
                if (speed.sqrMagnitude > 0 && GetComponent<Rigidbody>().GetComponent<Collider>().Raycast(new Ray (prevBallPosition, speed), out hit, maxDistance)) {
                    ColideWithBall();
                }
            }
        }
        
        prevBallPosition = ballPosition;
        prevMyPosition = paddlePosition;
    }

	/// <summary>
	/// Makes the ball physical and waits two fixed steps before serving. It then sets a half-second
	/// timeout so the paddle's contact can't trigger a second hit right away.
	/// </summary>
	private IEnumerator TakeServe(Vector3 positionOnTable, float height, Vector3 spin) {
		ball.script.MakeKinematic(false);
		yield return new WaitForFixedUpdate();
		yield return new WaitForFixedUpdate();
		ServeBall(positionOnTable, height, spin);
		inactivityTimeout = 0.5f;
		ServeTaken();
	}
	/// <summary>
	/// Serve contacts before the serve is armed are ignored.
	/// </summary>
	private void OnTriggerEnterServe(Vector3 positionOnTable, float height, Vector3 spin) {
		if(!canHitServe) {
			return;
		}
		StartCoroutine(TakeServe(positionOnTable, height, spin));
	}

    /// <summary>
    /// A hit needs all of the following: no active timeout, this player active or none set, the
    /// ball in play, the opponent side already hit unless serving, and the ball on this paddle's
    /// half by z sign.
    /// </summary>
    private void ColideWithBall() {
        if(inactivityTimeout > 0) {
            return;
        }
        if(match.activePlayer != null && match.activePlayer.gameObject != gameObject) {
            return;
        }
        if(match.isBallInGame == false) {
            return;
        }
		if(match.ballHitOpponentSide == false && !isInServe) {
            return;
        }
		if(Mathf.Sign(ball.transform.position.z) != Mathf.Sign(myTransform.position.z)) {
			return;
		}
        KickBallFromMovement();
    }
    /// <summary>
    /// Only an object named "Ball" counts.
    /// </summary>
    void OnTriggerEnter(Collider colider) {
        if(colider.gameObject.name != "Ball") {
            return;
        }
        ColideWithBall();
    }
}
