/*
 * Carries one download event to its handlers: the event that happened and the runner stage that
 * comes next. Both are set once in the constructor and cannot be changed afterwards.
 */
using System;

namespace Draverio.Common.Comm.Downloads
{
    /// <summary>
    /// 下载事件参数
    /// </summary>
    public class DownloadEventArgs : EventArgs
    {
        private Enum_DownloadEvent action;
        private Enum_IDownloadRunner nextstage;

        public DownloadEventArgs(Enum_DownloadEvent _action, Enum_IDownloadRunner _nextstage)
        {
            action = _action;
            nextstage = _nextstage;
        }

        public Enum_DownloadEvent Action { get { return action; } }
        public Enum_IDownloadRunner NextStage { get { return nextstage; } }
    }
}
