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
        /// <summary>
        /// The item headers of the table, one pointer each (the rest of the section).
        /// </summary>
        public int[] lpItems = new int[0];

        public override FileHeaderTypes HeaderType => FileHeaderTypes.HSCSTable;
        public override IFileHeader Create() { return new HSCSTableHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwNetworkID);
            fields.UShort(ref wX);
            fields.UShort(ref wY);
            fields.Ints(ref lpItems);
        }
    }
}
