// Stand-in for the game's map tools: the client's map file (.vdm, as GarteRel.NetLoaderMapData reads it), whose blocked
// cells the server stand-in walks by; and `map FILE` (print the cells, '#' blocked) / `map FILE write` (rows from stdin).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace GameServer
{
    public static class MapFile
    {
        // Big-endian: 20 bytes, width and height (16-bit), 8 bytes, length of the cells, 20 bytes, then the cells zlib'd;
        // 16 bytes a cell, column by column: background area, background image (0x8000: blocked), 0, front area,
        // front image, 6 bytes (the last 64: covered). Images are stored plus one: 0 is none.
        const int HEAD = 56;
        const int CELL = 16;

        public static bool[,] Read(string path)
        {
            byte[] file = File.ReadAllBytes(path);
            int width = U16(file, 20);
            int height = U16(file, 22);
            int length = (file[32] << 24) | (file[33] << 16) | (file[34] << 8) | file[35];
            byte[] cells;
            using (MemoryStream output = new MemoryStream())
            {
                using (ZLibStream z = new ZLibStream(new MemoryStream(file, HEAD, length), CompressionMode.Decompress))
                {
                    z.CopyTo(output);
                }
                cells = output.ToArray();
            }
            bool[,] blocked = new bool[width, height];
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    blocked[x, y] = (U16(cells, (x * height + y) * CELL + 2) & 0x8000) != 0;
                }
            }
            return blocked;
        }

        public static void Write(string path, bool[,] blocked)
        {
            int width = blocked.GetLength(0);
            int height = blocked.GetLength(1);
            byte[] cells = new byte[width * height * CELL];
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    cells[(x * height + y) * CELL + 2] = (byte)(blocked[x, y] ? 0x80 : 0);
                }
            }
            MemoryStream packed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(packed, CompressionLevel.SmallestSize, true))
            {
                z.Write(cells, 0, cells.Length);
            }
            byte[] file = new byte[HEAD + packed.Length];
            file[20] = (byte)(width >> 8);
            file[21] = (byte)width;
            file[22] = (byte)(height >> 8);
            file[23] = (byte)height;
            for (int i = 0; i < 4; i++)
            {
                file[32 + i] = (byte)(packed.Length >> (24 - i * 8));
            }
            packed.ToArray().CopyTo(file, HEAD);
            File.WriteAllBytes(path, file);
        }

        // map FILE: the cells as rows; map FILE write: the rows ('#' blocked, '.' free) from stdin into FILE.
        public static int Tool(string[] args)
        {
            if (args.Length == 3 && args[2] == "write")
            {
                List<string> rows = new List<string>();
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    if (line.Trim().Length > 0)
                    {
                        rows.Add(line.Trim());
                    }
                }
                bool[,] cells = new bool[rows[0].Length, rows.Count];
                for (int y = 0; y < rows.Count; y++)
                {
                    for (int x = 0; x < rows[0].Length; x++)
                    {
                        cells[x, y] = x >= rows[y].Length || rows[y][x] == '#';
                    }
                }
                Write(args[1], cells);
                return 0;
            }
            bool[,] blocked = Read(args[1]);
            for (int y = 0; y < blocked.GetLength(1); y++)
            {
                char[] row = new char[blocked.GetLength(0)];
                for (int x = 0; x < row.Length; x++)
                {
                    row[x] = blocked[x, y] ? '#' : '.';
                }
                Console.WriteLine(new string(row));
            }
            return 0;
        }

        static int U16(byte[] b, int at)
        {
            return (b[at] << 8) | b[at + 1];
        }
    }
}
