using System;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.Threading;
using System.Diagnostics;
using System.IO;

namespace Linear.IO
{
    public enum SPITransactionType { Transmit, Receive, Tranceive };

    public class DC590 : IDisposable
    {
        #region Constants and Static Functions

        private const string DC590ID_START = "USBSPI,PIC";
        private const int DefaultReadTimeout = 100;
        private const int DefaultWriteTimeout = 50;
        private const int IdReplyLength = 50;

        public static string[] GetPortNames()
        {
            return System.IO.Ports.SerialPort.GetPortNames();
        }

        #endregion Constants and Static Functions

        #region Fields

        private int readTimeout = DefaultReadTimeout;
        private SerialPort port;
        private bool disposed;

        #endregion Fields

        /// <summary>
        /// This constructor goes through the available ports and initializes to the first DC590 it contacts.
        /// If you don't know which port the DC590 will appear on, this one is for you.
        /// </summary>
        /// <param name="portNames">If 'portNames' is null, this constructor will
        /// query the OS for a list of com ports. If it is not, this constructor
        /// will start from the last port that has not yet been searched.
        /// Specifying a value for this parameter can save time, but more
        /// importantly it allows the application to programically find DC590s
        /// that it has already searched, so that it won't get hung up on one it
        /// can't connect to.  For example windows sometimes thinks it can connect
        /// to a serial port when it turns out it can't.  That would screw up a
        /// system that was trying to talk to more than one DC590.</param>
        /// <param name="readTimeout"> A timeout in milliseconds for timing out on read attempts.  This value
        /// referrs to the amount of time the DC590 spends waiting for a reply from the chip after trying
        /// to execute a command.  The value is also used as a time that the DC590 will read data after it
        /// has been sent a read command, so that it can stop reading when there is no more data available.</param>
        /// <param name="writeTimeout">A timemout in milliseconds for using the serial port directly.  Most of
        /// the time this value will not matter.  Generally everything will work with 50ms.</param>
        public DC590(ref string[] portNames, int readTimeout = DefaultReadTimeout, int writeTimeout = DefaultWriteTimeout)
        {
            string[] p = (portNames == null) ? GetPortNames() : portNames;
            for (int i = p.Length-1; i >= 0; --i)
            {
                string name = p[i];
                // Slice off the last element.  It has now been checked.
                portNames = p.Take(i).ToArray();
                if (openPort(name, readTimeout, writeTimeout))
                    return;
            }

            throw new IOException("Could not find DC590");
        }

        /// <summary>
        /// This constructor is for when you know exactly what port the DC590 is on and you want it and only it.
        /// </summary>
        /// <param name="portName">The port where the DC590 is known to be</param>
        /// <param name="readTimeout"> A timeout in milliseconds for timing out on read attempts.  This value
        /// referrs to the amount of time the DC590 spends waiting for a reply from the chip after trying
        /// to execute a command.  The value is also used as a time that the DC590 will read data after it
        /// has been sent a read command, so that it can stop reading when there is no more data available.</param>
        /// <param name="writeTimeout">A timemout in milliseconds for using the serial port directly.  Most of
        /// the time this value will not matter.  Generally everything will work with 50ms.</param>
        public DC590(string portName, int readTimeout = DefaultReadTimeout, int writeTimeout = DefaultWriteTimeout)
        {
            if (openPort(portName, readTimeout, writeTimeout))
                return;

            throw new IOException("Could not find DC590");
        }

        /// <summary>
        /// Sets the read and write timeouts associated with this connection.
        /// When using a constructor that accepts the Read/Write timeouts it is not necessary to call this
        /// function after the constructor.
        /// </summary>
        ///  <param name="readTimeout"> A timeout in milliseconds for timing out on read attempts.  This value
        /// referrs to the amount of time the DC590 spends waiting for a reply from the chip after trying
        /// to execute a command.  The value is also used as a time that the DC590 will read data after it
        /// has been sent a read command, so that it can stop reading when there is no more data available.</param>
        /// <param name="writeTimeout">A timemout in milliseconds for using the serial port directly.  Most of
        /// the time this value will not matter.  Generally everything will work with 50ms.</param>
        public void SetTimeouts(int readTimeout = DefaultReadTimeout, int writeTimeout = DefaultWriteTimeout)
        {
            this.readTimeout = readTimeout;
            port.WriteTimeout = writeTimeout;
        }

