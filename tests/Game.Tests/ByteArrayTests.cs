using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using InterMsg;
using Xunit;

// The string test raises an InterClientEvent (the Player scene's bridge subscribes it): one at a time with the others.
[Collection("InterClientEvent")]
public class ByteArrayTests
{
    [Fact]
    public void Numbers_follow_the_endian_and_sign()
    {
        ByteArray le = new ByteArray();
        le.endian = Endian.LITTLE_ENDIAN;
        le.writeShort(0x3100);
        le.writeInt(-2);
        le.writeUnsignedInt(0xC5F8B67F);
        // Little-endian puts the low byte first: 0x3100 is 00 31, -2 is FE FF FF FF, and
        // 0xC5F8B67F is 7F B6 F8 C5.
        Assert.Equal(new byte[] { 0x00, 0x31, 0xFE, 0xFF, 0xFF, 0xFF, 0x7F, 0xB6, 0xF8, 0xC5 }, le.bytes);

        ByteArray be = new ByteArray();
        be.endian = Endian.BIG_ENDIAN;
        be.writeShort(-2);
        be.writeInt(0x01020304);
        be.writeByte(0x80);
        Assert.Equal(new byte[] { 0xFF, 0xFE, 0x01, 0x02, 0x03, 0x04, 0x80 }, be.bytes);

        be.position = 0;
        Assert.Equal(-2, be.readShort());
        Assert.Equal(0x01020304, be.readInt());
        // readByte is signed, so the 0x80 written above reads back as -128.
        Assert.Equal(-128, be.readByte());
        be.position = 0;
        // These are the same bytes read unsigned: FF FE gives 0xFFFE, and the first four bytes FF
        // FE 01 02 give 0xFFFE0102.
        Assert.Equal(0xFFFEu, be.readUnsignedShort());
        be.position = 0;
        Assert.Equal(0xFFFE0102u, be.readUnsignedInt());

        // SendMsg reuses its buffer: length = 0 empties it and writing starts again at 0
        be.length = 0;
        be.writeByte(7);
        Assert.Equal(new byte[] { 7 }, be.bytes);
    }

    [Fact]
    public void Strings_end_with_a_zero_byte_and_the_fields_after_them_stay_in_place()
    {
        InterClient client = new InterClient();
        MethodInfo writeString = typeof(InterClient).GetMethod("writeString", BindingFlags.NonPublic | BindingFlags.Instance);
        ByteArray msg = new ByteArray();
        msg.endian = Endian.LITTLE_ENDIAN;
        msg.writeInt(3);
        writeString.Invoke(client, new object[] { msg, "屠龙刀 +7" });
        msg.writeInt(120);
        msg.writeInt(-5);
        writeString.Invoke(client, new object[] { msg, "" });
        // 4 for the int; 12 for the name in UTF-8 (three CJK characters at 3 bytes each, plus "
        // +7"); 1 for its zero byte; 8 for the two ints; 1 for the empty string, which is only its
        // zero byte.
        Assert.Equal(4 + 12 + 1 + 8 + 1, msg.length);

        Dictionary<object, object> got = null;
        Action<object> onFocus = p => got = (Dictionary<object, object>)p;
        InterClientEvent.INTER_NOTIFY_HIGH_FOCUS += onFocus;
        msg.position = 0;
        client.netNotifyHighFocus(msg);
        InterClientEvent.INTER_NOTIFY_HIGH_FOCUS -= onFocus;

        Assert.Equal(3, got["window"]);
        Assert.Equal("屠龙刀 +7", got["txt"]);
        Assert.Equal(120, got["xx"]);
        Assert.Equal(-5, got["yy"]);
        Assert.Equal("", got["goodname"]);
        // The reader took every byte, both zero bytes included, so each field after a string was
        // read from the right place.
        Assert.Equal(msg.length, msg.position);
    }

    [Fact]
    public void Reading_past_the_end_throws_and_keeps_the_position()
    {
        ByteArray ba = new byte[] { 1, 2, 3 };
        ba.position = 1;
        Assert.Throws<EndOfStreamException>(() => ba.readInt());
        Assert.Throws<EndOfStreamException>(() => ba.readMultiByte(3, "utf-8"));
        ByteArray part;
        Assert.Throws<EndOfStreamException>(() => ba.readBytes(out part, 0, 5));
        // None of the failing reads moved the position, whatever the shortfall.
        Assert.Equal(1, ba.position);
        // No endian was set, and bytes 02 03 read as 0x0203, high byte first.
        Assert.Equal(0x0203, ba.readShort());
        Assert.Throws<EndOfStreamException>(() => ba.readByte());
    }

    [Fact]
    public void A_zlib_block_cut_out_of_a_file_uncompresses_in_place()
    {
        MemoryStream packed = new MemoryStream();
        using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
        {
            z.Write(new byte[] { 0x80, 0x01, 0x00, 0x40 });
        }
        // There are two bytes before the block and one after it, so the block can only be cut out
        // by its length.
        byte[] file = new byte[2 + packed.Length + 1];
        packed.ToArray().CopyTo(file, 2);

        ByteArray bm = file;
        bm.endian = Endian.BIG_ENDIAN;
        bm.position = 2;
        ByteArray block;
        bm.readBytes(out block, (int)packed.Length);
        block.uncompress();
        block.endian = Endian.BIG_ENDIAN;

        Assert.Equal(4, block.length);
        Assert.Equal(0x8001u, block.readUnsignedShort());
        Assert.Equal(0x0040, block.readShort());
        // Reading the block moved bm past it and left the trailing byte unread.
        Assert.Equal(file.Length - 1, bm.position);
        // Bytes that are not a zlib stream throw InvalidDataException.
        Assert.Throws<InvalidDataException>(() => ((ByteArray)new byte[] { 1, 2, 3, 4 }).uncompress());
    }
}
