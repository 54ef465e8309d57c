/*
 * Defines the StringMonitorElement section header, which has no fields of its own and only sets
 * its header type, factory and minimum version 0.0.0.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The StringMonitorElement section header.
    /// </summary>
    public class StringMonitorElementHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.StringMonitorElement;
        public override IFileHeader Create() { return new StringMonitorElementHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
