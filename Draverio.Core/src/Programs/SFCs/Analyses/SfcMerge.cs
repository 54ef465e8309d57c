/*
 * Generates C code for merges into a target unit. SfcMergeGroup keeps the group's target and an
 * ordered list of SfcMerge children, and its ToCSimu and ToCFinal both go through _ToCCode with a
 * flag that each child uses to pick its target's simulation or final code. Each SfcMerge ANDs the
 * SBit of every source unit into _stl_signal. When the signal holds, it emits its own target's
 * code, sets the SBit of the group's target, and marks every source in the _stlrst reset bitmask.
 */
using System;

using System.Collections.Generic;

using System.Linq;




using Draverio.Common;

using Draverio.Common.Collection;

using Draverio.Common.Compile;

using Draverio.Common.Programs;

using Draverio.Common.Programs.SFCs;

using Draverio.Common.Programs.SFCs.Analyses;



namespace Draverio.Core.Programs.SFCs.Analyses

{
    public class SfcMergeGroup : ISfcMergeGroup

    {
        private ISfcUnit to;

        private List<SfcMerge> children;

        private ISfcError error;

        public SfcMergeGroup(ISfcUnit _to)
        {
            to = _to;
            children = new List<SfcMerge>();
        }

        public ISfcUnit To { get { return to; } set { to = value; } }

        public IList<SfcMerge> Children { get { return children; } }

        public ISfcError Error { get { return error; } set { error = value; } }

        public int Count { get { return children.Count(); } }

        /// <summary>
        /// An id out of range returns null instead of throwing.
        /// </summary>
        public ISfcMerge this[int id] { get { return id >= 0 && id < Count ? children[id] : null; } }

        public void ToCSimu(ICCodeBuilder cb)
        {
            _ToCCode(cb, true);
        }

        public void ToCFinal(ICCodeBuilder cb)
        {
            _ToCCode(cb, false);
        }

        /// <summary>
        /// Children are emitted in list order, so the order of Children is the order of the
        /// generated code.
        /// </summary>
        protected void _ToCCode(ICCodeBuilder cb, bool issimu)
        {
            for(int c = 0; c < Count; c++)
            {
                children[c].ToCCode(cb, issimu);
            }
        }

    }

    public class SfcMerge : ISfcMerge

    {
        /// <summary>
        /// The group's To decides which SBit gets set on activation, while this merge's own To is
        /// the unit whose code is emitted.
        /// </summary>
        private SfcMergeGroup parent;

        private Enum_SfcMerge e;

        private ISfcUnit to;

        private List<ISfcUnit> froms;

        public SfcMerge(SfcMergeGroup _parent, Enum_SfcMerge _e, ISfcUnit _to)
        {
            parent = _parent;
            e = _e;
            to = _to;
            froms = new List<ISfcUnit>();
        }

        public SfcMergeGroup Parent { get { return parent; } }

        ISfcMergeGroup ISfcMerge.Parent { get { return Parent; } }

        public Enum_SfcMerge E { get { return e; } set { e = value; } }

        public ISfcUnit To { get { return to; } set { to = value; } }

        public IList<ISfcUnit> Froms { get { return froms; } }

        public int Count { get { return froms.Count(); } }

        public ISfcUnit this[int id] { get { return id >= 0 && id < Count ? froms[id] : null; } }

        public void ToCCode(ICCodeBuilder cb, bool issimu)
        {
            switch(e)
            {
                case Enum_SfcMerge.ERROR: break;
                // ZERO and NOCLEAR produce identical code. ERROR, and any kind not listed, emits
                // nothing.
                case Enum_SfcMerge.ZERO: case Enum_SfcMerge.NOCLEAR:
                    // The signal starts at 1, so a merge with no sources still passes. Each source
                    // then adds one more AND with its step bit, SBit[Arg0].
                    cb.Set("_stl_signal", "1");
                    foreach (ISfcUnit f in froms)
                        cb.Set("_stl_signal", string.Format("(_stl_signal&&SBit[{0}])", f.Arg0));
                    cb.Enter(Enum_ICLevelContext.If, "_stl_signal");
                    {
                        if (issimu) to.ToCSimu(cb);
                        else to.ToCFinal(cb);
                    }
                    cb.Leave();
                    // A second If on the same signal runs after the target's code, so setting the
                    // target bit and resetting the sources always follows that code.
                    cb.Enter(Enum_ICLevelContext.If, "_stl_signal");
                    {
                        // An End target has no step bit to set.
                        if (parent.To.Type.E != Enum_SfcType.End)
                            cb.Set(string.Format("SBit[{0}]", parent.To.Arg0), "1");
                        // Marks source Arg0 in a 32-bit-word bitmask: word Arg0>>5, bit Arg0&31.
                        // For example, Arg0 37 sets bit 5 of _stlrst[1].
                        foreach (ISfcUnit f in froms)
                            cb.WriteLine("_stlrst[({0})>>5] |= 1<<(({0})&31);", f.Arg0);
                    }
                    cb.Leave();
                    break;
            }
        }

    }

}
