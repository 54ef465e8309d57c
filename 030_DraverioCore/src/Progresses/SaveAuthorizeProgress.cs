using System.Collections.Generic;
using Draverio.Common;
using Draverio.Common.Programs.Authorizes;

namespace Draverio.Core.Progresses
{
    /// <summary>
    /// A save that also carries authorization data. The percentage is the inherited Saved out of
    /// Total.
    /// </summary>
    public class SaveAuthorizeProgress : FormattedFileSaveProgress
    {
        private string authorizefilename;
        private string authorizecode;
        /// <summary>
        /// Created once and exposed without a setter, so callers add entries to this same list.
        /// </summary>
        private List<RemoteAuthorize> authorizes = new List<RemoteAuthorize>();

        public override string ToString()
        {
            return Common.Properties.Resources.Message_Authorizing;
        }

        public string AuthorizeFileName
        {
            get
            {
                return authorizefilename;
            }
            set
            {
                authorizefilename = value;
            }
        }

        public string AuthorizeCode
        {
            get
            {
                return authorizecode;
            }
            set
            {
                authorizecode = value;
            }
        }

        public List<RemoteAuthorize> Authorizes
        {
            get
            {
                return authorizes;
            }
        }
    }
}
