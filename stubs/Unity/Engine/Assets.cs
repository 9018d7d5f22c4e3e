// Stand-in for Unity's assets: Texture, Texture2D (size read from PNG or JPEG bytes; EncodeToPNG writes a real PNG),
// Sprite, TextAsset, Font, AudioClip and Material. Nothing is drawn, so they hold their data and sizes only.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        protected int textureWidth = 4;
        protected int textureHeight = 4;

        public virtual int width
        {
            get { return textureWidth; }
            set { textureWidth = value; }
        }

        public virtual int height
        {
            get { return textureHeight; }
            set { textureHeight = value; }
        }
    }

    public sealed class Texture2D : Texture
    {
        private byte[] imageBytes;
        private bool bytesArePng;

        internal Texture2D() : this(4, 4)
        {
        }

        public Texture2D(int width, int height)
        {
            textureWidth = width;
            textureHeight = height;
        }

        // Reads the size of a PNG or JPEG image; false (and no change) for other bytes.
        public bool LoadImage(byte[] data)
        {
            return LoadImage(data, false);
        }

        /// <summary>
        /// markNonReadable is ignored, and only the size and a copy of the bytes are kept. Unity's
        /// LoadImage decodes the pixels into the texture.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data == null)
            {
                return false;
            }
            int w, h;
            bool png = ReadPngSize(data, out w, out h);
            if (!png && !ReadJpegSize(data, out w, out h))
            {
                return false;
            }
            textureWidth = w;
            textureHeight = h;
            imageBytes = (byte[])data.Clone();
            bytesArePng = png;
            return true;
        }

        // The loaded PNG as it came, else a plain grey PNG of the texture's size.
        public byte[] EncodeToPNG()
        {
            if (imageBytes != null && bytesArePng)
            {
                return (byte[])imageBytes.Clone();
            }
            // Unity encodes the texture's pixels. Here any texture not loaded from a PNG,
            // including one loaded from a JPEG, gives flat grey at its size, at least 1 by 1.
            return Png.Encode(textureWidth, textureHeight);
        }

        private static bool ReadPngSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length < 24 || d[0] != 0x89 || d[1] != 0x50 || d[2] != 0x4E || d[3] != 0x47)
            {
                return false;
            }
            w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
            h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
            return true;
        }

        private static bool ReadJpegSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
            {
                return false;
            }
            int i = 2;
            while (i + 9 < d.Length)
            {
                if (d[i] != 0xFF)
                {
                    i++;
                    continue;
                }
                byte marker = d[i + 1];
                int length = (d[i + 2] << 8) | d[i + 3];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    h = (d[i + 5] << 8) | d[i + 6];
                    w = (d[i + 7] << 8) | d[i + 8];
                    return true;
                }
                i += 2 + length;
            }
            return false;
        }

        private static class Png
        {
            private static readonly uint[] crcTable = MakeTable();

            private static uint[] MakeTable()
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                    {
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    }
                    table[n] = c;
                }
                return table;
            }

            public static byte[] Encode(int width, int height)
            {
                width = Math.Max(1, width);
                height = Math.Max(1, height);
                MemoryStream raw = new MemoryStream();
                using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                {
                    byte[] row = new byte[1 + width * 4];
                    for (int x = 0; x < width; x++)
                    {
                        row[1 + x * 4] = 205;
                        row[2 + x * 4] = 205;
                        row[3 + x * 4] = 205;
                        row[4 + x * 4] = 255;
                    }
                    for (int y = 0; y < height; y++)
                    {
                        z.Write(row, 0, row.Length);
                    }
                }
                MemoryStream png = new MemoryStream();
                png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
                byte[] header = new byte[13];
                WriteInt(header, 0, width);
                WriteInt(header, 4, height);
                header[8] = 8;
                header[9] = 6;
                Chunk(png, "IHDR", header);
                Chunk(png, "IDAT", raw.ToArray());
                Chunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }

            private static void WriteInt(byte[] b, int at, int v)
            {
                b[at] = (byte)(v >> 24);
                b[at + 1] = (byte)(v >> 16);
                b[at + 2] = (byte)(v >> 8);
                b[at + 3] = (byte)v;
            }

            private static void Chunk(Stream s, string type, byte[] data)
            {
                byte[] len = new byte[4];
                WriteInt(len, 0, data.Length);
                s.Write(len);
                byte[] typeBytes = Encoding.ASCII.GetBytes(type);
                s.Write(typeBytes);
                s.Write(data);
                uint c = 0xFFFFFFFFu;
                foreach (byte b in typeBytes)
                {
                    c = crcTable[(c ^ b) & 0xFF] ^ (c >> 8);
                }
                foreach (byte b in data)
                {
                    c = crcTable[(c ^ b) & 0xFF] ^ (c >> 8);
                }
                byte[] crc = new byte[4];
                WriteInt(crc, 0, (int)(c ^ 0xFFFFFFFFu));
                s.Write(crc);
            }
        }
    }

    public sealed class Sprite : Object
    {
        internal Sprite()
        {
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        /// <summary>
        /// rect, pivot and pixelsPerUnit are ignored and the sprite keeps no texture, only its
        /// name. Unity's sprite returns the texture, rect and pivot it was made with.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite sprite = new Sprite();
            sprite.name = texture != null ? texture.name : "";
            return sprite;
        }
    }

    public class TextAsset : Object
    {
        private byte[] content;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            content = Encoding.UTF8.GetBytes(text ?? "");
        }

        public string text => Encoding.UTF8.GetString(content);

        public override string ToString()
        {
            return text;
        }
    }

    public sealed class Font : Object
    {
        public Font()
        {
        }
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip()
        {
        }
    }
}
