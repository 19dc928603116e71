// Stand-in for Unity's renderers, meshes, textures, sprites, shaders and materials: plain state,
// nothing is drawn.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public class Texture2D : Texture
    {
        private Color[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
        }

        public TextureFormat format { get; private set; }

        private Color[] Pixels
        {
            get { if (m_Pixels == null || m_Pixels.Length != width * height) m_Pixels = new Color[width * height]; return m_Pixels; }
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && x < width && y >= 0 && y < height) Pixels[y * width + x] = color;
        }

        /// <summary>Copies the area of the active render texture (the screen's clear colour without one) to (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture active = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, active != null ? active.GetPixel((int)source.x + x, (int)source.y + y) : Color.black);
        }

        /// <summary>A real PNG file of the pixels (8-bit RGBA).</summary>
        public byte[] EncodeToPNG() { return ImageFiles.EncodePng(width, height, Pixels); }

        /// <summary>The stand-in has no JPEG coder: the file it gives holds the pixels as PNG.</summary>
        public byte[] EncodeToJPG(int quality) { return EncodeToPNG(); }

        /// <summary>Takes the size of a PNG file; the pixels are not decoded and read clear. False for other data.</summary>
        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (!ImageFiles.ReadPngSize(data, out w, out h)) return false;
            width = w;
            height = h;
            m_Pixels = null;
            return true;
        }

        /// <summary>Uploads set pixels to the graphics card; there is none here.</summary>
        public void Apply() { }
    }

    public sealed class Sprite : Object
    {
        public Rect rect { get; private set; }
        public Texture2D texture { get; private set; }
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
            foreach (var pair in source.m_Floats) m_Floats[pair.Key] = pair.Value;
        }

        private readonly System.Collections.Generic.Dictionary<string, float> m_Floats = new System.Collections.Generic.Dictionary<string, float>();

        /// <summary>The main colour ("_Color").</summary>
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        /// <summary>Whether a colour or float property of that name has been given to the material.</summary>
        public bool HasProperty(string propertyName) { return m_Colors.ContainsKey(propertyName) || m_Floats.ContainsKey(propertyName); }
        public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }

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

        /// <summary>The first material, shared with whoever else uses it.</summary>
        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }

        /// <summary>The first material as this renderer's own copy (see materials).</summary>
        public Material material
        {
            get { Material[] own = materials; return own.Length > 0 ? own[0] : null; }
            set { sharedMaterial = value; }
        }
    }

    /// <summary>A mesh: here only its vertex count and second uv set.</summary>
    public sealed class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];

        public int vertexCount { get; set; }
        public Vector3[] vertices { get { return m_Vertices; } set { m_Vertices = value ?? new Vector3[0]; vertexCount = m_Vertices.Length; } }
        public int[] triangles { get; set; }
        public Vector2[] uv { get; set; }
        public Color[] colors { get; set; }
        public Vector3[] normals { get; set; }

        public void Clear()
        {
            vertices = null;
            triangles = null;
            uv = null;
            uv2 = null;
            colors = null;
            normals = null;
        }

        /// <summary>Each vertex gets the normalized sum of the normals of the triangles it belongs to.</summary>
        public void RecalculateNormals()
        {
            var result = new Vector3[m_Vertices.Length];
            int[] t = triangles ?? new int[0];
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                Vector3 n = Vector3.Cross(m_Vertices[t[i + 1]] - m_Vertices[t[i]], m_Vertices[t[i + 2]] - m_Vertices[t[i]]);
                result[t[i]] += n; result[t[i + 1]] += n; result[t[i + 2]] += n;
            }
            for (int i = 0; i < result.Length; i++) result[i] = result[i].normalized;
            normals = result;
        }
        public Vector2[] uv2 { get; set; }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>A line through points; it keeps them and grows when a later point is set.</summary>
    public class LineRenderer : Renderer
    {
        [SerializeField] private System.Collections.Generic.List<Vector3> m_Positions = new System.Collections.Generic.List<Vector3> { Vector3.zero, Vector3.zero };

        public void SetPosition(int index, Vector3 position)
        {
            while (m_Positions.Count <= index) m_Positions.Add(Vector3.zero);
            m_Positions[index] = position;
        }
    }

    /// <summary>A texture a camera can render into; the stand-in fills it with the camera's background colour.</summary>
    public class RenderTexture : Texture
    {
        private Color[] m_Pixels;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public int depth { get; set; }

        /// <summary>The texture pixel reads come from; null is the screen.</summary>
        public static RenderTexture active { get; set; }

        internal void Fill(Color color)
        {
            m_Pixels = new Color[width * height];
            for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = color;
        }

        internal Color GetPixel(int x, int y)
        {
            return m_Pixels != null && x >= 0 && x < width && y >= 0 && y < height ? m_Pixels[y * width + x] : default(Color);
        }
    }

    /// <summary>Writes and reads the PNG format for the texture stand-ins.</summary>
    internal static class ImageFiles
    {
        private static readonly byte[] s_Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        public static byte[] EncodePng(int width, int height, Color[] pixels)
        {
            var raw = new System.IO.MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    raw.WriteByte(ToByte(c.r)); raw.WriteByte(ToByte(c.g)); raw.WriteByte(ToByte(c.b)); raw.WriteByte(ToByte(c.a));
                }
            }

            var packed = new System.IO.MemoryStream();
            using (var zlib = new System.IO.Compression.ZLibStream(packed, System.IO.Compression.CompressionLevel.Optimal, true))
                raw.WriteTo(zlib);

            var file = new System.IO.MemoryStream();
            file.Write(s_Signature, 0, s_Signature.Length);
            var header = new byte[13];
            WriteInt(header, 0, width); WriteInt(header, 4, height);
            header[8] = 8; header[9] = 6;
            WriteChunk(file, "IHDR", header);
            WriteChunk(file, "IDAT", packed.ToArray());
            WriteChunk(file, "IEND", new byte[0]);
            return file.ToArray();
        }

        public static bool ReadPngSize(byte[] data, out int width, out int height)
        {
            width = height = 0;
            if (data == null || data.Length < 24) return false;
            for (int i = 0; i < s_Signature.Length; i++) if (data[i] != s_Signature[i]) return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }

        private static byte ToByte(float v) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(v) * 255f); }

        private static void WriteInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24); buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8); buffer[offset + 3] = (byte)value;
        }

        private static void WriteChunk(System.IO.Stream stream, string type, byte[] data)
        {
            var head = new byte[8];
            WriteInt(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            stream.Write(head, 0, 8);
            stream.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
            foreach (byte b in data) crc = Crc(crc, b);
            var tail = new byte[4];
            WriteInt(tail, 0, (int)~crc);
            stream.Write(tail, 0, 4);
        }

        private static uint Crc(uint crc, byte b)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            return crc;
        }
    }
}
