// Plain stand-in for the Unity engine (no renderer, no window): renderers, colliders, text meshes,
// materials, textures, the camera and the physics raycasts (colliders as their world boxes).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a shader here, while Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureScale = new Vector2(1f, 1f);
        public Vector2 mainTextureOffset = Vector2.zero;

        internal Material() { }
        public Material(Shader shader) { name = shader == null ? string.Empty : shader.name; }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            mainTextureScale = source.mainTextureScale;
            mainTextureOffset = source.mainTextureOffset;
        }
    }

    public class Renderer : Component
    {
        private bool m_Enabled = true;
        private Material m_Material;
        private bool m_OwnsMaterial;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        /// <summary>
        /// Read-only here, unlike Unity's sharedMaterial, which can also be set.
        /// </summary>
        public Material sharedMaterial { get { return m_Material; } }

        // as in Unity, reading material gives this renderer its own copy first
        public Material material
        {
            get
            {
                if (!m_OwnsMaterial)
                {
                    Material source = m_Material ?? new Material { name = "Default-Material" };
                    m_Material = new Material(source) { name = source.name + " (Instance)" };
                    m_OwnsMaterial = true;
                }
                return m_Material;
            }
            set { m_Material = value; m_OwnsMaterial = false; }
        }

        public Bounds bounds { get { return transform.WorldBounds(); } }

        internal override Component CloneFor(GameObject owner)
        {
            Renderer clone = (Renderer)base.CloneFor(owner);
            clone.m_OwnsMaterial = false;
            return clone;
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[0];

        /// <summary>
        /// SetColors and SetWidth ignore their arguments here, whereas in Unity they set the line's
        /// colours and width.
        /// </summary>
        public void SetColors(Color start, Color end) { }
        public void SetWidth(float start, float end) { }
        public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public int positionCount { get { return positions.Length; } }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class Collider : Component
    {
        public Bounds bounds { get { return transform.WorldBounds(); } }
    }

    public class BoxCollider : Collider { }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> cameras = new List<Camera>();
                foreach (GameObject go in EngineHost.Objects)
                    if (go.activeInHierarchy)
                        foreach (Component c in go.components)
                            if (c is Camera && !c.m_Destroyed) cameras.Add((Camera)c);
                return cameras.ToArray();
            }
        }

        private float TanHalfFov { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f); } }
        private float Aspect { get { return (float)Screen.width / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float nx = 2f * position.x / Screen.width - 1f, ny = 2f * position.y / Screen.height - 1f;
            Vector3 local = new Vector3(nx * TanHalfFov * Aspect, ny * TanHalfFov, 1f);
            Vector3 direction = transform.rotation * local;
            return new Ray(transform.position + direction * 0.3f, direction); // from the near clip plane
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float x = (local.x / (local.z * TanHalfFov * Aspect) + 1f) / 2f * Screen.width;
            float y = (local.y / (local.z * TanHalfFov) + 1f) / 2f * Screen.height;
            return new Vector3(x, y, local.z);
        }
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (GameObject go in EngineHost.Objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    Collider collider = c as Collider;
                    if (collider == null || collider.m_Destroyed) continue;
                    // Each collider is tested as its world Bounds box, so a rotated collider is
                    // hit anywhere in its enclosing box, unlike Unity, which tests the collider's
                    // own shape.
                    float distance = collider.bounds.IntersectRayDistance(ray);
                    if (distance >= 0f)
                        hits.Add(new RaycastHit { collider = collider, distance = distance, point = ray.GetPoint(distance) });
                }
            }
            return hits.ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (RaycastHit hit in RaycastAll(ray))
            {
                if (!found || hit.distance < hitInfo.distance) hitInfo = hit;
                found = true;
            }
            return found;
        }
    }

    public enum TextureFormat { RGB24 = 3 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        private Color[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGB24, false) { }

        /// <summary>
        /// The format and mipmap arguments are ignored here, while Unity honours both.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            m_Pixels = new Color[width * height];
        }

        // with no renderer the screen holds only the camera's background colour
        public void ReadPixels(Rect source, int destX, int destY)
        {
            Camera[] cameras = Camera.allCameras;
            Color background = cameras.Length > 0 ? cameras[0].backgroundColor : Color.black;
            // Only the size of source is used; its x and y are ignored, and unlike Unity nothing
            // rendered is read.
            for (int y = 0; y < (int)source.height && destY + y < height; y++)
                for (int x = 0; x < (int)source.width && destX + x < width; x++)
                    m_Pixels[(destY + y) * width + destX + x] = background;
        }

        /// <summary>
        /// Empty here because the pixels already live in the array; in Unity, Apply uploads them to
        /// the GPU.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color c = m_Pixels[y * width + x];
                    raw.WriteByte(ToByte(c.r));
                    raw.WriteByte(ToByte(c.g));
                    raw.WriteByte(ToByte(c.b));
                }
            }
            MemoryStream compressed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(compressed, CompressionLevel.Optimal, true)) raw.WriteTo(z);

            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 2;
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static byte ToByte(float f) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f); }

        private static void WriteInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static void WriteChunk(Stream png, string type, byte[] data)
        {
            byte[] chunk = new byte[data.Length + 12];
            WriteInt(chunk, 0, data.Length);
            for (int i = 0; i < 4; i++) chunk[4 + i] = (byte)type[i];
            Array.Copy(data, 0, chunk, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < data.Length + 8; i++)
            {
                crc ^= chunk[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            WriteInt(chunk, data.Length + 8, (int)~crc);
            png.Write(chunk, 0, chunk.Length);
        }
    }
}
