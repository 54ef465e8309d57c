/*
 * Defines the TECAMParams_Free section header, which adds no fields and only sets its header type,
 * factory and minimum version 0.0.0.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The TECAMParams_Free section header.
    /// </summary>
    public class TECAMFreeParamsHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.TECAMParams_Free;
        public override IFileHeader Create() { return new TECAMFreeParamsHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
