/*
 * Holds a status value, a message and a password-check callback for a download supervisor. The
 * status and message can be set only from inside the assembly, while any caller can replace the
 * callback.
 */
using Draverio.Common.Comm.Downloads;
using System;

namespace Draverio
{
    public class DownloadSuperiorInfo : IDownloadSuperiorInfo
    {
        private Enum_DownloadSuperiorInfo e;
        private string message;
        private Func<string, bool> passwordassert;

        public Enum_DownloadSuperiorInfo E
        {
            get
            {
                return e;
            }
            internal set
            {
                e = value;
            }
        }
        public string Message
        {
            get
            {
                return message;
            }
            internal set
            {
                message = value;
            }
        }
        public Func<string, bool> PasswordAssert
        {
            get
            {
                return passwordassert;
            }
            set
            {
                passwordassert = value;
            }
        }

        /// <summary>
        /// Puts all three back to their starting values: status None, an empty message and no
        /// callback.
        /// </summary>
        public void Reset()
        {
            e = Enum_DownloadSuperiorInfo.None;
            message = string.Empty;
            passwordassert = null;
        }
    }
}
