/*
 * Defines three headers. PLSBlockHeader exchanges a system id and five string pointers.
 * PLSBlockHeader_V3_0_6 calls that Exchange, appends an element count and pointer, and has a
 * minimum version of 3.0.6. PlsVirtualAxisHeader derives from FileHeaderBase rather than from
 * PLSBlockHeader and exchanges two bytes followed by eleven string pointers, yet reports the same
 * PLSBlock header type. In each class, SetStrPtr maps ids from 0 upward onto its string pointers
 * in the order Exchange passes them.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The PLSBlock section header.
    /// </summary>
    public class PLSBlockHeader : FileHeaderBase
    {
        public int dwSystemID;
        /// <summary>
        /// All five string pointers start at -1 until SetStrPtr or Exchange assigns them.
        /// </summary>
        public int spFilename = -1;
        public int spName = -1;
        public int spVelocity = -1;
        public int spAcTime = -1;
        public int spDcTime = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.PLSBlock;
        public override IFileHeader Create() { return new PLSBlockHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                // Id 0 is spFilename, not spName, matching the Exchange order, where spFilename
                // comes first after dwSystemID.
                case 0: spFilename = sp; break;
                case 1: spName = sp; break;
                case 2: spVelocity = sp; break;
                case 3: spAcTime = sp; break;
                case 4: spDcTime = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwSystemID);
            fields.Int(ref spFilename);
            fields.Int(ref spName);
            fields.Int(ref spVelocity);
            fields.Int(ref spAcTime);
            fields.Int(ref spDcTime);
        }
    }

    /// <summary>
    /// The PLSBlock section header of files from version 3.0.6 on.
    /// </summary>
    public class PLSBlockHeader_V3_0_6 : PLSBlockHeader
    {
        /// <summary>
        /// These are appended after the five string pointers of the base layout. SetStrPtr is
        /// inherited, so ids 0 to 4 still reach the same fields.
        /// </summary>
        public int dwElementsCount;
        public int lpElements;

        public override IFileHeader Create() { return new PLSBlockHeader_V3_0_6(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 6); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwElementsCount);
            fields.Int(ref lpElements);
        }
    }

    /// <summary>
    /// The PLSBlock section header.
    /// </summary>
    public class PlsVirtualAxisHeader : FileHeaderBase
    {
        public byte bAxisNum;
        public byte bIsEnable;
        public int spEnRegOffset = -1;
        public int spCurPos = -1;
        public int spTargeFreq = -1;
        public int spInitPosOffset = -1;
        public int spStepLen = -1;
        public int spAccTime = -1;
        public int spDccTime = -1;
        public int spCurFreq = -1;
        public int spManDec = -1;
        public int spStartFreq = -1;
        public int spMaxFreq = -1;

        /// <summary>
        /// Returns the same PLSBlock value as PLSBlockHeader, so HeaderType alone does not tell the
        /// two apart; their separate Create methods and field layouts do.
        /// </summary>
        public override FileHeaderTypes HeaderType => FileHeaderTypes.PLSBlock;
        public override IFileHeader Create() { return new PlsVirtualAxisHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        public override void SetStrPtr(int id, int sp)
        {
            // With eleven cases, id 10 sets spMaxFreq, while id 11 and above, or any negative id,
            // go to FileHeaderBase.
            switch (id)
            {
                case 0: spEnRegOffset = sp; break;
                case 1: spCurPos = sp; break;
                case 2: spTargeFreq = sp; break;
                case 3: spInitPosOffset = sp; break;
                case 4: spStepLen = sp; break;
                case 5: spAccTime = sp; break;
                case 6: spDccTime = sp; break;
                case 7: spCurFreq = sp; break;
                case 8: spManDec = sp; break;
                case 9: spStartFreq = sp; break;
                case 10: spMaxFreq = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            // The two bytes come first, then the eleven string pointers in the order of their
            // SetStrPtr ids.
            fields.Byte(ref bAxisNum);
            fields.Byte(ref bIsEnable);
            fields.Int(ref spEnRegOffset);
            fields.Int(ref spCurPos);
            fields.Int(ref spTargeFreq);
            fields.Int(ref spInitPosOffset);
            fields.Int(ref spStepLen);
            fields.Int(ref spAccTime);
            fields.Int(ref spDccTime);
            fields.Int(ref spCurFreq);
            fields.Int(ref spManDec);
            fields.Int(ref spStartFreq);
            fields.Int(ref spMaxFreq);
        }
    }
}
