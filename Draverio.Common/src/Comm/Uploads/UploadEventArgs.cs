/*
 * Carries one upload progress event: the action and the next upload stage are fixed at
 * construction. IsCanceled starts false and is the only member that can be written after
 * construction.
 */
using System;

namespace Draverio.Common.Comm.Uploads
{
    /// <summary>
    /// 上传事件参数
    /// </summary>
    public class UploadEventArgs : EventArgs
    {
        private Enum_UploadEvent action;
        private Enum_IUploadRunner nextstage;
        private bool iscanceled;

        /// <summary>构造方法</summary>
        public UploadEventArgs(Enum_UploadEvent _action, Enum_IUploadRunner _nextstage)
        {
            action = _action;
            nextstage = _nextstage;
            iscanceled = false;
        }

        public Enum_UploadEvent Action { get { return action; } }
        public Enum_IUploadRunner NextStage { get { return nextstage; } }

        public bool IsCanceled
        {
            get { return iscanceled; }
            // Handlers can set this flag. Nothing in this class reads it.
            set { iscanceled = value; }
        }
    }
}
