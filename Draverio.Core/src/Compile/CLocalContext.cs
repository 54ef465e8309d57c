/*
 * Holds compile state for one local scope: stack, MStack and For counters with their indices,
 * McIndex, a route flag, five STL string slots plus StlEndIndex, the StackLoads and StackCalcs
 * lists, and the Externs and ExternAttachs sets. The constructor calls Reset, so a new instance
 * and a reset one start from the same state. Clone relies on that: it constructs a fresh context
 * and then overwrites the fields it lists with values from the source.
 */
using Draverio.Common.Compile;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Compile
{
    public class CLocalContext : ICLocalContext, IDisposable
    {
        private int stackcount;
        private int stackindex;

        private List<IStlUnit> stackloads;
        private List<Enum_StlLogicType> stackcalcs;

        private int mstackcount;
        private int mstackindex;

        private int forcount;
        private int mcindex;
        private int forindex;

        private bool hasroute;

        public CLocalContext()
        {
            this.Reset();
        }

        public void Dispose()
        {
            
        }
        public int StackCount { get { return this.stackcount; } set { this.stackcount = value; } }
        public int StackIndex { get { return this.stackindex; } 
            set { this.stackindex = value; var a = this.stackindex; } }
        public IList<IStlUnit> StackLoads { get { return this.stackloads; } }
        public IList<Enum_StlLogicType> StackCalcs { get { return this.stackcalcs; } }

        public int MStackCount { get { return this.mstackcount; } set { this.mstackcount = value; } }
        public int MStackIndex { get { return this.mstackindex; } set { this.mstackindex = value; } }

        public int ForCount { get { return this.forcount; } set { this.forcount = value; } }
        public int McIndex { get { return this.mcindex; } set { this.mcindex = value; } }
        public int ForIndex { get { return this.forindex; } set { this.forindex = value; } }

        public bool HasRoute { get { return this.hasroute; } set { this.hasroute = value; } }

        private string stlvalue;
        public string StlValue { get { return this.stlvalue; } set { this.stlvalue = value; } }

        private string stlindex;
        public string StlIndex { get { return this.stlindex; } set { this.stlindex = value; } }

        private string stlend;
        public string StlEnd { get { return this.stlend; } set { this.stlend = value; } }

        private string stlglobal;
        public string StlGlobal { get { return this.stlglobal; } set { this.stlglobal = value; } }

        private string stldownedge;
        public string StlDownEdge { get { return this.stldownedge; } set { this.stldownedge = value; } }

        private int stlendindex;
        public int StlEndIndex { get { return this.stlendindex; } set { this.stlendindex = value; } }

        private HashSet<ILadUnitCType> externs;
        public HashSet<ILadUnitCType> Externs { get { return this.externs; } }

        private HashSet<ILadUnitCType> externattachs;
        public HashSet<ILadUnitCType> ExternAttachs { get { return this.externattachs; } }

        /// <summary>
        /// Reset allocates new lists and sets instead of clearing the old ones, so a collection
        /// obtained earlier through StackLoads, StackCalcs, Externs or ExternAttachs keeps its
        /// contents and is no longer the one this context uses.
        /// </summary>
        public void Reset()
        {
            this.stackcount = 0;
            this.stackindex = 0;
            this.stackloads = new List<IStlUnit>();
            this.stackcalcs = new List<Enum_StlLogicType>();

            this.mstackcount = 0;
            this.mstackindex = 0;

            this.forcount = 0;
            this.forindex = 0;

            this.hasroute = false;

            // The STL string slots return to null, so code reading them after Reset gets null
            // until a value is assigned.
            this.stlvalue = null;
            this.stlindex = null;
            this.stlend = null;
            this.stlglobal = null;
            this.stldownedge = null;
            this.stlendindex = 0;
            
            this.externs = new HashSet<ILadUnitCType>();
            this.externattachs = new HashSet<ILadUnitCType>();
        }

        public ICLocalContext Clone()
        {
            // The object initializer runs after the constructor's Reset, so any field it does not
            // set keeps its Reset value; the private lists and sets can be assigned directly
            // because the initializer is inside the class.
            return new CLocalContext
            {
                StackCount = this.StackCount,
                StackIndex = this.StackIndex,
                stackcalcs = this.stackcalcs.ToList(),
                MStackCount = this.MStackCount,
                MStackIndex = this.MStackIndex,
                ForCount = this.ForCount,
                ForIndex = this.ForIndex,
                HasRoute = this.HasRoute,
                StlValue = this.StlValue,
                StlIndex = this.StlIndex,
                StlEnd = this.StlEnd,
                StlGlobal = this.StlGlobal,
                StlDownEdge = this.StlDownEdge,
                StlEndIndex = this.StlEndIndex,
                externs = new HashSet<ILadUnitCType>(this.externs),
                externattachs = new HashSet<ILadUnitCType>(this.externattachs)
            };
        }
    }
}
