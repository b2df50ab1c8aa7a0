// Stand-in for the Unity engine's camera and rendering (not rebuilt): nothing is drawn; meshes,
// materials and textures keep what the scripts give them, and the screen reads back blank.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// <summary>
    /// An orthographic camera looking along +z.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>
        /// The camera tagged "MainCamera".
        /// </summary>
        public static Camera main
        {
            get
            {
                GameObject found = Engine.scene.Find(go => go.tag == "MainCamera" && go.GetComponent<Camera>() != null);
                return found == null ? null : found.GetComponent<Camera>();
            }
        }

        float UnitsPerPixel
        {
            get { return orthographicSize * 2f / Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (position.x - Screen.width / 2f) * UnitsPerPixel,
                               eye.y + (position.y - Screen.height / 2f) * UnitsPerPixel,
                               eye.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3((position.x - eye.x) / UnitsPerPixel + Screen.width / 2f,
                               (position.y - eye.y) / UnitsPerPixel + Screen.height / 2f,
                               position.z - eye.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), new Vector3(0f, 0f, 1f));
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>
        /// A plain field that returns what was assigned, whereas Unity's Renderer.material getter
        /// hands out a per-renderer copy of the shared material.
        /// </summary>
        public Material material;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material
    {
        public Texture mainTexture;
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public enum TextureFormat
    {
        RGB24
    }

    public class Texture2D : Texture
    {
        byte[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        internal override void Release()
        {
            pixels = null;
        }

        /// <summary>
        /// Copies a region of the screen; nothing is drawn, so it reads black.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        /// <summary>
        /// A PNG file of the pixels: 8-bit RGB, rows top first, no filter.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                for (int y = height - 1; y >= 0; y--)
                {
                    zlib.WriteByte(0);
                    zlib.Write(pixels, y * width * 3, width * 3);
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            BigEndian(header, 0, (uint)width);
            BigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(MemoryStream png, string type, byte[] data)
        {
            byte[] body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++)
            {
                body[i] = (byte)type[i];
            }
            Array.Copy(data, 0, body, 4, data.Length);
            byte[] field = new byte[4];
            BigEndian(field, 0, (uint)data.Length);
            png.Write(field, 0, 4);
            png.Write(body, 0, body.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            BigEndian(field, 0, ~crc);
            png.Write(field, 0, 4);
        }

        static void BigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }
    }

    public class Mesh
    {
        /// <summary>
        /// These public arrays hand back the same instance, so editing one in place changes the
        /// mesh, whereas Unity's Mesh properties return and take copies and need reassigning after
        /// a change.
        /// </summary>
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];

        public void Clear()
        {
            vertices = new Vector3[0];
            triangles = new int[0];
            normals = new Vector3[0];
            uv = new Vector2[0];
        }
    }

    public class MeshFilter : Component
    {
        Mesh meshField;

        public Mesh mesh
        {
            get { return meshField ?? (meshField = new Mesh()); }
            set { meshField = value; }
        }
    }
}
