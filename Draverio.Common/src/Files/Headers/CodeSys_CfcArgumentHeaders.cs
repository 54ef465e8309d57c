/*
 * Extends the CFC object header for arguments. After FileHeaderBase's fields and the inherited
 * bEnum byte, Exchange appends dwRouteIndex and then bValue1, so bEnum always comes first.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The CodeSys_CfcArgument section header.
    /// </summary>
    public class FileHeader_CodeSys_CfcArgument : FileHeader_CodeSys_CfcObject
    {
        public int dwRouteIndex;
        public byte bValue1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.CodeSys_CfcArgument;
        public override IFileHeader Create() { return new FileHeader_CodeSys_CfcArgument(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwRouteIndex);
            fields.Byte(ref bValue1);
        }
    }
}
