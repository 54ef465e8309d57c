/*
 * Header for ValMoniList sections with no fields of its own. Exchange and SetStrPtr stay as
 * FileHeaderBase defines them, and the minimum version is 0.0.0.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The ValMoniList section header.
    /// </summary>
    public class ValMoniListHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.ValMoniList;
        public override IFileHeader Create() { return new ValMoniListHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
