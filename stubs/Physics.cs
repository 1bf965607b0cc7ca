// Stand-in for Unity's 3D physics (Rigidbody, BoxCollider, Collision, Physics), so the game's
// scripts run without the engine. Colliders are axis-aligned boxes at their object's world position
// (rotation and scale are not applied); a body moves by its velocity and has no gravity of its own.
// Left out: mass, forces, friction, bounciness, other collider shapes, layers, raycasts and queries.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public abstract Bounds bounds { get; }

		/// <summary>The point of the collider nearest to position; position itself when inside.</summary>
		public Vector3 ClosestPoint(Vector3 position)
		{
			Vector3 min = bounds.min, max = bounds.max;
			return new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
		}

		/// <summary>The Rigidbody on this object or the nearest parent.</summary>
		internal Rigidbody body => GetComponentInParent<Rigidbody>();
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);

		public override Bounds bounds => new Bounds(transform.position, size);
	}

	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 min => center - size / 2;
		public Vector3 max => center + size / 2;

		public void Encapsulate(Bounds other)
		{
			Vector3 low = min, high = max, otherLow = other.min, otherHigh = other.max;
			for (int i = 0; i < 3; i++)
			{
				low[i] = System.Math.Min(low[i], otherLow[i]);
				high[i] = System.Math.Max(high[i], otherHigh[i]);
			}
			center = (low + high) / 2;
			size = high - low;
		}
	}

	public struct ContactPoint
	{
		/// <summary>Points from the other collider toward the body that gets the message.</summary>
		public Vector3 normal;
	}

	public class Collision
	{
		public ContactPoint[] contacts;
	}

	public static class Physics
	{
		const float contactOffset = 0.01f;
		static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		static Dictionary<(Collider, Collider), Vector3> touching = new Dictionary<(Collider, Collider), Vector3>();
		static HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)>();

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (ignore) { ignored.Add((collider1, collider2)); ignored.Add((collider2, collider1)); }
			else { ignored.Remove((collider1, collider2)); ignored.Remove((collider2, collider1)); }
		}

		public static bool GetIgnoreCollision(Collider collider1, Collider collider2) => ignored.Contains((collider1, collider2));

		/// <summary>
		/// One physics step: bodies move, solid colliders that overlap are pushed apart, then the
		/// collision and trigger messages of the step are sent.
		/// </summary>
		internal static void Step()
		{
			List<GameObject> active = Engine.objects.Where(o => o.activeInHierarchy).ToList();
			List<Collider> colliders = active.SelectMany(o => o.components).OfType<Collider>().Where(c => c.enabled).ToList();
			Dictionary<Collider, Rigidbody> bodyOf = colliders.ToDictionary(c => c, c => c.body);
			var contacts = new Dictionary<(Collider, Collider), Vector3>();
			foreach (Rigidbody body in active.SelectMany(o => o.components).OfType<Rigidbody>().ToList())
			{
				body.transform.position += body.velocity * Time.deltaTime;
				foreach (Collider own in colliders.Where(c => !c.isTrigger && bodyOf[c] == body))
					foreach (Collider other in colliders.Where(c => !c.isTrigger && bodyOf[c] != body && !ignored.Contains((own, c))))
						if (Separate(body, own, other, out Vector3 normal)) contacts[(own, other)] = normal;
			}
			foreach (var pair in contacts)
				Send(pair.Key.Item1, touching.ContainsKey(pair.Key) ? "OnCollisionStay" : "OnCollisionEnter", new Collision { contacts = new[] { new ContactPoint { normal = pair.Value } } });
			foreach (var pair in touching.Keys.Where(k => !contacts.ContainsKey(k)))
				Send(pair.Item1, "OnCollisionExit", new Collision { contacts = new ContactPoint[0] });
			touching = contacts;

			var overlaps = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if ((a.isTrigger || b.isTrigger) && (bodyOf[a] == null || bodyOf[a] != bodyOf[b]) && !ignored.Contains((a, b)) && Overlap(a.bounds, b.bounds).Min() > 0)
						overlaps.Add((a, b));
				}
			foreach (var (a, b) in overlaps.Where(p => !overlapping.Contains(p)))
			{
				Send(a, "OnTriggerEnter", b);
				Send(b, "OnTriggerEnter", a);
			}
			foreach (var (a, b) in overlapping.Where(p => !overlaps.Contains(p)))
			{
				Send(a, "OnTriggerExit", b);
				Send(b, "OnTriggerExit", a);
			}
			overlapping = overlaps;
		}

		static float[] Overlap(Bounds a, Bounds b) =>
			Enumerable.Range(0, 3).Select(i => System.Math.Min(a.max[i], b.max[i]) - System.Math.Max(a.min[i], b.min[i])).ToArray();

		/// <summary>
		/// Pushes the body out of other along the axis of least overlap and takes away its velocity
		/// into that surface. True when the two are in contact, within the contact offset.
		/// </summary>
		static bool Separate(Rigidbody body, Collider own, Collider other, out Vector3 normal)
		{
			normal = Vector3.zero;
			float[] overlap = Overlap(own.bounds, other.bounds);
			int axis = System.Array.IndexOf(overlap, overlap.Min());
			if (overlap[axis] < -contactOffset || Enumerable.Range(0, 3).Any(i => i != axis && overlap[i] <= 0)) return false;
			normal[axis] = own.bounds.center[axis] >= other.bounds.center[axis] ? 1 : -1;
			if (overlap[axis] > 0) body.transform.position += normal * overlap[axis];
			if (Vector3.Dot(body.velocity, normal) < 0) body.velocity[axis] = 0;
			return true;
		}

		/// <summary>Sends a message to the collider's object and to the object of the body it belongs to.</summary>
		static void Send(Collider collider, string message, object argument)
		{
			var targets = new List<GameObject> { collider.gameObject };
			Rigidbody body = collider.body;
			if (body != null && body.gameObject != collider.gameObject) targets.Add(body.gameObject);
			foreach (GameObject target in targets.Where(t => t != null && t.activeInHierarchy))
				foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList())
					if (behaviour.awoken) Engine.Send(behaviour, message, argument);
		}
	}
}
