/*
 * Launches the ball along computed ballistic paths and records where it will land and peak after
 * bouncing, so players can read those points. ServeBall, KickBall and KickBallNetHeight each solve
 * for a launch velocity from the current position, a target point on the table and a height. They
 * treat spin.y as extra vertical acceleration and spin.x as sideways drift, which FixedUpdate
 * applies every physics step. OnCollisionEnter plays the table sound, usually clears the spin and
 * hides the landing marker.
 */
using UnityEngine;

public class BallController : MonoBehaviour
{
	public Transform myTransform;
	public Rigidbody myRigidbody;
	public MatchController.TableHolder table;
	public GameObject marker;
	private MatchController match;
	/// <summary>
	/// Counts table contacts since the last isServe assignment; the setter resets it so a serve's
	/// first bounce can be told apart from later ones.
	/// </summary>
	private float contactsWithTable;
	private Vector3 spin;
	private bool _isServe;
	protected Vector3 myLandingPosition;
	public AudioClip ballHitTableSound;
	protected Vector3 myHighestPositionAfterRebound;

	private bool isServe
	{
		get
		{
			return _isServe;
		}
		set
		{
			_isServe = value;
			contactsWithTable = 0f;
		}
	}

	public Vector3 landingPosition
	{
		get
		{
			return myLandingPosition;
		}
	}

	public void PlaySound(AudioClip sound, float volume)
	{
		AudioSource audioSource = GetComponent<AudioSource>();
		if (sound != null)
		{
			audioSource.volume = Mathf.Clamp01(volume);
			audioSource.PlayOneShot(sound);
		}
	}

	public Vector3 highestPositionAfterRebound
	{
		get
		{
			return myHighestPositionAfterRebound;
		}
	}

	public Vector3 seemingHighestPositionAfterRebound { get; private set; }

	private void Awake()
	{
		if (marker != null)
		{
			marker.GetComponent<Renderer>().enabled = false;
		}
		match = MatchController.Find();
		myTransform = transform;
		myRigidbody = GetComponent<Rigidbody>();
		table = MatchController.TableHolder.Create();
	}

	public void MakeKinematic(bool isKinematic)
	{
		myRigidbody.isKinematic = isKinematic;
		myRigidbody.useGravity = !isKinematic;
	}

	/// <summary>
	/// Treats the rebound velocity as the start of a new arc under gravity plus spin.y and finds
	/// its top. With vy 3 and a combined gravity of -10, timeToApex is 0.3 s and the rise is 0.45.
	/// A downward vy gives a timeToApex of 0, so the apex is the bounce point with a rise of 0.
	/// Drift from spin.x is not applied here.
	/// </summary>
	protected Vector3 PositionAfterRebound(Vector3 reboundVelocity, Vector3 reboundPosition)
	{
		float vy = reboundVelocity.y;
		float gravity = Physics.gravity.y + spin.y;
		float timeToApex = Mathf.Max(vy / -gravity, 0f);
		float rise = gravity * (timeToApex * timeToApex) / 2f + vy * timeToApex;
		Vector3 apex = reboundPosition + new Vector3(reboundVelocity.x * timeToApex, 0f, reboundVelocity.z * timeToApex);
		// apex.y is the rise above the bounce point, not an absolute height.
		apex.y = rise;
		return apex;
	}

	protected void SetHighestPositionAfterRebound(Vector3 reboundVelocity, Vector3 reboundPosition)
	{
		myHighestPositionAfterRebound = PositionAfterRebound(reboundVelocity, reboundPosition);
		// Without side spin the two apex values stay equal; the spin-aware callers overwrite the
		// seeming apex afterwards.
		seemingHighestPositionAfterRebound = myHighestPositionAfterRebound;
	}

	public void ServeBall(Vector3 pointOnTable, float maxHeight)
	{
		ServeBall(pointOnTable, maxHeight, Vector3.zero);
	}

