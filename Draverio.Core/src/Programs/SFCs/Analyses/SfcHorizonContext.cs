/*
 * Holds the result of checking one horizontal line: the constructor copies the row Y and the
 * column span X0 to X1 from an ISfcHorizonAnalyzer, then starts with empty point and unit lists
 * that callers fill in place through the IList properties. GetStruct sorts the line by how many
 * points sit above and below it, IsValid combines that with the context kind and any recorded
 * error, and IsStepToTran turns the line type plus that shape into a direction flag. A new context
 * counts as invalid until its lists are filled into one of the two accepted shapes.
 */
using System;

using System.Collections.Generic;

using System.Linq;




using Draverio.Common;

using Draverio.Common.Programs;

using Draverio.Common.Programs.SFCs;

using Draverio.Common.Programs.SFCs.Analyses;



namespace Draverio.Core.Programs.SFCs.Analyses

{
    public class SfcHorizonContext : ISfcHorizonContext

    {
        private Enum_SfcHorizonContext e;

        private int y;

        private int x0;

        private int x1;

        private List<ISfcPoint> ups;

        private List<ISfcPoint> downs;

        private List<ISfcUnit> upunits;

        private List<ISfcUnit> downunits;

        private ISfcError error;

        /// <summary>
        /// Only the row and span are copied from the analyzer, so later changes to the analyzer are
        /// not seen here; X0 and X1 can still be reset through their setters.
        /// </summary>
        public SfcHorizonContext(ISfcHorizonAnalyzer _ana, Enum_SfcHorizonContext _e)
        {
            e = _e;
            y = _ana.Y;
            x0 = _ana.X0;
            x1 = _ana.X1;
            ups = new List<ISfcPoint>();
            downs = new List<ISfcPoint>();
            upunits = new List<ISfcUnit>();
            downunits = new List<ISfcUnit>();
            error = null;
        }

        public Enum_SfcHorizonContext E { get { return e; } }

        public int Y { get { return y; } }

        public int X0 { get { return x0; } set { x0 = value; } }

        public int X1 { get { return x1; } set { x1 = value; } }

        public IList<ISfcPoint> Ups { get { return ups; } }

        public IList<ISfcPoint> Downs { get { return downs; } }

        public IList<ISfcUnit> UpUnits { get { return upunits; } }

        public IList<ISfcUnit> DownUnits { get { return downunits; } }

        public ISfcError Error { get { return error; } set { error = value; } }

        /// <summary>
        /// Fails in three ways: an Invalid kind, a recorded error, or a point count that GetStruct
        /// rejects.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if (e == Enum_SfcHorizonContext.Invalid) return false;
                if (error != null) return false;
                if (GetStruct() == Enum_SfcHorizonStruct.Invalid) return false;
                return true;
            }
        }

        /// <summary>
        /// Exactly one upper point with two or more lower points gives OneMulti, and two or more
        /// upper points with exactly one lower point gives MultiOne. For example, 1 up and 3 down
        /// is OneMulti, while 1 and 1, 2 and 2, or empty lists all give Invalid.
        /// </summary>
        public Enum_SfcHorizonStruct GetStruct()
        {
            if(ups.Count() == 1 && downs.Count() > 1)
            {
                return Enum_SfcHorizonStruct.OneMulti;
            }
            if(ups.Count() > 1 &&downs.Count() == 1)
            {
                return Enum_SfcHorizonStruct.MultiOne;
            }
            return Enum_SfcHorizonStruct.Invalid;
        }

        /// <summary>
        /// HLine1 answers true only for a OneMulti shape, and HLine2 only for a MultiOne shape. Any
        /// other line type, or an Invalid shape, falls through to false.
        /// </summary>
        public bool IsStepToTran(ISfcType linetype)
        {
            switch(linetype.E)
            {
                case Enum_SfcType.HLine1:
                    if (GetStruct() == Enum_SfcHorizonStruct.OneMulti) return true;
                    if (GetStruct() == Enum_SfcHorizonStruct.MultiOne) return false;
                    break;
                case Enum_SfcType.HLine2:
                    if (GetStruct() == Enum_SfcHorizonStruct.OneMulti) return false;
                    if (GetStruct() == Enum_SfcHorizonStruct.MultiOne) return true;
                    break;
            }
            return false;
        }

    }

}
