/*
 * Fixed record of a probe sent from a grid cell, made by ISfc.Shooter: the direction, the unit it
 * reached, and the coordinates where it stopped, all set once by the constructor.
 */
using Draverio.Common;

using Draverio.Common.Programs.SFCs;

using Draverio.Common.Programs.SFCs.Analyses;



namespace Draverio.Core.Programs.SFCs.Analyses

{
    public class SfcShooter : ISfcShooter

    {
        private Enum_ISfcDirect direct;

        private ISfcUnit start;

        private int x;

        private int y;

        public SfcShooter(Enum_ISfcDirect _direct, ISfcUnit _start, int _x, int _y)
        {
            direct = _direct;
            start = _start;
            x = _x;
            y = _y;
        }

        public Enum_ISfcDirect Direct { get { return direct; } }

        public ISfcUnit Start { get { return start; } }

        public int X { get { return x; } }

        public int Y { get { return y; } }

    }

}
