/*
 * Growable byte buffer for message bodies. Reads and writes share one cursor, position, and
 * multi-byte values follow endian, which is big-endian by default. A write past the end grows the
 * buffer through the length setter. A read past mLength throws EndOfStreamException, so a short
 * message fails at the first field it lacks.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace InterMsg
{
	// 可增长的字节缓冲（仿 AS3 ByteArray）：消息在这里组装和读取
	public class ByteArray
	{
		private byte[] mBuffer = new byte[64];
		private int mLength;

		public int position;
		public Endian endian = Endian.BIG_ENDIAN;

		public int length
		{
			get { return mLength; }
			set
			{
				if (value > mBuffer.Length)
				{
					// The buffer at least doubles: a 64-byte buffer asked for 70 becomes 128, and
					// asked for 200 it becomes 200.
					Array.Resize(ref mBuffer, Math.Max(value, mBuffer.Length * 2));
				}
				if (value > mLength)
				{
					// Bytes exposed by lengthening read as zero, even if an earlier shrink left
					// old data there.
					Array.Clear(mBuffer, mLength, value - mLength);
				}
				mLength = value;
				if (position > mLength)
				{
					position = mLength;
				}
			}
		}

		public byte[] bytes
		{
			// Returns a copy of the first mLength bytes, so changing it does not touch the buffer.
			get { return mBuffer.AsSpan(0, mLength).ToArray(); }
		}

		public static implicit operator ByteArray(byte[] data)
		{
			if (data == null)
			{
				return null;
			}
			ByteArray ba = new ByteArray();
			// The array is cloned, so later writes never change the caller's array; position
			// starts at 0.
			ba.mBuffer = (byte[])data.Clone();
			ba.mLength = data.Length;
			return ba;
		}

		// 读：越过末尾时抛出 EndOfStreamException（同 AS3 的 EOFError）
		private Span<byte> take(int count)
		{
			if (count < 0 || position < 0 || position + count > mLength)
			{
				throw new EndOfStreamException();
			}
			position += count;
			return mBuffer.AsSpan(position - count, count);
		}

		// 写：从 position 起覆盖，超出时加长
		private Span<byte> put(int count)
		{
			position += count;
			if (position > mLength)
			{
				length = position;
			}
			return mBuffer.AsSpan(position - count, count);
		}

		public int readByte()
		{
			// The byte is sign-extended: 0xFF reads as -1.
			return (sbyte)take(1)[0];
		}

		public int readShort()
		{
			return (short)readUnsignedShort();
		}

		public uint readUnsignedShort()
		{
			Span<byte> s = take(2);
			return endian == Endian.BIG_ENDIAN ? BinaryPrimitives.ReadUInt16BigEndian(s) : BinaryPrimitives.ReadUInt16LittleEndian(s);
		}

		public int readInt()
		{
			return (int)readUnsignedInt();
		}

		public uint readUnsignedInt()
		{
			Span<byte> s = take(4);
			return endian == Endian.BIG_ENDIAN ? BinaryPrimitives.ReadUInt32BigEndian(s) : BinaryPrimitives.ReadUInt32LittleEndian(s);
		}

		public string readMultiByte(int count, string charSet)
		{
			return Encoding.GetEncoding(charSet).GetString(take(count));
		}

		public void readBytes(out ByteArray bytes, int count)
		{
			readBytes(out bytes, 0, count);
		}

		// 读出 count 个字节，放进新缓冲的 offset 处
		public void readBytes(out ByteArray bytes, int offset, int count)
		{
			Span<byte> s = take(count);
			bytes = new ByteArray();
			bytes.length = offset + count;
			// The new buffer is offset + count long, with the first offset bytes zero and position
			// at 0. For example, offset 2 and count 3 give length 5 with the data at 2..4.
			s.CopyTo(bytes.mBuffer.AsSpan(offset));
		}

		public void writeByte(int value)
		{
			put(1)[0] = (byte)value;
		}

		public void writeShort(int value)
		{
			Span<byte> s = put(2);
			if (endian == Endian.BIG_ENDIAN)
			{
				// Only the low 16 bits are kept: 0x12345 is written as 0x2345.
				BinaryPrimitives.WriteUInt16BigEndian(s, (ushort)value);
			}
			else
			{
				BinaryPrimitives.WriteUInt16LittleEndian(s, (ushort)value);
			}
		}

		public void writeInt(int value)
		{
			writeUnsignedInt((uint)value);
		}

		public void writeUnsignedInt(uint value)
		{
			Span<byte> s = put(4);
			if (endian == Endian.BIG_ENDIAN)
			{
				BinaryPrimitives.WriteUInt32BigEndian(s, value);
			}
			else
			{
				BinaryPrimitives.WriteUInt32LittleEndian(s, value);
			}
		}

		public void writeMultiByte(string value, string charSet)
		{
			byte[] data = Encoding.GetEncoding(charSet).GetBytes(value);
			// No length prefix or terminator is written, so the reader must know the byte count.
			data.CopyTo(put(data.Length));
		}

		// 把整个缓冲当作 zlib 数据解压，结果替换原内容，position 归零
		public void uncompress()
		{
			using (MemoryStream output = new MemoryStream())
			{
				using (ZLibStream z = new ZLibStream(new MemoryStream(mBuffer, 0, mLength), CompressionMode.Decompress))
				{
					z.CopyTo(output);
				}
				// If the data is not valid zlib, the stream throws before this line and the old
				// contents and position stay.
				mBuffer = output.ToArray();
			}
			mLength = mBuffer.Length;
			position = 0;
		}
	}
}
