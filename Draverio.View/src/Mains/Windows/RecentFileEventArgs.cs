/*
 * Event arguments that carry one DatedFile, fixed at construction and exposed read-only through
 * File; the constructor stores whatever it is given, null included.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.Mains.Windows
{
    #region class RecentFileEventArgs

    /// <summary>
    /// 最近文件事件参数
    /// </summary>
    public class RecentFileEventArgs : EventArgs
    {
        #region private

        private Common.Files.DatedFile file;

        #endregion

        #region constructor

        public RecentFileEventArgs(Common.Files.DatedFile _file)
        {
            this.file = _file;
        }

        #endregion

        #region property

        public Common.Files.DatedFile File { get { return this.file; } }

        #endregion
    }

    #endregion
}