        /// <summary>
        /// Sets the read timeout associated with this connection.
        /// When using a constructor that accepts the Read/Write timeouts it is not necessary to call this
        /// function after the constructor.
        /// </summary>
        /// <param name="readTimeout"> A timeout in milliseconds for timing out on read attempts.  This value
        /// referrs to the amount of time the DC590 spends waiting for a reply from the chip after trying
        /// to execute a command.  The value is also used as a time that the DC590 will read data after it
        /// has been sent a read command, so that it can stop reading when there is no more data available.</param>
        public void SetReadTimeout(int readTimeout = DefaultReadTimeout)
        {
            this.readTimeout = readTimeout;
        }

        /// <summary>
        /// Sets the write timeout associated with this connection.
        /// When using a constructor that accepts the Read/Write timeouts it is not necessary to call this
        /// function after the constructor.
        /// </summary>
        /// <param name="writeTimeout">A timemout in milliseconds for using the serial port directly.  Most of
        /// the time this value will not matter.  Generally everything will work with 50ms.</param>
        public void SetWriteTimeout(int writeTimeout)
        {
            this.port.WriteTimeout = writeTimeout;
        }

        /// <summary>
        /// Clears the read and write buffers.
        /// </summary>
        public void Flush()
        {
            port.DiscardOutBuffer();
            port.DiscardInBuffer();
        }

        /// <summary>
        /// Gets the string ID of the demo board to which the class is connected (upon initialization).
        /// This function will throw if the connected device stops responding to serial commands or
        /// if the device stops pretending to be the DC590.
        /// </summary>
        /// <returns>A 48 character (printable) string.</returns>
        public string GetDemoBoardIdString()
        {
            WriteString("I");
            string id = ReadString(IdReplyLength).Substring(0, 48);
            Flush();
            return id;
        }

        #region Methods for Custom Commands (untested with harware)

        /// <summary>
        /// Writes a string to the port.
        /// This method is particularly useful for sending Custom Commands to the DC590.
        /// Read the DC590 programming guide for more information.
        /// </summary>
        /// <param name="value"></param>
        public void WriteString(string value)
        {
            port.Write(value);
        }

        /// <summary>
        /// Returns all of the incoming data as a string.
        /// </summary>
        /// <returns>A string of the data.</returns>
        public string ReadString()
        {
            // Under Mono, ReadExisting waits out the read timeout and throws when nothing has arrived.
            return port.BytesToRead > 0 ? port.ReadExisting() : "";
        }

        /// <summary>
        /// Attempts to read 'nBytes' from the input stream.
        /// </summary>
        /// <param name="nBytes"></param>
        /// <returns>A string of 'nBytes' length.</returns>
        public string ReadString(int nBytes)
        {
            byte[] data = new byte[nBytes];
            int nRead = read(data);

            if (nRead != nBytes)
                throw new IOException("Tried to read " + nBytes + " bytes, got " + nRead + " bytes.");
            
            return Encoding.ASCII.GetString(data);
        }

        /// <summary>
        /// Start here when you want to read raw bytes from a sensor.  You almost certainly will have tricks up
        /// your sleeve for interpreting the bytes that come out of this function.
        /// </summary>
        /// <param name="nBytes"> The number of bytes to be read from the chip</param>
        /// <returns> A byte[] containing the chip's response</returns>
        public byte[] ReadBytes(int nBytes)
        {
            int nHexBytes = 2 * nBytes;
            byte[] hexBytes = new byte[nHexBytes];
            int nRead = read(hexBytes);
            if (hexBytes.Contains((byte)'N'))
                throw new IOException("Got an unexpected NAK");
            if (nRead != nHexBytes)
                throw new IOException("Tried to read " + nHexBytes + "/2 bytes, got " + nRead + "/2 bytes.");

            byte[] bytes = new byte[nBytes];

            for (int i = 0; i < nBytes; ++i)
                bytes[i] = hexBytesToByte(hexBytes, i * 2);
                
            return bytes;
        }

