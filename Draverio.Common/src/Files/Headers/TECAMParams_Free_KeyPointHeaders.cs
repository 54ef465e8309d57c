/*
 * Defines the TECAMParams_Free_KeyPoint section header, which adds no fields and only sets its
 * header type, factory and minimum version 0.0.0.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The TECAMParams_Free_KeyPoint section header.
    /// </summary>
    public class TECAMFreeKeyPointHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.TECAMParams_Free_KeyPoint;
        public override IFileHeader Create() { return new TECAMFreeKeyPointHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
