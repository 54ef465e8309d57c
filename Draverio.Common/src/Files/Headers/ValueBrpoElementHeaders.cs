/*
 * Header for ValueBrpoElement sections. It holds no fields of its own, so it relies on
 * FileHeaderBase for everything except type, factory and version 0.0.0.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The ValueBrpoElement section header.
    /// </summary>
    public class ValueBrpoElementHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.ValueBrpoElement;
        public override IFileHeader Create() { return new ValueBrpoElementHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
