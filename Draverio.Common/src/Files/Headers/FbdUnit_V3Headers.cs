/*
 * Defines the FbdUnit_V3 header and a 3.22.0 subclass that appends two string pointers. The 3.0.0
 * layout mixes bytes and ushorts and ends with an argument count and an argument field. The
 * subclass overrides Exchange, calling the parent first, and overrides SetStrPtr so its two new
 * fields can be set by id.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The FbdUnit_V3 section header of files from version 3.0.0 on.
    /// </summary>
    public class FbdUnitHeader_V3 : FileHeaderBase
    {
        public byte bBaseType;
        public ushort wUnitType;
        public ushort wX;
        public ushort wY;
        public byte bWidth;
        public byte bHeight;
        public ushort wArgsCount;
        public int lpArgs;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.FbdUnit_V3;
        public override IFileHeader Create() { return new FbdUnitHeader_V3(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            // The order is bBaseType, wUnitType, wX, wY, bWidth, bHeight, wArgsCount, lpArgs, so
            // wArgsCount sits directly before lpArgs.
            base.Exchange(fields);
            fields.Byte(ref bBaseType);
            fields.UShort(ref wUnitType);
            fields.UShort(ref wX);
            fields.UShort(ref wY);
            fields.Byte(ref bWidth);
            fields.Byte(ref bHeight);
            fields.UShort(ref wArgsCount);
            fields.Int(ref lpArgs);
        }
    }

    /// <summary>
    /// The FbdUnit_V3 section header of files from version 3.22.0 on.
    /// </summary>
    public class FbdUnitHeader_V3_22_0 : FbdUnitHeader_V3
    {
        /// <summary>
        /// Both start at -1 and keep that value until SetStrPtr or Exchange assigns them.
        /// </summary>
        public int spAICommentHead = -1;
        public int spAICommentTail = -1;

        public override IFileHeader Create() { return new FbdUnitHeader_V3_22_0(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 22, 0); }

        public override void SetStrPtr(int id, int sp)
        {
            // Ids 10000 and 10001 select the two new fields; any other id goes up the chain.
            // FbdUnitHeader_V3 has no SetStrPtr override, so a call such as SetStrPtr(0, 5)
            // reaches the nearest ancestor that defines it.
            switch (id)
            {
                case 10000: spAICommentHead = sp; break;
                case 10001: spAICommentTail = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            // The parent goes first, so a 3.22.0 header ends with lpArgs, spAICommentHead,
            // spAICommentTail.
            base.Exchange(fields);
            fields.Int(ref spAICommentHead);
            fields.Int(ref spAICommentTail);
        }
    }
}
