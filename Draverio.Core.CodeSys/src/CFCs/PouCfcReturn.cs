/*
 * A CFC return element holding one input argument where a route ends. Route reads and writes that
 * argument's route, and GetArguments yields only that argument. Clone makes a new return in the
 * same chart and copies the data into it through Load.
 */
using System.Collections.Generic;
using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Programs;
using Draverio.Common.Programs.CodeSys.CFCs;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.CodeSys;

namespace Draverio.Core.CodeSys.CFCs
{
    public class PouCfcReturn : PouCfcObject, IPouCfcReturn
    {
        protected PouCfcArgument _routetarget;
        public PouCfcReturn(PouCfc _cfc) : base(_cfc, Enum_PouCfcObject.Return) {
            // Created as an input so that routes can end here.
            this._routetarget = new PouCfcArgument(this) { IsInput = true };
        }
        #region IPouCfcReturn Members
        public PouCfcArgument RouteTarget { get { return this._routetarget; } }
        IPouCfcArgument IPouCfcReturn.RouteTarget { get { return this.RouteTarget; } }
        public IPouCfcRoute Route { get { return this._routetarget.Route; } set { this._routetarget.Route = value; } }
        #endregion
        #region PouCfcObject Members
        public override PouCfcObject Clone() {
            var _newone = new PouCfcReturn(this.cfc);
            _newone.Load(this);
            return _newone;
        }
        #endregion
        #region IPouCfcArgument Members
        public override IEnumerable<IPouCfcArgument> GetArguments() {
            yield return this._routetarget;
            yield break;
        }
        #endregion
    }
}
