using System.Collections.Generic;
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
        /// Writes the code and the authorisations into the project header of the file being saved:
        /// each authorisation as its type, whether it limits the downloads, and the download count.
        /// </summary>
        public void Save(ProjectHeader header)
        {
            if (!(header is ProjectHeader_V3_21_9 header3219))
                return;
            FileFormat.AllocHeaderString(header3219, 6, authorizecode);
            header3219.dwAuthorizeCount = authorizes.Count;
            FileFormat.AllocFreeMemory(header3219, 0);
            foreach (DownloadAuthorize authorize in authorizes)
            {
                FileFormat.FreeWriter.Write((int)Enum_RemoteAuthorizeType.Download);
                FileFormat.FreeWriter.Write(authorize.IsTimeLimit ? 1 : 0);
                FileFormat.FreeWriter.Write(authorize.Time);
            }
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
            FileFormat.FreeReader.BaseStream.Position = header3219.lpAuthorize;
            for (int i = 0; i < header3219.dwAuthorizeCount; i++)
            {
                // Download is the one kind of authorisation there is.
                FileFormat.FreeReader.ReadInt32();
                var authorize = new DownloadAuthorize();
                authorize.IsTimeLimit = FileFormat.FreeReader.ReadInt32() != 0;
                authorize.Time = FileFormat.FreeReader.ReadInt32();
                authorizes.Add(authorize);
            }
            return true;
        }
    }
}
