// Stand-in for the engine's (UnityEngine) built-in components and assets. They keep their values and
// report what they do; there is no renderer and no sound.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
    }

    public class Rigidbody : Component { }

    public class Collider : Component
    {
        public bool enabled = true;

        internal virtual bool Overlaps(Collider other) => false;
    }

    /// <summary>A box trigger volume: center and size in the object's own space.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        // Separating-axis test of the two boxes in world space.
        internal override bool Overlaps(Collider other)
        {
            if (!(other is BoxCollider box)) return false;
            var (ca, aa, ha) = World();
            var (cb, ab, hb) = box.World();
            var axes = aa.Concat(ab).Concat(aa.SelectMany(a => ab.Select(b => Vector3.Cross(a, b))))
                .Where(axis => axis.sqrMagnitude > 1e-8f);
            foreach (var axis in axes)
            {
                float ra = Enumerable.Range(0, 3).Sum(i => Math.Abs(Vector3.Dot(aa[i] * ha[i], axis)));
                float rb = Enumerable.Range(0, 3).Sum(i => Math.Abs(Vector3.Dot(ab[i] * hb[i], axis)));
                if (Math.Abs(Vector3.Dot(cb - ca, axis)) > ra + rb) return false;
            }
            return true;
        }

        (Vector3 centre, Vector3[] axes, float[] halves) World()
        {
            Quaternion r = transform.rotation;
            Vector3 s = transform.lossyScale;
            return (transform.TransformPoint(center),
                new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward },
                new[] { Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2, Math.Abs(size.z * s.z) / 2 });
        }
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Animator : Behaviour { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public void Play() => Debug.Log($"[sound] {name} plays {clip?.name}");
        public void Stop() => Debug.Log($"[sound] {name} stops");
    }

    public class Sprite : Object { }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        /// <summary>The downloaded bytes; empty for the blank texture given when a download fails.</summary>
        public byte[] data = new byte[0];
    }

    public class TextAsset : Object
    {
        public string text;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }
}
