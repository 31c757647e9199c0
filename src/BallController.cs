using UnityEngine;

public class BallController : MonoBehaviour
{
	public Transform myTransform;
	public Rigidbody myRigidbody;
	public MatchController.TableHolder table;
	public GameObject marker;
	private MatchController match;
	private float contactsWithTable;
	private Vector3 spin;
	private bool _isServe;
	protected Vector3 myLandingPosition;
	public AudioClip ballHitTableSound;
	protected Vector3 myHighestPositionAfterRebound;

	/// <summary>
	/// Every serve or kick resets the table contact count to zero.
	/// </summary>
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

	protected Vector3 PositionAfterRebound(Vector3 reboundVelocity, Vector3 reboundPosition)
	{
		float y = reboundVelocity.y;
		// Effective gravity includes vertical spin, matching the spin force added in FixedUpdate.
		float num = Physics.gravity.y + spin.y;
		// Time to apex, 0 if already falling. Example: vy 4, g -10 gives 0.4 s and a rise of 0.8.
		float num2 = Mathf.Max(y / -num, 0f);
		float y2 = num * (num2 * num2) / 2f + y * num2;
		Vector3 b = reboundPosition + new Vector3(reboundVelocity.x * num2, 0f, reboundVelocity.z * num2);
		// y is the rise above the bounce point, not an absolute height.
		b.y = y2;
		return b;
	}

	protected void SetHighestPositionAfterRebound(Vector3 reboundVelocity, Vector3 reboundPosition)
	{
		myHighestPositionAfterRebound = PositionAfterRebound(reboundVelocity, reboundPosition);
		seemingHighestPositionAfterRebound = myHighestPositionAfterRebound;
	}

	public void ServeBall(Vector3 pointOnTable, float maxHeight)
	{
		ServeBall(pointOnTable, maxHeight, Vector3.zero);
	}

	public void ServeBall(Vector3 pointOnTable, float maxHeight, Vector3 spin)
	{
		isServe = true;
		this.spin = spin;
		float num = maxHeight;
		Vector3 position = myTransform.position;
		float num2 = Physics.gravity.y + spin.y;
		// Upward speed needed off the bounce to peak at maxHeight. Bounciness must be above zero
		// for the next line.
		float num3 = Mathf.Sqrt(-2f * num2 * num);
		float num4 = -num3 / GetComponent<Collider>().material.bounciness;
		float num5 = position.y - table.topY;
		// Time to drop from launch height to the table while reaching the required impact speed;
		// the next line works back to the launch vertical speed.
		float num6 = (-num4 - Mathf.Sqrt(num4 * num4 + 2f * num2 * num5)) / -num2;
		num4 -= num2 * num6;
		// Total time is the first fall plus the full bounce arc.
		float num7 = -2f * num3 / num2;
		float num8 = num6 + num7;
		float num9 = pointOnTable.x - position.x;
		float num10 = pointOnTable.z - position.z;
		// Offsets the sideways spin acceleration so x = v·t + a·t²/2 still ends at the target.
		float y = num9 / num8 - spin.x * num8 / 2f;
		Vector3 vector = new Vector3(y, num4, num10 / num8);
		myRigidbody.velocity = vector;
		myRigidbody.angularVelocity = Vector3.Cross(vector, spin * 300f);
		float num11 = spin.x * num8 + vector.x;
		myLandingPosition = pointOnTable;
		SetHighestPositionAfterRebound(new Vector3(num11, num3 * GetComponent<Collider>().material.bounciness, vector.z), myLandingPosition);
		// The seeming apex ignores sideways curve, using the launch x speed.
		seemingHighestPositionAfterRebound = PositionAfterRebound(new Vector3(y, num3 * GetComponent<Collider>().material.bounciness, vector.z), myLandingPosition);
	}

