// Stand-in for the engine's components with state only (UnityEngine): renderers, 2D colliders and
// Physics2D.LinecastAll, an orthographic camera, Animator, ParticleSystem, AudioSource, Canvas, Sprite.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A blank placeholder image with a name.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = new Vector2(1, 1);

        /// <summary>Position ± size × |lossy scale| / 2; no depth.</summary>
        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                // Rotation is ignored, so a rotated sprite keeps its unrotated box; the engine's
                // bounds enclose the rotated sprite.
                return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public virtual Bounds bounds => new Bounds(transform.TransformPoint(offset), Vector3.zero);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        /// <summary>Takes the size of the SpriteRenderer beside it.</summary>
        public bool autoTiling;

        public override Bounds bounds
        {
            get
            {
                var sprite = GetComponent<SpriteRenderer>();
                var box = autoTiling && sprite != null ? sprite.size : size;
                var s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(offset), new Vector3(Math.Abs(box.x * s.x), Math.Abs(box.y * s.y), 0));
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public static class Physics2D
    {
        /// <summary>Every active BoxCollider2D whose bounds the segment crosses, nearest first.</summary>
        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end)
        {
            var hits = new List<RaycastHit2D>();
            // Only enabled BoxCollider2D boxes, taken as axis-aligned bounds, can be hit; the
            // engine's LinecastAll tests every 2D collider shape and honours layer masks.
            foreach (var box in Object.FindObjectsOfType<BoxCollider2D>().Where(b => b.enabled))
            {
                var b = box.bounds;
                float enter = 0, exit = 1;
                if (Clip(start.x, end.x, b.min.x, b.max.x, ref enter, ref exit) && Clip(start.y, end.y, b.min.y, b.max.y, ref enter, ref exit))
                    hits.Add(new RaycastHit2D { collider = box, distance = enter * Vector3.Distance(start, end) });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static bool Clip(float from, float to, float min, float max, ref float enter, ref float exit)
        {
            float d = to - from;
            if (Math.Abs(d) < 1e-7f) return from >= min && from <= max;
            float t1 = (min - from) / d, t2 = (max - from) / d;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Takes the first enabled camera; the engine's Camera.main takes the first enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);

        float Height => orthographicSize * 2;
        float Width => Height * Screen.width / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * Width, c.y + (p.y / Screen.height - 0.5f) * Height, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(((p.x - c.x) / Width + 0.5f) * Screen.width, ((p.y - c.y) / Height + 0.5f) * Screen.height, p.z - c.z);
        }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] public readonly Dictionary<string, bool> Bools = new Dictionary<string, bool>();
        [NonSerialized] public readonly List<string> Triggers = new List<string>();
        public void SetBool(string name, bool value) => Bools[name] = value;
        public void SetTrigger(string name) => Triggers.Add(name);
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class AudioSource : Behaviour
    {
        public void Play() => Console.WriteLine("[audio] " + gameObject.name);
    }

    public class Canvas : Behaviour { }
}
