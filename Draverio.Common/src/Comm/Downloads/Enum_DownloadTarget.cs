namespace Draverio.Common.Comm.Downloads
{
    /// <summary>
    /// What a download run acts on.
    /// </summary>
    public enum Enum_DownloadTarget
    {
        None,
        PLC,
        Run,
        Stop,
        ResetFactory,
        WriteRealTime,
        PLCBarCode,
        FPGA,
        ExpansionUnitBarCode,
        ReloadIap,
        DetectConnection,
        /// <summary>
        /// The HMI's execute file, run where it stands.
        /// </summary>
        SOAR_EXEC,
    }
}
