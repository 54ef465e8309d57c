/*
 * Five comm types, 0-4, each with a COMTYPE_ alias; 1 << value gives its Enum_PLCCommTypeMask bit,
 * e.g. FreePort 2 to 4.
 */
namespace Draverio.Common.Params
{
    public enum Enum_PLCCommTypes
    {
        Slave = 0,
        Master = 1,
        FreePort = 2,
        TCPIPSlave = 3,
        TCPIPMaster = 4,
        COMTYPE_MODBUS_SLAVE = Slave,
        COMTYPE_MODBUS_MASTER = Master,
        COMTYPE_FREE = FreePort,
        COMTYPE_TCP_SLAVE = TCPIPSlave,
        COMTYPE_TCP_MASTER = TCPIPMaster
    }
}
