/*
 * Describes the header of an SFC action section, which appends two string-pointer fields after the
 * inherited SfcObject fields. Those fields can be filled by numeric id through SetStrPtr or in
 * sequence through Exchange.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The CodeSys_SfcAction section header.
    /// </summary>
    public class FileHeader_CodeSys_SfcAction : FileHeader_CodeSys_SfcObject
    {
        /// <summary>
        /// Both string-pointer fields start at -1 and keep that value until SetStrPtr or Exchange
        /// assigns them.
        /// </summary>
        public int spFlag = -1;
        public int spName = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.CodeSys_SfcAction;
        public override IFileHeader Create() { return new FileHeader_CodeSys_SfcAction(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        public override void SetStrPtr(int id, int sp)
        {
            // Ids are local to this class: 0 selects spFlag and 1 selects spName. Any other id
            // goes up to the nearest ancestor that defines SetStrPtr, because
            // FileHeader_CodeSys_SfcObject does not override it.
            switch (id)
            {
                case 0: spFlag = sp; break;
                case 1: spName = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            // The base call comes first, so the handed-over order is bEnum from
            // FileHeader_CodeSys_SfcObject, then spFlag, then spName.
            base.Exchange(fields);
            fields.Int(ref spFlag);
            fields.Int(ref spName);
        }
    }
}
