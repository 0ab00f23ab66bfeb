// Stand-in for Unity's physics, not Unity: every collider is a box (a BoxCollider's center and size, else a
// unit box) scaled by its transform. A step moves rigidbodies by their velocity, slowed by drag (no gravity,
// no collision response), holds jointed bodies to their connected body, and tells the objects whose boxes
// begin to touch (OnTriggerEnter / OnCollisionEnter) or, being triggers, stop touching (OnTriggerExit).
// Raycasts and sphere overlaps test the same boxes.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// the box in the world, measured by Measure()
		internal Vector3 worldCenter;
		internal Vector3[] axes = new Vector3[3];
		internal float[] half = new float[3];
		internal Rigidbody body;

		// the rigidbody on this object or the nearest one above it
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t; t = t.parent)
				{
					Rigidbody found = (Rigidbody)t.GetComponent(typeof(Rigidbody));
					if (found) return found;
				}
				return null;
			}
		}

		internal void Measure()
		{
			BoxCollider box = this as BoxCollider;
			Vector3 size = box != null ? box.size : Vector3.one;
			Transform t = transform;
			Vector3 scale = t.lossyScale;
			Quaternion rotation = t.rotation;
			worldCenter = t.TransformPoint(box != null ? box.center : Vector3.zero);
			axes[0] = rotation * Vector3.right;
			axes[1] = rotation * Vector3.up;
			axes[2] = rotation * Vector3.forward;
			half[0] = System.Math.Abs(size.x * scale.x) / 2;
			half[1] = System.Math.Abs(size.y * scale.y) / 2;
			half[2] = System.Math.Abs(size.z * scale.z) / 2;
			body = attachedRigidbody;
		}

		// half the length of the box's shadow on the axis
		internal float Reach(Vector3 axis)
		{
			float reach = 0;
			for (int i = 0; i < 3; i++) reach += System.Math.Abs(Vector3.Dot(axes[i], axis)) * half[i];
			return reach;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public enum ForceMode
	{
		Force = 0,
		VelocityChange = 2,
		Acceleration = 5
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity; // radians a second about the axis
		public float mass = 1;
		public float drag;
		public float angularDrag = 0.05f;
		public bool isKinematic;
		public bool detectCollisions = true;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			if (mode == ForceMode.Force) velocity += force / mass * Time.fixedDeltaTime;
			else if (mode == ForceMode.Acceleration) velocity += force * Time.fixedDeltaTime;
			else velocity += force;
		}

		public void Sleep()
		{
			velocity = Vector3.zero;
			angularVelocity = Vector3.zero;
		}
	}

	public enum ConfigurableJointMotion
	{
		Locked = 0,
		Limited = 1,
		Free = 2
	}

	public struct JointDrive
	{
		public float positionSpring;
		public float positionDamper;
	}

	// Holds its object's rigidbody to the connected body (or to the world when there is none) on the locked
	// axes of the connected body's frame, at the offset it had when first stepped; turning is held only when
	// all three turns are locked, else the locked turns are stopped. Never breaks.
	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor;
		public float breakForce = Mathf.Infinity;

		bool holding;
		Rigidbody heldTo;
		Vector3 heldOffset;
		Quaternion heldRotation;

		// 0..2 moving along x, y, z; 3..5 turning about them
		internal virtual bool Locks(int axis)
		{
			return true;
		}

		Vector3 Locked(Vector3 v, int first)
		{
			return new Vector3(Locks(first) ? v.x : 0, Locks(first + 1) ? v.y : 0, Locks(first + 2) ? v.z : 0);
		}

		// before the bodies move: the body takes the connected body's velocity on the locked axes
		internal void Steer()
		{
			Rigidbody body = rigidbody;
			if (!body || body.isKinematic)
			{
				holding = false;
				return;
			}
			Rigidbody to = connectedBody ? connectedBody : null;
			Quaternion turn = to ? to.transform.rotation : Quaternion.identity;
			Quaternion back = Quaternion.Inverse(turn);
			if (!holding || !ReferenceEquals(heldTo, to))
			{
				holding = true;
				heldTo = to;
				heldOffset = back * (body.transform.position - (to ? to.transform.position : Vector3.zero));
				heldRotation = back * body.transform.rotation;
			}
			Vector3 velocity = to ? to.velocity : Vector3.zero;
			Vector3 spin = to ? to.angularVelocity : Vector3.zero;
			body.velocity -= turn * Locked(back * (body.velocity - velocity), 0);
			body.angularVelocity -= turn * Locked(back * (body.angularVelocity - spin), 3);
		}

		// after they moved: back to the held offset on the locked axes
		internal void Hold()
		{
			if (!holding) return;
			Transform t = rigidbody.transform;
			Vector3 origin = heldTo ? heldTo.transform.position : Vector3.zero;
			Quaternion turn = heldTo ? heldTo.transform.rotation : Quaternion.identity;
			Vector3 offset = Quaternion.Inverse(turn) * (t.position - origin);
			t.position = origin + turn * (offset - Locked(offset - heldOffset, 0));
			if (Locks(3) && Locks(4) && Locks(5)) t.rotation = turn * heldRotation;
		}
	}

	public class FixedJoint : Joint
	{
	}

	public class ConfigurableJoint : Joint
	{
		public ConfigurableJointMotion xMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion yMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion zMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion angularXMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion angularYMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion angularZMotion = ConfigurableJointMotion.Free;
		public JointDrive slerpDrive;
		public bool configuredInWorldSpace;

		internal override bool Locks(int axis)
		{
			ConfigurableJointMotion[] motions = { xMotion, yMotion, zMotion, angularXMotion, angularYMotion, angularZMotion };
			return motions[axis] == ConfigurableJointMotion.Locked;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public class Collision
	{
		public Vector3 relativeVelocity; // the other's velocity less this one's
		public Collider collider;        // the other's

		// the other's rigidbody object, else its collider's
		public GameObject gameObject
		{
			get
			{
				Rigidbody body = collider.attachedRigidbody;
				return body ? body.gameObject : collider.gameObject;
			}
		}
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2); // all but Ignore Raycast

		// two colliders touching since an earlier step
		class Contact
		{
			public Collider a, b;
			public bool trigger;
		}

		static List<Contact> contacts = new List<Contact>();

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		}

		// the nearest box the ray enters within distance
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (RaycastHit hit in Hits(origin, direction.normalized, distance, layerMask))
			{
				if (!found || hit.distance < hitInfo.distance) hitInfo = hit;
				found = true;
			}
			return found;
		}

		// every box the ray enters, the farthest first (as Unity's player returned them)
		public static RaycastHit[] RaycastAll(Ray ray)
		{
			List<RaycastHit> hits = Hits(ray.origin, ray.direction.normalized, Mathf.Infinity, DefaultRaycastLayers);
			hits.Sort((p, q) => q.distance.CompareTo(p.distance));
			return hits.ToArray();
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Colliders(layerMask))
			{
				// the box's point nearest the sphere's center
				Vector3 nearest = c.worldCenter;
				for (int i = 0; i < 3; i++) nearest += c.axes[i] * Mathf.Clamp(Vector3.Dot(position - c.worldCenter, c.axes[i]), -c.half[i], c.half[i]);
				if ((nearest - position).sqrMagnitude <= radius * radius) found.Add(c);
			}
			return found.ToArray();
		}

		static List<Collider> Colliders(int layerMask)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Player.All<Collider>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				c.Measure();
				found.Add(c);
			}
			return found;
		}

		// slabs: where the ray is inside the box along each of its axes; a ray starting inside misses
		static List<RaycastHit> Hits(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders(layerMask))
			{
				float enter = float.NegativeInfinity;
				float exit = float.PositiveInfinity;
				bool miss = false;
				Vector3 toCenter = c.worldCenter - origin;
				for (int i = 0; i < 3; i++)
				{
					float e = Vector3.Dot(c.axes[i], toCenter);
					float f = Vector3.Dot(c.axes[i], direction);
					if (System.Math.Abs(f) < 1e-9f)
					{
						miss |= System.Math.Abs(e) > c.half[i]; // along the slab, outside it
						continue;
					}
					float near = (e - c.half[i]) / f;
					float far = (e + c.half[i]) / f;
					enter = System.Math.Max(enter, System.Math.Min(near, far));
					exit = System.Math.Min(exit, System.Math.Max(near, far));
				}
				if (miss || enter > exit || enter < 0 || enter > distance) continue;
				RaycastHit hit = new RaycastHit();
				hit.point = origin + direction * enter;
				hit.distance = enter;
				hit.collider = c;
				hits.Add(hit);
			}
			return hits;
		}

		// separating axes of two oriented boxes: the 3 + 3 face normals and the 9 edge crosses
		static bool Overlap(Collider a, Collider b)
		{
			Vector3 d = b.worldCenter - a.worldCenter;
			for (int i = 0; i < 3; i++)
			{
				if (Apart(a.axes[i], d, a, b) || Apart(b.axes[i], d, a, b)) return false;
				for (int j = 0; j < 3; j++)
				{
					if (Apart(Vector3.Cross(a.axes[i], b.axes[j]), d, a, b)) return false;
				}
			}
			return true;
		}

		static bool Apart(Vector3 axis, Vector3 d, Collider a, Collider b)
		{
			return System.Math.Abs(Vector3.Dot(d, axis)) > a.Reach(axis) + b.Reach(axis) + 1e-6f;
		}

		// whether Unity would report the pair: not parts of one body or object, at least one rigidbody, both
		// detecting collisions, and for a collision (neither a trigger) a body that is not kinematic
		static bool Pairs(Collider a, Collider b)
		{
			if (a.gameObject == b.gameObject || (a.body == null && b.body == null) || a.body == b.body) return false;
			if ((a.body && !a.body.detectCollisions) || (b.body && !b.body.detectCollisions)) return false;
			return a.isTrigger || b.isTrigger || (a.body && !a.body.isKinematic) || (b.body && !b.body.isKinematic);
		}

		static bool Present(Collider c)
		{
			return Player.IsLive(c) && c.enabled;
		}

		static bool Touched(List<Contact> list, Collider a, Collider b)
		{
			foreach (Contact c in list)
			{
				if ((ReferenceEquals(c.a, a) && ReferenceEquals(c.b, b)) || (ReferenceEquals(c.a, b) && ReferenceEquals(c.b, a))) return true;
			}
			return false;
		}

		// to the collider's object and, when it is another, its rigidbody's
		static void Tell(Collider c, string message, object argument)
		{
			c.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
			if (c.body && c.body.gameObject != c.gameObject) c.body.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
		}

		static Collision Hit(Collider self, Collider other)
		{
			Collision collision = new Collision();
			collision.relativeVelocity = (other.body ? other.body.velocity : Vector3.zero) - (self.body ? self.body.velocity : Vector3.zero);
			collision.collider = other;
			return collision;
		}

		// one fixed step (the frame loop calls it after FixedUpdate)
		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (Rigidbody body in Player.All<Rigidbody>())
			{
				if (body.isKinematic)
				{
					body.velocity = body.angularVelocity = Vector3.zero; // a kinematic body does not keep moving
					continue;
				}
				body.velocity *= Mathf.Clamp01(1 - body.drag * dt);
				body.angularVelocity *= Mathf.Clamp01(1 - body.angularDrag * dt);
				bodies.Add(body);
			}
			List<Joint> joints = new List<Joint>(Player.All<Joint>());
			foreach (Joint joint in joints) joint.Steer();
			foreach (Rigidbody body in bodies)
			{
				Transform t = body.transform;
				t.position += body.velocity * dt;
				float turn = body.angularVelocity.magnitude * dt * Mathf.Rad2Deg;
				if (turn > 0) t.rotation = Quaternion.AngleAxis(turn, body.angularVelocity) * t.rotation;
			}
			foreach (Joint joint in joints) joint.Hold();

			List<Collider> colliders = Colliders(-1);
			List<Contact> now = new List<Contact>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i];
					Collider b = colliders[j];
					if (!Pairs(a, b) || !Overlap(a, b)) continue;
					Contact contact = new Contact();
					contact.a = a;
					contact.b = b;
					contact.trigger = a.isTrigger || b.isTrigger;
					now.Add(contact);
				}
			}
			List<Contact> before = contacts;
			contacts = now;
			foreach (Contact c in now)
			{
				if (Touched(before, c.a, c.b)) continue;
				if (c.trigger)
				{
					Tell(c.a, "OnTriggerEnter", c.b);
					Tell(c.b, "OnTriggerEnter", c.a);
				}
				else
				{
					Tell(c.a, "OnCollisionEnter", Hit(c.a, c.b));
					Tell(c.b, "OnCollisionEnter", Hit(c.b, c.a));
				}
			}
			// a trigger pair that still could touch but does not; gone or disabled partners drop out unheard
			foreach (Contact c in before)
			{
				if (!c.trigger || !Present(c.a) || !Present(c.b) || !Pairs(c.a, c.b) || Touched(now, c.a, c.b)) continue;
				Tell(c.a, "OnTriggerExit", c.b);
				Tell(c.b, "OnTriggerExit", c.a);
			}
		}
	}
}
