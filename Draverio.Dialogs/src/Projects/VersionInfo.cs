using System.Collections.Generic;

namespace Draverio.Dialogs.Projects
{
    /// <summary>
    /// A notice shown when a project older than Version is opened. MainCore fills List at start;
    /// OpeningNoticeCore adds the message of every entry newer than the project, with its
    /// %AppName% and %CorpoName% tags expanded.
    /// </summary>
    public class VersionInfo
    {
        public static List<VersionInfo> List { get; } = new List<VersionInfo>();

        public Common.Version Version { get; set; }

        /// <summary>
        /// The text, read through ToString when the notice is built (a LangText follows the
        /// language).
        /// </summary>
        public object Message { get; set; }
    }
}
