// Stand-in for the game engine's rendering and animation pieces: Sprite, SpriteRenderer, Camera,
// Animator, Animation, ParticleSystem and Texture2D. Nothing is drawn: values are held for the game's
// code and the host to read. Texture2D.EncodeToPNG writes real PNG bytes.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    /// <summary>A blank placeholder image with a name and a size in world units.</summary>
    public class Sprite : Object
    {
        public Sprite(string name = "sprite", float width = 1, float height = 1)
        {
            this.name = name;
            size = new Vector2(width, height);
        }
        public Vector2 size;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        /// <summary>Centred on the transform; the sprite's size times the local scale.</summary>
        public Bounds bounds
        {
            get
            {
                // Unlike Unity's bounds, rotation and the parents' scale are ignored here: the box
                // is only the sprite size times the local scale.
                Vector2 s = sprite != null ? sprite.size : Vector2.zero;
                Vector3 k = transform.localScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x * k.x), Math.Abs(s.y * k.y), 0));
            }
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>The enabled camera on the first active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.objects)
                    if (!go.destroyed && go.tag == "MainCamera" && go.activeInHierarchy)
                        foreach (var c in go.comps)
                            if (c is Camera cam && !cam.destroyed && cam.enabled) return cam;
                return null;
            }
        }
        /// <summary>
        /// Gives the position back unchanged here; Unity projects screen pixels through the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Empty bodies in this stub: Unity sets the parameter or switches the state, but here
        /// nothing changes.
        /// </summary>
        public void SetBool(string name, bool value) { }
        public void Play(string stateName) { }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Here isPlaying stays true after Play; in Unity it turns false when the clip ends.
        /// </summary>
        public bool Play() { isPlaying = true; return true; }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public void Play() { }
        public void Stop() { }
    }

    /// <summary>Pixels held in memory, y = 0 at the bottom; EncodeToPNG writes an 8-bit RGBA PNG.</summary>
    public class Texture2D : Object
    {
        readonly Color32[] pixels;
        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height)
        {
            if (width <= 0 || height <= 0) throw new ArgumentException("Texture size must be positive.");
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int row = height - 1; row >= 0; row--)
            {
                raw.WriteByte(0); // filter: none
                for (int x = 0; x < width; x++)
                {
                    Color32 p = pixels[row * width + x];
                    raw.WriteByte(p.r); raw.WriteByte(p.g); raw.WriteByte(p.b); raw.WriteByte(p.a);
                }
            }
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) raw.WriteTo(z);

            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var header = new byte[13];
            PutInt(header, 0, width);
            PutInt(header, 4, height);
            header[8] = 8;  // bits per channel
            header[9] = 6;  // RGBA
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", packed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void PutInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            var len = new byte[4];
            PutInt(len, 0, data.Length);
            s.Write(len);
            byte[] typeBytes = Encoding.ASCII.GetBytes(type);
            s.Write(typeBytes);
            s.Write(data);
            uint crc = Crc32(Crc32(0xFFFFFFFFu, typeBytes), data) ^ 0xFFFFFFFFu;
            var c = new byte[4];
            PutInt(c, 0, (int)crc);
            s.Write(c);
        }

        static uint[] crcTable;
        static uint Crc32(uint crc, byte[] data)
        {
            if (crcTable == null)
            {
                var t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                crcTable = t;
            }
            foreach (byte b in data) crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc;
        }
    }
}
