// A plain stand-in for the Unity engine: bodies, colliders and joints keep their values; no solver moves
// anything. Linecast tests a segment against the colliders' world bounds.
using System;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float mass = 1;
		public float gravityScale = 1;
		public bool isKinematic;
		public float drag;
		public bool freezeRotation;

		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : StandIn.FrameTime);
		}
		/// <summary>
		/// Torque is divided by mass in this stub, unlike Unity, which divides it by the body's
		/// rotational inertia.
		/// </summary>
		public void AddTorque(float torque, ForceMode2D mode)
		{
			angularVelocity += torque / mass * Mathf.Rad2Deg * (mode == ForceMode2D.Impulse ? 1 : StandIn.FrameTime);
		}
	}

	public class PhysicsMaterial2D : Object
	{
		public float friction = 0.4f;
		public float bounciness;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public PhysicsMaterial2D sharedMaterial;
		protected virtual Vector2 LocalSize { get { return Vector2.zero; } }

		/// <summary>
		/// The box is sized from scale alone and ignores rotation, unlike Unity, whose bounds
		/// enclose the rotated shape.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				Vector2 size = LocalSize;
				return new Bounds(transform.TransformPoint(offset), new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), 0));
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		protected override Vector2 LocalSize { get { return size; } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		protected override Vector2 LocalSize { get { return new Vector2(radius * 2, radius * 2); } }
	}

	public class PolygonCollider2D : Collider2D
	{
		/// <summary>
		/// The local size is always 1 by 1 in this stub, unlike Unity, whose bounds follow the
		/// polygon's points.
		/// </summary>
		protected override Vector2 LocalSize { get { return Vector2.one; } }
	}

	public class Effector2D : Behaviour { }
	public class AreaEffector2D : Effector2D { }

	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
		public bool enableCollision;
	}

	public class AnchoredJoint2D : Joint2D
	{
		public Vector2 connectedAnchor;
	}

	public class DistanceJoint2D : AnchoredJoint2D
	{
		public float distance = 1;
		public bool maxDistanceOnly;
	}

	public class HingeJoint2D : AnchoredJoint2D
	{
		public bool useMotor;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float fraction;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	/// <summary>A contact as the engine reports it; the host builds one naming the other collider.</summary>
	public class Collision2D
	{
		public Collision2D(Collider2D other) { collider = other; }
		public Collider2D collider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics2D
	{
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end)
		{
			RaycastHit2D best = new RaycastHit2D { fraction = float.MaxValue };
			foreach (Collider2D c in StandIn.ActiveObjects().SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled))
			{
				float t;
				if (Crosses(start, end, c.bounds, out t) && t < best.fraction)
					best = new RaycastHit2D { collider = c, fraction = t, point = start + (end - start) * t };
			}
			return best.collider == null ? new RaycastHit2D() : best;
		}

		static bool Crosses(Vector2 a, Vector2 b, Bounds box, out float enter)
		{
			enter = 0;
			float leave = 1;
			float[] from = { a.x, a.y }, delta = { b.x - a.x, b.y - a.y };
			float[] min = { box.min.x, box.min.y }, max = { box.max.x, box.max.y };
			for (int i = 0; i < 2; i++)
			{
				if (Math.Abs(delta[i]) < 1e-7f)
				{
					if (from[i] < min[i] || from[i] > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - from[i]) / delta[i], t2 = (max[i] - from[i]) / delta[i];
				enter = Math.Max(enter, Math.Min(t1, t2));
				leave = Math.Min(leave, Math.Max(t1, t2));
			}
			return enter <= leave;
		}
	}
}
