/*
 * Header for ValMoniItem sections. It declares no fields and keeps FileHeaderBase's Exchange and
 * SetStrPtr, supplying only its type, factory and version 0.0.0.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The ValMoniItem section header.
    /// </summary>
    public class ValMoniItemHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.ValMoniItem;
        public override IFileHeader Create() { return new ValMoniItemHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
