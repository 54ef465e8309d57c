namespace Draverio.Common.Files
{
    /// <summary>
    /// The TECAMAttributeParams section header.
    /// </summary>
    public class TECAMAttributeHeader : FileHeaderBase
    {
        /// <summary>
        /// The TECAM data set (its binary form, as text) in string slot 0.
        /// </summary>
        public int spData = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.TECAMAttributeParams;
        public override IFileHeader Create() { return new TECAMAttributeHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        public override void SetStrPtr(int id, int sp)
        {
            if (id == 0) spData = sp;
            else base.SetStrPtr(id, sp);
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref spData);
        }
    }
}
