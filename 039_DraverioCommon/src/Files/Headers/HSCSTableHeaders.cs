namespace Draverio.Common.Files
{
    /// <summary>
    /// The HSCSTable section header.
    /// </summary>
    public class HSCSTableHeader : FileHeaderBase
    {
        public int dwNetworkID;
        public ushort wX;
        public ushort wY;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.HSCSTable;
        public override IFileHeader Create() { return new HSCSTableHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwNetworkID);
            fields.UShort(ref wX);
            fields.UShort(ref wY);
        }
    }
}
