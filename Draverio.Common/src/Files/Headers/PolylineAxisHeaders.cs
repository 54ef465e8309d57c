/*
 * Holds the PolylineAxis section header: six string slot fields after the base header fields.
 * SetStrPtr fills them by slot id, and Exchange passes them to FileHeaderFields in the same order
 * as the ids. Its lowest supported version is 0.0.0.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The PolylineAxis section header.
    /// </summary>
    public class PolylineAxisHeader : FileHeaderBase
    {
        /// <summary>
        /// Each slot holds -1 until SetStrPtr or Exchange sets it.
        /// </summary>
        public int spPulse = -1;
        public int spDirect = -1;
        public int spWeight = -1;
        public int spPosLim = -1;
        public int spNegLim = -1;
        public int spInterval = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.PolylineAxis;
        public override IFileHeader Create() { return new PolylineAxisHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        public override void SetStrPtr(int id, int sp)
        {
            // Ids 0 to 5 follow the exchange order below, so id 3, for example, fills spPosLim,
            // the fourth int; any other id goes to the base class.
            switch (id)
            {
                case 0: spPulse = sp; break;
                case 1: spDirect = sp; break;
                case 2: spWeight = sp; break;
                case 3: spPosLim = sp; break;
                case 4: spNegLim = sp; break;
                case 5: spInterval = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref spPulse);
            fields.Int(ref spDirect);
            fields.Int(ref spWeight);
            fields.Int(ref spPosLim);
            fields.Int(ref spNegLim);
            fields.Int(ref spInterval);
        }
    }
}
