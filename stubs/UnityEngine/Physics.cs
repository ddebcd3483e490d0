// Stand-in for the game engine's physics: rigidbodies move by their velocities each fixed step,
// sphere colliders raise OnTriggerEnter when they first overlap, and rays hit spheres.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// upwardsModifier is ignored here, unlike Unity, which uses it to lift the apparent explosion
	/// point.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		/// <summary>World axis times radians per second.</summary>
		public Vector3 angularVelocity;
		public Quaternion inertiaTensorRotation = Quaternion.identity;
		public float mass = 1;

		/// <summary>A force over one fixed step, falling off linearly to the radius.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 d = transform.position - explosionPosition;
			float falloff = 1 - Mathf.Clamp01(d.magnitude / explosionRadius);
			velocity = velocity + d.normalized * (explosionForce * falloff * Time.fixedDeltaTime / mass);
		}

		internal void Step(float dt)
		{
			Transform t = transform;
			t.position = t.position + velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 0) t.rotation = (Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * t.rotation).Normalized();
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		static HashSet<long> overlapping = new HashSet<long>(), overlappingNow = new HashSet<long>();
		static List<SphereCollider> spheres = new List<SphereCollider>();

		internal static void Reset()
		{
			overlapping.Clear();
		}

		/// <summary>Nearest sphere collider on the mask's layers that the ray enters within maxDistance.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			hitInfo.distance = float.MaxValue;
			direction = direction.normalized;
			foreach (SphereCollider s in SceneLoop.Colliders())
			{
				if ((layerMask & (1 << s.gameObject.layer)) == 0) continue;
				Vector3 oc = s.transform.position - origin;
				float along = Vector3.Dot(oc, direction);
				float d2 = oc.sqrMagnitude - along * along;
				float r2 = s.radius * s.radius;
				if (d2 > r2) continue;
				// A ray whose origin lies inside a sphere hits it at distance 0 here, whereas
				// Unity does not report colliders that contain the ray's origin.
				float t = along - (float)System.Math.Sqrt(r2 - d2);
				if (t < 0) t = oc.sqrMagnitude <= r2 ? 0 : float.MaxValue;
				if (t <= maxDistance && t < hitInfo.distance)
				{
					hitInfo.distance = t;
					hitInfo.point = origin + direction * t;
					hitInfo.collider = s;
				}
			}
			return hitInfo.collider != null;
		}

		internal static void Step(float dt)
		{
			foreach (Rigidbody body in SceneLoop.Bodies()) body.Step(dt);

			spheres.Clear();
			spheres.AddRange(SceneLoop.Colliders());
			overlappingNow.Clear();
			for (int i = 0; i < spheres.Count; i++)
			{
				for (int j = i + 1; j < spheres.Count; j++)
				{
					SphereCollider a = spheres[i], b = spheres[j];
					// Trigger pairs raise OnTriggerEnter here without any Rigidbody, unlike Unity,
					// which needs a Rigidbody on at least one of the two objects.
					if (!a.isTrigger && !b.isTrigger) continue;
					if (a.gameObject == b.gameObject) continue;
					float r = a.radius + b.radius;
					if ((a.transform.position - b.transform.position).sqrMagnitude > r * r) continue;
					long key = (long)a.GetHashCode() << 32 | (uint)b.GetHashCode();
					overlappingNow.Add(key);
					if (overlapping.Contains(key)) continue;
					SceneLoop.SendTrigger(a.gameObject, b);
					SceneLoop.SendTrigger(b.gameObject, a);
				}
			}
			HashSet<long> swap = overlapping;
			overlapping = overlappingNow;
			overlappingNow = swap;
		}
	}
}
