/*
 * Uses a DC590 on the serial port named by the first argument: it prints the demo board ID, writes
 * two bytes through a 1-byte and then a 2-byte I2C subaddress and reads each pair back, then sends
 * three bytes over SPI and prints what came back.
 */
using System;
using Linear.IO;

namespace Linear.IO.Example
{
    static class Program
    {
        // Usage: LinearIOExample.exe PORTNAME
        static void Main(string[] args)
        {
            // With no argument, args[0] throws IndexOutOfRangeException before any port is opened.
            using (DC590 dc590 = new DC590(args[0]))
            {
                Console.WriteLine("Demo board: " + dc590.GetDemoBoardIdString().TrimEnd());

                // The byte and ushort casts pick the subaddress width, one byte or two sent high
                // byte first, to match the parts at 0x20 and 0x50.
                dc590.WriteI2CBytes(0x20, (byte)0x10, 0xCA, 0xFE);
                Console.WriteLine("I2C 0x20 at 0x10:   " + BitConverter.ToString(dc590.ReadI2CBytes(0x20, (byte)0x10, 2)));

                dc590.WriteI2CBytes(0x50, (ushort)0x1234, 0xBE, 0xEF);
                Console.WriteLine("I2C 0x50 at 0x1234: " + BitConverter.ToString(dc590.ReadI2CBytes(0x50, (ushort)0x1234, 2)));

                byte[] sent = { 0x01, 0x02, 0x03 };
                Console.WriteLine("SPI sent " + BitConverter.ToString(sent) + ", got back " + BitConverter.ToString(dc590.TranceiveSpiBytes(sent)));
            }
        }
    }
}
