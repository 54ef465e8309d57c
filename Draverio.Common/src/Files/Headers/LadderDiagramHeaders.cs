/*
 * Describes the LadderDiagram section header and seven later versions, each subclassing the one
 * before. Every Exchange calls its base first, so a header exchanges all fields of the older
 * versions in order and then appends its own. SetStrPtr is defined only on the root class and
 * covers name, brief and path. Versions 2.2.40, 2.3.12 and 2.3.14 add no fields and differ only in
 * the version they report and the type Create returns.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The LadderDiagram section header.
    /// </summary>
    public class LadderDiagramHeader : FileHeaderBase
    {
        public int dwKeyID;
        public int dwDiagramFlag;
        /// <summary>
        /// String pointers start at -1 and keep that value until set, while the lp and count fields
        /// have no initializer and so start at 0.
        /// </summary>
        public int spName = -1;
        public int spBrief = -1;
        public int spPath = -1;
        public int lpNetwork;
        public int dwNetworkCount;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.LadderDiagram;
        public override IFileHeader Create() { return new LadderDiagramHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        /// <summary>
        /// Ids 0 to 2 map to name, brief and path, the order in which they are exchanged; no
        /// subclass overrides this, so later versions add no string ids.
        /// </summary>
        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spName = sp; break;
                case 1: spBrief = sp; break;
                case 2: spPath = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwKeyID);
            fields.Int(ref dwDiagramFlag);
            fields.Int(ref spName);
            fields.Int(ref spBrief);
            fields.Int(ref spPath);
            fields.Int(ref lpNetwork);
            fields.Int(ref dwNetworkCount);
        }
    }

    /// <summary>
    /// The LadderDiagram section header of files from version 2.2.40 on.
    /// </summary>
    public class LadderDiagramHeader_Version_2_2_40 : LadderDiagramHeader
    {
        public override IFileHeader Create() { return new LadderDiagramHeader_Version_2_2_40(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 2, 40); }
    }

    /// <summary>
    /// The LadderDiagram section header of files from version 2.3.9 on.
    /// </summary>
    public class LadderDiagramHeader_Version_2_3_9 : LadderDiagramHeader_Version_2_2_40
    {
        /// <summary>
        /// Each table is described by a pointer followed by its count, for the arguments, the CALL
        /// tables and the HSCS tables.
        /// </summary>
        public int lpArgs;
        public int dwArgsCount;
        public int lpCALLTables;
        public int dwCALLTableCount;
        public int lpHSCSTables;
        public int dwHSCSTableCount;

        public override IFileHeader Create() { return new LadderDiagramHeader_Version_2_3_9(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 3, 9); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref lpArgs);
            fields.Int(ref dwArgsCount);
            fields.Int(ref lpCALLTables);
            fields.Int(ref dwCALLTableCount);
            fields.Int(ref lpHSCSTables);
            fields.Int(ref dwHSCSTableCount);
        }
    }

    /// <summary>
    /// The LadderDiagram section header of files from version 2.3.12 on.
    /// </summary>
    public class LadderDiagramHeader_Version_2_3_12 : LadderDiagramHeader_Version_2_3_9
    {
        /// <summary>
        /// Adds no fields; Create is still overridden so that a 2.3.12 header is built as this type
        /// and not as its parent.
        /// </summary>
        public override IFileHeader Create() { return new LadderDiagramHeader_Version_2_3_12(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 3, 12); }
    }

    /// <summary>
    /// The LadderDiagram section header of files from version 2.3.14 on.
    /// </summary>
    public class LadderDiagramHeader_Version_2_3_14 : LadderDiagramHeader_Version_2_3_12
    {
        public override IFileHeader Create() { return new LadderDiagramHeader_Version_2_3_14(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 3, 14); }
    }

    /// <summary>
    /// The LadderDiagram section header of files from version 2.3.23 on.
    /// </summary>
    public class LadderDiagramHeader_Version_2_3_23 : LadderDiagramHeader_Version_2_3_14
    {
        public int lpDVITTables;
        public int dwDVITTableCount;

        public override IFileHeader Create() { return new LadderDiagramHeader_Version_2_3_23(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(2, 3, 23); }

        /// <summary>
        /// The DVIT pointer and count come after the 2.3.9 table fields.
        /// </summary>
        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref lpDVITTables);
            fields.Int(ref dwDVITTableCount);
        }
    }

    /// <summary>
    /// The LadderDiagram section header of files from version 3.0.0 on.
    /// </summary>
    public class LadderDiagramHeader_V3 : LadderDiagramHeader_Version_2_3_23
    {
        /// <summary>
        /// dwProgType follows the three pointers declared just above it.
        /// </summary>
        public int lpStlV3;
        public int lpFbdV3;
        public int lpSfcV3;
        public int dwProgType;

        public override IFileHeader Create() { return new LadderDiagramHeader_V3(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref lpStlV3);
            fields.Int(ref lpFbdV3);
            fields.Int(ref lpSfcV3);
            fields.Int(ref dwProgType);
        }
    }

    /// <summary>
    /// The LadderDiagram section header of files from version 3.0.11 on.
    /// </summary>
    public class LadderDiagramHeader_V3_0_11 : LadderDiagramHeader_V3
    {
        public int lpDispersedIndics;

        public override IFileHeader Create() { return new LadderDiagramHeader_V3_0_11(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 11); }

        /// <summary>
        /// For example, a 3.0.11 header exchanges its base fields, then seven ints from
        /// LadderDiagramHeader, six from 2.3.9, two from 2.3.23, four from 3.0.0 and finally
        /// lpDispersedIndics, twenty ints in all.
        /// </summary>
        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref lpDispersedIndics);
        }
    }
}
