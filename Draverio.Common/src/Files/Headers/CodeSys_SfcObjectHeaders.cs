/*
 * Holds the one-byte field used by the SFC action, sequence, transition and unit headers. Those
 * headers derive from this class and hand bEnum over before their own fields.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The CodeSys_SfcObject section header.
    /// </summary>
    public class FileHeader_CodeSys_SfcObject : FileHeaderBase
    {
        public byte bEnum;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.CodeSys_SfcObject;
        public override IFileHeader Create() { return new FileHeader_CodeSys_SfcObject(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            // The base fields go first, so bEnum sits directly after whatever FileHeaderBase
            // passes to fields.
            base.Exchange(fields);
            fields.Byte(ref bEnum);
        }
    }
}
