using System.Collections.Generic;

using Draverio.Common.MotionControls.Bus;

namespace Draverio.Core.MotionControls.Bus
{
    /// <summary>
    /// Wraps Enum_PortType for choice lists. There is no ToString override, so displays must read
    /// E.
    /// </summary>
    public class PortType : IPortType
    {
        private Enum_PortType e;

        public PortType(Enum_PortType _e)
        {
            e = _e;
        }

        public Enum_PortType E { get { return e; } }

        /// <summary>
        /// Positions in List.
        /// </summary>
        public enum PortTypeEnum
        {
            Slave, MasterA, MasterB, MasterC, EtherCAT
        }

        /// <summary>
        /// Shared static list: Slave first, then MasterA to MasterC, then EtherCAT; the order
        /// follows PortTypeEnum.
        /// </summary>
        public static readonly List<PortType> List = new List<PortType>
        {
            new PortType(Enum_PortType.Slave),
            new PortType(Enum_PortType.MasterA),
            new PortType(Enum_PortType.MasterB),
            new PortType(Enum_PortType.MasterC),
            new PortType(Enum_PortType.EtherCAT),
        };

    }
}
