/*
 * Pure static helpers with no shared state. BodyLength checks a received head, and Unscramble
 * followed by Substitute restores a body. Head and Scramble are the exact inverses used to build
 * frames.
 */
namespace InterMsg
{
    // 线路上的一帧（两个方向相同，照 SendMsg 的写法）：
    //   头 4 字节：16 位 pkgLen（含头）和 16 位 ~pkgLen，小端合成 int 后异或 0xC5F8B67F，字节按 b3 b0 b1 b2 发出；
    //   正文：4 字节块从最后一块发到第一块，块 i 按 i%4 异或四个键之一；余下的字节按 i%3 异或三个键之一。
    // 服务器发往客户端的正文在加扰之前先按 mDict 逐字节替换（(b+50)%256），客户端解扰后用 mDict2 还原。
    // 服务器替身（stubs/GameServer）也用这里的写法。
    public static class InterWire
    {
        public const int HEAD_LENGTH = 4;

        private static readonly uint[] BLOCK_KEY = { 0x39CDA6E8, 0xE8A9C63D, 0xA839C6ED, 0x6EA3C8D9 };
        private static readonly int[] TAIL_KEY = { 0xA8, 0x3E, 0x73 };

        public static byte[] Head(int pkgLen)
        {
            // Example: pkgLen 10 gives the halves 0x000A and 0xFFF5. Only the low 16 bits are
            // kept, so lengths above 65535 wrap.
            uint val = ((uint)pkgLen & 0xFFFF) | (((uint)~pkgLen & 0xFFFF) << 16);
            val ^= 0xC5F8B67F;
            return new byte[] { (byte)(val >> 24), (byte)val, (byte)(val >> 8), (byte)(val >> 16) };
        }

        // 头里的正文长度；头校验不过时为 -1
        public static int BodyLength(byte[] head)
        {
            uint val = (uint)(head[1] | head[2] << 8 | head[3] << 16 | head[0] << 24) ^ 0xC5F8B67F;
            int pkgLen = (int)(val & 0xFFFF);
            // The high half must be the complement of the low half, and the length must cover the
            // head. So pkgLen 10 yields 6 and pkgLen 4 yields 0.
            if ((val >> 16) != ((uint)~pkgLen & 0xFFFF) || pkgLen < HEAD_LENGTH)
            {
                return -1;
            }
            return pkgLen - HEAD_LENGTH;
        }

        public static byte[] Scramble(byte[] data)
        {
            byte[] outData = new byte[data.Length];
            int blocks = data.Length / 4;
            for (int i = blocks - 1; i >= 0; i--)
            {
                // Block i is written to the mirrored slot, but its key follows i: a 10-byte body
                // sends block 1 first with key 1, then block 0 with key 0.
                xorBlock(data, i * 4, outData, (blocks - 1 - i) * 4, BLOCK_KEY[i % 4]);
            }
            int tail = data.Length % 4;
            for (int i = tail; i > 0; i--)
            {
                // Tail bytes keep their places and i counts from the end, so the last byte uses
                // TAIL_KEY[1]; XOR makes the same step undo itself in Unscramble.
                outData[data.Length - i] = (byte)(data[data.Length - i] ^ TAIL_KEY[i % 3]);
            }
            return outData;
        }

        public static byte[] Unscramble(byte[] data)
        {
            byte[] outData = new byte[data.Length];
            int blocks = data.Length / 4;
            for (int i = blocks - 1; i >= 0; i--)
            {
                // Reads the mirrored slot, writes slot i and uses the same key as Scramble, which
                // undoes it exactly.
                xorBlock(data, (blocks - 1 - i) * 4, outData, i * 4, BLOCK_KEY[i % 4]);
            }
            int tail = data.Length % 4;
            for (int i = tail; i > 0; i--)
            {
                outData[data.Length - i] = (byte)(data[data.Length - i] ^ TAIL_KEY[i % 3]);
            }
            return outData;
        }

        // 逐字节查表替换：服务器用 mDict，客户端用 mDict2
        public static byte[] Substitute(byte[] data, int[] dict)
        {
            byte[] outData = new byte[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                // dict is indexed by byte value, so it needs at least 256 entries; the restore
                // works only if mDict2 is the inverse of mDict.
                outData[i] = (byte)dict[data[i]];
            }
            return outData;
        }

        private static void xorBlock(byte[] src, int srcPos, byte[] dst, int dstPos, uint key)
        {
            for (int k = 0; k < 4; k++)
            {
                // Byte k of the key is taken low byte first.
                dst[dstPos + k] = (byte)(src[srcPos + k] ^ (key >> (8 * k)));
            }
        }
    }
}
