// Stand-in for the Unity engine: colliders as world-space boxes, and Physics.RaycastAll against them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 center { get; set; }
        public Vector3 size { get; set; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        // The world box: the local box moved to the position and scaled by the world scale (rotation ignored).
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBox();
                Vector3 scale = transform.lossyScale;
                Vector3 size = Vector3.Scale(local.size, scale);
                return new Bounds(transform.position + Vector3.Scale(local.center, scale),
                    new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)));
            }
        }

        internal virtual Bounds LocalBox()
        {
            return new Bounds(Vector3.zero, Vector3.one);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds LocalBox()
        {
            return new Bounds(center, size);
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        // The box around the mesh's vertices (this collider's mesh, else the object's MeshFilter mesh), else a unit box.
        internal override Bounds LocalBox()
        {
            Mesh mesh = sharedMesh;
            if (mesh == null)
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                mesh = filter != null ? filter.sharedMesh : null;
            }
            if (mesh == null || mesh.vertices.Length == 0)
            {
                return base.LocalBox();
            }
            return mesh.bounds;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; set; }
        public float distance { get; set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            return RaycastAll(ray, float.PositiveInfinity);
        }

        // Every enabled collider of an active object whose box the ray enters, nearest first. As in
        // Unity, a collider the ray starts inside is not hit.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            Vector3 o = ray.origin;
            Vector3 d = ray.direction;
            float scale = d.magnitude;
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Object found in Object.FindObjectsOfType(typeof(Collider)))
            {
                Collider c = (Collider)found;
                if (!c.enabled)
                {
                    continue;
                }
                Bounds b = c.bounds;
                float enter = float.NegativeInfinity;
                float exit = float.PositiveInfinity;
                if (!Slab(o.x, d.x, b.min.x, b.max.x, ref enter, ref exit)
                    || !Slab(o.y, d.y, b.min.y, b.max.y, ref enter, ref exit)
                    || !Slab(o.z, d.z, b.min.z, b.max.z, ref enter, ref exit)
                    || enter < 0 || enter * scale > maxDistance)
                {
                    continue;
                }
                RaycastHit hit = new RaycastHit();
                hit.collider = c;
                hit.point = o + d * enter;
                hit.distance = enter * scale;
                hits.Add(hit);
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        // Narrows [enter, exit] to where the ray is between min and max on one axis; false when it never is.
        private static bool Slab(float o, float d, float min, float max, ref float enter, ref float exit)
        {
            if (d == 0)
            {
                return o >= min && o <= max;
            }
            float t1 = (min - o) / d;
            float t2 = (max - o) / d;
            enter = Mathf.Max(enter, Mathf.Min(t1, t2));
            exit = Mathf.Min(exit, Mathf.Max(t1, t2));
            return enter <= exit;
        }
    }
}
