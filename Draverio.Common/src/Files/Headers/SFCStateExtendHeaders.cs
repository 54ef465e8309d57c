/*
 * Defines the SFCStateExtend section header, which adds no fields and only sets its header type,
 * its factory and minimum version 0.0.0.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The SFCStateExtend section header.
    /// </summary>
    public class SFCStateExtendHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.SFCStateExtend;
        public override IFileHeader Create() { return new SFCStateExtendHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
