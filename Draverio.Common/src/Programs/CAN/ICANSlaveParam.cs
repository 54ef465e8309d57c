/*
 * Per-slave CAN settings tied to one IExModUnit, holding ushort TPDO and RPDO values. It also
 * holds a uint SDO init address with a ushort SDO init number, and Load copies from another
 * instance.
 */
namespace Draverio.Common.Programs.CAN
{
    public interface ICANSlaveParam
    {
        Draverio.Common.Params.IExModUnit PLCModule { get; set; }

        ushort TPDO_NodeIndex { get; set; }
        ushort TPDO_ListIndex { get; set; }
        ushort TPDO_Number { get; set; }
        ushort TPDO_DIndex { get; set; }

        ushort RPDO_NodeIndex { get; set; }
        ushort RPDO_Number { get; set; }
        ushort RPDO_DIndex { get; set; }

        uint SDO_Init_Address { get; set; }
        ushort SDO_Init_Number { get; set; }

        void Load(ICANSlaveParam that);
    }
}
