/*
 * Describes the LadderDiagramArgument section header and its 3.0.30 form. The base class exchanges
 * two bytes and two string pointers. The 3.0.30 subclass calls that first and then appends two
 * uint values, so files of that version or later carry both sets of fields.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The LadderDiagramArgument section header.
    /// </summary>
    public class LadderDiagramArgumentHeader : FileHeaderBase
    {
        public byte bValueType;
        public byte bIOAccess;
        public int spName = -1;
        public int spComment = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.LadderDiagramArgument;
        public override IFileHeader Create() { return new LadderDiagramArgumentHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        /// <summary>
        /// Id 0 sets spName and id 1 sets spComment, the same order in which they are exchanged;
        /// other ids go to FileHeaderBase.
        /// </summary>
        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spName = sp; break;
                case 1: spComment = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Byte(ref bValueType);
            fields.Byte(ref bIOAccess);
            fields.Int(ref spName);
            fields.Int(ref spComment);
        }
    }

    /// <summary>
    /// The LadderDiagramArgument section header of files from version 3.0.30 on.
    /// </summary>
    public class LadderDiagramArgumentHeader_V3_0_30 : LadderDiagramArgumentHeader
    {
        public uint dwArgDataType;
        public uint dwRealizeCount;

        public override IFileHeader Create() { return new LadderDiagramArgumentHeader_V3_0_30(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 30); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            // These two are exchanged as unsigned ints through UInt, unlike the signed Int fields
            // elsewhere.
            fields.UInt(ref dwArgDataType);
            fields.UInt(ref dwRealizeCount);
        }
    }
}
