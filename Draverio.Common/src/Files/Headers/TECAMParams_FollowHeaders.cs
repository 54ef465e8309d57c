/*
 * Defines the TECAMParams_Follow section header, which adds no fields and only sets its header
 * type, factory and minimum version 0.0.0.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The TECAMParams_Follow section header.
    /// </summary>
    public class TECAMFollowParamsHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.TECAMParams_Follow;
        public override IFileHeader Create() { return new TECAMFollowParamsHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
