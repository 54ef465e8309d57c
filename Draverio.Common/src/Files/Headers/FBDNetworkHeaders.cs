/*
 * Declares the FBDNetwork header type with no fields of its own, so only FileHeaderBase content
 * plus the factory and version overrides apply.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The FBDNetwork section header.
    /// </summary>
    public class FBDNetworkHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.FBDNetwork;
        public override IFileHeader Create() { return new FBDNetworkHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
