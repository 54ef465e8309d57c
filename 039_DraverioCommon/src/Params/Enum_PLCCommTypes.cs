namespace Draverio.Common.Params
{
    /// <summary>
    /// Plain comm type values; the matching mask bit is 1 shifted left by the value.
    /// </summary>
    public enum Enum_PLCCommTypes
    {
        Slave = 0,
        Master = 1,
        FreePort = 2,
        TCPIPSlave = 3,
        TCPIPMaster = 4
    }
}
