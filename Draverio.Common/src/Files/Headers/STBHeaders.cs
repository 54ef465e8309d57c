namespace Draverio.Common.Files
{
    /// <summary>
    /// The STB section header of files from version 3.0.5 on.
    /// </summary>
    public class STBHeader_V3_0_5 : FileHeaderBase
    {
        /// <summary>
        /// The structured text of the block.
        /// </summary>
        public int spCode = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.STB;
        public override IFileHeader Create() { return new STBHeader_V3_0_5(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 5); }

        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spCode = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref spCode);
        }
    }
}
