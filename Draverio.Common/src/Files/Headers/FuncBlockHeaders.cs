/*
 * Describes the FuncBlock section header and three later versions that build on it.
 * FuncBlockHeader exchanges two flags and four string pointers. Version 2.2.41 changes only the
 * supported version and the type Create returns, 2.2.47 appends dwKeyID, and 3.3.4 appends
 * dwIsVisibled. Because each Exchange calls its base first, a 3.3.4 header exchanges the seven
 * inherited ints and then dwIsVisibled, eight in all.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The FuncBlock section header.
    /// </summary>
    public class FuncBlockHeader : FileHeaderBase
    {
        public int dwFuncBlockFlag;
        public int dwPasswordFlag;
        /// <summary>
        /// Starts at -1, as do the other string pointers, until it is set.
        /// </summary>
        public int spPassword = -1;
        public int spName = -1;
        public int spPath = -1;
        public int spCode = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.FuncBlock;
        public override IFileHeader Create() { return new FuncBlockHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        /// <summary>
        /// Ids follow the order name, path, code, password, which differs from the exchange order
        /// below where spPassword comes first; so id 3, not id 0, sets spPassword.
        /// </summary>
        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spName = sp; break;
                case 1: spPath = sp; break;
                case 2: spCode = sp; break;
                case 3: spPassword = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwFuncBlockFlag);
            fields.Int(ref dwPasswordFlag);
            fields.Int(ref spPassword);
            fields.Int(ref spName);
            fields.Int(ref spPath);
            fields.Int(ref spCode);
        }
    }

    /// <summary>
    /// The FuncBlock section header of files from version 2.2.41 on.
    /// </summary>
    public class FuncBlockHeader_Version_2_2_41 : FuncBlockHeader
    {
        /// <summary>
        /// Adds no fields; it differs from FuncBlockHeader only in the version it reports and the
        /// type it creates.
        /// </summary>
        public override IFileHeader Create() { return new FuncBlockHeader_Version_2_2_41(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 2, 41); }
    }

    /// <summary>
    /// The FuncBlock section header of files from version 2.2.47 on.
    /// </summary>
    public class FuncBlockHeader_Version_2_2_47 : FuncBlockHeader_Version_2_2_41
    {
        public int dwKeyID;

        public override IFileHeader Create() { return new FuncBlockHeader_Version_2_2_47(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 2, 47); }

        /// <summary>
        /// dwKeyID comes after all six FuncBlockHeader fields.
        /// </summary>
        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwKeyID);
        }
    }

    /// <summary>
    /// The FuncBlock section header of files from version 3.3.4 on.
    /// </summary>
    public class FuncBlockHeader_V3_3_4 : FuncBlockHeader_Version_2_2_47
    {
        public int dwIsVisibled;

        public override IFileHeader Create() { return new FuncBlockHeader_V3_3_4(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 3, 4); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwIsVisibled);
        }
    }
}
