/*
 * Groups SFC branches by their source unit, turns them into C code, and reports analysis errors. A
 * group holds one source unit and a list of branches. When it emits code, it opens an if-block on
 * that unit's SBit entry, lets each branch write its code inside the block, then closes it. Each
 * branch writes its own source unit's code. Then, inside an if on _stl_signal, it sets SBit to 1
 * for its targets and sets the group's source bit in _stlrst. An error records a kind, a chart and
 * a grid point, and maps the kind to a resource string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Programs.SFCs.Analyses
{
    public class SfcBranchGroup : Common.Programs.SFCs.Analyses.ISfcBranchGroup, Common.Collection.IQList<Common.Programs.SFCs.Analyses.ISfcBranch>, Common.Programs.SFCs.Analyses.ISfcCodeMaker
    {
        //-------------------

        private Common.Programs.SFCs.ISfcUnit from;
        /// <summary>
        /// Children returns this same list, so callers fill it directly, and its order is the order
        /// in which branch code is emitted.
        /// </summary>
        private List<SfcBranch> children;

        /// <summary>
        /// The group only stores and returns this value; none of its code reads it.
        /// </summary>
        private Common.Programs.SFCs.Analyses.ISfcError error;

        //-------------------

        public SfcBranchGroup(Common.Programs.SFCs.ISfcUnit _from)
        {
            from = _from;
            children = new List<SfcBranch>();
        }

        public Common.Programs.SFCs.ISfcUnit From
        {
            get { return from; }
            set { from = value; }
        }

        public IList<SfcBranch> Children
        {
            get { return children; }
        }

        public Common.Programs.SFCs.Analyses.ISfcError Error
        {
            get { return error; }
            set { error = value; }
        }

        //--------------

        public int Count
        {
            // LINQ Count() on a List gives the same result as the list's Count property.
            get { return children.Count(); }
        }

        public Common.Programs.SFCs.Analyses.ISfcBranch this[int id]
        {
            get
            {
                // An index out of range gives null instead of an exception, for example -1, or any
                // id equal to or above Count.
                if (id < 0 || id >= Count) return null;
                return children[id];
            }
        }

        public void ToCSimu(Common.Compile.ICCodeBuilder cb)
        {
            _ToCCode(cb, true);
        }

        public void ToCFinal(Common.Compile.ICCodeBuilder cb)
        {
            _ToCCode(cb, false);
        }

        /// <summary>
        /// issimu picks which method each branch calls on its source unit: true for ToCSimu, false
        /// for ToCFinal. This is how ToCSimu and ToCFinal differ.
        /// </summary>
        protected void _ToCCode(Common.Compile.ICCodeBuilder cb, bool issimu)
        {
            // Every child's code is emitted inside this if, so it runs only while the group's
            // source bit SBit[from.Arg0] is set. from must not be null here.
            cb.Enter(Common.Compile.Enum_ICLevelContext.If, string.Format("SBit[{0}]", from.Arg0));
            for (int i = 0; i < children.Count(); i++)
            {
                children[i].ToCCode(cb, issimu);
            }
            cb.Leave();
        }
    }








    public class SfcBranch : Common.Programs.SFCs.Analyses.ISfcBranch, Common.Collection.IQList<Common.Programs.SFCs.ISfcUnit>
    {
        //-------------------

        private SfcBranchGroup parent;
        /// <summary>
        /// This kind decides whether ToCCode writes anything at all.
        /// </summary>
        private Common.Programs.SFCs.Analyses.Enum_SfcBranch e;

        private Common.Programs.SFCs.ISfcUnit from;
        private List<Common.Programs.SFCs.ISfcUnit> tos;

        //-------------------

        public SfcBranch(SfcBranchGroup _parent, Common.Programs.SFCs.Analyses.Enum_SfcBranch _e, Common.Programs.SFCs.ISfcUnit _from)
        {
            parent = _parent;
            e = _e;
            from = _from;
            tos = new List<Common.Programs.SFCs.ISfcUnit>();
        }

        public SfcBranchGroup Parent
        {
            get { return parent; }
        }

        Common.Programs.SFCs.Analyses.ISfcBranchGroup Common.Programs.SFCs.Analyses.ISfcBranch.Parent
        {
            get { return Parent; }
        }

        public Common.Programs.SFCs.Analyses.Enum_SfcBranch E
        {
            get { return e; }
            set { e = value; }
        }

        public Common.Programs.SFCs.ISfcUnit From
        {
            get { return from; }
            set { from = value; }
        }

        public IList<Common.Programs.SFCs.ISfcUnit> Tos
        {
            get { return tos; }
        }
        //---------------

        public int Count
        {
            get { return tos.Count(); }
        }

        public Common.Programs.SFCs.ISfcUnit this[int id]
        {
            get
            {
                if (id < 0 || id >= Count) return null;
                return tos[id];
            }
        }


        public void ToCCode(Common.Compile.ICCodeBuilder cb, bool issimu)
        {
            switch (e)
            {
                // Only Loop_Close and Open emit code; any other kind leaves the builder untouched.
                case Common.Programs.SFCs.Analyses.Enum_SfcBranch.Loop_Close:
                case Common.Programs.SFCs.Analyses.Enum_SfcBranch.Open:
                    if (issimu) from.ToCSimu(cb);
                    else from.ToCFinal(cb);


                    // The target writes below are conditioned on _stl_signal and come after the
                    // source unit's code inside the same if-block.
                    cb.Enter(Common.Compile.Enum_ICLevelContext.If, "_stl_signal");
                    /// 実现输出量

                    foreach (Common.Programs.SFCs.ISfcUnit i in tos)
                    {
                        switch (i.Type.E)
                        {
                            // A target of type End gets no SBit write; a target of any other type
                            // gets SBit[Arg0] set to 1.
                            case Common.Programs.SFCs.Enum_SfcType.End:
                                break;
                            case Common.Programs.SFCs.Enum_SfcType.Step:
                                cb.Set(string.Format("SBit[{0}]", i.Arg0), "1");
                                break;
                            default:
                                cb.Set(string.Format("SBit[{0}]", i.Arg0), "1");
                                break;
                        }
                    }
                    // Sets one bit in an array of 32-bit words, using the group's source unit
                    // rather than this branch's. For example, Arg0 = 37 gives word 37>>5 = 1 and
                    // bit 37&31 = 5.
                    cb.WriteLine("_stlrst[({0})>>5] |= 1<<(({0})&31);", parent.From.Arg0);

                    cb.Leave();
                    break;
            }
        }

    }
    public class SfcError : Common.Programs.SFCs.Analyses.ISfcError, IDisposable
    {
        //-------------------

        private Common.Programs.SFCs.Analyses.Enum_SfcError e;
        private Common.Programs.SFCs.ISfc sfc;
        private Common.Programs.SFCs.ISfcPoint point;

        public SfcError(Common.Programs.SFCs.Analyses.Enum_SfcError _e, Common.Programs.SFCs.ISfc _sfc, Common.Programs.SFCs.ISfcPoint _point)
        {
            e = _e;
            sfc = _sfc;
            point = _point;
        }


        /// <summary>
        /// Only the chart reference is dropped; the kind and point stay readable.
        /// </summary>
        public void Dispose()
        {
            sfc = null;
        }

        public override string ToString()
        {
            // Each known kind maps to its own string in the Resources class.
            switch (e)
            {
                case Common.Programs.SFCs.Analyses.Enum_SfcError.ConnectionInvalid:
                    return Common.Properties.Resources.SfcError_ConnectionInvalid;
                case Common.Programs.SFCs.Analyses.Enum_SfcError.ConnectionMissed:
                    return Common.Properties.Resources.SfcError_ConnectionMissed;
                case Common.Programs.SFCs.Analyses.Enum_SfcError.OccupiedInvalid:
                    return Common.Properties.Resources.SfcError_OccupiedInvalid;
                case Common.Programs.SFCs.Analyses.Enum_SfcError.Unknown:
                    return Common.Properties.Resources.SfcError_Unknown;
                default:
                    // An unmapped kind falls back to object.ToString, which returns the type name.
                    return base.ToString();
            }
        }

        public Common.Programs.SFCs.Analyses.Enum_SfcError E
        {
            get { return e; }
        }


        public Common.Programs.SFCs.ISfc Sfc { get { return sfc; } }
        public Common.Programs.SFCs.ISfcPoint Point { get { return point; } }
        /// <summary>
        /// The unit is looked up again in the chart at the point's X and Y on every access.
        /// </summary>
        public Common.Programs.SFCs.ISfcUnit Unit { get { return sfc[point.X, point.Y]; } }
    }
}
