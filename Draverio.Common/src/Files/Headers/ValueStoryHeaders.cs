/*
 * Header for ValueStory sections that mixes field widths: two bytes, two shorts and one name
 * pointer, which SetStrPtr sets with id 0.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The ValueStory section header.
    /// </summary>
    public class ValueStoryHeader : FileHeaderBase
    {
        public byte bDataType;
        public byte bIntraType;
        public short wIntraOffset;
        public short wFlag;
        public int spName = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.ValueStory;
        public override IFileHeader Create() { return new ValueStoryHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        /// <summary>
        /// Only id 0 is handled here; other ids go to FileHeaderBase.
        /// </summary>
        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spName = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        /// <summary>
        /// The order after the base is bDataType, bIntraType, wIntraOffset, wFlag, spName. Each
        /// Byte and Short call matches its field's declared type.
        /// </summary>
        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Byte(ref bDataType);
            fields.Byte(ref bIntraType);
            fields.Short(ref wIntraOffset);
            fields.Short(ref wFlag);
            fields.Int(ref spName);
        }
    }
}
