/*
 * Declares the LadderArgumentUsedTable section header, which has no fields of its own beyond
 * FileHeaderBase and applies from file version 0.0.0 on.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The LadderArgumentUsedTable section header.
    /// </summary>
    public class LadderArgumentUsedTableHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.LadderArgumentUsedTable;
        public override IFileHeader Create() { return new LadderArgumentUsedTableHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
