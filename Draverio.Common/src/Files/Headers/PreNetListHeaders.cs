/*
 * Declares the PreNetList section header, which has no fields beyond the base header and serves
 * files from version 0.0.0 on.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The PreNetList section header.
    /// </summary>
    public class PreNetListHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.PreNetList;
        public override IFileHeader Create() { return new PreNetListHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
