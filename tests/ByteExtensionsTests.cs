/*
 * Checks that ushort and uint values and arrays become big-endian bytes, most significant first,
 * and that toUInt16s and toUInt32s turn those bytes back into equal arrays.
 */
using Linear.IO;
using Xunit;

public class ByteExtensionsTests
{
    [Fact]
    public void ConvertsBigEndianBothWays()
    {
        Assert.Equal(new byte[] { 0x12, 0x34 }, ((ushort)0x1234).ToBytes());
        Assert.Equal(new byte[] { 0x12, 0x34, 0x56, 0x78 }, 0x12345678u.ToBytes());

        ushort[] shorts = { 0x0102, 0xFEDC };
        byte[] shortBytes = shorts.ToBytes();
        Assert.Equal(new byte[] { 0x01, 0x02, 0xFE, 0xDC }, shortBytes);
        Assert.Equal(shorts, shortBytes.toUInt16s());

        uint[] ints = { 0x01020304, 0xFEDCBA98 };
        byte[] intBytes = ints.ToBytes();
        // Each uint gives four bytes in order, so two values give eight.
        Assert.Equal(new byte[] { 0x01, 0x02, 0x03, 0x04, 0xFE, 0xDC, 0xBA, 0x98 }, intBytes);
        Assert.Equal(ints, intBytes.toUInt32s());
    }
}
