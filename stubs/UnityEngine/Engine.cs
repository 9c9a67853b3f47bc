// Stand-in for the Unity engine: 2D colliders, rays, and the frame loop that Unity runs itself and
// that the host (example/) drives here. Not Unity's own code.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    /// <summary>An axis-aligned box of size, centred on its transform.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(BoxCollider2D other)
        {
            Vector3 gap = transform.position - other.transform.position;
            // Compares raw sizes only, ignoring the transform's rotation and scale, unlike Unity,
            // where a BoxCollider2D turns and scales with its transform.
            return System.MathF.Abs(gap.x) < (size.x + other.size.x) / 2 && System.MathF.Abs(gap.y) < (size.y + other.size.y) / 2;
        }

        /// <summary>How far along the ray it is entered, 0 when it holds the origin; null when missed.</summary>
        internal float? Entry(Vector2 origin, Vector2 direction, float distance)
        {
            Vector2 low = (Vector2)transform.position - size * 0.5f, high = (Vector2)transform.position + size * 0.5f;
            float near = 0, far = distance;
            float[] o = { origin.x, origin.y }, d = { direction.x, direction.y }, lo = { low.x, low.y }, hi = { high.x, high.y };
            for (int i = 0; i < 2; i++)
            {
                if (d[i] == 0)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return null;
                    continue;
                }
                float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
                near = System.MathF.Max(near, System.MathF.Min(a, b));
                far = System.MathF.Min(far, System.MathF.Max(a, b));
            }
            return near <= far ? near : null;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>The nearest active collider that the segment crosses; none leaves collider null.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            Vector2 unit = direction * (1 / direction.magnitude);
            return new RaycastHit2D
            {
                collider = Engine.Active<BoxCollider2D>()
                    .Select(c => (c, at: c.Entry(origin, unit, distance)))
                    .Where(h => h.at != null).OrderBy(h => h.at).Select(h => h.c).FirstOrDefault()
            };
        }
    }

    /// <summary>The host's side of the engine: it loads a scene, presses keys and runs frames.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pending = new List<Object>();
        internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        /// <summary>Drops the scene that was loaded, as Unity does when it loads another.</summary>
        public static void Clear()
        {
            objects.Clear();
            pending.Clear();
            invokes.Clear();
            touching.Clear();
            Input.pressed.Clear();
            Time.time = 0;
        }

        /// <summary>Pressed in the next frame only.</summary>
        public static void Press(KeyCode key) => Input.pressed.Add(key);

        internal static IEnumerable<T> Active<T>() where T : Component =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>()
                .Where(c => !(c is Behaviour b) || b.enabled);

        /// <summary>One frame of a game that runs at 60 frames a second.</summary>
        public static void Frame()
        {
            // A fixed step, unlike Unity, where deltaTime follows real frame time.
            Time.deltaTime = 1f / 60;
            List<MonoBehaviour> scripts = Active<MonoBehaviour>().ToList();
            foreach (MonoBehaviour m in scripts.Where(m => !m.started))
            {
                m.started = true;
                Call(m, "Start");
            }
            foreach (MonoBehaviour m in scripts.Where(m => m))
                Call(m, "Update");

            foreach (var due in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(due);
                if (due.target) Call(due.target, due.method);
            }

            List<BoxCollider2D> colliders = Active<BoxCollider2D>().ToList();
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    // Any pair with a trigger gets OnTriggerEnter2D, unlike Unity, which also
                    // needs a Rigidbody2D on one of the two.
                    if (!(a.isTrigger || b.isTrigger) || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(m, "OnTriggerEnter2D", b);
                    foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(m, "OnTriggerEnter2D", a);
                }
            touching = now;

            foreach (Object o in pending)
            {
                if (o is Component c) c.gameObject.components.Remove(c);
                else foreach (GameObject g in objects.Where(g => g.transform.IsChildOf(((GameObject)o).transform)))
                    foreach (Object part in g.components.Append<Object>(g.transform).Append(g)) part.destroyed = true;
                o.destroyed = true;
            }
            objects.RemoveAll(g => g.destroyed);
            pending.Clear();
            Input.pressed.Clear();
            Time.time += Time.deltaTime;
        }

        static void Call(MonoBehaviour target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
    }
}