        /// <summary>
        /// This function is used to format an I2C command for the DC590 & board.  The board firmware
        /// must implement an I2C signal generator that can handle this command.
        /// The DC590 will handle sending multi-byte transactions and the board will provide timing
        /// requirements.
        /// </summary>
        /// <param name="deviceAddress">Device ID of the I2C Slave Device with which to
        /// communicate.  WITHOUT R/W BIT!  This value should be 7-bits.</param>
        /// <param name="regAddress"> The address of the register to which we would like to write.  This value
        /// may be up to 4 bytes long.</param>
        /// <param name="regAddressSizeInBytes"> The size of the address (0 to 4 bytes)</param>
        /// <param name="dataOrNRead"> The bytes that will be written to the slave device</param>
        public void BufferI2CCommand(StringBuilder buffer, bool isWriteCommand, byte deviceAddress, uint regAddress, int regAddressSizeInBytes, params byte[] dataOrNRead)
        {
            if (regAddressSizeInBytes < 0 || regAddressSizeInBytes > 4)
                throw new ArgumentException("Register Address size must be 0, 1, 2, 3, or 4");

            deviceAddress = (byte)(deviceAddress << 1);
            if (!isWriteCommand)
            {
                if (dataOrNRead.Length != 1 || dataOrNRead[0] < 1)
                    throw new ArgumentException("for a read command 'dataOrNRead' must be a single byte representing the number of bytes to be read");

                deviceAddress = (byte)(deviceAddress | 0x01);
            }

            buffer.AppendFormat("sS{0:X2}", deviceAddress);
            
            int shift = 8 * (regAddressSizeInBytes - 1);
            for (int i = 0; i < regAddressSizeInBytes; ++i)
            {
                buffer.AppendFormat("S{0:X2}", (regAddress >> shift) & 0xFF);
                shift -= 8;
            }

            if (isWriteCommand)
            {
                foreach (byte d in dataOrNRead)
                    buffer.AppendFormat("S{0:X2}", d);
            }
            else
            {
                for (int i = 0; i < dataOrNRead[0] - 1; ++i)
                    buffer.Append('Q');
                buffer.Append('R');
            }

            buffer.Append("p");
        }

        /// <summary>
        /// Writes bytes to an I2C address without including an SUBADDRESS.  When your DC590 has loaded 
        /// firmware to do screaming fast SPI charger profiles, this is the way you write to it.
        /// </summary>
        /// <param name="deviceAddress"> The I2C Addresses</param>
        /// <param name="data"> The data that you want to write.</param>
        public void WriteI2CBytes(byte deviceAddress, params byte[] data)
        {
            StringBuilder buffer = new StringBuilder("MI");
            BufferI2CCommand(buffer, true, deviceAddress, 0, 0, data);
            buffer.Append('Z');

            WriteString(buffer.ToString());
        }

        /// <summary>
        /// Writes bytes to an IC2 address with an 1-Byte SUBADDRESS.  This is a very common addressing scheme for use in
        /// testing boards with I2C devices.
        /// </summary>
        /// <param name="deviceAddress"> The I2C Addresses</param>
        /// <param name="regAddress"> The 1-byte subaddress at which we will write.</param>
        /// <param name="data"> The data that we want to write</param>
        public void WriteI2CBytes(byte deviceAddress, byte regAddress, params byte[] data)
        {
            StringBuilder buffer = new StringBuilder("MI");
            BufferI2CCommand(buffer, true, deviceAddress, regAddress, 1, data);
            buffer.Append('Z');

            WriteString(buffer.ToString());

            byte[] nakBuff = new byte[2];
            read(nakBuff);
            if (nakBuff.Contains((byte)'N'))
            {
                read(nakBuff);
                this.ReadString();
                throw new IOException("Write command NAKed");
            }
        }

        /// <summary>
        /// Writes bytes to an IC2 address with an 2-Byte SUBADDRESS.  This is a very common addressing scheme for use in
        /// testing boards with I2C devices.
        /// </summary>
        /// <param name="deviceAddress"> The I2C Addresses</param>
        /// <param name="regAddress"> The 2-byte subaddress at which we will write.</param>
        /// <param name="data"> The data that we want to write</param>
        public void WriteI2CBytes(byte deviceAddress, UInt16 regAddress, params byte[] data)
        {
            StringBuilder buffer = new StringBuilder("MI");
            BufferI2CCommand(buffer, true, deviceAddress, regAddress, 2, data);
            buffer.Append('Z');

            WriteString(buffer.ToString());

            byte[] nakBuff = new byte[1];
            read(nakBuff);
            if (nakBuff.Contains((byte)'N'))
            {
                Thread.Sleep(5);
                this.ReadString();
                throw new IOException("Write command NAKed");
            }
        }

