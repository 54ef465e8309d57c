/*
 * Header for ValInitPlcLoad sections: the ints dwStart and dwCount plus two string pointers for
 * base type and data type.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The ValInitPlcLoad section header.
    /// </summary>
    public class ValInitPlcLoadHeader : FileHeaderBase
    {
        public int dwStart;
        public int dwCount;
        /// <summary>
        /// Both pointers stay -1 until SetStrPtr or Exchange gives them a value.
        /// </summary>
        public int spBaseType = -1;
        public int spDataType = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.ValInitPlcLoad;
        public override IFileHeader Create() { return new ValInitPlcLoadHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        /// <summary>
        /// Id 0 sets spBaseType and id 1 sets spDataType; other ids go to FileHeaderBase.
        /// </summary>
        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spBaseType = sp; break;
                case 1: spDataType = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        /// <summary>
        /// The ints follow the base fields in declaration order, dwStart first and spDataType last.
        /// </summary>
        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwStart);
            fields.Int(ref dwCount);
            fields.Int(ref spBaseType);
            fields.Int(ref spDataType);
        }
    }
}
