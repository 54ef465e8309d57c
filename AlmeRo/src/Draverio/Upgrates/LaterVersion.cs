using System;
using Draverio.Common;

namespace Draverio.Upgrates
{
    /// <summary>
    /// LaterVersion
    /// </summary>
    public class LaterVersion
    {
        #region constructors

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="_version"></param>
        /// <param name="_downloadurl"></param>
        public LaterVersion(Draverio.Common.Version _version, string _downloadurl)
        {
            // Both values are stored exactly as given, null included. Only getters are exposed, so
            // the version and url cannot change after construction.
            version = _version;
            downloadurl = _downloadurl;
        }

        #endregion

        #region 属性

        /// <summary>
        /// version
        /// </summary>
        public Draverio.Common.Version Version
        {
            get
            {
                return version;
            }
        }
        /// <summary>
        /// download url
        /// </summary>
        public string DownloadUrl
        {
            get
            {
                return downloadurl;
            }
        }

        #endregion

        #region 财产

        /// <summary>
        /// version
        /// </summary>
        Draverio.Common.Version version;
        /// <summary>
        /// download url
        /// </summary>
        string downloadurl;

        #endregion
    }
}