	public void KickBall(Vector3 pointOnTable, float hm)
	{
		isServe = false;
		Vector3 position = myTransform.position;
		float num = position.y - table.topY;
		float num2 = Physics.gravity.y;
		float num3 = -2f * num2 * (hm - num);
		// A target apex below the ball's height gives a downward launch speed.
		float num4 = (num3 > 0f) ? Mathf.Sqrt(num3) : (-Mathf.Sqrt(-num3));
		// Positive root of height + v·t + g·t²/2 = 0, the time to reach the table top.
		float num5 = (-num4 - Mathf.Sqrt(num4 * num4 - 2f * num2 * num)) / num2;
		float num6 = pointOnTable.x - position.x;
		float num7 = pointOnTable.z - position.z;
		Vector3 vector = new Vector3(num6 / num5, num4, num7 / num5);
		myRigidbody.velocity = vector;
		myLandingPosition = pointOnTable;
		SetHighestPositionAfterRebound(new Vector3(vector.x, num4 * GetComponent<Collider>().material.bounciness, vector.z), myLandingPosition);
	}

	public void KickBallNetHeight(Vector3 pointOnTable, float hn)
	{
		KickBallNetHeight(pointOnTable, hn, Vector3.zero);
	}

	public void KickBallNetHeight(Vector3 pointOnTable, float hn, Vector3 spin)
	{
		isServe = false;
		this.spin = spin;
		Vector3 position = myTransform.position;
		pointOnTable.y = table.topY;
		Vector3 vector = pointOnTable - position;
		Vector3 lhs = vector.normalized;
		float magnitude = vector.magnitude;
		float num = position.z;
		float magnitude2 = (lhs * num).magnitude;
		float num2 = position.y - table.topY;
		float num3 = 0f;
		// Ratio of the ball's distance from z = 0 to the straight-line distance to the target.
		float num4 = magnitude2 / magnitude;
		float num5 = Physics.gravity.y + spin.y;
		float num6 = (2f * (hn - num2) - 2f * num4 * (num3 - num2)) / (num5 * num4 * (num4 - 1f));
		// Negative means no flight time passes height hn there, so it falls back to a plain kick
		// with hn as the apex.
		if (num6 < 0f)
		{
			KickBall(pointOnTable, hn);
			return;
		}
		float num7 = Mathf.Sqrt(num6);
		// Vertical speed that brings the ball to table height after sqrt(num6) seconds.
		float y = (2f * (num3 - num2) - num5 * num6) / (2f * num7);
		float num8 = pointOnTable.x - position.x;
		float num9 = pointOnTable.z - position.z;
		float y2 = num8 / num7 - spin.x * num7 / 2f;
		Vector3 vector2 = new Vector3(y2, y, num9 / num7);
		myRigidbody.velocity = vector2;
		myRigidbody.angularVelocity = Vector3.Cross(vector2, spin * 300f);
		float num10 = spin.x * num7 + vector2.x;
		myLandingPosition = pointOnTable;
		SetHighestPositionAfterRebound(new Vector3(num10, y * GetComponent<Collider>().material.bounciness, vector2.z), myLandingPosition);
		seemingHighestPositionAfterRebound = PositionAfterRebound(new Vector3(y2, y * GetComponent<Collider>().material.bounciness, vector2.z), myLandingPosition);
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
		// Needs marker assigned; unlike HideMarker there is no null check.
		marker.transform.position = pos;
		marker.GetComponent<Renderer>().enabled = true;
	}

	private void FixedUpdate()
	{
		// Spin is applied as constant acceleration every physics step until a contact clears it.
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
			// Speeds of 30 or more play at full volume, because PlaySound clamps to 1.
			float volume = relativeVelocity.magnitude / 30f;
			PlaySound(ballHitTableSound, volume);
		}
		if (spin.y > 0f)
		{
			// Positive vertical spin pushes back against horizontal motion on contact.
			Vector3 b = -GetComponent<Rigidbody>().velocity.normalized;
			b.y = 0f;
			GetComponent<Rigidbody>().AddForce(b * 0.2f * spin.y, ForceMode.Impulse);
		}
		// Spin survives only a serve's first table bounce; any other contact clears it.
		if (!(isServe && collision.gameObject.name == "Table" && contactsWithTable == 1f))
		{
			spin = Vector3.zero;
		}
		HideMarker();
	}
}
