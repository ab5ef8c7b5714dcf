// Stand-in for Unity: sprites, materials, fonts and renderers. They hold what is set on them; bounds come
// from the sprite's size (or the line's points) and the transform. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Bounds bounds { get; private set; }

        /// <summary>Host side: a blank placeholder sprite of the given size in world units.</summary>
        public static Sprite Blank(string name, float widthUnits = 1f, float heightUnits = 1f)
        {
            return new Sprite { name = name, bounds = new Bounds(Vector3.zero, new Vector3(widthUnits, heightUnits, 0.2f)) };
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        public Color color = Color.white;

        public Material() { name = "Default-Material"; }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            foreach (var p in source.offsets) offsets[p.Key] = p.Value;
            foreach (var p in source.scales) scales[p.Key] = p.Value;
        }

        public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }

        public Vector2 GetTextureOffset(string property) { Vector2 v; return offsets.TryGetValue(property, out v) ? v : Vector2.zero; }

        public void SetTextureScale(string property, Vector2 scale) { scales[property] = scale; }

        public Vector2 GetTextureScale(string property) { Vector2 v; return scales.TryGetValue(property, out v) ? v : Vector2.one; }

        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
    }

    public class Font : Object
    {
        public Material material = new Material();
    }

    public class Renderer : Component
    {
        Material m_SharedMaterial;
        Material m_Instance;

        public Material sharedMaterial
        {
            get { return m_Instance ?? m_SharedMaterial; }
            set { m_SharedMaterial = value; m_Instance = null; }
        }

        /// <summary>Like Unity, the first read gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get { return m_Instance ?? (m_Instance = new Material(m_SharedMaterial ?? new Material())); }
            set { sharedMaterial = value; }
        }

        /// <summary>
        /// In this stub a renderer with no geometry of its own, such as MeshRenderer, gets a
        /// zero-size box at its transform's position. Unity's MeshRenderer bounds enclose the mesh
        /// of its MeshFilter.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        protected Bounds WorldBox(Bounds local)
        {
            Vector3 min = local.min, max = local.max;
            var b = new Bounds(transform.TransformPoint(min), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z)));
            return b;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        public override Bounds bounds { get { return sprite == null ? base.bounds : WorldBox(sprite.bounds); } }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> positions = new List<Vector3>();

        public float startWidth = 1f;
        public float endWidth = 1f;
        public Color startColor = Color.white;

        public int positionCount
        {
            get { return positions.Count; }
            set
            {
                while (positions.Count < value) positions.Add(Vector3.zero);
                if (positions.Count > value) positions.RemoveRange(value, positions.Count - value);
            }
        }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }

        public override Bounds bounds
        {
            get
            {
                if (positions.Count == 0) return base.bounds;
                var b = new Bounds(positions[0], Vector3.zero);
                foreach (var p in positions) b.Encapsulate(p);
                return b;
            }
        }
    }

    /// <summary>
    /// Only MiddleCenter exists in this stub. Unity's TextAnchor has nine values, for the corners,
    /// the edge middles and the centre.
    /// </summary>
    public enum TextAnchor { MiddleCenter }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Font font;
        public TextAnchor anchor;
        public int fontSize;
        public Color color = Color.white;
    }
}
