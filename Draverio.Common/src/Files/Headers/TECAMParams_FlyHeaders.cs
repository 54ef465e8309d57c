/*
 * Defines the TECAMParams_Fly section header, which adds no fields and only sets its header type,
 * factory and minimum version 0.0.0.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The TECAMParams_Fly section header.
    /// </summary>
    public class TECAMFlyParamsHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.TECAMParams_Fly;
        public override IFileHeader Create() { return new TECAMFlyParamsHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
