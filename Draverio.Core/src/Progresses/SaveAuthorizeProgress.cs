using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common;
using Draverio.Common.Files;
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

        /// <summary>
        /// Writes the code and the authorisations into the project header of the file being saved,
        /// each authorisation as its type, whether it limits the downloads, and the download count
        /// ("0,1,3;0,0,5").
        /// </summary>
        public void Save(ProjectHeader header)
        {
            if (!(header is ProjectHeader_V3_21_9 header3219))
                return;
            FileFormat.AllocHeaderString(header3219, 6, authorizecode);
            FileFormat.AllocHeaderString(header3219, 7, string.Join(";", authorizes.Cast<DownloadAuthorize>().Select(
                _authorize => $"{(int)Enum_RemoteAuthorizeType.Download},{(_authorize.IsTimeLimit ? 1 : 0)},{_authorize.Time}")));
        }

        /// <summary>
        /// Reads what Save wrote; false when the file carries no authorisation.
        /// </summary>
        public bool Load(ProjectHeader header)
        {
            if (!(header is ProjectHeader_V3_21_9 header3219) || header3219.spAuthorizeCode < 0)
                return false;
            authorizecode = FileFormat.GetString(header3219.spAuthorizeCode);
            authorizes.Clear();
            // Download is the one kind of authorisation there is.
            foreach (var _fields in FileFormat.GetString(header3219.spAuthorizes).Split(';', StringSplitOptions.RemoveEmptyEntries)
                .Select(_text => _text.Split(',')))
                authorizes.Add(new DownloadAuthorize { IsTimeLimit = _fields[1] == "1", Time = int.Parse(_fields[2]) });
            return true;
        }
    }
}
