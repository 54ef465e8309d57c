/*
 * Header for ValueBrpo sections, with no fields and no overrides beyond HeaderType, Create and the
 * minimum version 0.0.0.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The ValueBrpo section header.
    /// </summary>
    public class ValueBrpoHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.ValueBrpo;
        public override IFileHeader Create() { return new ValueBrpoHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
