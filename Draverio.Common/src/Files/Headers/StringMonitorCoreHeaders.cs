/*
 * Defines the StringMonitorCore section header, which has no fields of its own and only sets its
 * header type, factory and minimum version 0.0.0.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The StringMonitorCore section header.
    /// </summary>
    public class StringMonitorCoreHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.StringMonitorCore;
        public override IFileHeader Create() { return new StringMonitorCoreHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
