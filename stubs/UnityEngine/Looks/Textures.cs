// Stand-in for UnityEngine's Texture, Texture2D and RenderTexture (pixels in memory; PNG encoding).
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class RenderTexture : Texture
    {
        // The target ReadPixels reads from (null: the screen).
        public static RenderTexture active;

        // depth: bits of the depth buffer, which nothing uses here.
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Texture2D : Texture
    {
        private readonly TextureFormat format;
        // Row by row from the bottom, as Unity keeps them.
        private readonly Color32[] pixels;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
            pixels = new Color32[width * height];
        }

        // Nothing is ever drawn, so what is read is blank: opaque black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = Mathf.Max(destY, 0); y < Mathf.Min(destY + (int)source.height, height); y++)
            {
                for (int x = Mathf.Max(destX, 0); x < Mathf.Min(destX + (int)source.width, width); x++)
                {
                    pixels[y * width + x] = new Color32(0, 0, 0, 255);
                }
            }
        }

        // Would upload the pixels to the graphics card; there is none.
        public void Apply()
        {
        }

        // A PNG of the pixels: 8-bit RGB for RGB24, 8-bit RGBA otherwise.
        public byte[] EncodeToPNG()
        {
            bool alpha = format != TextureFormat.RGB24;
            int channels = alpha ? 4 : 3;
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + width * channels];
                for (int y = height - 1; y >= 0; y--)
                {
                    int i = 1;
                    for (int x = 0; x < width; x++)
                    {
                        Color32 c = pixels[y * width + x];
                        row[i++] = c.r;
                        row[i++] = c.g;
                        row[i++] = c.b;
                        if (alpha)
                        {
                            row[i++] = c.a;
                        }
                    }
                    z.Write(row, 0, row.Length);
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            PutInt(header, 0, width);
            PutInt(header, 4, height);
            header[8] = 8;
            header[9] = (byte)(alpha ? 6 : 2);
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void PutInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] chunk = new byte[12 + data.Length];
            PutInt(chunk, 0, data.Length);
            for (int i = 0; i < 4; i++)
            {
                chunk[4 + i] = (byte)type[i];
            }
            data.CopyTo(chunk, 8);
            // CRC-32 of the type and data.
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= chunk[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            PutInt(chunk, 8 + data.Length, (int)~crc);
            stream.Write(chunk, 0, chunk.Length);
        }
    }
}
