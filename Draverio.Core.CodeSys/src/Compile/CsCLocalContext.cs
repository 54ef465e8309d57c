/*
 * Models the virtual stacks of one program unit as numbered 32-bit C slots. The main stack keeps
 * parallel lists of data types and back actions, one entry per slot, and a type wider than 4 bytes
 * takes two entries. The memory stack works the same way but has no back actions. StackIndex and
 * MStackIndex follow the number of entries, and the top methods turn the last entry into a C
 * expression over _stack_N or _mstack_N. StackCount and MStackCount are set from outside and are
 * not changed by pushes or pops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Compile.CodeSys;
using Draverio.Core.CodeSys.Values;

namespace Draverio.Core.CodeSys.Compile
{
    public class CsCLocalContext : ICsCLocalContext
    {
        public CsCLocalContext(IPou _localpou)
        {
            localpou = _localpou;
            stackdatatypes = new List<ICsDataType>();
            stackbackactions = new List<Enum_StlLogicType>();
            mstackdatatypes = new List<ICsDataType>();
            hasroute = false;
        }

        private IPou localpou;

        public IPou LocalPou
        {
            get { return localpou; }
        }

        /// <summary>
        /// WriteLocal declares this many slots, so it must cover the highest StackIndex that is
        /// reached.
        /// </summary>
        private int stackcount;
        public int StackCount
        {
            get { return stackcount; }
            set { stackcount = value; }
        }

        private int stackindex;
        public int StackIndex
        {
            get { return stackindex; }
        }

        private int mstackcount;
        public int MStackCount
        {
            get { return mstackcount; }
            set { mstackcount = value; }
        }

        private int mstackindex;
        public int MStackIndex
        {
            get { return mstackindex; }
        }

        /// <summary>
        /// When true, the builder generates a _stmsg_N flag for each slot, and the signal and
        /// operator code consults those flags.
        /// </summary>
        private bool hasroute;

        public bool HasRoute
        {
            get { return hasroute; }
            set { hasroute = value; }
        }

        private List<ICsDataType> stackdatatypes;

        /// <summary>
        /// Kept parallel to stackdatatypes, index for index, and GetSignal reads it.
        /// </summary>
        private List<Enum_StlLogicType> stackbackactions;

        private List<ICsDataType> mstackdatatypes;

        public string StackPush(ICsDataType datatype)
        {
            return StackPush(datatype, Enum_StlLogicType.STLAN);
        }

        /// <summary>
        /// A null type becomes DTNone. For example, pushing an 8-byte type at index 1 adds entries
        /// 1 and 2, leaves the index at 3 and returns "*((T*)(&amp;_stack_2))", where T is the
        /// type's ToCType.
        /// </summary>
        public string StackPush(ICsDataType datatype, Enum_StlLogicType backaction)
        {
            if (datatype == null)
                datatype = new CsDataType(Enum_CsDataType.DTNone);

            if (datatype.MemoryOccupied > 4)
            {
                stackdatatypes.Add(datatype);
                stackdatatypes.Add(datatype);

                stackbackactions.Add(backaction);
                stackbackactions.Add(backaction);

                stackindex += 2;
            }
            else
            {
                stackdatatypes.Add(datatype);
                stackbackactions.Add(backaction);

                stackindex += 1;
            }

            return GetStackTop();
        }

        /// <summary>
        /// Removes one entry per started 4 bytes of the top type: two entries for an 8-byte type,
        /// one for 1 to 4 bytes, and none when MemoryOccupied is 0. An empty stack returns "1" and
        /// changes nothing.
        /// </summary>
        public string StackPop()
        {
            var s = GetStackTop();
            var d = stackdatatypes.LastOrDefault();

            if (d == null)
                return s;

            for (int i = 0; i < d.MemoryOccupied; i += 4)
            {
                stackdatatypes.RemoveAt(stackdatatypes.Count() - 1);
                stackbackactions.RemoveAt(stackbackactions.Count() - 1);

                stackindex--;
            }

            return s;
        }

        /// <summary>
        /// An empty stack yields the constant "1". Boolean and integer slots are read directly, and
        /// every other type is read through a pointer cast at the last slot.
        /// </summary>
        public string GetStackTop()
        {
            var d = stackdatatypes.LastOrDefault();

            if (d == null)
                return "1";

            if (d.MemoryOccupied > 4)
            {
                return $"*(({d.ToCType()}*)(&_stack_{StackIndex - 1}))";
            }

            if (d.IsBoolean() || d.IsInteger())
            {
                return $"_stack_{StackIndex - 1}";
            }
             
            return $"*(({d.ToCType()}*)(&_stack_{StackIndex - 1}))";
        }

        public string GetStackTopMsg()
        {
            return $"_stmsg_{StackIndex - 1}";
        }

        public ICsDataType GetStackTopDataType()
        {
            return stackdatatypes.LastOrDefault() ?? new CsDataType(Enum_CsDataType.DTNone);
        }

        public string MStackPush(ICsDataType datatype)
        {
            if (datatype == null)
                datatype = new CsDataType(Enum_CsDataType.DTNone);

            if (datatype.MemoryOccupied > 4)
            {
                mstackdatatypes.Add(datatype);
                mstackdatatypes.Add(datatype);
                mstackindex += 2;
            }
            else
            {
                mstackdatatypes.Add(datatype);
                mstackindex += 1;
            }

            return GetMStackTop();
        }

        public string MStackPop()
        {
            var s = GetMStackTop();
            var d = mstackdatatypes.LastOrDefault();

            if (d != null)
            {
                // Removes the entries of the top push only, which undoes the double entry of a
                // wide push.
                for (int i = d.MemoryOccupied > 4 ? 2 : 1; i > 0; i--)
                {
                    mstackdatatypes.RemoveAt(
                        mstackdatatypes.Count() - 1);
                    mstackindex--;
                }
            }

            return s;
        }

        public string GetMStackTop()
        {
            var d = mstackdatatypes.LastOrDefault();

            if (d == null)
                return "1";

            if (d.MemoryOccupied > 4)
            {
                return $"*(({d.ToCType()}*)(&_mstack_{MStackIndex - 1}))";
            }

            if (d.IsBoolean() || d.IsInteger())
            {
                return $"_mstack_{MStackIndex - 1}";
            }

            return $"*(({d.ToCType()}*)(&_mstack_{MStackIndex - 1}))";
        }

        public ICsDataType GetMStackTopDataType()
        {
            return mstackdatatypes.LastOrDefault() ?? new CsDataType(Enum_CsDataType.DTNone);
        }

        /// <summary>
        /// Starts from the top expression and walks the back actions from the last entry down to
        /// index 1, stopping at STLAN. Each STLA appends the slot below it. For example, [STLAN,
        /// STLA, STLA] gives "_stack_2&amp;&amp;_stack_1&amp;&amp;_stack_0". With HasRoute the
        /// chain is wrapped as "(_stmsg_2?_stack_2:(...))".
        /// </summary>
        public string GetSignal()
        {
            StringBuilder sb = new StringBuilder(GetStackTop());

            for (int i = stackbackactions.Count() - 1; i > 0; i--)
            {
                if (stackbackactions[i] == Enum_StlLogicType.STLAN)
                    break;

                if (stackbackactions[i] == Enum_StlLogicType.STLA)
                    sb.Append($"&&_stack_{i - 1}");
            }

            if (!HasRoute)
                return sb.ToString();

            return $"({GetStackTopMsg()}?{GetStackTop()}:({sb.ToString()}))";
        }
    }
}
