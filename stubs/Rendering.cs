// Stand-in for the Unity engine: renderers, materials, shaders, meshes and textures (plain state, nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        // The material this renderer made for itself by reading `material`.
        private Material instance;

        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }

        // As Unity: the first read (and any read after another material was assigned) gives this
        // renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (sharedMaterial != null && sharedMaterial != instance)
                {
                    instance = new Material(sharedMaterial);
                    instance.name = sharedMaterial.name + " (Instance)";
                    sharedMaterial = instance;
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; }
        }

        internal override void EngineCloned()
        {
            base.EngineCloned();
            instance = null;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        private Dictionary<string, float> floats = new Dictionary<string, float>();
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            mainTexture = source.mainTexture;
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        /// <summary>
        /// A name never set reads as zero here, and GetColor as all-zero, with no message; Unity
        /// logs an error when the material's shader has no such property.
        /// </summary>
        public float GetFloat(string name)
        {
            float value;
            floats.TryGetValue(name, out value);
            return value;
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        public Color GetColor(string name)
        {
            Color value;
            colors.TryGetValue(name, out value);
            return value;
        }

        internal override void EngineCloned()
        {
            base.EngineCloned();
            floats = new Dictionary<string, float>(floats);
            colors = new Dictionary<string, Color>(colors);
        }
    }

    public class Shader : Object
    {
        private static Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        private static Dictionary<string, float> globals = new Dictionary<string, float>();

        private Shader()
        {
        }

        // Every name is known: the first Find of a name makes its shader, later ones return it.
        public static Shader Find(string name)
        {
            // Unity's Find gives null for a name it has no shader for; in this stub no name gives
            // null.
            Shader shader;
            if (!found.TryGetValue(name, out shader))
            {
                shader = new Shader();
                shader.name = name;
                found[name] = shader;
            }
            return shader;
        }

        public static void SetGlobalFloat(string name, float value)
        {
            globals[name] = value;
        }

        public static float GetGlobalFloat(string name)
        {
            float value;
            globals.TryGetValue(name, out value);
            return value;
        }

        internal static void ResetGlobals()
        {
            found.Clear();
            globals.Clear();
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Mesh : Object
    {
        private Vector3[] verts = new Vector3[0];

        public Vector3[] vertices
        {
            get { return (Vector3[])verts.Clone(); }
            set { verts = (Vector3[])value.Clone(); }
        }

        // The box around the vertices (zero-sized when there are none).
        public Bounds bounds
        {
            get
            {
                if (verts.Length == 0)
                {
                    return new Bounds(Vector3.zero, Vector3.zero);
                }
                Vector3 min = verts[0];
                Vector3 max = verts[0];
                foreach (Vector3 v in verts)
                {
                    min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
                    max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        internal Mesh Copy()
        {
            Mesh copy = new Mesh();
            copy.name = name + " Instance";
            copy.verts = (Vector3[])verts.Clone();
            return copy;
        }
    }

    public class MeshFilter : Component
    {
        // The mesh this filter made for itself by reading `mesh`.
        private Mesh instance;

        public Mesh sharedMesh { get; set; }

        // As Unity: the first read gives this filter its own copy (a new empty mesh when none is assigned).
        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null)
                {
                    sharedMesh = instance = new Mesh();
                }
                else if (sharedMesh != instance)
                {
                    sharedMesh = instance = sharedMesh.Copy();
                }
                return sharedMesh;
            }
            set { sharedMesh = value; }
        }

        internal override void EngineCloned()
        {
            base.EngineCloned();
            instance = null;
        }
    }
}
