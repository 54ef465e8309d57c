/*
 * Holds execution data for one SfcUnit: the unit, two integer status lists and an error slot. The
 * lists start empty and the error starts null. The lists are handed out directly, so callers fill
 * them in place, and the explicit interface property exposes the concrete unit as ISfcUnit.
 */
using Draverio.Common;

using Draverio.Common.Collection;

using Draverio.Common.Programs.SFCs;

using Draverio.Common.Programs.SFCs.Analyses;

using Draverio.Common.Programs.SFCs.Analyses2;


using System.Collections.Generic;







namespace Draverio.Core.Programs.SFCs.Analyses2

{
    public class SfcUnitExe : ISfcUnitExe

    {
        private SfcUnit unit;

        private List<int> condstatus;

        private List<int> transtatus;

        private ISfcError error;

        public SfcUnitExe(SfcUnit _unit)
        {
            unit = _unit;
            condstatus = new List<int>();
            transtatus = new List<int>();
            error = null;
        }

        public SfcUnit Unit { get { return unit; } }

        ISfcUnit ISfcUnitExe.Unit { get { return Unit; } }

        public IList<int> CondStatus { get { return condstatus; } }

        public IList<int> TranStatus { get { return transtatus; } }

        public ISfcError Error { get { return error; } set { error = value; } }
    }

}
