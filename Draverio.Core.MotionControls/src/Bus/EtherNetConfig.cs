/*
 * Holds Ethernet bus settings for a parent local bus config, and each setter announces its change
 * through IvProp. The address and mask are plain ints that ParseIPv4 and IPv4ToString turn into
 * and out of dotted text for saving. Initialize supplies the defaults. The deserialization
 * constructor only hands the data to the base, and OnDeserialized applies the saved entries
 * afterwards. Protocol is saved as the byte of its enum value and matched back to a ProtocolList
 * entry on load.
 */
using Draverio.Common;
using Draverio.Common.MotionControls.Bus;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Draverio.Core.MotionControls.Bus
{
    /// <summary>
    /// Ethernet bus settings. The address and mask are kept as ints, first dotted part in the
    /// highest byte, and are saved as dotted text.
    /// </summary>
    [Serializable]
    public class EtherNetConfig : ConfigBase, IEtherNetConfig
    {
        public EtherNetConfig(LocalBusConfig _parent) : base(_parent)
        {
        }

        #region IEtherNetConfig 成员

        private IProtocolType protocol;
        public IProtocolType Protocol
        {
            get { return protocol; }
            set
            {
                protocol = value;
                IvProp("Protocol");
                // Both flags are computed from protocol, so they are announced whenever it
                // changes.
                IvProp("IsModbusTcpServer");
                IvProp("IsModbusTcpClient");
            }
        }
        /// <summary>
        /// This is the same shared list that OnDeserialized searches to turn a saved enum number
        /// back into a protocol object.
        /// </summary>
        public IList<ProtocolType> ProtocolList
        { get { return ProtocolType.List_EtherNet; } }

        public bool IsModbusTcpServer
        {
            // A null protocol makes both flags false.
            get { return protocol?.E == Enum_ProtocolType.Modbus_Tcp_Server; }
        }
        public bool IsModbusTcpClient
        {
            get { return protocol?.E == Enum_ProtocolType.Modbus_Tcp_Client; }
        }

        private int ipaddress;
        public int IPAddress
        {
            get { return ipaddress; }
            set
            {
                ipaddress = value;
                IvProp("IPAddress");
            }
        }

        private int maskcode;
        public int MaskCode
        {
            get { return maskcode; }
            set
            {
                maskcode = value;
                IvProp("MaskCode");
            }
        }

        private int port;
        public int Port
        {
            get { return port; }
            set
            {
                port = value;
                IvProp("Port");
            }
        }

        private int timeout;
        public int Timeout
        {
            get { return timeout; }
            set
            {
                timeout = value;
                IvProp("Timeout");
            }
        }

        private int retranscount;
        public int RetransCount
        {
            get { return retranscount; }
            set
            {
                retranscount = value;
                IvProp("RetransCount");
            }
        }
        #endregion

        protected override void Initialize()
        {
            base.Initialize();

            // Fields are set directly, so no PropertyChanged is raised. Timeout and RetransCount
            // are not set here and stay 0 for a new instance.
            protocol = ProtocolType.List_EtherNet.FirstOrDefault();
            ipaddress = -1062731007;
            maskcode = -256;
            port = 502;
        }

        protected int ParseIPv4(string text)
        {
            if (string.IsNullOrEmpty(text))
                return 0;

            var arr = text.Split('.');
            int v = 0;
            for (int i = 0; i < arr.Count(); i++)
            {
                int whatever;
                // A part that does not parse leaves whatever at 0, so its byte becomes 0, and
                // "a.2.3.4" gives 0x00020304.
                int.TryParse(arr[i], out whatever);
                // Part i lands in byte 3 - i, so "10.1" gives 10 << 24 | 1 << 16, and the missing
                // parts stay 0.
                v |= whatever << ((3 - i) * 8);
            }
            return v;
        }

        protected string IPv4ToString(int ip)
        {
            return String.Format("{0}.{1}.{2}.{3}", (byte)(ip >> 24), (byte)(ip >> 16), (byte)(ip >> 8), (byte)ip);
        }

        #region Serializable
        /// <summary>
        /// Values are not applied here; OnDeserialized reads them later.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected EtherNetConfig(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // Saved as text and read back with ParseIPv4; changing either format breaks the round
            // trip.
            info.AddValue("IPAddress", IPv4ToString(ipaddress));
            info.AddValue("MaskCode", IPv4ToString(maskcode));
            info.AddValue("Port", port);
            // A null protocol is saved as the enum's default value. On load, that value becomes
            // whichever list entry matches it, or null.
            info.AddValue("Type", (byte)(protocol?.E ?? default(Enum_ProtocolType)));
            info.AddValue("IsEnable", isenable);
            info.AddValue("Timeout", timeout);
            info.AddValue("RetransCount", retranscount);
        }

        public override void OnDeserialized()
        {
            var info = _serialinfo;
            // Without saved data the method returns before base.OnDeserialized, so the current
            // values stay as they are.
            if (info == null)
                return;

            base.OnDeserialized();

            // Fields are written directly, so loading raises no PropertyChanged, unlike the
            // setters.
            ipaddress = ParseIPv4(info.GetString("IPAddress"));
            maskcode = ParseIPv4(info.GetString("MaskCode"));
            var enum_protocol = (Enum_ProtocolType)info.GetByte("Type");
            // A stored number with no entry in the list leaves protocol null, which makes both
            // Modbus flags false.
            protocol = ProtocolList.FirstOrDefault((_protocol) => { return _protocol.E == enum_protocol; });
            // Port and IsEnable have no fallback, so data missing either entry makes the read
            // throw and stops the load here.
            port = info.GetInt32("Port");
            isenable = info.GetBoolean("IsEnable");
            // If either entry is missing, both fall back together, even when Timeout was read.
            try
            {
                timeout = info.GetInt32("Timeout");
                retranscount = info.GetInt32("RetransCount");
            }
            catch (Exception)
            {
                timeout = 100;
                retranscount = 3;
            }
        }
        #endregion
    }
}
