// Stand-in for a DC590 USB-to-I2C/SPI board, played on standard input and output: attach it to a
// pseudo-terminal with socat (see README). It answers the commands that Linear.IO's DC590 sends:
// i and I (controller and demo board IDs), M (I2C or SPI mode), I2C s S Q R p Z, SPI x X S T R.
// Behind it: an I2C part with a 1-byte register pointer at 0x20, an EEPROM-like part with a 2-byte
// pointer at 0x50, and an SPI shift register that gives back the byte clocked in before.
// An argument replaces the controller ID, to play a device that is not a DC590.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

static class Program
{
    class I2CPart
    {
        public int PointerSize;
        public byte[] Memory;
        public int Pointer;
    }

    static readonly Stream input = Console.OpenStandardInput();
    static readonly Stream output = Console.OpenStandardOutput();

    static void Main(string[] args)
    {
        string controllerId = args.Length > 0 ? args[0] : "USBSPI,PIC18F14K50,DC590,STAND-IN";
        Dictionary<int, I2CPart> parts = new Dictionary<int, I2CPart>
        {
            { 0x20, new I2CPart { PointerSize = 1, Memory = new byte[0x100] } },
            { 0x50, new I2CPart { PointerSize = 2, Memory = new byte[0x10000] } },
        };
        bool spi = false;
        bool addressing = false;
        I2CPart part = null;
        int pointerBytesLeft = 0;
        byte shiftRegister = 0;

        Console.Error.WriteLine("DC590 stand-in ready");
        int c;
        while ((c = input.ReadByte()) != -1)
        {
            switch ((char)c)
            {
                case 'i': Answer(controllerId.PadRight(48) + "\r\n"); break;
                case 'I': Answer("DC590 STAND-IN DEMO BOARD".PadRight(48) + "\r\n"); break;
                case 'M': spi = input.ReadByte() == 'S'; break;
                case 's': addressing = true; break;
                case 'p': part = null; break;
                case 'S':
                case 'T':
                    byte b = ReadHexByte();
                    if (spi)
                    {
                        if (c == 'T')
                            AnswerByte(shiftRegister);
                        shiftRegister = b;
                    }
                    else if (addressing)
                    {
                        addressing = false;
                        if (!parts.TryGetValue(b >> 1, out part))
                            Answer("N");
                        else
                            pointerBytesLeft = part.PointerSize;
                    }
                    else if (part != null && pointerBytesLeft > 0)
                    {
                        part.Pointer = ((part.Pointer << 8) | b) & (part.Memory.Length - 1);
                        --pointerBytesLeft;
                    }
                    else if (part != null)
                    {
                        part.Memory[part.Pointer] = b;
                        part.Pointer = (part.Pointer + 1) & (part.Memory.Length - 1);
                    }
                    break;
                case 'Q':
                case 'R':
                    if (spi)
                    {
                        AnswerByte(shiftRegister);
                        shiftRegister = 0xFF;
                    }
                    else if (part != null)
                    {
                        AnswerByte(part.Memory[part.Pointer]);
                        part.Pointer = (part.Pointer + 1) & (part.Memory.Length - 1);
                    }
                    break;
            }
        }
    }

    static byte ReadHexByte()
    {
        string hex = new string(new[] { (char)input.ReadByte(), (char)input.ReadByte() });
        return Convert.ToByte(hex, 16);
    }

    static void AnswerByte(byte b)
    {
        Answer(b.ToString("X2"));
    }

    static void Answer(string text)
    {
        byte[] bytes = Encoding.ASCII.GetBytes(text);
        output.Write(bytes, 0, bytes.Length);
        output.Flush();
    }
}
