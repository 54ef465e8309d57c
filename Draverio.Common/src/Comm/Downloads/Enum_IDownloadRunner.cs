namespace Draverio.Common.Comm.Downloads
{
    /// <summary>
    /// Stages of a download; the Quest_ stages stop and wait for a user answer.
    /// </summary>
    public enum Enum_IDownloadRunner
    {
        Free,
        Initialize,
        CommStart,
        DataPrepare,
        Barrier,
        RunToStop,
        DownloadBinary,
        DownloadProjectOnline,
        DownloadUserBinary,
        DownloadProject,
        DownloadHashCode,
        DownloadPlsTable,
        DownloadPlsBlock,
        DownloadConfig,
        DownloadModbus,
        DownloadPlcIcon,
        DownloadExtIcon,
        DownloadFPGA,
        Finish,
        StopToRun,
        /// <summary>
        /// Tries to switch back to run after a failed download.
        /// </summary>
        StopToRun_AfterFailed,
        InitializeElement,
        InitializeLadEx,
        ResetFactory,
        IapReload,
        Quest_DeviceChange,
        Quest_ExpansionChange,
        Quest_DownloadPassword,
        Quest_UploadPassword,
        Quest_MonitorPassword,
        Quest_ExtensionMatch,
        DetectNetwork,
        /// <summary>
        /// Downloads the run-time variables (the online download's data).
        /// </summary>
        DownloadRunTime,
        /// <summary>
        /// Background downloads of the program or the system, during which monitoring goes on.
        /// </summary>
        DownloadProgramInBackground,
        DownloadSystemInBackground,
    }
}