	/// <summary>
	/// Solves backward from the target. reboundVy is the upward speed after the first bounce that
	/// peaks maxHeight above the table, and dividing it by bounciness gives the downward speed the
	/// ball needs when it first hits. flightTime covers the drop to that bounce plus the arc after
	/// it, so pointOnTable is where that arc ends.
	/// </summary>
	public void ServeBall(Vector3 pointOnTable, float maxHeight, Vector3 spin)
	{
		isServe = true;
		this.spin = spin;
		Vector3 position = myTransform.position;
		float gravity = Physics.gravity.y + spin.y;
		float reboundVy = Mathf.Sqrt(-2f * gravity * maxHeight);
		float vy = -reboundVy / GetComponent<Collider>().material.bounciness;
		float height = position.y - table.topY;
		// Runs the fall backward from the impact speed to get its duration; subtracting gravity ×
		// fallTime then turns the impact speed into the launch speed.
		float fallTime = (-vy - Mathf.Sqrt(vy * vy + 2f * gravity * height)) / -gravity;
		vy -= gravity * fallTime;
		float bounceTime = -2f * reboundVy / gravity;
		float flightTime = fallTime + bounceTime;
		float dx = pointOnTable.x - position.x;
		float dz = pointOnTable.z - position.z;
		// Under constant sideways acceleration, x = vx·t + spin.x·t²/2, so this vx still covers dx
		// in flightTime despite the drift; z has no such term.
		float vx = dx / flightTime - spin.x * flightTime / 2f;
		Vector3 velocity = new Vector3(vx, vy, dz / flightTime);
		myRigidbody.velocity = velocity;
		myRigidbody.angularVelocity = Vector3.Cross(velocity, spin * 300f);
		// This is the x speed at landing after the drift, used for the true apex. The seeming apex
		// below uses the launch vx, as if no drift had happened.
		float landingVx = spin.x * flightTime + velocity.x;
		myLandingPosition = pointOnTable;
		SetHighestPositionAfterRebound(new Vector3(landingVx, reboundVy * GetComponent<Collider>().material.bounciness, velocity.z), myLandingPosition);
		seemingHighestPositionAfterRebound = PositionAfterRebound(new Vector3(vx, reboundVy * GetComponent<Collider>().material.bounciness, velocity.z), myLandingPosition);
	}

	/// <summary>
	/// hm is the apex height above the table. When hm is below the current height, vySquared is
	/// negative and the shot starts downward at that speed instead. flightTime is the positive root
	/// of height + vy·t + g·t²/2 = 0, and x and z speeds spread the distance evenly over it.
	/// Gravity here has no spin term.
	/// </summary>
	public void KickBall(Vector3 pointOnTable, float hm)
	{
		isServe = false;
		Vector3 position = myTransform.position;
		float height = position.y - table.topY;
		float gravity = Physics.gravity.y;
		float vySquared = -2f * gravity * (hm - height);
		float vy = (vySquared > 0f) ? Mathf.Sqrt(vySquared) : (-Mathf.Sqrt(-vySquared));
		float flightTime = (-vy - Mathf.Sqrt(vy * vy - 2f * gravity * height)) / gravity;
		float dx = pointOnTable.x - position.x;
		float dz = pointOnTable.z - position.z;
		Vector3 velocity = new Vector3(dx / flightTime, vy, dz / flightTime);
		myRigidbody.velocity = velocity;
		myLandingPosition = pointOnTable;
		SetHighestPositionAfterRebound(new Vector3(velocity.x, vy * GetComponent<Collider>().material.bounciness, velocity.z), myLandingPosition);
	}

	public void KickBallNetHeight(Vector3 pointOnTable, float hn)
	{
		KickBallNetHeight(pointOnTable, hn, Vector3.zero);
	}

