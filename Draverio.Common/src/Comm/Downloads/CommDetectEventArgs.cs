using System;

namespace Draverio.Common.Comm.Downloads
{
    /// <summary>
    /// Result of a detection: the first runner that detected the PLC, or null when none did.
    /// </summary>
    public class CommDetectEventArgs : EventArgs
    {
        private IDownloadRunner successrunner;

        public CommDetectEventArgs(IDownloadRunner _successrunner)
        {
            successrunner = _successrunner;
        }

        public IDownloadRunner SuccessRunner { get { return successrunner; } }
        public bool IsSuccess { get { return successrunner != null; } }
    }
}