        /// <summary>
        /// Reads bytes from an I2C address without using an SUBADDRESS.  When your DC590 has loaded 
        /// firmware to do screaming fast SPI charger profiles, this is the way you read from it.
        /// </summary>
        /// <param name="deviceAddress"> The 7-Bit I2C Address</param>
        /// <param name="nBytes"> The number of bytes to read</param>
        public byte[] ReadI2CBytes(byte deviceAddress, int nBytes)
        {
            if (nBytes > 255)
                throw new ArgumentException("Cannot read more than 255 bytes in a single command. Actually you will overflow the DC590 buffer before 255 anyway.");

            StringBuilder buffer = new StringBuilder("MI");
            BufferI2CCommand(buffer, false, deviceAddress, 0, 0, new byte[] { (byte)nBytes });

            WriteString(buffer.ToString());

            return ReadBytes(nBytes);
        }

        /// <summary>
        /// Reads bytes from an IC2 address with an 1-Byte SUBADDRESS.  This is a very common addressing scheme for use in
        /// testing boards with I2C devices.
        /// </summary>
        /// <param name="deviceAddress"> The 7-Bit I2C Address</param>
        /// <param name="regAddress"> The 1-byte subaddress from which we will read.</param>
        /// <param name="nBytes"> The number of bytes to read</param>
        public byte[] ReadI2CBytes(byte deviceAddress, byte regAddress, int nBytes)
        {
            if (nBytes > 255)
                throw new ArgumentException("Cannot read more than 255 bytes in a single command. Actually you will overflow the DC590 buffer before 255 anyway.");

            StringBuilder buffer = new StringBuilder("MI");
            BufferI2CCommand(buffer, false, deviceAddress, regAddress, 1, new byte[] { (byte)nBytes });

            WriteString(buffer.ToString());

            return ReadBytes(nBytes);
        }

        /// <summary>
        /// Reads bytes from an IC2 address with an 2-Byte SUBADDRESS.  This is a very common addressing scheme for use in
        /// testing boards with I2C devices.
        /// </summary>
        /// <param name="deviceAddress"> The 7-Bit I2C Address</param>
        /// <param name="regAddress"> The 2-byte subaddress from which we will read.</param>
        /// <param name="nBytes"> The number of bytes to read</param>
        public byte[] ReadI2CBytes(byte deviceAddress, UInt16 regAddress, int nBytes)
        {
            if (nBytes > 255)
                throw new ArgumentException("Cannot read more than 255 bytes in a single command. Actually you will overflow the DC590 buffer before 255 anyway.");

            StringBuilder buffer = new StringBuilder("MI");
            BufferI2CCommand(buffer, false, deviceAddress, regAddress, 2, new byte[] { (byte)nBytes });

            WriteString(buffer.ToString());

            return ReadBytes(nBytes);
        }

        /// <summary>
        /// This function is used to format an SPI command for the DC590 & board.  The board firmware
        /// must implement an SPI signal generator that can handle this command.
        /// The DC590 will handle sending multi-byte transactions and the board will provide timing
        /// requirements.
        /// </summary>
        /// <param name="regAddress"> The address of the register to which we would like to write.  This value
        /// may be up to 4 bytes long.</param>
        /// <param name="regAddressSizeInBytes"> The size of the address (0 to 4 bytes)</param>
        /// <param name="startCSDown">Allow SPI driving function to toggle CS pin at the beginning of the transaction.
        /// For a single tranceive() this value should be 'true'.  For multiple tranceives without CS changes between 
        /// them, this value should be 'true' for the first one and 'false' afterwards.</param>
        /// <param name="finishCSUp">Allow SPI driving function to toggle CS pin at the end of the transaction.
        /// For a single tranceive() this value should be 'true'.  For multiple tranceives without CS changes between 
        /// them, this value should be 'false' for the first one and 'true' afterwards.</param>
        /// <param name="dataOrNRead"> The bytes that will be written to the slave device</param>
        public void BufferSPICommand(StringBuilder buffer, SPITransactionType type, bool startCSDown, bool finishCSUp, uint regAddress, int regAddressSizeInBytes, params byte[] dataOrNRead)
        {
            if (regAddressSizeInBytes < 0 || regAddressSizeInBytes > 4)
                throw new ArgumentException("Register Address size must be 0, 1, 2, 3, or 4");

            if (startCSDown)
                buffer.Append("x");

            int shift = 8 * (regAddressSizeInBytes - 1);
            for (int i = 0; i < regAddressSizeInBytes; ++i)
            {
                buffer.AppendFormat("S{0:X2}", (regAddress >> shift) & 0xFF);
                shift -= 8;
            }

            if (type == SPITransactionType.Receive)
            {
                if (dataOrNRead.Length != 1 || dataOrNRead[0] < 1)
                    throw new ArgumentException("for a read command 'dataOrNRead' must be a single byte representing the number of bytes to be read");

                for (int i = 0; i < dataOrNRead[0]; ++i)
                    buffer.Append('R');
            }
            else
            {
                char c = (type == SPITransactionType.Tranceive) ? 'T' : 'S';
                foreach (byte d in dataOrNRead)
                    buffer.AppendFormat("{0}{1:X2}", c, d);
            }

            if (finishCSUp)
                buffer.Append("X");
        }

