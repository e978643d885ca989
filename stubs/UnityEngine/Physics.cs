// Stand-in for the game engine's physics: ray and line casts against oriented box colliders; bodies keep velocity, nothing is simulated.
using System;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Casts rays against enabled colliders of live objects and keeps the nearest hit. Only
	/// BoxCollider overrides Cast, so no other collider is ever hit, unlike Unity.
	/// </summary>
	public class Collider : Component
	{
		public bool enabled = true;
		internal virtual float? Cast(Ray ray) => null;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// Distance along the ray to the box's surface; none when the origin lies inside the box.
		internal override float? Cast(Ray ray)
		{
			var inverse = Quaternion.Inverse(transform.rotation);
			var scale = transform.lossyScale;
			var o = inverse * (ray.origin - transform.TransformPoint(center));
			var d = inverse * ray.direction;
			float[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z };
			float[] half = { Math.Abs(size.x * scale.x) / 2, Math.Abs(size.y * scale.y) / 2, Math.Abs(size.z * scale.z) / 2 };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dir[i]) < 1e-8f)
				{
					if (Math.Abs(origin[i]) > half[i]) return null;
					continue;
				}
				float t1 = (-half[i] - origin[i]) / dir[i], t2 = (half[i] - origin[i]) / dir[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far && near >= 0 ? near : (float?)null;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform => collider?.transform;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
		{
			hit = default;
			var best = Engine.objects.Where(o => o.live).SelectMany(o => o.components.OfType<Collider>())
				.Where(c => c.enabled).Select(c => (c, t: c.Cast(ray)))
				.Where(x => x.t.HasValue && x.t <= maxDistance).OrderBy(x => x.t).FirstOrDefault();
			if (best.c == null) return false;
			hit = new RaycastHit { collider = best.c, distance = best.t.Value, point = ray.origin + ray.direction * best.t.Value };
			return true;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity) =>
			Raycast(new Ray(origin, direction), out hit, maxDistance);
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit) =>
			Raycast(new Ray(start, end - start), out hit, Vector3.Distance(start, end));
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool isKinematic;
		public bool freezeRotation;
		public Vector3 centerOfMass;

		public void AddForce(Vector3 force)
		{
			// Velocity changes at once in this stub, while Unity applies a force in the next
			// physics step.
			if (!isKinematic) velocity += force / mass * Time.fixedDeltaTime;
		}
	}
}
