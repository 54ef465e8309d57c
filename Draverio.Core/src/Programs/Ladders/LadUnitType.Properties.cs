/*
 * Exposes the properties of one ladder unit type, keyed by its enum value `e`: layout, shape,
 * outline, simulation and final C types, default size, and the lists of value types, EAs, ranges
 * and default arguments. Description text is looked up from `App.LS` using the outline and name.
 * Fixed sets of enum values decide the label, Modbus-virtual and key-id answers. Value types can
 * be read by bounds-checked index through `IQList`. The STL and FBD counterpart types are set by
 * `V3Initialize` or `V3GetReal`, and whichever ran last decides what `StlType` and `FbdType`
 * return.
 */
namespace Draverio.Core.Programs.Ladders
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common;
    using Common.Collection;
    using Common.Programs.Ladders;
    using Common.Langs;
    using Common.Programs.STLs;
    using Common.Programs.FBDs;
    using Core.Programs.Ladders.LadUnits;
    using Core.Programs.STLs;
    using Core.Programs.FBDs;

    public partial class LadUnitType : ILadUnitType, IQList<ILadValType>
    {
        /// <summary>
        /// The hash depends only on `e`, so types with the same enum value hash alike; an enum
        /// value of 2 would give 2 * 1248 + 617 = 3113.
        /// </summary>
        public override int GetHashCode() { return (int)e * 1248 + 617; }

        public bool IsUsed
        {
            get { return isused;}
            set { isused = value; }
        }
        public Enum_ILadUnitType E
        { get { return e; } }

        public ILadUnitOutline Outline
        {
            get { return outline; }
            set { outline = value; }
        }

        public ILadUnitShape Shape
        {
            get { return shape; }
            set { shape = value; }
        }

        public Enum_ILadUnitParamsLayout ParamsLayout
        {
            get { return paramslayout; }
            set { paramslayout = value; }
        }

        public LadUnitCType CTypeSimu
        {
            get { return ctypesimu; }
            set { ctypesimu = value; }
        }
        /// <summary>
        /// The interface setter casts to `LadUnitCType`, so assigning a different `ILadUnitCType`
        /// implementation throws `InvalidCastException`.
        /// </summary>
        ILadUnitCType ILadUnitType.CTypeSimu
        {
            get { return CTypeSimu; }
            set { CTypeSimu = (LadUnitCType)value; }
        }

        public LadUnitCType CTypeFinal
        {
            get { return ctypefinal; }
            set { ctypefinal = value; }
        }
        ILadUnitCType ILadUnitType.CTypeFinal
        {
            get { return CTypeFinal; }
            set { CTypeFinal = (LadUnitCType)value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string OName
        {
            get { return oname; }
            set { oname = value; }
        }

        /// <summary>
        /// The resource key is built from `Outline.E` and `Name`, so a null `Outline` throws here
        /// rather than returning missing text.
        /// </summary>
        public LangText Description { get { return App.LS[$"Lad.{this.Outline.E}.{this.Name}"]; } }
        /// <summary>
        /// Through the interface, a missing text becomes an empty string, and assignments are
        /// silently ignored.
        /// </summary>
        string ILadUnitType.Description { get { return this.Description?.ToString() ?? string.Empty; } set { } }

        /// <summary>
        /// Uses the same key as `Description` with a ".Detail" suffix.
        /// </summary>
        public LangText Detail { get { return App.LS[$"Lad.{this.Outline.E}.{this.Name}.Detail"]; } }
        string ILadUnitType.Detail { get { return Detail?.ToString() ?? string.Empty; } set{ } }

        /// <summary>
        /// Only these five enum values count as labels; every other type returns false.
        /// </summary>
        public bool IsLabel
        {
            get 
            {
                switch (this.e)
                {
                    case Enum_ILadUnitType.LADEspP:
                    case Enum_ILadUnitType.LADEspN:
                    case Enum_ILadUnitType.LADVspC:
                    case Enum_ILadUnitType.LADDspC:
                    case Enum_ILadUnitType.LADLspC:
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// True only for the nine Modbus virtual variants listed.
        /// </summary>
        public bool IsModbusVirtual
        {
            get
            {
                switch (this.e)
                {
                    case Enum_ILadUnitType.LADModbusVirtual:
                    case Enum_ILadUnitType.LADModbusVirtualD:
                    case Enum_ILadUnitType.LADModbusVirtualW:
                    case Enum_ILadUnitType.LADModbusVirtualT:
                    case Enum_ILadUnitType.LADModbusVirtualC:
                    case Enum_ILadUnitType.LADModbusVirtualL:
                    case Enum_ILadUnitType.LADModbusVirtualX:
                    case Enum_ILadUnitType.LADModbusVirtualY:
                    case Enum_ILadUnitType.LADModbusVirtualM:
                        return true;
                }
                return false;
            }
        }


        public bool CanRisingEdge
        {
            get { return canrisingedge; }
            set { canrisingedge = value; }
        }

        public int DefaultWidth
        {
            get { return defaultwidth; }
            set { defaultwidth = value; }
        }

        public int DefaultHeight
        {
            get { return defaultheight; }
            set { defaultheight = value; }
        }

        /// <summary>
        /// Returns the backing list itself, so callers that add or remove entries change this
        /// type's value types directly.
        /// </summary>
        public IList<LadValType> Vals { get { return vals; } }

        public IList<LadEAType> EAs { get { return eas; } }

        public IList<LadValRangeInfo> Ranges { get { return ranges; } }
        /// <summary>
        /// Read-only enumerable view over the same range list.
        /// </summary>
        IEnumerable<ILadValRangeInfo> ILadUnitType.Ranges { get { return Ranges; } }

        public IList<ILadUnitDefaultArgument> DefArgs { get { return defargs; } }

        /// <summary>
        /// The four listed types yield key id 0; all others yield -1.
        /// </summary>
        public int KeyId
        {
            get
            {
                switch (this.e)
                {
                    case Enum_ILadUnitType.LADPsb: return 0;
                    case Enum_ILadUnitType.LADPsbb: return 0;
                    case Enum_ILadUnitType.LADPsbB: return 0;
                    case Enum_ILadUnitType.LADEntrust: return 0;
                }
                return -1;
            }
        }

        public IStlUnitType StlType
        {
            get { return stltype; }
        }

        public IFbdUnitType FbdType
        {
            get { return fbdtype; }
        }

        public ILadExView ExView
        {
            get { return exview; }
        }

        public string HelpUrl
        {
            get { return helpurl; }
        }


        /// <summary>
        /// Counts the same list the indexer reads, so valid indexes run from 0 to `Count` - 1.
        /// </summary>
        public int Count
        {
            get { return this.vals.Count(); }
        }
        public ILadValType this[int id]
        {
            get
            {
                // An out-of-range index yields null instead of throwing, so callers must check the
                // result.
                if (id < 0 || id >= this.vals.Count()) return null;
                return this.vals[id];
            }
        }

        public int CountEA { get { return this.eas.Count(); } }
        public ILadEAType GetEA(int id)
        {
            // Same bounds rule as the value indexer: out-of-range ids return null.
            if (id < 0 || id >= this.eas.Count()) return null;
            return this.eas[id];
        }


        /// <summary>
        /// Fetches the STL and FBD types through `Get` by enum value, replacing any types built by
        /// `V3GetReal`.
        /// </summary>
        public void V3Initialize()
        {
            this.stltype = StlUnitType.Get(this.e);
            this.fbdtype = FbdUnitType.Get(this.e);
        }
        /// <summary>
        /// Builds fresh STL and FBD types from this instance, replacing those fetched by
        /// `V3Initialize`.
        /// </summary>
        public void V3GetReal()
        {
            this.stltype = new StlUnitType(this);
            this.fbdtype = new FbdUnitType(this);
        }
    }
}
