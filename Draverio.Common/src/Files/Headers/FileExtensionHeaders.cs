/*
 * Declares the FileExtension section header; it adds no fields, so only FileHeaderBase's data is
 * exchanged, for any file version.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The FileExtension section header.
    /// </summary>
    public class FileExtensionHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.FileExtension;
        public override IFileHeader Create() { return new FileExtensionHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
