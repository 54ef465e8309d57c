/*
 * Defines the SFCLadder section header, with no fields of its own, only a header type, a factory
 * and minimum version 0.0.0.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The SFCLadder section header.
    /// </summary>
    public class SFCLadderHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.SFCLadder;
        public override IFileHeader Create() { return new SFCLadderHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
