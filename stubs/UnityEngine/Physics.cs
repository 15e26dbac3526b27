// Stand-in for the Unity engine: bodies, axis-aligned colliders, contacts and ray casts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool useGravity = true;

		public void MovePosition(Vector3 position) {
			transform.position = position;
		}
	}

	// A collider is a box of half size `half` with its edges rounded by `round`: a sphere is a
	// point rounded by its radius.
	public abstract class Collider : Component {
		public Vector3 center;
		internal abstract Vector3 half { get; }
		internal abstract float round { get; }
		internal Vector3 worldCenter => transform.position + center;

		internal bool Touches(Collider other) {
			Vector3 gap = Vector3.zero;
			for (int i = 0; i < 3; i++) {
				gap[i] = Math.Max(0, Math.Abs(worldCenter[i] - other.worldCenter[i]) - half[i] - other.half[i]);
			}
			return gap.magnitude <= round + other.round + 0.01f;
		}

		// The distance along the ray to the surface, or infinity.
		internal float Raycast(Vector3 origin, Vector3 direction) {
			if (round > 0) {
				Vector3 m = origin - worldCenter;
				float b = Vector3.Dot(m, direction), discriminant = b * b - Vector3.Dot(m, m) + round * round;
				float t = discriminant < 0 ? -1 : -b - (float)Math.Sqrt(discriminant);
				return t >= 0 ? t : float.PositiveInfinity;
			}
			float near = 0, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				float low = (worldCenter[i] - half[i] - origin[i]) / direction[i], high = (worldCenter[i] + half[i] - origin[i]) / direction[i];
				near = Math.Max(near, Math.Min(low, high));
				far = Math.Min(far, Math.Max(low, high));
			}
			return near <= far ? near : float.PositiveInfinity;
		}
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
		internal override Vector3 half => Vector3.zero;
		internal override float round => radius;
	}

	public class BoxCollider : Collider {
		public Vector3 size = new Vector3(1, 1, 1);
		internal override Vector3 half => size * 0.5f;
		internal override float round => 0;
	}

	public class Collision {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
	}

	public struct RaycastHit {
		public Vector3 point;
		public Collider collider;
	}

	public static class Physics {
		static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();

		// The nearest collider on the ray within maxDistance.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			direction = direction.normalized;
			foreach (var collider in Colliders()) {
				float distance = collider.Raycast(origin, direction);
				if (distance <= maxDistance) {
					maxDistance = distance;
					hitInfo = new RaycastHit { point = origin + direction * distance, collider = collider };
				}
			}
			return hitInfo.collider != null;
		}

		static List<Collider> Colliders() => Engine.scene.SelectMany(o => o.components.OfType<Collider>()).ToList();

		// Moves each body by its velocity in steps short enough that a shot cannot pass a spider,
		// then sends OnCollisionEnter on the first frame a pair touches and OnCollisionStay after.
		internal static void Simulate() {
			var colliders = Colliders();
			var now = new HashSet<(GameObject, GameObject)>();
			foreach (var body in Engine.scene.Select(o => o.rigidbody).Where(b => b != null).ToList()) {
				if (body.useGravity) body.velocity.y -= 9.81f * Time.deltaTime;
				var collider = body.GetComponent<Collider>();
				Vector3 move = body.velocity * Time.deltaTime;
				int steps = Math.Max(1, (int)Math.Ceiling(move.magnitude / 0.25f));
				for (int i = 0; i < steps; i++) {
					body.transform.position += move * (1f / steps);
					if (collider == null) continue;
					foreach (var other in colliders.Where(c => c.gameObject != body.gameObject)) {
						if (other is BoxCollider && other.rigidbody == null) Land(body, collider, other);
						if (collider.Touches(other)) {
							GameObject a = body.gameObject, b = other.gameObject;
							now.Add(a.id < b.id ? (a, b) : (b, a));
						}
					}
				}
			}
			foreach (var (a, b) in now) {
				string message = touching.Contains((a, b)) ? "OnCollisionStay" : "OnCollisionEnter";
				a.SendMessage(message, new Collision { gameObject = b }, SendMessageOptions.DontRequireReceiver);
				b.SendMessage(message, new Collision { gameObject = a }, SendMessageOptions.DontRequireReceiver);
			}
			touching = now;
		}

		// A body whose bottom sinks below the top of a static box under it stands on that top.
		static void Land(Rigidbody body, Collider collider, Collider ground) {
			Vector3 c = collider.worldCenter, g = ground.worldCenter;
			float top = g.y + ground.half.y, bottom = c.y - collider.half.y - collider.round;
			if (bottom < top && c.y >= top && Math.Abs(c.x - g.x) <= ground.half.x && Math.Abs(c.z - g.z) <= ground.half.z) {
				body.transform.position.y += top - bottom;
				if (body.velocity.y < 0) body.velocity.y = 0;
			}
		}
	}
}
