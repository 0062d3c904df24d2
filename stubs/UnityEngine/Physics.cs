// Stand-in for Unity's plain physics: box colliders, raycasts, CharacterController.SimpleMove (an upright capsule) with
// controller hits and trigger entries, rigidbodies moved by velocity and gravity that stop on landing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger, enabled = true;
		/// <summary>The box's size and centre in the object's local space (scaled by the object's scale).</summary>
		public Vector3 size = Vector3.one, center;
		public virtual Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)));
			}
		}
	}
	public class BoxCollider : Collider { }

	public class ControllerColliderHit
	{
		public Collider collider;
		public Vector3 point, normal, moveDirection;
		public GameObject gameObject => collider.gameObject;
		public CharacterController controller;
	}

	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public GameObject gameObject => collider.gameObject;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static IEnumerable<Collider> All() => Engine.Components<Collider>().Where(c => c.enabled);
		internal const float Skin = 0.001f;
		internal static bool Overlap(Bounds a, Bounds b) =>
			a.min.x < b.max.x - Skin && a.max.x > b.min.x + Skin && a.min.y < b.max.y - Skin && a.max.y > b.min.y + Skin && a.min.z < b.max.z - Skin && a.max.z > b.min.z + Skin;

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			hit = default;
			var ray = new Ray(origin, direction);
			float best = float.PositiveInfinity;
			foreach (Collider c in All())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (c.bounds.IntersectRay(ray, out float d, out Vector3 n) && d <= distance && d < best)
				{
					best = d;
					hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d), normal = n };
				}
			}
			return hit.collider != null;
		}

		// Trigger entries of a moved collider: OnTriggerEnter to both sides, once per entry.
		internal static void Triggers(Collider mover, HashSet<Collider> inside)
		{
			Bounds b = mover.bounds;
			foreach (Collider c in All().ToList())
			{
				if (c == mover || c.transform.IsChildOf(mover.transform)) continue;
				bool now = (c.isTrigger || mover.isTrigger) && Overlap(b, c.bounds);
				if (now && inside.Add(c))
				{
					Engine.Deliver(c.gameObject, "OnTriggerEnter", mover, true);
					if (mover && c) Engine.Deliver(mover.gameObject, "OnTriggerEnter", c, true);
				}
				else if (!now) inside.Remove(c);
			}
			inside.RemoveWhere(c => !c);
		}
		internal static Collider Blocker(Collider mover, Bounds b) =>
			All().FirstOrDefault(c => c != mover && !c.isTrigger && !mover.isTrigger && !c.transform.IsChildOf(mover.transform)
				&& !mover.transform.IsChildOf(c.transform) && Overlap(b, c.bounds) && (!(mover is CharacterController cc) || cc.Reaches(c.bounds)));
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f, height = 2f;
		public Vector3 velocity;
		HashSet<Collider> inside = new HashSet<Collider>();
		internal override void Cloned() => inside = new HashSet<Collider>();
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
				return new Bounds(transform.position + new Vector3(0, height * Math.Abs(s.y) / 2, 0) + center, new Vector3(r * 2, height * Math.Abs(s.y), r * 2));
			}
		}
		/// <summary>Moves by speed (per second) over the ground; it slides along a solid collider in the way, which is reported.</summary>
		public bool SimpleMove(Vector3 speed)
		{
			Vector3 step = new Vector3(speed.x, 0, speed.z) * Time.deltaTime;
			velocity = new Vector3(speed.x, 0, speed.z);
			return Move(step) != CollisionFlags.None;
		}
		// Unity's controller is an upright capsule, so on the ground its footprint is the circle of its radius. Out is the
		// way from a box's nearest point to the controller's axis: slanted at a corner, square to a face met head on.
		Vector3 Out(Bounds o)
		{
			Vector3 p = bounds.center;
			return new Vector3(p.x - Mathf.Clamp(p.x, o.min.x, o.max.x), 0, p.z - Mathf.Clamp(p.z, o.min.z, o.max.z));
		}
		internal bool Reaches(Bounds o) { float r = bounds.extents.x - Physics.Skin; return Out(o).sqrMagnitude < r * r; }
		public CollisionFlags Move(Vector3 step)
		{
			Vector3 from = transform.position;
			transform.position = from + step;
			Collider block = step.sqrMagnitude > 0 ? Physics.Blocker(this, bounds) : null;
			if (block)
			{
				// Slides along the circle's tangent where it met the box: the part of the step into the box is dropped.
				transform.position = from;
				Vector3 n = Out(block.bounds).normalized;
				transform.position = from + step - n * Math.Min(0, Vector3.Dot(step, n));
				if (Physics.Blocker(this, bounds)) transform.position = from;
				var hit = new ControllerColliderHit { collider = block, controller = this, point = block.bounds.center, normal = n, moveDirection = step.normalized };
				Engine.Deliver(gameObject, "OnControllerColliderHit", hit, true);
			}
			if (this) Physics.Triggers(this, inside);
			return block ? CollisionFlags.Sides : CollisionFlags.None;
		}
	}
	[Flags] public enum CollisionFlags { None = 0, Sides = 1 }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1, drag;
		public bool useGravity = true, isKinematic;
		bool landed;
		public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
		public void AddForce(Vector3 f)
		{
			if (isKinematic) return;
			velocity += f / mass * Time.fixedDeltaTime;
			if (f.y > 0) landed = false;
		}
		public void AddRelativeForce(Vector3 f) => AddForce(transform.TransformDirection(f));
		public void AddRelativeForce(float x, float y, float z) => AddRelativeForce(new Vector3(x, y, z));

		internal override void Tick(float dt)
		{
			if (isKinematic) return;
			if (useGravity && !landed) velocity += Physics.gravity * dt;
			if (drag > 0) velocity *= Math.Max(0, 1 - drag * dt);
			Vector3 from = transform.position;
			transform.position = from + velocity * dt;
			if (angularVelocity.sqrMagnitude > 0) transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
			Collider mine = collider;
			Collider block = mine ? Physics.Blocker(mine, mine.bounds) : null;
			if (block)
			{
				Vector3 v = velocity;
				bool falling = v.y <= 0;
				transform.position = falling ? new Vector3(from.x + v.x * dt, from.y, from.z + v.z * dt) : from;
				if (Physics.Blocker(mine, mine.bounds)) transform.position = from;
				velocity = falling ? new Vector3(v.x, 0, v.z) : Vector3.zero;
				if (falling) { landed = true; velocity = Vector3.zero; angularVelocity = Vector3.zero; }
				var c = new Collision { collider = block, relativeVelocity = v };
				Engine.Deliver(gameObject, "OnCollisionEnter", c, true);
				if (block && mine) Engine.Deliver(block.gameObject, "OnCollisionEnter", new Collision { collider = mine, relativeVelocity = -v }, true);
			}
			else if (mine && landed && Physics.Blocker(mine, new Bounds(mine.bounds.center + Vector3.down * 0.05f, mine.bounds.size)) == null) landed = false;
		}
	}
}
