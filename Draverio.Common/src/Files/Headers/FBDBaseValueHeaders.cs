/*
 * Declares the FBDBaseValue header type with no fields of its own, so only FileHeaderBase content
 * plus the factory and version overrides apply.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The FBDBaseValue section header.
    /// </summary>
    public class FBDBaseValueHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.FBDBaseValue;
        public override IFileHeader Create() { return new FBDBaseValueHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
