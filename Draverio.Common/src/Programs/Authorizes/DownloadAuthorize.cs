/*
 * A download authorization that can cap the number of downloads. Its text form and its copy both
 * carry the limit flag and the count.
 */
using System;

namespace Draverio.Common.Programs.Authorizes
{
    /// <summary>
    /// 下载授权
    /// </summary>
    public class DownloadAuthorize : RemoteAuthorize
    {
        private bool istimelimit;
        /// <summary>
        /// The default of 5 stays until Time is set. The count only shows in ToString when
        /// istimelimit is true.
        /// </summary>
        private int time = 5;

        /// <summary>
        /// 是否限制下载次数
        /// </summary>
        public bool IsTimeLimit { get { return istimelimit; } set { istimelimit = value; } }
        /// <summary>
        /// 下载次数
        /// </summary>
        public int Time { get { return time; } set { time = value; } }
        /// <summary>
        /// 字符串表达
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // When the limit is on, Time is passed as the format argument to the resource text.
            if (istimelimit) return String.Format(Properties.Resources.Authorize_Limit_downloads_to_0times,Time);
            return String.Format(Properties.Resources.MC_Download);
        }
        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public override RemoteAuthorize Clone()
        {
            // The copy carries both the limit flag and the count.
            return new DownloadAuthorize() { IsTimeLimit = this.IsTimeLimit, Time = this.Time };
        }
    }
}
