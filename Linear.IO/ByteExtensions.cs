/*
 * Converts between unsigned 16- and 32-bit integers and byte arrays in big-endian order, most
 * significant byte first. The ToBytes overloads split values apart, and toUInt16s and toUInt32s
 * reassemble them, so converting a ushort or uint array to bytes and back returns the same values.
 */
using System;

namespace Linear.IO
{
    public static class ByteExtensions
    {
        #region Base Conversions

        public static byte[] ToBytes(this ushort[] data)
        {
            // Each value takes exactly two bytes, so the output is twice the input length, and an
            // empty input gives an empty array.
            byte[] dataBytes = new byte[data.Length * 2];
            for (int i = 0; i < data.Length; ++i)
            {
                // The high byte goes first, so 0x1234 becomes 0x12 then 0x34.
                dataBytes[i*2] = (byte)(data[i] >> 8);
                dataBytes[i*2+1] = (byte)(data[i] & 0x00FF);
            }

            return dataBytes;
        }
        
        public static byte[] ToBytes(this ushort data)
        {
            return new byte[] { (byte)(data >> 8), (byte)(data & 0x00FF) };
        }

        public static byte[] ToBytes(this uint[] data)
        {
            byte[] dataBytes = new byte[data.Length * 4];
            for (int i = 0; i < data.Length; ++i)
            {
                // 0x12345678 becomes 0x12, 0x34, 0x56, 0x78 in that order.
                dataBytes[i * 4] = (byte)(data[i] >> 24);
                dataBytes[i * 4 + 1] = (byte)((data[i] & 0x00FF0000) >> 16);
                dataBytes[i * 4 + 2] = (byte)((data[i] & 0x0000FF00) >> 8);
                dataBytes[i * 4 + 3] = (byte)(data[i] & 0x000000FF);
            }

            return dataBytes;
        }

        public static byte[] ToBytes(this uint data)
        {
            return new byte[]
            {
                (byte)(data >> 24),
                (byte)((data & 0x00FF0000) >> 16),
                (byte)((data & 0x0000FF00) >> 8),
                (byte)(data & 0x000000FF)
            };
        }

        public static UInt16[] toUInt16s(this byte[] data)
        {
            // Integer division drops a trailing odd byte, so five bytes give two values and the
            // fifth byte is ignored.
            UInt16[] dataInts = new UInt16[data.Length / 2];
            for (int i = 0; i < data.Length / 2; ++i)
            {
                dataInts[i] = (UInt16)(data[i * 2] << 8);
                dataInts[i] |= data[i * 2 + 1];
            }

            return dataInts;
        }

        public static UInt32[] toUInt32s(this byte[] data)
        {
            // Any one to three bytes left over after the last full group of four are ignored.
            UInt32[] dataInts = new UInt32[data.Length / 4];
            for (int i = 0; i < data.Length / 4; ++i)
            {
                // The cast to UInt32 comes before the shift, so the arithmetic stays unsigned even
                // when the top byte is 0x80 or more.
                dataInts[i] = (UInt32)data[i * 4] << 24;
                dataInts[i] |= (UInt32)data[i * 4 + 1] << 16;
                dataInts[i] |= (UInt32)data[i * 4 + 2] << 8;
                dataInts[i] |= data[i * 4 + 3];
            }

            return dataInts;
        }

        #endregion Base Conversions
    }
}
