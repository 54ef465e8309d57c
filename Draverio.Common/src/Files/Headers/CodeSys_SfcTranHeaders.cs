/*
 * Declares an SFC transition header with no fields of its own, so its exchanged content is exactly
 * the inherited bEnum plus the FileHeaderBase fields.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The CodeSys_SfcTran section header.
    /// </summary>
    public class FileHeader_CodeSys_SfcTran : FileHeader_CodeSys_SfcObject
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.CodeSys_SfcTran;
        public override IFileHeader Create() { return new FileHeader_CodeSys_SfcTran(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
