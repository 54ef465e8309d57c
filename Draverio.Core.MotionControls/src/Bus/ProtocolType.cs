/*
 * Wraps an Enum_ProtocolType value whose ToString gives the enum name, and offers two shared lists
 * of choices, one for serial ports and one for Ethernet.
 */
using System.Collections.Generic;

using Draverio.Common.MotionControls.Bus;

namespace Draverio.Core.MotionControls.Bus
{
    public class ProtocolType : IProtocolType
    {
        private Enum_ProtocolType e;

        public ProtocolType(Enum_ProtocolType _e)
        {
            e = _e;
        }

        public override string ToString()
        {
            return e.ToString();
        }

        public Enum_ProtocolType E { get { return e; } }

        /// <summary>
        /// Three serial choices in this order: MILERIA, MODBUS, DNET.
        /// </summary>
        public static readonly List<ProtocolType> List_SerialPort = new List<ProtocolType>
        {
            new ProtocolType(Enum_ProtocolType.MILERIA),
            new ProtocolType(Enum_ProtocolType.MODBUS),
            new ProtocolType(Enum_ProtocolType.DNET),
        };

        /// <summary>
        /// The TCP forms of MILERIA and MODBUS; DNET has no entry here.
        /// </summary>
        public static readonly List<ProtocolType> List_EtherNet = new List<ProtocolType>
        {
            new ProtocolType(Enum_ProtocolType.MILERIA_TCP),
            new ProtocolType(Enum_ProtocolType.MODBUS_TCP),
        };

    }
}
