/*
 * Extends the EPLSR phase parameters with a pulse direction. Setting the direction raises a change
 * notification and then refreshes the tendencies. Copying, saving and loading each run the base
 * step first and then handle the direction.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadExs.EPLSRs;
using System.IO;

namespace Draverio.Core.Programs.Ladders.LadExs.PTOs
{
    /// <summary>
    /// The phases of a function marked [PTOParams], with the pulse direction (0 positive, 1
    /// negative), edited in PTOParamsView.
    /// </summary>
    public class PTOParams : EPLSRParams, ILadEx
    {
        private int direction;

        public PTOParams(ILadUnit _parent) : base(_parent) { }

        protected override string AttrName { get { return "PTOParams"; } }

        public int Direction
        {
            get { return direction; }
            set { direction = value; IvProp(nameof(Direction)); UpdateTendencies(); }
        }

        /// <summary>
        /// These members hide the base ones with new, so a call through an EPLSRParams reference
        /// reaches the base version; because ILadEx is listed again, calls through that interface
        /// map to these members wherever the signatures match.
        /// </summary>
        public new ILadEx Clone(ILadUnit _parent)
        {
            var ret = new PTOParams(_parent);
            ret.Load(this);
            return ret;
        }
        public new void Load(ILadEx _that)
        {
            base.Load(_that);
            if (_that is PTOParams that) Direction = that.Direction;
        }
        public new void Save(BinaryWriter bw)
        {
            base.Save(bw);
            bw.Write(direction);
        }
        public new void Load(BinaryReader br)
        {
            base.Load(br);
            // The direction is read after the base fields, as a 32-bit integer, matching the order
            // Save writes them.
            Direction = br.ReadInt32();
        }
        public new ILadExView CreateView() { return new PTOParamsView(); }
        public new bool CanEdit(ILadExView view) { return view is PTOParamsView; }
    }
}
