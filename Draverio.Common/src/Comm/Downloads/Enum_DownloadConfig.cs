using System;

namespace Draverio.Common.Comm.Downloads
{
    /// <summary>
    /// UInt32 bit flags; All is 0xFFFFFFFF, so every bit is set, unused ones included.
    /// </summary>
    public enum Enum_DownloadConfig : UInt32
    {
        None = 0x00000000,
        BackWork = 0x00000001,
        AutoClose = 0x00000002,
        HintRunToStop = 0x00000004,
        HintStopToRun = 0x00000008,
        WriteRealTime = 0x00000010,
        NotClearHolding = 0x00000020,
        /// <summary>
        /// Beta Tester Enable
        /// </summary>
        MultiThread = 0x00000040,
        /// <summary>
        /// Request to initialise data on download.
        /// </summary>
        DataInitialize = 0x00000080,
        /// <summary>
        /// Create the discrete run's information with the download.
        /// </summary>
        DOWNLOAD_DISCRETURE_INFORMATION_CREATE = 0x00000100,

        All = 0xFFFFFFFF,
        /// <summary>
        /// Restarts the controller after the download.
        /// </summary>
        Reboot = 0x00000200,
    }
}
