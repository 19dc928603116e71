// Stand-in for Unity's renderers, meshes, textures, sprites, shaders and materials: plain state,
// nothing is drawn.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        private Color[] m_Pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (m_Pixels == null) m_Pixels = new Color[width * height];
            if (x >= 0 && x < width && y >= 0 && y < height) m_Pixels[y * width + x] = color;
        }

        /// <summary>Uploads set pixels to the graphics card; there is none here.</summary>
        public void Apply() { }
    }

    public sealed class Sprite : Object
    {
        public Rect rect { get; private set; }
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public sealed class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }

        /// <summary>The highest shader level of detail any shader may use.</summary>
        public static int globalMaximumLOD { get; set; } = int.MaxValue;
    }

    public class Material : Object
    {
        private readonly System.Collections.Generic.Dictionary<string, Color> m_Colors = new System.Collections.Generic.Dictionary<string, Color>();

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (var pair in source.m_Colors) m_Colors[pair.Key] = pair.Value;
        }

        public Shader shader { get; set; }

        /// <summary>A colour property of the shader; clear (all 0) until set.</summary>
        public Color GetColor(string propertyName) { Color c; return m_Colors.TryGetValue(propertyName, out c) ? c : default(Color); }
        public void SetColor(string propertyName, Color value) { m_Colors[propertyName] = value; }
    }

    /// <summary>What draws an object: here its world bounds (set by whoever knows them) and its sorting.</summary>
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private string m_SortingLayerName = "Default";
        [SerializeField] private int m_SortingOrder;
        [SerializeField] private Bounds m_Bounds;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }

        [SerializeField] private Material[] m_Materials = new Material[0];
        [System.NonSerialized] private System.Collections.Generic.HashSet<Material> m_OwnMaterials;

        /// <summary>
        /// Reading gives this renderer its own copy of each material it still shares and returns a
        /// new array of them; assigning sets the array (shared materials stay shared until read).
        /// </summary>
        public Material[] materials
        {
            get
            {
                if (m_OwnMaterials == null) m_OwnMaterials = new System.Collections.Generic.HashSet<Material>();
                for (int i = 0; i < m_Materials.Length; i++)
                {
                    if (m_Materials[i] != null && !m_OwnMaterials.Contains(m_Materials[i]))
                    {
                        m_Materials[i] = new Material(m_Materials[i]);
                        m_OwnMaterials.Add(m_Materials[i]);
                    }
                }
                return (Material[])m_Materials.Clone();
            }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }
    }

    /// <summary>A mesh: here only its vertex count and second uv set.</summary>
    public sealed class Mesh : Object
    {
        public int vertexCount { get; set; }
        public Vector2[] uv2 { get; set; }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }
}
