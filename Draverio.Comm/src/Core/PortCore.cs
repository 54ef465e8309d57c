/*
 * Wraps one SerialPort that exists only between Open and Close. The settings are kept in fields,
 * and changing them does nothing to an open port until ApplyParams is called or the port is
 * reopened. Every operation returns null on success and a CommError on failure instead of
 * throwing. Read, Write and Flush report NotConnected while no port is open. Read treats the first
 * silence after incoming bytes as the end of a frame.
 */
using Draverio.Common.Comm;
using System;
using System.IO.Ports;
using System.Threading;

namespace Draverio.Comm.Core
{
    /// <summary>
    /// Serial transport over System.IO.Ports: Open opens PortName with the current settings, Read
    /// waits up to Timeout for the first byte and returns the bytes up to the next silence.
    /// </summary>
    public class PortCore : CommCore
    {
        private SerialPort port;
        private string portname = "COM1";
        private int baudrate = 115200;
        private StopBits stopbits = StopBits.One;
        private int databits = 8;
        private Parity parity = Parity.None;
        /// <summary>
        /// Used as both ReadTimeout and WriteTimeout through ApplyParams.
        /// </summary>
        private int timeout = 1000;

        public string PortName { get { return portname; } set { portname = value; } }
        public int BaudRate { get { return baudrate; } set { baudrate = value; } }
        public StopBits StopBits { get { return stopbits; } set { stopbits = value; } }
        public int DataBits { get { return databits; } set { databits = value; } }
        public Parity Parity { get { return parity; } set { parity = value; } }
        /// <summary>
        /// Milliseconds a read or write may wait.
        /// </summary>
        public int Timeout { get { return timeout; } set { timeout = value; } }

        public override bool IsConnected { get { return port?.IsOpen ?? false; } }
        public override bool IsConnected2MC { get { return false; } }
        public override bool IsConnected2HMI { get { return false; } }

        public override ICommError Open()
        {
            // Calling Open on a port that is already open keeps the current port and its settings,
            // so Close first to reopen with new ones.
            if (IsConnected)
                return null;
            try
            {
                port = new SerialPort(portname, baudrate, parity, databits, stopbits);
                // The constructor does not set the read and write timeouts. Without this call they
                // keep SerialPort's infinite default, and Read could block forever.
                ApplyParams();
                port.Open();
                return null;
            }
            catch (Exception)
            {
                // Any failure, such as an unknown name, a port in use or an invalid setting, is
                // reported as CommNoFind. The half-made port is discarded so IsConnected stays
                // false.
                port?.Dispose();
                port = null;
                return new CommError(Enum_CommError.CommNoFind);
            }
        }

        /// <summary>
        /// Puts the current settings on the port, open or not.
        /// </summary>
        public void ApplyParams()
        {
            if (port == null)
                return;
            port.BaudRate = baudrate;
            port.StopBits = stopbits;
            port.DataBits = databits;
            port.Parity = parity;
            port.ReadTimeout = timeout;
            port.WriteTimeout = timeout;
        }

        public override ICommError Close()
        {
            try
            {
                // Dispose and the clearing of the field happen in finally, so the port is released
                // even if Close throws, though that exception still escapes.
                port?.Close();
            }
            finally
            {
                port?.Dispose();
                port = null;
            }
            return null;
        }

        public override ICommError Flush()
        {
            if (!IsConnected)
                return new CommError(Enum_CommError.NotConnected);
            // Drops both the received bytes not yet read and the bytes still waiting to be sent.
            port.DiscardInBuffer();
            port.DiscardOutBuffer();
            return null;
        }

        public override ICommError Read(byte[] data, int start, int count, out int nread)
        {
            nread = 0;
            if (!IsConnected)
                return new CommError(Enum_CommError.NotConnected);
            try
            {
                // Blocks until at least one byte arrives or ReadTimeout passes, then returns up to
                // count bytes that are already buffered.
                nread = port.Read(data, start, count);
                // A frame ends with a silence: bytes that follow within about four character
                // times belong to the same frame.
                int gap = Math.Max(5, 40000 / Math.Max(1, baudrate));
                while (nread < count)
                {
                    Thread.Sleep(gap);
                    int n = port.BytesToRead;
                    // The loop ends at the first pause with nothing buffered, or once count bytes
                    // are read. A frame with a pause longer than gap comes back in parts.
                    if (n <= 0)
                        break;
                    nread += port.Read(data, start + nread, Math.Min(n, count - nread));
                }
                return null;
            }
            catch (TimeoutException)
            {
                // Only the first Read can time out, because the later ones ask only for bytes
                // already buffered.
                return new CommError(Enum_CommError.Timeout);
            }
            catch (Exception)
            {
                return new CommError(Enum_CommError.Failed);
            }
        }

        public override ICommError Write(byte[] data, int start, int count, out int nwrite)
        {
            nwrite = 0;
            if (!IsConnected)
                return new CommError(Enum_CommError.NotConnected);
            try
            {
                // On success nwrite is count; on any error it stays 0, never a partial number.
                port.Write(data, start, count);
                nwrite = count;
                return null;
            }
            catch (TimeoutException)
            {
                return new CommError(Enum_CommError.Timeout);
            }
            catch (Exception)
            {
                return new CommError(Enum_CommError.Failed);
            }
        }
    }
}
