using Draverio.Common.Comm;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace Draverio.Comm.Core
{
    /// <summary>
    /// TCP transport over System.Net.Sockets: Open connects to IP:Port within Timeout, Read waits
    /// up to Timeout for data and returns the bytes up to the next short silence.
    /// </summary>
    public class NetCore : CommCore
    {
        private TcpClient client;
        private NetworkStream stream;
        private IPAddress ip = IPAddress.Loopback;
        private int port = 2022;
        private int timeout = 2000;
        private const int FrameGap = 5;

        public IPAddress IP { get { return ip; } set { ip = value; } }
        public int Port { get { return port; } set { port = value; } }
        /// <summary>
        /// Milliseconds that connecting, a read or a write may wait.
        /// </summary>
        public int Timeout { get { return timeout; } set { timeout = value; } }

        public override bool IsConnected { get { return client?.Connected ?? false; } }
        public override bool IsConnected2MC { get { return false; } }
        public override bool IsConnected2HMI { get { return false; } }

        public override ICommError Open()
        {
            if (IsConnected)
                return null;
            try
            {
                client = new TcpClient(ip.AddressFamily) { NoDelay = true, SendTimeout = timeout };
                if (!client.ConnectAsync(ip, port).Wait(timeout) || !client.Connected)
                {
                    Close();
                    return new CommError(Enum_CommError.Timeout);
                }
                stream = client.GetStream();
                return null;
            }
            catch (Exception)
            {
                Close();
                return new CommError(Enum_CommError.NotConnected);
            }
        }

        public override ICommError Close()
        {
            stream?.Dispose();
            client?.Dispose();
            stream = null;
            client = null;
            return null;
        }

        /// <summary>
        /// Drops the bytes that have arrived and not been read.
        /// </summary>
        public override ICommError Flush()
        {
            if (!IsConnected)
                return new CommError(Enum_CommError.NotConnected);
            byte[] drop = new byte[4096];
            while (client.Available > 0)
                stream.Read(drop, 0, Math.Min(drop.Length, client.Available));
            return null;
        }

        public override ICommError Read(byte[] data, int start, int count, out int nread)
        {
            nread = 0;
            if (!IsConnected)
                return new CommError(Enum_CommError.NotConnected);
            try
            {
                // Waits by Poll rather than by a timed-out read, which may leave the socket unusable.
                if (client.Available == 0 && !client.Client.Poll(timeout * 1000, SelectMode.SelectRead))
                    return new CommError(Enum_CommError.Timeout);
                nread = stream.Read(data, start, count);
                if (nread <= 0)
                    return new CommError(Enum_CommError.NotConnected);
                // Bytes that follow within a short silence belong to the same frame.
                while (nread < count && client.Client.Poll(FrameGap * 1000, SelectMode.SelectRead) && client.Available > 0)
                    nread += stream.Read(data, start + nread, Math.Min(client.Available, count - nread));
                return null;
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
                stream.Write(data, start, count);
                nwrite = count;
                return null;
            }
            catch (IOException)
            {
                return new CommError(Enum_CommError.Timeout);
            }
            catch (Exception)
            {
                return new CommError(Enum_CommError.Failed);
            }
        }

        /// <summary>
        /// The MAC address of IP as "XX-XX-XX-XX-XX-XX", asked of the network by ARP (Windows);
        /// empty when it cannot be had.
        /// </summary>
        public string GetMacAddress()
        {
            try
            {
                byte[] mac = new byte[6];
                int len = mac.Length;
                if (SendARP(BitConverter.ToInt32(ip.GetAddressBytes(), 0), 0, mac, ref len) != 0)
                    return string.Empty;
                return BitConverter.ToString(mac, 0, len);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        [DllImport("iphlpapi.dll", ExactSpelling = true)]
        private static extern int SendARP(int destip, int srcip, byte[] macaddr, ref int physicaladdrlen);
    }
}
