/*
 * Declares the CodeSys_Struct header type with no fields of its own, so only FileHeaderBase
 * content plus the factory and version overrides apply.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The CodeSys_Struct section header.
    /// </summary>
    public class FileHeader_CodeSys_Struct : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.CodeSys_Struct;
        public override IFileHeader Create() { return new FileHeader_CodeSys_Struct(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
