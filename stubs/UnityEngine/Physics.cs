// Stand-in for Unity 4's physics: boxes in world axes, bodies that fall, stop and rest on them,
// contacts that call OnCollisionEnter, and rays. Not PhysX: a plain replacement for the game's scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A box's bounds come only from transform.position plus center, and its size ignores the
	/// transform's rotation and scale, unlike Unity, whose box colliders turn and scale with their
	/// transform.
	/// </summary>
	public class BoxCollider : Component
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
		public bool isTrigger;

		internal Vector3 min { get { return transform.position + center - size * 0.5f; } }
		internal Vector3 max { get { return transform.position + center + size * 0.5f; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Transform transform;
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Transform transform;
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public static class Physics
	{
		const float gap = 0.0001f;
		internal static readonly HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();

		static List<BoxCollider> boxes = new List<BoxCollider>();
		static int boxesAt = -1;

		// The scene's boxes, found again whenever objects or components come or go.
		static List<BoxCollider> Boxes()
		{
			if (boxesAt == Engine.changes) return boxes;
			boxes = new List<BoxCollider>();
			foreach (GameObject o in Engine.objects)
				foreach (Component c in o.components)
					if (c is BoxCollider box) boxes.Add(box);
			boxesAt = Engine.changes;
			return boxes;
		}

		// Whether two boxes overlap by more than slack (a negative slack counts boxes that touch).
		static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax, float slack)
		{
			for (int i = 0; i < 3; i++)
				if (aMin[i] >= bMax[i] - slack || aMax[i] <= bMin[i] + slack) return false;
			return true;
		}

		internal static void Step()
		{
			List<BoxCollider> solids = Boxes().FindAll(b => !b.isTrigger);
			List<BoxCollider> bodies = solids.FindAll(b => b.rigidbody != null);
			float dt = Time.deltaTime;
			foreach (BoxCollider body in bodies)
			{
				Rigidbody rb = body.rigidbody;
				if (rb.useGravity) rb.velocity.y -= 9.81f * dt;
				// A body standing on this one rides it.
				List<BoxCollider> riders = bodies.FindAll(r => r != body && Math.Abs(r.min.y - body.max.y) < 0.01f
					&& r.min.x < body.max.x && r.max.x > body.min.x && r.min.z < body.max.z && r.max.z > body.min.z);
				Vector3 before = body.transform.position;
				Vector3 left = Move(body, rb.velocity * dt, solids, riders);
				for (int axis = 0; axis < 3; axis++) if (left[axis] == 0) rb.velocity[axis] = 0;
				Vector3 moved = body.transform.position - before;
				foreach (BoxCollider rider in riders) Move(rider, moved, solids, null);
			}
			HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
			foreach (BoxCollider body in bodies)
				foreach (BoxCollider other in solids)
				{
					if (other == body || !Overlap(body.min, body.max, other.min, other.max, -gap)) continue;
					(BoxCollider, BoxCollider) pair = body.GetHashCode() < other.GetHashCode() ? (body, other) : (other, body);
					// Only OnCollisionEnter is sent when a pair first touches, unlike Unity, which
					// also sends OnCollisionStay while the pair stays in contact and
					// OnCollisionExit when it parts.
					if (!now.Add(pair) || contacts.Contains(pair)) continue;
					Vector3 point = (Vector3.Max(body.min, other.min) + Vector3.Min(body.max, other.max)) * 0.5f;
					Touch(body, other, point);
					Touch(other, body, point);
				}
			contacts.Clear();
			contacts.UnionWith(now);
		}

		static void Touch(BoxCollider self, BoxCollider other, Vector3 point)
		{
			Collision collision = new Collision { transform = other.transform, gameObject = other.gameObject, contacts = new[] { new ContactPoint { point = point } } };
			foreach (Component c in self.gameObject.components.ToArray()) if (c is MonoBehaviour) Engine.Call(c, "OnCollisionEnter", collision);
		}

		// Moves a box axis by axis; it stops against the solid boxes it did not already overlap.
		// Returns the delta, with 0 on each axis where it was stopped.
		static Vector3 Move(BoxCollider body, Vector3 delta, List<BoxCollider> solids, List<BoxCollider> ignore)
		{
			for (int axis = 0; axis < 3; axis++)
			{
				float d = delta[axis];
				if (d == 0) continue;
				Vector3 min = body.min, max = body.max, shift = new Vector3();
				shift[axis] = d;
				foreach (BoxCollider s in solids)
				{
					if (s == body || s.dead || (ignore != null && ignore.Contains(s))) continue;
					Vector3 sMin = s.min, sMax = s.max;
					if (!Overlap(min + shift, max + shift, sMin, sMax, gap) || Overlap(min, max, sMin, sMax, gap)) continue;
					d = d > 0 ? Math.Min(d, sMin[axis] - max[axis]) : Math.Max(d, sMax[axis] - min[axis]);
					shift[axis] = d;
					delta[axis] = 0;
				}
				Vector3 position = body.transform.position;
				position[axis] += d;
				body.transform.position = position;
			}
			return delta;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit); }

		// The nearest box the ray meets, triggers included, but never the box the ray starts in.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (BoxCollider box in Boxes())
			{
				Vector3 min = box.min, max = box.max;
				if (Overlap(origin, origin, min, max, 0)) continue;
				float enter = 0, exit = float.MaxValue;
				for (int i = 0; i < 3 && enter <= exit; i++)
				{
					if (direction[i] == 0)
					{
						if (origin[i] < min[i] || origin[i] > max[i]) enter = float.MaxValue;
						continue;
					}
					float t1 = (min[i] - origin[i]) / direction[i], t2 = (max[i] - origin[i]) / direction[i];
					enter = Math.Max(enter, Math.Min(t1, t2));
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				if (enter > exit || enter >= nearest) continue;
				nearest = enter;
				hit.point = origin + direction * enter;
				hit.transform = box.transform;
			}
			return hit.transform != null;
		}
	}
}
