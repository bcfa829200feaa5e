// A plain stand-in for the game's server: the notice images nui_notice loads from ServerURL + "Notice/<fileName>". Every
// notice gets the same blank placeholder: a small white PNG made here in code.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace GameServer
{
    public static class NoticeFiles
    {
        public const int Width = 4;
        public const int Height = 4;

        private static byte[] blank;

        // The image for a notice file name (a plain name, no folders); null (404) for anything else.
        public static byte[] Get(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || fileName.IndexOf('/') >= 0 || fileName.IndexOf('\\') >= 0 || fileName.Contains(".."))
                return null;
            if (blank == null)
                blank = BlankPng(Width, Height);
            return blank;
        }

        // A white RGBA PNG: signature, IHDR, one zlib-compressed IDAT (each row: filter 0, then the pixels), IEND.
        public static byte[] BlankPng(int width, int height)
        {
            byte[] raw = new byte[height * (1 + width * 4)];
            for (int y = 0; y < height; y++)
            {
                int row = y * (1 + width * 4);
                raw[row] = 0;
                for (int i = 1; i <= width * 4; i++)
                    raw[row + i] = 0xFF;
            }
            byte[] idat;
            using (MemoryStream z = new MemoryStream())
            {
                using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true))
                    zs.Write(raw, 0, raw.Length);
                idat = z.ToArray();
            }

            using (MemoryStream png = new MemoryStream())
            {
                png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
                byte[] ihdr = new byte[13];
                BigEndian(ihdr, 0, (uint)width);
                BigEndian(ihdr, 4, (uint)height);
                ihdr[8] = 8;   // bit depth
                ihdr[9] = 6;   // colour type: RGBA
                ihdr[10] = 0;  // compression
                ihdr[11] = 0;  // filter
                ihdr[12] = 0;  // no interlace
                Chunk(png, "IHDR", ihdr);
                Chunk(png, "IDAT", idat);
                Chunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[4];
            BigEndian(head, 0, (uint)data.Length);
            s.Write(head, 0, 4);
            byte[] typeAndData = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, typeAndData, 0);
            Buffer.BlockCopy(data, 0, typeAndData, 4, data.Length);
            s.Write(typeAndData, 0, typeAndData.Length);
            byte[] crc = new byte[4];
            BigEndian(crc, 0, Crc32(typeAndData));
            s.Write(crc, 0, 4);
        }

        private static void BigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        // The CRC-32 PNG chunks carry (polynomial 0xEDB88320).
        private static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return crc ^ 0xFFFFFFFF;
        }
    }
}
