// Stand-in for Unity's 2D physics: box colliders for OverlapPoint, trigger enter, stay and
// exit between overlapping colliders of active objects (less the ignored pairs and layer
// pairs), and OnMouseDown for the colliders under a mouse press.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        internal virtual Vector2 half { get { return new Vector2(0, 0); } }

        public bool OverlapPoint(Vector2 point)
        {
            Vector3 c = transform.position;
            // The box ignores the object's scale and rotation, both of which Unity applies to a
            // box collider.
            return Mathf.Abs(point.x - c.x) <= half.x && Mathf.Abs(point.y - c.y) <= half.y;
        }

        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return Mathf.Abs(a.x - b.x) <= half.x + other.half.x && Mathf.Abs(a.y - b.y) <= half.y + other.half.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 half { get { return size * 0.5f; } }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static List<(Collider2D a, Collider2D b)> touching = new List<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D a, Collider2D b)
        {
            ignored.Add((a, b));
            ignored.Add((b, a));
        }

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignoredLayers.Add((layer1, layer2));
            ignoredLayers.Add((layer2, layer1));
        }

        internal static void Reset()
        {
            ignored.Clear(); ignoredLayers.Clear(); touching.Clear();
        }

        internal static void Step()
        {
            Collider2D[] colliders = Engine.Live<Collider2D>().ToArray();
            List<(Collider2D a, Collider2D b)> now = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Any overlapping pair gets trigger messages here; Unity sends them only when
                    // a collider is a trigger and a Rigidbody2D is involved.
                    if (a.destroyed || b.destroyed || a.gameObject == b.gameObject || ignored.Contains((a, b))
                        || ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer)) || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    string message = touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                    Engine.SendMessage(a.gameObject, message, b);
                    Engine.SendMessage(b.gameObject, message, a);
                }
            foreach (var pair in touching.Where(p => !now.Contains(p)))
            {
                if (!pair.a.destroyed) Engine.SendMessage(pair.a.gameObject, "OnTriggerExit2D", pair.b);
                if (!pair.b.destroyed) Engine.SendMessage(pair.b.gameObject, "OnTriggerExit2D", pair.a);
            }
            touching = now;
        }

        internal static void MouseDown(Vector2 point)
        {
            foreach (Collider2D c in Engine.Live<Collider2D>())
                if (c.OverlapPoint(point)) Engine.SendMessage(c.gameObject, "OnMouseDown");
        }
    }
}
