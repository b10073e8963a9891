// Stand-in for the Unity engine, written from the game's calls: the orthographic camera and 2D colliders.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The projection is always orthographic, whatever orthographic holds. Unity projects in
    /// perspective when it is false, so points off the camera axis land elsewhere there.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public float aspect => Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;

        public static Camera main
        {
            get
            {
                foreach (var c in Escena.componentes)
                    if (c is Camera cam && cam.enabled && cam.gameObject.activeInHierarchy && cam.gameObject.tag == "MainCamera") return cam;
                return null;
            }
        }

        // Orthographic projection; the camera's scale is ignored, as in Unity.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = transform.rotation.Inversa * (position - transform.position);
            return new Vector3((local.x / (orthographicSize * aspect) + 1f) / 2f * Screen.width,
                               (local.y / orthographicSize + 1f) / 2f * Screen.height, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var local = new Vector3((position.x / Screen.width * 2f - 1f) * orthographicSize * aspect,
                                    (position.y / Screen.height * 2f - 1f) * orthographicSize, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        internal Vector2 Centro
        {
            get { var s = transform.lossyScale; return transform.position + transform.rotation * new Vector3(offset.x * s.x, offset.y * s.y, 0); }
        }

        // Whether a circle of radius r around p touches the collider.
        internal abstract bool Toca(Vector2 p, float r);
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override bool Toca(Vector2 p, float r)
        {
            Vector2 local = transform.rotation.Inversa * (Vector3)(p - Centro);
            var s = transform.lossyScale;
            float hx = Mathf.Abs(size.x * s.x) / 2f, hy = Mathf.Abs(size.y * s.y) / 2f;
            float dx = Mathf.Max(Mathf.Abs(local.x) - hx, 0f), dy = Mathf.Max(Mathf.Abs(local.y) - hy, 0f);
            return dx * dx + dy * dy <= r * r;
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override bool Toca(Vector2 p, float r)
        {
            var s = transform.lossyScale;
            float radio = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            return (p - Centro).sqrMagnitude <= (radio + r) * (radio + r);
        }
    }

    public static class Physics2D
    {
        // Live, enabled colliders of active objects, in creation order.
        static IEnumerable<Collider2D> Vivos()
        {
            foreach (var c in Escena.componentes.ToArray())
                if (c is Collider2D col && col.enabled && col.gameObject.activeInHierarchy) yield return col;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            var r = new List<Collider2D>();
            foreach (var c in Vivos()) if (c.Toca(point, radius)) r.Add(c);
            return r.ToArray();
        }
    }
}
