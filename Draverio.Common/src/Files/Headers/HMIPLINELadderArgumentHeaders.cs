/*
 * Describes the HMIPLINELadderArgument section header: an int plane id followed by thirteen string
 * pointers. Exchange handles dwPlaneID and then the pointers in declaration order, while SetStrPtr
 * maps ids 0 to 12 onto the same pointers in the same order, so a pointer's id is its position
 * among them.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The HMIPLINELadderArgument section header.
    /// </summary>
    public class HMIPLINELadderArgumentHeader : FileHeaderBase
    {
        public int dwPlaneID;
        /// <summary>
        /// Every string pointer starts at -1 until SetStrPtr or Exchange sets it.
        /// </summary>
        public int spMotionPlot = -1;
        public int spAutoSwitch = -1;
        public int spNextBit = -1;
        public int spPrevBit = -1;
        public int spDestAddr = -1;
        public int spSaveToFile = -1;
        public int spExportFile = -1;
        public int spFileAddr = -1;
        public int spFileFirst = -1;
        public int spRefreshIndex = -1;
        public int spClearIndex = -1;
        public int spDeleteIndex = -1;
        public int spEndIndex = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.HMIPLINELadderArgument;
        public override IFileHeader Create() { return new HMIPLINELadderArgumentHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        /// <summary>
        /// For example, SetStrPtr(5, 120) sets spSaveToFile to 120; an id of 13 or more, or a
        /// negative id, goes to the base class.
        /// </summary>
        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spMotionPlot = sp; break;
                case 1: spAutoSwitch = sp; break;
                case 2: spNextBit = sp; break;
                case 3: spPrevBit = sp; break;
                case 4: spDestAddr = sp; break;
                case 5: spSaveToFile = sp; break;
                case 6: spExportFile = sp; break;
                case 7: spFileAddr = sp; break;
                case 8: spFileFirst = sp; break;
                case 9: spRefreshIndex = sp; break;
                case 10: spClearIndex = sp; break;
                case 11: spDeleteIndex = sp; break;
                case 12: spEndIndex = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            // dwPlaneID has no SetStrPtr id and comes before every pointer; a new pointer has to
            // be added both to this list and to the switch above, in the same position.
            fields.Int(ref dwPlaneID);
            fields.Int(ref spMotionPlot);
            fields.Int(ref spAutoSwitch);
            fields.Int(ref spNextBit);
            fields.Int(ref spPrevBit);
            fields.Int(ref spDestAddr);
            fields.Int(ref spSaveToFile);
            fields.Int(ref spExportFile);
            fields.Int(ref spFileAddr);
            fields.Int(ref spFileFirst);
            fields.Int(ref spRefreshIndex);
            fields.Int(ref spClearIndex);
            fields.Int(ref spDeleteIndex);
            fields.Int(ref spEndIndex);
        }
    }
}
