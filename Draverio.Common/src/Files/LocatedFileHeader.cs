namespace Draverio.Common.Files
{
    /// <summary>
    /// A header allocated in the file being saved, with its pointer (LPHeader) in the header area.
    /// </summary>
    public class LocatedFileHeader
    {
        public LocatedFileHeader(IFileHeader header, int lpheader)
        {
            Header = header;
            LPHeader = lpheader;
        }

        public IFileHeader Header { get; private set; }
        public int LPHeader { get; private set; }
    }
}
