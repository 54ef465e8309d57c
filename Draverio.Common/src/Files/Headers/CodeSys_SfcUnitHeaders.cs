/*
 * Describes an SFC unit header that appends a byte, an action count, an action field and a name
 * string pointer after the inherited bEnum. The name can also be set by id.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The CodeSys_SfcUnit section header.
    /// </summary>
    public class FileHeader_CodeSys_SfcUnit : FileHeader_CodeSys_SfcObject
    {
        public byte bValue0;
        public int dwActionsCount;
        public int lpActions;
        /// <summary>
        /// Starts at -1 and stays there until SetStrPtr(0, sp) or Exchange assigns it.
        /// </summary>
        public int spName = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.CodeSys_SfcUnit;
        public override IFileHeader Create() { return new FileHeader_CodeSys_SfcUnit(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        public override void SetStrPtr(int id, int sp)
        {
            // Only id 0 is handled here, and it maps to spName; in the action header the same id
            // maps to spFlag. Every other id goes up the base chain.
            switch (id)
            {
                case 0: spName = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            // The resulting order is bEnum, bValue0, dwActionsCount, lpActions, spName.
            base.Exchange(fields);
            fields.Byte(ref bValue0);
            fields.Int(ref dwActionsCount);
            fields.Int(ref lpActions);
            fields.Int(ref spName);
        }
    }
}
