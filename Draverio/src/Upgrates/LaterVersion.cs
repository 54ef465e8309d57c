/*
 * Holds a version number with the download URL for it; both are set only by the constructor and
 * exposed read-only.
 */
using System;

namespace Draverio.Upgrates
{
    /// <summary>
    /// 更新的版本
    /// </summary>
    public class LaterVersion
    {
        private Common.Version version;
        private string downloadurl;

        #region Construction

        public LaterVersion(Common.Version _version, string _downloadurl)
        {
            this.version = _version;
            this.downloadurl = _downloadurl;
        }

        #endregion Construction

        /// <summary>
        /// 获取版本号
        /// </summary>
        public Common.Version Version { get { return this.version; } }

        /// <summary>
        /// 获取下载地址
        /// </summary>
        public string DownloadUrl { get { return this.downloadurl; } }
    }
}
