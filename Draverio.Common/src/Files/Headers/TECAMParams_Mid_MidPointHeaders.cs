/*
 * Declares the header for TECAMParams_Mid_MidPoint sections. It adds no fields and no Exchange, so
 * it carries only what FileHeaderBase provides.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The TECAMParams_Mid_MidPoint section header.
    /// </summary>
    public class TECAMMidPointHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.TECAMParams_Mid_MidPoint;
        public override IFileHeader Create() { return new TECAMMidPointHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
