namespace Draverio.Common.Params
{
    /// <summary>
    /// Bit flags, one bit per comm type; they can be combined, e.g. Slave plus Master is 3.
    /// </summary>
    public enum Enum_PLCCommTypeMask
    {
        /// <summary>
        /// Bit n here matches value n of Enum_PLCCommTypes.
        /// </summary>
        None = 0,
        Slave = 1,
        Master = 2,
        FreePort = 4,
        TCPIPSlave = 8,
        TCPIPMaster = 16,
        /// <summary>
        /// Every comm type may be chosen.
        /// </summary>
        Optional = Slave | Master | FreePort | TCPIPSlave | TCPIPMaster
    }
}
