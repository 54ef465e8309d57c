/*
 * Declares the CodeSys_Visual header type with no fields of its own, so only FileHeaderBase
 * content plus the factory and version overrides apply.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The CodeSys_Visual section header.
    /// </summary>
    public class FileHeader_CodeSys_Visual : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.CodeSys_Visual;
        public override IFileHeader Create() { return new FileHeader_CodeSys_Visual(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
