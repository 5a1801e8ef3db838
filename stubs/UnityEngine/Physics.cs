// Stand-in for Unity's 2D physics (Unity is not on this machine): circles moving among still circles and
// boxes, in small steps, with triggers, bounces that keep the speed, gravity and a layer matrix.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool simulated = true;
		public float gravityScale = 1f;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);
	}

	public class Collision2D
	{
		public GameObject gameObject;
	}

	public static class Physics2D
	{
		const int Steps = 10;
		static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		static readonly List<(Collider2D, Collider2D)> triggers = new List<(Collider2D, Collider2D)>();

		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
			ignored.Add((layer1, layer2));
			ignored.Add((layer2, layer1));
		}

		static bool Live(Collider2D c)
		{
			return c.enabled && !c.destroyed && !c.gameObject.destroyed && c.gameObject.activeInHierarchy;
		}

		static Rigidbody2D Body(Collider2D c)
		{
			Rigidbody2D body = c.GetComponent<Rigidbody2D>();
			// Only circles with a simulated body move here, while Unity moves a body with a
			// collider of any shape.
			return body != null && body.simulated && c is CircleCollider2D ? body : null;
		}

		/// <summary>Whether the moving circle a overlaps b, with the point of b nearest to it and the way out.</summary>
		static bool Overlap(Collider2D a, Collider2D b, out Vector2 nearest, out Vector2 normal)
		{
			Vector2 p = a.transform.position, c = b.transform.position;
			float r = ((CircleCollider2D)a).radius;
			if (b is BoxCollider2D box)
			{
				nearest = new Vector2(System.Math.Clamp(p.x, c.x - box.size.x / 2f, c.x + box.size.x / 2f), System.Math.Clamp(p.y, c.y - box.size.y / 2f, c.y + box.size.y / 2f));
				normal = (p - nearest).normalized;
				return (p - nearest).magnitude < r;
			}
			normal = (p - c).normalized;
			nearest = c + normal * ((CircleCollider2D)b).radius;
			return (p - c).magnitude < r + ((CircleCollider2D)b).radius;
		}

		internal static void Simulate(float deltaTime)
		{
			List<Collider2D> colliders = PlayerLoop.objects.SelectMany(o => o.components.OfType<Collider2D>()).ToList();
			float h = deltaTime / Steps;
			for (int step = 0; step < Steps; step++)
			{
				foreach (Collider2D a in colliders.Where(c => Live(c) && Body(c) != null))
				{
					Rigidbody2D body = Body(a);
					body.velocity.y -= 9.81f * body.gravityScale * h;
					a.transform.position += (Vector3)(body.velocity * h);
				}
				foreach (var (a, b) in triggers.ToList())
				{
					if (!Live(a) || !Live(b) || !(a.isTrigger || b.isTrigger) || !Overlap(a, b, out _, out _))
					{
						triggers.Remove((a, b));
						a.SendMessage("OnTriggerExit2D", b);
						b.SendMessage("OnTriggerExit2D", a);
					}
				}
				foreach (Collider2D a in colliders)
				{
					foreach (Collider2D b in colliders)
					{
						// Only a moving circle against a collider without a body is checked, so
						// two bodies never touch each other here, unlike in Unity.
						if (!Live(a) || Body(a) == null || !Live(b) || Body(b) != null || a.gameObject == b.gameObject || ignored.Contains((a.gameObject.layer, b.gameObject.layer)) || !Overlap(a, b, out Vector2 nearest, out Vector2 normal))
						{
							continue;
						}
						if (a.isTrigger || b.isTrigger)
						{
							if (!triggers.Contains((a, b)))
							{
								triggers.Add((a, b));
								a.SendMessage("OnTriggerEnter2D", b);
								b.SendMessage("OnTriggerEnter2D", a);
							}
							continue;
						}
						Rigidbody2D body = Body(a);
						a.transform.position = nearest + normal * (((CircleCollider2D)a).radius + 1e-4f);
						// A face turns back one axis, a corner each axis that the body moves into.
						body.velocity.x *= body.velocity.x * normal.x < 0 ? -1f : 1f;
						body.velocity.y *= body.velocity.y * normal.y < 0 ? -1f : 1f;
						a.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
						b.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
					}
				}
			}
		}
	}
}
