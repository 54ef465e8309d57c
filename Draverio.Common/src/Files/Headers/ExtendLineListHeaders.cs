/*
 * Declares the ExtendLineList header type with no fields of its own, so only FileHeaderBase
 * content plus the factory and version overrides apply.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The ExtendLineList section header.
    /// </summary>
    public class ExtendLineListHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.ExtendLineList;
        public override IFileHeader Create() { return new ExtendLineListHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
