/*
 * Holds three generations of the Value section header, each deriving from the one before.
 * ValueHeader holds bInitType and four string pointers, V3_0_5 adds spDataType, and V3_0_13 adds
 * dwWordBits and lpWordBits. Every Exchange calls its base first, so newer fields always follow
 * older ones. All three share the HeaderType Value.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The Value section header.
    /// </summary>
    public class ValueHeader : FileHeaderBase
    {
        public byte bInitType;
        public int spName = -1;
        public int spComment = -1;
        public int spAlias = -1;
        public int spInitValue = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.Value;
        public override IFileHeader Create() { return new ValueHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        /// <summary>
        /// Ids 0 to 3 map to spName, spComment, spAlias and spInitValue; other ids reach
        /// FileHeaderBase.
        /// </summary>
        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spName = sp; break;
                case 1: spComment = sp; break;
                case 2: spAlias = sp; break;
                case 3: spInitValue = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Byte(ref bInitType);
            fields.Int(ref spName);
            fields.Int(ref spComment);
            fields.Int(ref spAlias);
            fields.Int(ref spInitValue);
        }
    }

    /// <summary>
    /// The Value section header of files from version 3.0.5 on.
    /// </summary>
    public class ValueHeader_V3_0_5 : ValueHeader
    {
        public int spDataType = -1;

        /// <summary>
        /// Create returns this type, so an instance made through it keeps spDataType.
        /// </summary>
        public override IFileHeader Create() { return new ValueHeader_V3_0_5(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 5); }

        /// <summary>
        /// Id 3 is taken here for spDataType, so on this type and on V3_0_13 it no longer reaches
        /// spInitValue. Ids 0, 1 and 2 still set name, comment and alias through ValueHeader.
        /// </summary>
        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 3: spDataType = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref spDataType);
        }
    }

    /// <summary>
    /// The Value section header of files from version 3.0.13 on.
    /// </summary>
    public class ValueHeader_V3_0_13 : ValueHeader_V3_0_5
    {
        public int dwWordBits;
        public int lpWordBits;

        public override IFileHeader Create() { return new ValueHeader_V3_0_13(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 13); }

        /// <summary>
        /// The full order for this type is: base fields, bInitType, spName, spComment, spAlias,
        /// spInitValue, spDataType, dwWordBits, lpWordBits.
        /// </summary>
        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwWordBits);
            fields.Int(ref lpWordBits);
        }
    }
}
