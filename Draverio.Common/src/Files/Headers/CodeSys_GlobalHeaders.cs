/*
 * Gives the CodeSys_Global section a header with no fields beyond FileHeaderBase, so Create and
 * the section type are all it adds.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The CodeSys_Global section header.
    /// </summary>
    public class FileHeader_CodeSys_Global : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.CodeSys_Global;
        public override IFileHeader Create() { return new FileHeader_CodeSys_Global(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
