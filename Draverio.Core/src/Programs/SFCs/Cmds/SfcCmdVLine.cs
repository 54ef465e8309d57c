/*
 * Places a vertical line of one unit type in column x, from row y0 through row y1 inclusive. It
 * does this only when the chart's vertical analyzer accepts the insert.
 */
namespace Draverio.Core.Programs.SFCs.Cmds
{
    public class SfcCmdVLine : SfcCmd
    {
        //----

        private Common.Programs.SFCs.ISfcType linetype;
        private int y0;
        private int y1;
        private int x;

        //----

        public SfcCmdVLine(Sfc _sfc, Common.Programs.SFCs.ISfcType _linetype, int _y0, int _y1, int _x) : base(_sfc)
        {
            linetype = _linetype;
            y0 = _y0;
            y1 = _y1;
            x = _x;
        }

        public Common.Programs.SFCs.ISfcType LineType
        {
            get { return linetype; }
        }
        public int Y0
        {
            get { return y0; }
        }

        public int Y1
        {
            get { return y1; }
        }

        public int X
        {
            get { return x; }
        }


        public override Common.Programs.SFCs.ISfcCmd Redo()
        {
            Common.Programs.SFCs.Analyses.ISfcContext c = parent.VerticalAnalyzer(x, y0, y1).AssertInsert(linetype);
            // When the analyzer rejects the insert, the result of base.Redo is returned and no
            // units are created.
            if (!c.IsValid) return base.Redo();

            SfcCmdOccupy o = new SfcCmdOccupy(parent, x, x, y0, y1);
            // The range is inclusive, so y0 = 2 and y1 = 4 add three units. If y0 is greater than
            // y1, no units are added.
            for (int y = y0; y <= y1; y++)
            {
                // linetype must actually be an SfcType, or the cast throws InvalidCastException.
                SfcUnit u = new SfcUnit(parent, (SfcType)linetype) { X = x, Y = y };
                o.Add(u);
            }
            return o.Redo();
        }

        public override Common.Programs.SFCs.ISfcCmd Undo()
        {
            return base.Undo();
        }
    }
}
