/*
 * Defines the SFCTransformExtend section header, which adds no fields and only sets its header
 * type, its factory and minimum version 0.0.0.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The SFCTransformExtend section header.
    /// </summary>
    public class SFCTransformExtendHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.SFCTransformExtend;
        public override IFileHeader Create() { return new SFCTransformExtendHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
