/*
 * Gives the AnalogParams section a header class, AnalogHeader, with no fields beyond
 * FileHeaderBase and no Exchange override, so only the base fields are exchanged.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The AnalogParams section header.
    /// </summary>
    public class AnalogHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.AnalogParams;
        public override IFileHeader Create() { return new AnalogHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
