/*
 * Declares the FBDUnit header type with no fields of its own, so only FileHeaderBase content plus
 * the factory and version overrides apply.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The FBDUnit section header.
    /// </summary>
    public class FBDUnitHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.FBDUnit;
        public override IFileHeader Create() { return new FBDUnitHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
