/*
 * Header for ValueBoard sections. It adds no fields, and Exchange and SetStrPtr are inherited
 * unchanged from FileHeaderBase; the minimum version is 0.0.0.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The ValueBoard section header.
    /// </summary>
    public class ValueBoardHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.ValueBoard;
        public override IFileHeader Create() { return new ValueBoardHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
