// A stand-in for the Unity engine, which is not rebuilt: box colliders, falling bodies, rays,
// triggers and particles.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A box of the given size centred on the object.
	/// </summary>
	public class Collider : Behaviour
	{
		public Vector3 size = new Vector3(1, 1, 1);
		public bool isTrigger;
		private HashSet<Collider> m_inside = new HashSet<Collider>();

		internal override void Copied() {
			m_inside = new HashSet<Collider>();
		}

		internal bool Overlaps(Collider other) {
			Vector3 a = transform.position;
			Vector3 b = other.transform.position;
			return Math.Abs(a.x - b.x) * 2 < size.x + other.size.x
				&& Math.Abs(a.y - b.y) * 2 < size.y + other.size.y
				&& Math.Abs(a.z - b.z) * 2 < size.z + other.size.z;
		}

		// Where the ray enters the box, if it crosses it.
		internal bool Crossed(Vector3 origin, Vector3 direction, out float distance) {
			Vector3 centre = transform.position;
			float near = 0;
			float far = float.MaxValue;
			distance = 0;
			if(!Slab(origin.x, direction.x, centre.x, size.x, ref near, ref far)
				|| !Slab(origin.y, direction.y, centre.y, size.y, ref near, ref far)
				|| !Slab(origin.z, direction.z, centre.z, size.z, ref near, ref far)) {
				return false;
			}
			distance = near;
			return true;
		}

		private static bool Slab(float origin, float direction, float centre, float size, ref float near, ref float far) {
			float min = centre - size / 2;
			float max = centre + size / 2;
			if(direction == 0) {
				return origin >= min && origin <= max;
			}
			float enter = (min - origin) / direction;
			float exit = (max - origin) / direction;
			near = Math.Max(near, Math.Min(enter, exit));
			far = Math.Min(far, Math.Max(enter, exit));
			return near <= far;
		}

		// Sends OnTriggerEnter to this trigger's behaviours for each collider that comes into it.
		internal void Touch(List<Collider> colliders) {
			// Only OnTriggerEnter is sent and no Rigidbody is needed, whereas Unity also sends
			// OnTriggerStay and OnTriggerExit and needs a Rigidbody on one of the pair.
			foreach(Collider other in colliders) {
				if(other == this) {
					continue;
				}
				if(!other.enabled || !Overlaps(other)) {
					m_inside.Remove(other);
				} else if(m_inside.Add(other)) {
					foreach(MonoBehaviour behaviour in GetComponents<MonoBehaviour>()) {
						behaviour.Send("OnTriggerEnter", other);
					}
				}
			}
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		private Vector3 m_velocity;

		// A body that is not kinematic falls.
		internal void Fall(float deltaTime) {
			if(isKinematic) {
				m_velocity = Vector3.zero;
				return;
			}
			// Gravity is fixed here and bodies pass through colliders; Unity uses Physics.gravity
			// and resolves collisions.
			m_velocity.y -= 9.81f * deltaTime;
			transform.position = transform.position + m_velocity * deltaTime;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		/// <summary>
		/// Unlike Unity, which skips colliders whose box the ray starts inside, this stub hits such
		/// a box at distance 0, because near starts at 0.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) {
			hitInfo = new RaycastHit();
			float nearest = distance;
			foreach(Collider collider in Engine.All<Collider>()) {
				float hit;
				if(collider.enabled && (layerMask & (1 << collider.gameObject.layer)) != 0
					&& collider.Crossed(origin, direction, out hit) && hit <= nearest) {
					nearest = hit;
					hitInfo.collider = collider;
				}
			}
			return hitInfo.collider != null;
		}

		internal static void Step(float deltaTime) {
			foreach(Rigidbody body in Engine.All<Rigidbody>()) {
				body.Fall(deltaTime);
			}
			List<Collider> colliders = Engine.All<Collider>();
			foreach(Collider collider in colliders) {
				if(collider.isTrigger && collider.enabled) {
					collider.Touch(colliders);
				}
			}
		}
	}

	public class ParticleSystem : Component
	{
		private bool m_playing;

		public bool isPlaying {
			get { return m_playing; }
		}

		public void Play() {
			m_playing = true;
		}

		public void Stop() {
			m_playing = false;
		}
	}
}