	/// <summary>
	/// netRatio, |position.z| over the straight-line distance, is taken as the fraction of the
	/// flight at which the ball passes z = 0. Requiring height hn there and 0 at the end, with
	/// constant horizontal speed, gives T² = 2(hn − height(1 − r)) / (g·r(r − 1)). A negative
	/// result means no such arc exists, and KickBall is used with hn as the apex height.
	/// </summary>
	public void KickBallNetHeight(Vector3 pointOnTable, float hn, Vector3 spin)
	{
		isServe = false;
		this.spin = spin;
		Vector3 position = myTransform.position;
		pointOnTable.y = table.topY;
		Vector3 toTarget = pointOnTable - position;
		Vector3 direction = toTarget.normalized;
		float distance = toTarget.magnitude;
		float netDistance = (direction * position.z).magnitude;
		float height = position.y - table.topY;
		float targetHeight = 0f;
		float netRatio = netDistance / distance;
		float gravity = Physics.gravity.y + spin.y;
		float flightTimeSquared = (2f * (hn - height) - 2f * netRatio * (targetHeight - height)) / (gravity * netRatio * (netRatio - 1f));
		if (flightTimeSquared < 0f)
		{
			KickBall(pointOnTable, hn);
			return;
		}
		float flightTime = Mathf.Sqrt(flightTimeSquared);
		// Vertical speed that brings the ball to table height after flightTime seconds.
		float vy = (2f * (targetHeight - height) - gravity * flightTimeSquared) / (2f * flightTime);
		float dx = pointOnTable.x - position.x;
		float dz = pointOnTable.z - position.z;
		float vx = dx / flightTime - spin.x * flightTime / 2f;
		Vector3 velocity = new Vector3(vx, vy, dz / flightTime);
		myRigidbody.velocity = velocity;
		myRigidbody.angularVelocity = Vector3.Cross(velocity, spin * 300f);
		float landingVx = spin.x * flightTime + velocity.x;
		myLandingPosition = pointOnTable;
		SetHighestPositionAfterRebound(new Vector3(landingVx, vy * GetComponent<Collider>().material.bounciness, velocity.z), myLandingPosition);
		seemingHighestPositionAfterRebound = PositionAfterRebound(new Vector3(vx, vy * GetComponent<Collider>().material.bounciness, velocity.z), myLandingPosition);
	}

	public void HideMarker()
	{
		if (marker == null)
		{
			return;
		}
		marker.GetComponent<Renderer>().enabled = false;
	}

	public void ShowMarker(Vector3 pos)
	{
		marker.transform.position = pos;
		marker.GetComponent<Renderer>().enabled = true;
	}

	private void FixedUpdate()
	{
		// Applies spin as a constant acceleration every physics step, which is why the launch math
		// adds spin.y to gravity and corrects vx for spin.x.
		GetComponent<Rigidbody>().AddForce(spin, ForceMode.Acceleration);
		if (!match.isBallInGame)
		{
			HideMarker();
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.name == "Table")
		{
			contactsWithTable += 1f;
			Vector3 relativeVelocity = collision.relativeVelocity;
			// Volume scales with impact speed: a relative speed of 15 gives 0.5, and PlaySound
			// clamps anything from 30 up to full volume.
			float volume = relativeVelocity.magnitude / 30f;
			PlaySound(ballHitTableSound, volume);
		}
		if (spin.y > 0f)
		{
			// Positive spin.y adds a horizontal impulse of 0.2 × spin.y against the direction of
			// travel, braking the ball on contact.
			Vector3 b = -GetComponent<Rigidbody>().velocity.normalized;
			b.y = 0f;
			GetComponent<Rigidbody>().AddForce(b * 0.2f * spin.y, ForceMode.Impulse);
		}
		// A serve's spin survives only its first table bounce, so the ball keeps drifting and
		// dipping on its way to the far side; any other contact ends the spin.
		if (!(isServe && collision.gameObject.name == "Table" && contactsWithTable == 1f))
		{
			spin = Vector3.zero;
		}
		HideMarker();
	}
}
