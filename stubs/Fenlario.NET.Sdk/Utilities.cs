// Stand-in for the device SDK core, which is not served: byte-order helpers for GNP payloads.
using System.Buffers.Binary;

namespace Fenlario.NET.Sdk.Utilities;

public static class BitTranslator
{
    public static void WriteBigEndianTo(int value, byte[] target, int offset)
        => BinaryPrimitives.WriteInt32BigEndian(target.AsSpan(offset), value);

    public static void WriteLittleEndianTo(ushort value, byte[] target, int offset)
        => BinaryPrimitives.WriteUInt16LittleEndian(target.AsSpan(offset), value);

    public static int ReadBigEndianInt(this byte[] data, int offset)
        => BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(offset));

    public static ushort ReadLittleEndianUInt16(byte[] data, int offset)
        => BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan(offset));
}
