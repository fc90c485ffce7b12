/*
 * Each test gets its own temporary directory and a DC590Board process behind a pseudo-terminal
 * link; the constructor starts the board and Dispose kills it, so the I2C memories and the SPI
 * shift register start fresh for every test. StartBoard can add more boards with another
 * controller ID. The tests cover connecting, the demo board ID, I2C and SPI traffic, the built
 * command strings, and raw commands.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Linear.IO;
using Xunit;

// Drives DC590 against the board stand-in (stubs/DC590Board) on socat pseudo-terminals; the test command
// preloads the modem-line shim (stubs/bin/libmodemlines.so) that lets SerialPort open them.
public class DC590Tests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so the random name gives every test its own
    /// directory for the link paths.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    readonly List<Process> boards = new List<Process>();
    readonly string port;

    public DC590Tests()
    {
        Directory.CreateDirectory(dir);
        port = StartBoard("dc590");
    }

    public void Dispose()
    {
        foreach (Process board in boards)
        {
            // The test waits for each board to exit before the directory holding the links is
            // deleted.
            board.Kill();
            board.WaitForExit();
        }
        Directory.Delete(dir, true);
    }

    string StartBoard(string name, string controllerId = "")
    {
        string link = Path.Combine(dir, name);
        string board = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DC590Board.exe");
        // raw,echo=0 passes bytes unchanged and does not echo commands back. An empty controllerId
        // is trimmed away, so the board gets no argument and answers with its default DC590 ID.
        ProcessStartInfo info = new ProcessStartInfo("socat", "PTY,link=" + link + ",raw,echo=0 \"EXEC:mono " + (board + " " + controllerId).Trim() + "\"")
            { UseShellExecute = false, RedirectStandardError = true };
        boards.Add(Process.Start(info));
        // Reading the board's first stderr line waits until the board runs before the port is
        // opened; any other line fails the test.
        Assert.Equal("DC590 stand-in ready", boards[boards.Count - 1].StandardError.ReadLine());
        return link;
    }

    [Fact]
    public void ConnectsByNameOrBySearchingPortNames()
    {
        string other = StartBoard("other", "OTHER-DEVICE");
        new DC590(port).Dispose();
        // The board started with OTHER-DEVICE answers i with a different ID, so opening it by name
        // throws.
        Assert.Equal("Could not find DC590", Assert.Throws<IOException>(() => new DC590(other)).Message);

        string[] names = { port, other };
        new DC590(ref names).Dispose();
        // After a successful search over both ports, the test expects names to come back empty.
        Assert.Empty(names);

        names = new[] { other };
        Assert.Equal("Could not find DC590", Assert.Throws<IOException>(() => new DC590(ref names)).Message);
    }

    [Fact]
    public void ReadsTheDemoBoardId()
    {
        using (DC590 dc590 = new DC590(port))
            Assert.Equal("DC590 STAND-IN DEMO BOARD".PadRight(48), dc590.GetDemoBoardIdString());
    }

    [Fact]
    public void I2CWritesReadBackAtEachSubaddressSize()
    {
        using (DC590 dc590 = new DC590(port))
        {
            // The part at 0x20 takes a 1-byte pointer and the part at 0x50 a 2-byte pointer, so
            // each write uses the matching subaddress width.
            dc590.WriteI2CBytes(0x20, (byte)0x10, 0x11, 0x22);
            Assert.Equal(new byte[] { 0x11, 0x22 }, dc590.ReadI2CBytes(0x20, (byte)0x10, 2));

            dc590.WriteI2CBytes(0x50, (ushort)0x0102, 0x33, 0x44);
            Assert.Equal(new byte[] { 0x33, 0x44 }, dc590.ReadI2CBytes(0x50, (ushort)0x0102, 2));
            // Without a subaddress the bytes reach the part as they are: these two set its pointer.
            dc590.WriteI2CBytes(0x50, new byte[] { 0x01, 0x02 });
            // The read without a subaddress starts where those two bytes pointed, so it sees the
            // 0x33 and 0x44 written at 0x0102.
            Assert.Equal(new byte[] { 0x33, 0x44 }, dc590.ReadI2CBytes(0x50, 2));

            // No part answers at 0x33, so the board replies N to the address: writes report it as
            // a NAKed write and reads as an unexpected NAK.
            Assert.Equal("Write command NAKed", Assert.Throws<IOException>(() => dc590.WriteI2CBytes(0x33, (byte)0, 1)).Message);
            Assert.Equal("Write command NAKed", Assert.Throws<IOException>(() => dc590.WriteI2CBytes(0x33, (ushort)0, 1)).Message);
            Assert.Equal("Got an unexpected NAK", Assert.Throws<IOException>(() => dc590.ReadI2CBytes(0x33, (byte)0, 1)).Message);

            Assert.Throws<ArgumentException>(() => dc590.ReadI2CBytes(0x20, 256));
            Assert.Throws<ArgumentException>(() => dc590.BufferI2CCommand(new StringBuilder(), true, 0x20, 0, 5));
            Assert.Throws<ArgumentException>(() => dc590.BufferI2CCommand(new StringBuilder(), false, 0x20, 0, 1, 1, 2));
        }
    }

    [Fact]
    public void SpiClocksBytesThroughTheShiftRegister()
    {
        using (DC590 dc590 = new DC590(port))
        {
            // Trace: the transmit leaves 0x22 in the register; T33 returns 0x22, T44 returns 0x33;
            // then each R returns the register and sets it to 0xFF, giving 0x44 and then 0xFF.
            dc590.TransmitSpiBytes(new byte[] { 0x11, 0x22 });
            Assert.Equal(new byte[] { 0x22, 0x33 }, dc590.TranceiveSpiBytes(new byte[] { 0x33, 0x44 }));
            Assert.Equal(new byte[] { 0x44, 0xFF }, dc590.ReceiveSpiBytes(2));

            // The subaddress goes out with S, which only loads the register, so the next T returns
            // it: 0x55 here, and for 0x1234 the last-loaded byte 0x34.
            Assert.Equal(new byte[] { 0x55 }, dc590.TranceiveSpiBytes((byte)0x55, 0x66));
            Assert.Equal(new byte[] { 0x34 }, dc590.TranceiveSpiBytes((ushort)0x1234, 0x77));
            // S88 loads 0x88, the first R returns it and leaves 0xFF for the second.
            Assert.Equal(new byte[] { 0x88, 0xFF }, dc590.ReceiveSpiBytes((byte)0x88, 2));
            Assert.Throws<ArgumentException>(() => dc590.BufferSPICommand(new StringBuilder(), SPITransactionType.Transmit, true, true, 0, 5));
        }
    }

    [Fact]
    public void ComposesTwoByteSubaddressesHighByteFirst()
    {
        using (DC590 dc590 = new DC590(port))
        {
            StringBuilder i2c = new StringBuilder();
            dc590.BufferI2CCommand(i2c, false, 0x50, 0x1234, 2, 2);
            // SA1 is 0x50 shifted left with the low bit set, which the board undoes with b >> 1;
            // the subaddress follows high byte first, then Q and R read two bytes and p ends the
            // transaction.
            Assert.Equal("sSA1S12S34QRp", i2c.ToString());

            StringBuilder spi = new StringBuilder();
            dc590.BufferSPICommand(spi, SPITransactionType.Tranceive, true, true, 0x1234, 2, 0xAB);
            // x and X bracket the transaction, S12 and S34 carry the subaddress, and TAB clocks
            // the data byte.
            Assert.Equal("xS12S34TABX", spi.ToString());
        }
    }

    [Fact]
    public void CustomCommandsWriteAndReadRawText()
    {
        using (DC590 dc590 = new DC590(port))
        {
            dc590.WriteString("i");
            // The board pads the ID to 48 characters and adds CR LF, which makes 50.
            Assert.StartsWith("USBSPI,PIC18F14K50,DC590", dc590.ReadString(50));

            // The fresh register holds 0, so T5A answers "00" and T00 answers "5A"; ReadBytes
            // parses the four hex characters into two bytes.
            dc590.WriteString("MSxT5AT00X");
            Assert.Equal(new byte[] { 0x00, 0x5A }, dc590.ReadBytes(2));

            dc590.WriteString("MSxTA5X");
            // The pause lets the "00" answer arrive, so ReadString with no count returns what is
            // buffered; the next 2-character read finds nothing and throws.
            Thread.Sleep(200);
            Assert.Equal("00", dc590.ReadString());
            Assert.Equal("Tried to read 2 bytes, got 0 bytes.", Assert.Throws<IOException>(() => dc590.ReadString(2)).Message);
        }
    }
}
