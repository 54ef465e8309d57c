/*
 * Declares a NetworkCommentList header with no fields of its own. It does not override Exchange,
 * so only the base fields are exchanged, and its minimum version is 0.0.0.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The NetworkCommentList section header.
    /// </summary>
    public class NetworkCommnetListHeader : FileHeaderBase
    {
        public override FileHeaderTypes HeaderType => FileHeaderTypes.NetworkCommentList;
        public override IFileHeader Create() { return new NetworkCommnetListHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }
    }
}