        /// <summary>
        /// Sends bytes out the SPI lines without using an SPI sub addres.
        /// </summary>
        /// <param name="data"> The data that will be transmitted to the SPI Slave</param>
        public void TransmitSpiBytes(params byte[] data)
        {
            StringBuilder buffer = new StringBuilder("MS");
            BufferSPICommand(buffer, SPITransactionType.Transmit, true, true, 0, 0, data);

            WriteString(buffer.ToString());
        }

        /// <summary>
        /// Sends bytes out the SPI lines using a 1-byte sub address.  This is a popular addressing scheme for SPI
        /// devices that run on teseters.
        /// </summary>
        /// <param name="regAddress"> The subaddress at which we want to send bytes.</param>
        /// <param name="data"> The data that we want to write</param>
        public void TransmitSpiBytes(byte regAddress, params byte[] data)
        {
            StringBuilder buffer = new StringBuilder("MS");
            BufferSPICommand(buffer, SPITransactionType.Transmit, true, true, regAddress, 1, data);

            WriteString(buffer.ToString());
        }

        /// <summary>
        /// Sends bytes out the SPI lines using a 2-byte sub address.  This is a popular addressing scheme for SPI
        /// devices that run on teseters.
        /// </summary>
        /// <param name="regAddress"> The subaddress at which we want to send bytes.</param>
        /// <param name="data"> The data that we want to write</param>
        public void TransmitSpiBytes(UInt16 regAddress, params byte[] data)
        {
            StringBuilder buffer = new StringBuilder("MS");
            BufferSPICommand(buffer, SPITransactionType.Transmit, true, true, regAddress, 2, data);

            WriteString(buffer.ToString());
        }

        /// <summary>
        /// Sends and recieves bytes out the SPI lines without using an SPI sub addres.
        /// </summary>
        /// <param name="data"> The data that will be transmitted to the SPI Slave</param>
        public byte[] TranceiveSpiBytes(params byte[] data)
        {
            StringBuilder buffer = new StringBuilder("MS");
            BufferSPICommand(buffer, SPITransactionType.Tranceive, true, true, 0, 0, data);

            WriteString(buffer.ToString());

            return ReadBytes(data.Length);
        }

        /// <summary>
        /// Sends and recieves bytes out the SPI lines using a 1-byte sub address.  This is a popular addressing scheme for SPI
        /// devices that run on teseters.
        /// </summary>
        /// <param name="regAddress"> The subaddress at which we want to send bytes.</param>
        /// <param name="data"> The data that we want to write</param>
        public byte[] TranceiveSpiBytes(byte regAddress, params byte[] data)
        {
            StringBuilder buffer = new StringBuilder("MS");
            BufferSPICommand(buffer, SPITransactionType.Tranceive, true, true, regAddress, 1, data);

            WriteString(buffer.ToString());

            return ReadBytes(data.Length);
        }

        /// <summary>
        /// Sends and recieves bytes out the SPI lines using a 2-byte sub address.  This is a popular addressing scheme for SPI
        /// devices that run on teseters.
        /// </summary>
        /// <param name="regAddress"> The subaddress at which we want to send bytes.</param>
        /// <param name="data"> The data that we want to write</param>
        public byte[] TranceiveSpiBytes(UInt16 regAddress, params byte[] data)
        {
            StringBuilder buffer = new StringBuilder("MS");
            BufferSPICommand(buffer, SPITransactionType.Tranceive, true, true, regAddress, 2, data);

            WriteString(buffer.ToString());

            return ReadBytes(data.Length);
        }

