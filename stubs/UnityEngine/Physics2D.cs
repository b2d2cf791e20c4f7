// Stand-in for the Unity engine (UnityEngine): 2D physics. Rigidbody2D integrates velocity and
// gravity in fixed steps; colliders give world boxes; trigger pairs get OnTriggerEnter2D / Stay2D /
// Exit2D. There is no collision response: the scripts use triggers only.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force = 0, Impulse = 1 }

	public class Rigidbody2D : Component
	{
		public float gravityScale = 1f;
		public float mass = 1f;
		public bool isKinematic;
		[NoCopy] Vector2 vel;
		[NoCopy] Vector2 force;
		[NoCopy] bool sleeping;

		public Vector2 velocity
		{
			get { return vel; }
			set { vel = value; if (value != Vector2.zero) sleeping = false; }
		}

		public void AddForce(Vector2 f) { AddForce(f, ForceMode2D.Force); }

		public void AddForce(Vector2 f, ForceMode2D mode)
		{
			if (isKinematic) return;	// forces don't move a kinematic body
			sleeping = false;
			float m = mass > 0 ? mass : 1f;
			if (mode == ForceMode2D.Impulse) vel += f / m;
			else force += f;
		}

		public void Sleep() { sleeping = true; vel = Vector2.zero; force = Vector2.zero; }
		public void WakeUp() { sleeping = false; }
		public bool IsSleeping() { return sleeping; }

		internal void Integrate(float dt)
		{
			if (sleeping) return;
			if (!isKinematic)
			{
				float m = mass > 0 ? mass : 1f;
				vel += (Physics2D.gravity * gravityScale + force / m) * dt;
			}
			force = Vector2.zero;
			if (vel != Vector2.zero) transform.position = transform.position + (Vector3)(vel * dt);
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;

		public Rigidbody2D attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody2D>(); } }

		internal virtual Vector2 Extents { get { return new Vector2(0.5f, 0.5f); } }

		public Bounds bounds
		{
			get
			{
				// The box takes position and lossy scale but ignores the transform's rotation, so
				// a rotated collider keeps an unrotated box here, whereas Unity's bounds enclose
				// the rotated shape.
				Vector3 s = transform.lossyScale;
				Vector2 e = Extents;
				Vector3 c = transform.position;
				return new Bounds(new Vector3(c.x, c.y, 0), new Vector3(Math.Abs(e.x * s.x) * 2, Math.Abs(e.y * s.y) * 2, 0));
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 Extents { get { return size / 2f; } }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);

		struct Pair : IEquatable<Pair>
		{
			public Collider2D a, b;
			public bool Equals(Pair o) { return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b); }
			public override int GetHashCode() { return a.instanceId * 397 ^ b.instanceId; }
		}

		static HashSet<Pair> contacts = new HashSet<Pair>();

		internal static void ResetContacts() { contacts.Clear(); }

		static bool Usable(Collider2D c) { return !c.destroyed && c.enabledFlag && c.gameObject.activeInHierarchy; }

		internal static void Simulate(float dt)
		{
			foreach (Rigidbody2D rb in Engine.bodies.ToArray())
				if (!rb.destroyed && rb.gameObject.activeInHierarchy) rb.Integrate(dt);

			List<Collider2D> all = new List<Collider2D>();
			foreach (Collider2D c in Engine.colliders) if (Usable(c)) all.Add(c);
			Dictionary<Collider2D, Rigidbody2D> body = new Dictionary<Collider2D, Rigidbody2D>();
			foreach (Collider2D c in all) body[c] = c.attachedRigidbody;
			Bounds[] box = new Bounds[all.Count];	// each collider's world box, once a step
			for (int i = 0; i < all.Count; i++) box[i] = all[i].bounds;

			// a pair needs a body: a collider with one meets every later collider, one without only
			// the later ones with a body
			List<int> bodied = new List<int>();
			for (int j = 0; j < all.Count; j++) if (body[all[j]] != null) bodied.Add(j);
			HashSet<Pair> now = new HashSet<Pair>();
			for (int i = 0; i < all.Count; i++)
			{
				Collider2D a = all[i];
				IEnumerable<int> partners = body[a] != null ? Enumerable.Range(i + 1, all.Count - i - 1) : bodied.Where(j => j > i);
				foreach (int j in partners)
				{
					Collider2D b = all[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					Rigidbody2D ra = body[a], rb = body[b];
					if (ra != null && ReferenceEquals(ra, rb)) continue;
					if (!box[i].Intersects(box[j])) continue;
					Pair p = a.instanceId < b.instanceId ? new Pair { a = a, b = b } : new Pair { a = b, b = a };
					now.Add(p);
				}
			}
			HashSet<Pair> before = contacts;
			contacts = now;
			foreach (Pair p in before)
				if (!now.Contains(p)) Send(p, "OnTriggerExit2D");
			foreach (Pair p in now)
				Send(p, before.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
		}

		static void Send(Pair p, string message)
		{
			Deliver(p.a, p.b, message);
			Deliver(p.b, p.a, message);
		}

		static void Deliver(Collider2D self, Collider2D other, string message)
		{
			if (self.destroyed || other.destroyed) return;
			if (!self.gameObject.activeInHierarchy) return;
			Engine.SendToObject(self.gameObject, message, new object[] { other });
			Rigidbody2D rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != self.gameObject && rb.gameObject.activeInHierarchy)
				Engine.SendToObject(rb.gameObject, message, new object[] { other });
		}
	}
}
