using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadExs.EPLSRs;

namespace Draverio.Core.Programs.Ladders.LadExs.PLSRs
{
    /// <summary>
    /// The phases (acceleration time, frequency, pulse count) of a function marked [PLSRParams]:
    /// the same table as EPLSRParams, edited in PLSRParamsView.
    /// </summary>
    public class PLSRParams : EPLSRParams, ILadEx
    {
        public PLSRParams(ILadUnit _parent) : base(_parent) { }

        protected override string AttrName { get { return "PLSRParams"; } }

        public new ILadEx Clone(ILadUnit _parent)
        {
            var ret = new PLSRParams(_parent);
            ret.Load(this);
            return ret;
        }
        public new ILadExView CreateView() { return new PLSRParamsView(); }
        public new bool CanEdit(ILadExView view) { return view is PLSRParamsView; }
    }
}
