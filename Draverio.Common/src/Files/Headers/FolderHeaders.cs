/*
 * Describes three versions of the Folder section header, each subclass extending the one before
 * it. Exchange calls base.Exchange first, so a newer header exchanges every older field and then
 * appends its own: 2.2.46 has a flag and two string pointers, 2.3.22 adds an item count and
 * pointer, and 3.0.3 adds one more string pointer. SetStrPtr works the same way, with each class
 * handling its own string ids and passing the rest to its base.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The Folder section header of files from version 2.2.46 on.
    /// </summary>
    public class FolderHeader_Version_2_2_46 : FileHeaderBase
    {
        public int dwPasswordEnable;
        /// <summary>
        /// String pointer fields start at -1 and keep that value until SetStrPtr or Exchange sets
        /// them.
        /// </summary>
        public int spPath = -1;
        public int spPassword = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.Folder;
        public override IFileHeader Create() { return new FolderHeader_Version_2_2_46(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 2, 46); }

        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spPath = sp; break;
                case 1: spPassword = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwPasswordEnable);
            fields.Int(ref spPath);
            fields.Int(ref spPassword);
        }
    }

    /// <summary>
    /// The Folder section header of files from version 2.3.22 on.
    /// </summary>
    public class FolderHeader_Version_2_3_22 : FolderHeader_Version_2_2_46
    {
        public int dwItemsCount;
        public int lpItems;

        /// <summary>
        /// Each subclass overrides Create, since the inherited one would otherwise build the parent
        /// type.
        /// </summary>
        public override IFileHeader Create() { return new FolderHeader_Version_2_3_22(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 3, 22); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwItemsCount);
            fields.Int(ref lpItems);
        }
    }

    /// <summary>
    /// The Folder section header of files from version 3.0.3 on.
    /// </summary>
    public class FolderHeader_V3_0_3 : FolderHeader_Version_2_3_22
    {
        public int spMd5Password = -1;

        public override IFileHeader Create() { return new FolderHeader_V3_0_3(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 3); }

        /// <summary>
        /// Only id 2 is handled here; for example, SetStrPtr(1, 40) falls through to the base class
        /// and sets spPassword to 40.
        /// </summary>
        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 2: spMd5Password = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref spMd5Password);
        }
    }
}
