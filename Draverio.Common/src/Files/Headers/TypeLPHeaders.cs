/*
 * Declares the TypeLP section header as class TypeHeader. It adds no fields, so everything beyond
 * its type, factory and minimum version is left to FileHeaderBase.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The TypeLP section header.
    /// </summary>
    public class TypeHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.TypeLP;
        public override IFileHeader Create() { return new TypeHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
