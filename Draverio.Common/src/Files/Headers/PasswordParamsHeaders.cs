/*
 * Describes the PasswordParams section header in three layouts, and each class adds fields after
 * its parent's: PasswordHeader serves version 0.0.0, the next class serves 2.3.11 and appends
 * dwCannotUpload, and the last serves 3.0.3 and appends three more string slots. Every Exchange
 * calls its base first, so a newer layout is the older one with new fields at its end. SetStrPtr
 * routes a string slot id to its field, and any id a class does not handle is passed to its
 * parent, down to FileHeaderBase.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The PasswordParams section header.
    /// </summary>
    public class PasswordHeader : FileHeaderBase
    {
        public byte bUploadEnable;
        public byte bDownloadEnable;
        public byte bMonitorEnable;
        /// <summary>
        /// These string slot fields hold -1 until SetStrPtr or Exchange gives them a value.
        /// </summary>
        public int spUpload = -1;
        public int spDownload = -1;
        public int spMonitor = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.PasswordParams;
        public override IFileHeader Create() { return new PasswordHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        public override void SetStrPtr(int id, int sp)
        {
            // Ids 0, 1 and 2 fill the three slots, and any other id goes to the base class.
            switch (id)
            {
                case 0: spUpload = sp; break;
                case 1: spDownload = sp; break;
                case 2: spMonitor = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Byte(ref bUploadEnable);
            fields.Byte(ref bDownloadEnable);
            fields.Byte(ref bMonitorEnable);
            fields.Int(ref spUpload);
            fields.Int(ref spDownload);
            fields.Int(ref spMonitor);
        }
    }

    /// <summary>
    /// The PasswordParams section header of files from version 2.3.11 on.
    /// </summary>
    public class PasswordHeader_Version_2_3_11 : PasswordHeader
    {
        public int dwCannotUpload;

        public override IFileHeader Create() { return new PasswordHeader_Version_2_3_11(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 3, 11); }

        protected override void Exchange(FileHeaderFields fields)
        {
            // dwCannotUpload comes after every PasswordHeader field.
            base.Exchange(fields);
            fields.Int(ref dwCannotUpload);
        }
    }

    /// <summary>
    /// The PasswordParams section header of files from version 3.0.3 on.
    /// </summary>
    public class PasswordHeader_V3_0_3 : PasswordHeader_Version_2_3_11
    {
        public int spMd5Upload = -1;
        public int spMd5Download = -1;
        public int spMd5Monitor = -1;

        public override IFileHeader Create() { return new PasswordHeader_V3_0_3(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 3); }

        public override void SetStrPtr(int id, int sp)
        {
            // Ids 3 to 5 are handled here before the parent sees them, while ids 0 to 2 still
            // reach PasswordHeader.
            switch (id)
            {
                case 3: spMd5Upload = sp; break;
                case 4: spMd5Download = sp; break;
                case 5: spMd5Monitor = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            // The three Md5 slots come after dwCannotUpload.
            base.Exchange(fields);
            fields.Int(ref spMd5Upload);
            fields.Int(ref spMd5Download);
            fields.Int(ref spMd5Monitor);
        }
    }
}
