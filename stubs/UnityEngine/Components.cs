// Stand-in for Unity's built-in components and assets (not Unity's code): cameras, colliders and
// physics, renderers, sound, lights, animations and resources. Nothing is drawn or heard: each
// holds its values and states only.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Orthographic over the screen's aspect: the view is orthographicSize high on each side of
    /// the camera's position.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (var c in Engine.ActiveComponents())
                    if (c is Camera cam && cam.enabled && c.CompareTag("MainCamera")) return cam;
                return null;
            }
        }

        float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var c = transform.position;
            return new Vector3(c.x + (position.x / Screen.width * 2f - 1f) * halfWidth,
                c.y + (position.y / Screen.height * 2f - 1f) * orthographicSize, c.z + position.z);
        }

        bool InView(Vector3 p)
        {
            var c = transform.position;
            return Math.Abs(p.x - c.x) <= halfWidth && Math.Abs(p.y - c.y) <= orthographicSize;
        }

        /// <summary>
        /// OnBecameVisible and OnBecameInvisible as renderers come into and leave the main view.
        /// </summary>
        internal static void Cull()
        {
            var cam = main;
            if (cam == null) return;
            foreach (var c in Engine.ActiveComponents())
            {
                if (!(c is Renderer r) || !r.gameObject.activeInHierarchy) continue;
                bool inView = cam.InView(r.transform.position);
                if (inView == r.visible) continue;
                r.visible = inView;
                Engine.SendAll(r.gameObject, inView ? "OnBecameVisible" : "OnBecameInvisible", null);
            }
        }
    }

    /// <summary>
    /// A trigger box of the given size around the object's position.
    /// </summary>
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal Vector2 min { get { return (Vector2)transform.position - size * 0.5f; } }
        internal Vector2 max { get { return (Vector2)transform.position + size * 0.5f; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;

        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics2D
    {
        internal static List<(Collider2D, Collider2D)> touching = new List<(Collider2D, Collider2D)>();

        /// <summary>
        /// The nearest collider that the ray meets, leaving out any that it starts in.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            var hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            foreach (var c in Engine.ActiveComponents())
            {
                if (!(c is Collider2D col)) continue;
                Vector2 min = col.min, max = col.max;
                // A ray starting inside a collider skips it here. Unity, by default, reports that
                // collider as hit at the origin.
                if (origin.x > min.x && origin.x < max.x && origin.y > min.y && origin.y < max.y) continue;
                float enter = 0f, exit = float.MaxValue;
                if (!Slab(origin.x, direction.x, min.x, max.x, ref enter, ref exit)) continue;
                if (!Slab(origin.y, direction.y, min.y, max.y, ref enter, ref exit)) continue;
                if (enter >= nearest) continue;
                nearest = enter;
                hit.collider = col;
                hit.point = origin + direction * enter;
            }
            return hit;
        }

        static bool Slab(float o, float d, float min, float max, ref float enter, ref float exit)
        {
            if (d == 0f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }

        /// <summary>
        /// Enter on the first frame two active colliders overlap, Stay on the next ones and Exit
        /// when they part, to both objects, each told the other's collider.
        /// </summary>
        internal static void Simulate()
        {
            var colliders = Engine.ActiveComponents().OfType<Collider2D>().OrderBy(c => c.min.x).ToList();
            var now = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                Vector2 max = colliders[i].max, min = colliders[i].min;
                for (int j = i + 1; j < colliders.Count && colliders[j].min.x <= max.x; j++)
                {
                    var other = colliders[j];
                    if (other.min.y <= max.y && other.max.y >= min.y)
                        now.Add(colliders[i].id < other.id ? (colliders[i], other) : (other, colliders[i]));
                }
            }
            var before = new HashSet<(Collider2D, Collider2D)>(touching);
            foreach (var (a, b) in now)
            {
                if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                string message = before.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Engine.SendAll(a.gameObject, message, b);
                Engine.SendAll(b.gameObject, message, a);
            }
            var after = new HashSet<(Collider2D, Collider2D)>(now);
            foreach (var (a, b) in touching)
            {
                if (after.Contains((a, b))) continue;
                Engine.SendAll(a.gameObject, "OnTriggerExit2D", b);
                Engine.SendAll(b.gameObject, "OnTriggerExit2D", a);
            }
            touching = now.Where(p => p.Item1.gameObject.activeInHierarchy && p.Item2.gameObject.activeInHierarchy).ToList();
        }
    }

    public class Renderer : Component
    {
        internal bool visible;
        Material shared;

        public Material material
        {
            get { return shared ?? (shared = new Material()); }
            set { shared = value; }
        }

        public Material[] sharedMaterials { get { return new[] { material }; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    public class ParticleSystem : Component
    {
        public Color startColor;
    }

    public class Light : Behaviour
    {
        public Color color;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, unlike Unity, where it turns false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
    }

    public class AudioClip : Object { }

    public class Texture : Object { }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
    }

    public static class Resources
    {
        /// <summary>
        /// A blank placeholder of that name: the art is not here.
        /// </summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            // A missing asset gives a new blank object here, unlike Unity, which returns null.
            return new T { name = path };
        }
    }
}
