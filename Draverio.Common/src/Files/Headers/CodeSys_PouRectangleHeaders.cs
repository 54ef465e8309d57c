/*
 * Gives the PouRectangle section its own header type with the POU object layout unchanged:
 * FileHeaderBase's fields and bValue0, with no Exchange override.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The CodeSys_PouRectangle section header.
    /// </summary>
    public class FileHeader_CodeSys_PouRectangle : FileHeader_CodeSys_PouObject
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.CodeSys_PouRectangle;
        public override IFileHeader Create() { return new FileHeader_CodeSys_PouRectangle(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
