// Stand-in of the Unity engine (UnityEngine, Unity 4 API), not the engine itself: plain physics.
// Colliders are spheres or boxes around their object; there is no gravity and no collision
// response, but neither a CharacterController nor a rigidbody's motion goes below the ground plane
// (y = 0), where the scripts' own gravity and pushes would otherwise take the player and the
// enemies. An object made during a frame joins trigger events from the next frame, after its
// Start, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Impulse }

	public class Collider : Behaviour
	{
		public bool isTrigger;
		public Vector3 center;

		internal virtual float Radius { get { return 0f; } }
		internal virtual Vector3 Half { get { return Vector3.zero; } }
		internal Vector3 Middle { get { return transform.position + transform.rotation * center; } }

		internal Vector3 Closest(Vector3 p)
		{
			Vector3 c = Middle, h = Half, d = p - c;
			if (Radius > 0f) return d.magnitude <= Radius ? p : c + d.normalized * Radius;
			return new Vector3(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y), Mathf.Clamp(p.z, c.z - h.z, c.z + h.z));
		}

		internal bool Contains(Vector3 p) { return (Closest(p) - p).sqrMagnitude < 1e-8f; }

		internal bool Overlaps(Collider other)
		{
			if (other.Radius > 0f) return Vector3.Distance(Closest(other.Middle), other.Middle) <= other.Radius;
			if (Radius > 0f) return other.Overlaps(this);
			Vector3 d = Middle - other.Middle, h = Half + other.Half;
			return Math.Abs(d.x) <= h.x && Math.Abs(d.y) <= h.y && Math.Abs(d.z) <= h.z;
		}

		// Distance along a normalized ray to the surface, negative for a miss.
		internal float Hit(Vector3 origin, Vector3 direction)
		{
			Vector3 c = Middle;
			if (Radius > 0f)
			{
				Vector3 oc = origin - c;
				float b = Vector3.Dot(oc, direction), disc = b * b - oc.sqrMagnitude + Radius * Radius;
				return disc < 0f ? -1f : -b - (float)Math.Sqrt(disc);
			}
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float low = c[i] - Half[i] - origin[i], high = c[i] + Half[i] - origin[i];
				if (Math.Abs(direction[i]) < 1e-9f)
				{
					if (low > 0f || high < 0f) return -1f;
					continue;
				}
				near = Math.Max(near, Math.Min(low / direction[i], high / direction[i]));
				far = Math.Min(far, Math.Max(low / direction[i], high / direction[i]));
			}
			return near <= far ? near : -1f;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override float Radius { get { return radius; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 Half { get { return size * 0.5f; } }
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		internal override float Radius { get { return radius; } }

		public void Move(Vector3 motion)
		{
			Vector3 p = transform.position + motion;
			if (p.y < 0f) p.y = 0f;
			transform.position = p;
		}

		public bool SimpleMove(Vector3 speed)
		{
			speed.y = 0f;
			transform.position += speed * Time.deltaTime;
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;

		// With a mass of 1: an impulse adds to the velocity at once, a force over the frame.
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			velocity += mode == ForceMode.Impulse ? force : force * Time.deltaTime;
		}

		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.rotation * force, mode); }
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Cast(origin, direction, distance, -1, out hitInfo); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { return Cast(origin, direction, distance, layerMask, out hitInfo); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { return Cast(origin, direction, distance, layerMask, out _); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Cast(ray.origin, ray.direction, Mathf.Infinity, -1, out hitInfo); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) { return Cast(start, end - start, (end - start).magnitude, layerMask, out hitInfo); }

		// The nearest collider on the ray whose layer is in the mask, leaving out any that holds the origin.
		static bool Cast(Vector3 origin, Vector3 direction, float distance, int layerMask, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			direction = direction.normalized;
			if (direction == Vector3.zero) return false;
			float nearest = float.PositiveInfinity;
			foreach (Collider c in Host.Colliders())
			{
				if ((layerMask & 1 << c.gameObject.layer) == 0 || c.Contains(origin)) continue;
				float t = c.Hit(origin, direction);
				if (t >= 0f && t <= distance && t < nearest)
				{
					nearest = t;
					hitInfo = new RaycastHit { collider = c, point = origin + direction * t, distance = t };
				}
			}
			return !ReferenceEquals(hitInfo.collider, null);
		}

		// Frame step: rigidbodies move by their velocity down to the ground plane, then first overlaps with a trigger are told.
		// An object made during this frame joins from the next one, after its Start, as in Unity.
		internal static void Step(ref HashSet<(Collider, Collider)> touching)
		{
			foreach (GameObject go in Host.Scene())
			{
				Rigidbody body = go.rigidbody;
				if (!body || !go.activeInHierarchy) continue;
				Vector3 p = go.transform.position + body.velocity * Time.deltaTime;
				if (p.y < 0f) p.y = 0f;
				go.transform.position = p;
			}
			List<Collider> colliders = Host.Colliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || a.gameObject._born == Host._frame || b.gameObject._born == Host._frame || !a.Overlaps(b)) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					Host.Send(new List<GameObject> { a.gameObject }, "OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
					Host.Send(new List<GameObject> { b.gameObject }, "OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
				}
			touching = now;
		}
	}
}
