/*
 * Defines the LadderNetwork header and two versioned descendants. The base class exchanges nine
 * ints after the shared base fields, and its SetStrPtr lets string ids 0 and 1 set the brief and
 * description pointers. The 2.3.14 class keeps that layout unchanged and only raises the minimum
 * version. The V3 class calls the older Exchange first and then appends dwProgType, so each newer
 * layout is the older one with fields added at the end. Create on each class returns a new
 * instance of that same class.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The LadderNetwork section header.
    /// </summary>
    public class LadderNetworkHeader : FileHeaderBase
    {
        public int dwID;
        public int dwNetworkFlag;
        /// <summary>
        /// Starts at -1 until SetStrPtr or Exchange assigns it, and spDescription does the same.
        /// </summary>
        public int spBrief = -1;
        public int spDescription = -1;
        public int dwRowCount;
        public int lpUnit;
        public int dwUnitCount;
        public int lpHLine;
        public int lpVLine;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.LadderNetwork;
        public override IFileHeader Create() { return new LadderNetworkHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spBrief = sp; break;
                case 1: spDescription = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            // The order of these calls fixes the order of the fields passed to FileHeaderFields,
            // so moving one line shifts every later field.
            fields.Int(ref dwID);
            fields.Int(ref dwNetworkFlag);
            fields.Int(ref spBrief);
            fields.Int(ref spDescription);
            fields.Int(ref dwRowCount);
            fields.Int(ref lpUnit);
            fields.Int(ref dwUnitCount);
            fields.Int(ref lpHLine);
            fields.Int(ref lpVLine);
        }
    }

    /// <summary>
    /// The LadderNetwork section header of files from version 2.3.14 on.
    /// </summary>
    public class LadderNetworkHeader_Version_2_3_14 : LadderNetworkHeader
    {
        public override IFileHeader Create() { return new LadderNetworkHeader_Version_2_3_14(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 3, 14); }
    }

    /// <summary>
    /// The LadderNetwork section header of files from version 3.0.0 on.
    /// </summary>
    public class LadderNetworkHeader_V3 : LadderNetworkHeader_Version_2_3_14
    {
        public int dwProgType;

        public override IFileHeader Create() { return new LadderNetworkHeader_V3(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwProgType);
        }
    }
}
