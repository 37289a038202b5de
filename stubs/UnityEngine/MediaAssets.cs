// Stand-in for the Unity engine: art and sound assets (Texture, Texture2D, Sprite, AudioClip,
// AnimationClip, WrapMode, RuntimeAnimatorController) as blank placeholders that keep a name and data.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        byte[] m_rgba;
        static Texture2D s_white;

        public Texture2D(int width, int height)
        {
            m_rgba = new byte[Math.Max(0, width) * Math.Max(0, height) * 4];
            this.width = width;
            this.height = height;
        }

        /// <summary>A 4x4 opaque white texture, the same object every time.</summary>
        public static Texture2D whiteTexture
        {
            get
            {
                if (s_white == null)
                {
                    s_white = new Texture2D(4, 4) { name = "white" };
                    for (int i = 0; i < s_white.m_rgba.Length; i++) s_white.m_rgba[i] = 255;
                }
                return s_white;
            }
        }

        /// <summary>The pixels as a PNG file: 8-bit RGBA, rows top first, no filtering.</summary>
        public byte[] EncodeToPNG()
        {
            int w = width, h = height;
            var raw = new MemoryStream();
            for (int y = h - 1; y >= 0; y--)   // textures keep row 0 at the bottom
            {
                raw.WriteByte(0);
                raw.Write(m_rgba, y * w * 4, w * 4);
            }
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true))
                raw.WriteTo(z);

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            PutInt(header, 0, w);
            PutInt(header, 4, h);
            header[8] = 8;      // bit depth
            header[9] = 6;      // colour type RGBA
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
            var b = new byte[4];
            PutInt(b, 0, data.Length);
            s.Write(b, 0, 4);
            var body = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, body, 0);
            Array.Copy(data, 0, body, 4, data.Length);
            s.Write(body, 0, body.Length);
            PutInt(b, 0, (int)Crc32(body));
            s.Write(b, 0, 4);
        }

        static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte d in data)
            {
                crc ^= d;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }
    }

    public class Sprite : Object
    {
        Sprite() { }

        public Texture2D texture { get; private set; }

        /// <summary>A sprite showing a texture (the area and pivot are not kept: nothing reads them).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture };
        }
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds of sound; a placeholder clip is silent but lasts this long.</summary>
        public float length { get; set; }
    }

    public enum WrapMode { Default, Loop }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }
}
