/*
 * Defines the TECAMParams_Mid section header, which adds no fields and only sets its header type,
 * factory and minimum version 0.0.0.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The TECAMParams_Mid section header.
    /// </summary>
    public class TECAMMidParamsHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.TECAMParams_Mid;
        public override IFileHeader Create() { return new TECAMMidParamsHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
