/*
 * Declares the FloatLine section header, which has no fields beyond FileHeaderBase and applies
 * from file version 0.0.0 on.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The FloatLine section header.
    /// </summary>
    public class FloatLineHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.FloatLine;
        public override IFileHeader Create() { return new FloatLineHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
