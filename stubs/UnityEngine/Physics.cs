// Stand-in for Unity's physics (Physics, Rigidbody, Collider, BoxCollider, SphereCollider,
// PhysicMaterial, Collision, RaycastHit, ForceMode): plain sphere-against-box physics, enough for a
// ball on a table and paddles. Boxes are axis aligned; rotation is ignored.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Acceleration = 5,
		Impulse = 1
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		/// <summary>
		/// Contacts slower than this (m/s) do not bounce.
		/// </summary>
		public static float bounceThreshold = 2f;

		internal static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		/// <summary>
		/// One fixed step: moves non-kinematic bodies, pushes balls out of solid boxes and bounces
		/// them, then sends OnTriggerEnter and OnCollisionEnter for contacts that began in this step.
		/// </summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody rb in Engine.Live<Rigidbody>())
			{
				if (!rb.isKinematic)
				{
					rb.velocity += (rb.acceleration + (rb.useGravity ? gravity : Vector3.zero)) * dt + rb.impulse;
					rb.transform.position += rb.velocity * dt;
				}
				else
				{
					// A kinematic body is moved only through its transform and carries no velocity.
					rb.velocity = rb.angularVelocity = Vector3.zero;
				}
				rb.acceleration = rb.impulse = Vector3.zero;
			}
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			List<Collision> collisions = new List<Collision>();
			List<KeyValuePair<Collider, Collider>> triggers = new List<KeyValuePair<Collider, Collider>>();
			List<BoxCollider> boxes = Engine.Live<BoxCollider>();
			foreach (SphereCollider sphere in Engine.Live<SphereCollider>())
			{
				Rigidbody rb = sphere.GetComponent<Rigidbody>();
				if (rb == null)
				{
					continue;
				}
				foreach (BoxCollider box in boxes)
				{
					Vector3 normal;
					float depth;
					if (box.gameObject == sphere.gameObject || !Overlap(sphere, box, out normal, out depth))
					{
						continue;
					}
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(sphere, box);
					now.Add(pair);
					bool isNew = !touching.Contains(pair);
					if (box.isTrigger)
					{
						if (isNew)
						{
							triggers.Add(pair);
						}
						continue;
					}
					if (rb.isKinematic)
					{
						continue;
					}
					sphere.transform.position += normal * depth;
					Rigidbody boxBody = box.GetComponent<Rigidbody>();
					Vector3 relative = rb.velocity - (boxBody == null ? Vector3.zero : boxBody.velocity);
					float along = Vector3.Dot(relative, normal);
					if (along < 0f)
					{
						// The livelier of the two materials; below the threshold the ball just stops
						// moving into the box.
						float bounciness = Mathf.Max(sphere.material.bounciness, box.material.bounciness);
						if (-along < bounceThreshold)
						{
							bounciness = 0f;
						}
						rb.velocity -= normal * ((1f + bounciness) * along);
					}
					if (isNew)
					{
						collisions.Add(new Collision(sphere.gameObject, box.gameObject, relative));
					}
				}
			}
			touching = now;
			foreach (KeyValuePair<Collider, Collider> pair in triggers)
			{
				Engine.SendToObject(pair.Key.gameObject, "OnTriggerEnter", pair.Value);
				Engine.SendToObject(pair.Value.gameObject, "OnTriggerEnter", pair.Key);
			}
			foreach (Collision c in collisions)
			{
				Engine.SendToObject(c.self, "OnCollisionEnter", c);
				Engine.SendToObject(c.gameObject, "OnCollisionEnter", new Collision(c.gameObject, c.self, c.relativeVelocity));
			}
		}

		/// <summary>
		/// Normal (box to sphere) and depth to push the sphere out, if they overlap.
		/// </summary>
		private static bool Overlap(SphereCollider sphere, BoxCollider box, out Vector3 normal, out float depth)
		{
			Bounds b = box.bounds;
			Vector3 d = sphere.transform.position - b.center;
			Vector3 e = b.extents;
			Vector3 outside = d - new Vector3(Mathf.Clamp(d.x, -e.x, e.x), Mathf.Clamp(d.y, -e.y, e.y), Mathf.Clamp(d.z, -e.z, e.z));
			float r = sphere.worldRadius;
			normal = Vector3.zero;
			depth = 0f;
			if (outside.sqrMagnitude > r * r)
			{
				return false;
			}
			if (outside.sqrMagnitude > 1e-12f)
			{
				normal = outside.normalized;
				depth = r - outside.magnitude;
				return true;
			}
			// Centre inside the box: out through the nearest face.
			int axis = 0;
			for (int i = 1; i < 3; i++)
			{
				if (e[i] - Mathf.Abs(d[i]) < e[axis] - Mathf.Abs(d[axis]))
				{
					axis = i;
				}
			}
			normal[axis] = Mathf.Sign(d[axis]);
			depth = e[axis] - Mathf.Abs(d[axis]) + r;
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		internal Vector3 acceleration;
		internal Vector3 impulse;

		/// <summary>
		/// Takes effect in the next fixed step; the mass is 1.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
			case ForceMode.Acceleration: acceleration += force; break;
			case ForceMode.Impulse: impulse += force; break;
			}
		}
	}

	public class PhysicMaterial : Object
	{
		public float bounciness;
	}

	public class Collider : Component
	{
		private PhysicMaterial physicMaterial;

		public bool isTrigger;

		/// <summary>
		/// Never null: a collider without one gets a default material (bounciness 0).
		/// </summary>
		public PhysicMaterial material
		{
			get { return physicMaterial ?? (physicMaterial = new PhysicMaterial()); }
			set { physicMaterial = value; }
		}

		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		/// <summary>
		/// Against the collider's axis-aligned bounds; a ray starting inside hits. hitInfo stays empty.
		/// </summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Bounds b = bounds;
			float near = 0f, far = maxDistance;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
				if (Mathf.Abs(d) < 1e-9f)
				{
					if (o < lo || o > hi)
					{
						return false;
					}
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
				if (near > far)
				{
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// A unit box scaled by its transform's localScale, centred on its position.
	/// </summary>
	public class BoxCollider : Collider
	{
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.localScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	/// <summary>
	/// A sphere of radius (default 0.5) scaled by the largest of its transform's scale components.
	/// </summary>
	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal float worldRadius
		{
			get
			{
				Vector3 s = transform.localScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		public override Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.one * (2f * worldRadius)); }
		}
	}

	/// <summary>
	/// What an object is told about a contact: the other object and the relative velocity before
	/// the bounce.
	/// </summary>
	public class Collision
	{
		internal GameObject self;

		internal Collision(GameObject self, GameObject other, Vector3 relativeVelocity)
		{
			this.self = self;
			gameObject = other;
			this.relativeVelocity = relativeVelocity;
		}

		public GameObject gameObject { get; private set; }
		public Vector3 relativeVelocity { get; private set; }
	}

	public struct RaycastHit
	{
	}
}