        /// <summary>
        /// Receives bytes from the SPI lines.
        /// </summary>
        /// <param name="nBytes"> The number of bytes to receive</param>
        public byte[] ReceiveSpiBytes(int nBytes)
        {
            StringBuilder buffer = new StringBuilder("MS");
            BufferSPICommand(buffer, SPITransactionType.Receive, true, true, 0, 0, new byte[] { (byte)nBytes });

            WriteString(buffer.ToString());

            return ReadBytes(nBytes);
        }

        /// <summary>
        /// Recieve bytes out the SPI lines using a 1-byte sub address.  This is a popular addressing scheme for SPI
        /// devices that run on teseters.
        /// </summary>
        /// <param name="regAddress"> The subaddress from which we will read.</param>
        /// <param name="nBytes"> The number of bytes to receive</param>
        public byte[] ReceiveSpiBytes(byte regAddress, int nBytes)
        {
            StringBuilder buffer = new StringBuilder("MS");
            BufferSPICommand(buffer, SPITransactionType.Receive, true, true, regAddress, 1, new byte[] { (byte)nBytes });

            WriteString(buffer.ToString());

            return ReadBytes(nBytes);
        }

        /// <summary>
        /// Recieve bytes out the SPI lines using a 2-byte sub address.  This is a popular addressing scheme for SPI
        /// devices that run on teseters.
        /// </summary>
        /// <param name="regAddress"> The subaddress from which we will read.</param>
        /// <param name="nBytes"> The number of bytes to receive</param>
        public byte[] ReceiveSpiBytes(UInt16 regAddress, int nBytes)
        {
            StringBuilder buffer = new StringBuilder("MS");
            BufferSPICommand(buffer, SPITransactionType.Receive, true, true, regAddress, 2, new byte[] { (byte)nBytes });

            WriteString(buffer.ToString());

            return ReadBytes(nBytes);
        }
        #endregion Methods for Custom Commands (untested with harware)

        #region Private Stuff

        private bool openPort(string name, int readTimeout, int writeTimeout)
        {
            closePort();
            this.readTimeout = readTimeout;

            port = new SerialPort(name, 115200, Parity.None, 8, StopBits.One);
            port.Open();
            port.ReadTimeout = readTimeout;
            port.WriteTimeout = writeTimeout;
            Thread.Sleep(10);
            Flush();

            WriteString("i\n");
            String id;
            try { id = ReadString(IdReplyLength).Substring(0, 48); }
            catch { closePort(); throw; }
            if (id.StartsWith(DC590ID_START) && id.Contains("DC590"))
                return true;

            closePort();
            return false;
        }

        private void closePort()
        {
            if (port != null)
            {
                port.Close();
                port.Dispose();
                port = null;
            }
        }

        #endregion Private Stuff


        #region IDisposable Members

        ~DC590()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                closePort();
            }

            disposed = true;
        }
        #endregion IDisposable Members

        #region Reading And Writing

        private int read(byte[] buffer)
        {
            int i = 0;
            int bytesLeft = buffer.Length;
            Stopwatch stopWatch = Stopwatch.StartNew();

            while (true)
            {
                int nRead = 0;
                try
                {
                    nRead = port.Read(buffer, i, bytesLeft);
                }
                catch (TimeoutException)
                {
                    // Don't do anything.  We will exit the loop if elapsed time exceed read time.
                }
                i += nRead;
                bytesLeft -= nRead;
                if (stopWatch.ElapsedMilliseconds > readTimeout && bytesLeft != 0)
                    break;
                if (bytesLeft == 0)
                    break;

                Thread.Sleep(2);
            }

            return i;
        }

        private byte hexBytesToByte(byte[] hexBytes, int index)
        {
            return (byte)((hexByteToNybble(hexBytes[index]) << 4) | hexByteToNybble(hexBytes[index + 1]));
        }

        private int hexByteToNybble(byte nyb)
        {
            if (nyb >= '0' && nyb <= '9')
                return nyb - '0';
            else if (nyb >= 'A' && nyb <= 'F')
                return nyb - 'A' + 10;
            else
                return -1;
        }

        #endregion Reading And Writing
    }
}
