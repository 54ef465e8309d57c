/*
 * Holds a CFC rectangle header on top of the locate header: an item count, an lp int and two
 * string slots, spBlockName and spName, appended after the position and size.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The CodeSys_CfcRectangle section header.
    /// </summary>
    public class FileHeader_CodeSys_CfcRectangle : FileHeader_CodeSys_CfcLocate
    {
        public int dwItemsCount;
        public int lpItems;
        public int spBlockName = -1;
        public int spName = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.CodeSys_CfcRectangle;
        public override IFileHeader Create() { return new FileHeader_CodeSys_CfcRectangle(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        /// <summary>
        /// Maps id 0 to spBlockName and id 1 to spName, the same order in which they are exchanged;
        /// any other id reaches FileHeaderBase.
        /// </summary>
        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spBlockName = sp; break;
                case 1: spName = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwItemsCount);
            fields.Int(ref lpItems);
            fields.Int(ref spBlockName);
            fields.Int(ref spName);
        }
    }
}
