/*
 * Holds one element of a function block diagram: a line, an And/Or block or a rectangular block,
 * with its grid position, size and pins. A unit usually travels with a ladder unit and an STL
 * unit, and CreatePure links all three to each other. The pins are reached through the virtual
 * Count and indexer, which return nothing here, so subclasses supply them. Geometry and pin data
 * move through two persistence paths: file headers (Save/Load with FbdUnitHeader_V3) and a binary
 * stream (Save(BinaryWriter), then Create(FbdNet, BinaryReader), which calls Load(BinaryReader)).
 * Most property setters raise PropertyChanging before the store and PropertyChanged after it.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.FBDs.FbdUnits;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadExs.TECAMs;
using Draverio.Core.Programs.STLs;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;

namespace Draverio.Core.Programs.FBDs
{
    /// <summary>
    /// Also serves as a list of its pins through IQList&lt;IFbdVal&gt;. A bare FbdUnit has zero
    /// pins, so every pin loop in this class does nothing on it.
    /// </summary>
    public class FbdUnit : IFbdUnit, INotifyPropertyChanged, INotifyPropertyChanging, IQList<IFbdVal>
    {
        /// <summary>
        /// Set only through _SetParent, which also re-parents the pins' ladder units.
        /// </summary>
        private FbdNet parent;
        private LadUnit ladunit;
        private StlUnit stlunit;
        private FbdUnitType type;
        private FbdError error;
        private int x;
        private int y;
        private int width;
        private int height;
        /// <summary>
        /// Tick0 and Tick1 are stored without raising property events.
        /// </summary>
        private int tick0;
        private int tick1;
        private Enum_FbdPositionPreferred pospre;
        /// <summary>
        /// LID0 and LID1 are plain storage with no change notification.
        /// </summary>
        private int lid0;
        private int lid1;

        /// <summary>
        /// The four batch helpers pass each unit to the matching single-unit overload, in
        /// enumeration order.
        /// </summary>
        public static void ValInfoRegist(IEnumerable<IFbdUnit> units)
        {
            foreach (var unit in units) ValInfoRegist(unit);
        }

        public static void ValInfoUnregist(IEnumerable<IFbdUnit> units)
        {
            foreach (var unit in units) ValInfoUnregist(unit);
        }

        public static void UpdateEx(IEnumerable<IFbdUnit> units)
        {
            foreach (var unit in units) UpdateEx(unit);
        }

        public static void ClearUsedIds(IEnumerable<IFbdUnit> units)
        {
            foreach (var unit in units) ClearUsedIds(unit);
        }

        /// <summary>
        /// Adds each pin's ladder value to the Parent of that value's Store. A pin is skipped when
        /// it has no ladder value, its value has no store, or the store has no parent.
        /// </summary>
        public static void ValInfoRegist(IFbdUnit unit)
        {
            for (int a = 0; a < unit.Count; a++)
            {
                var ladval = unit[a].LadVal;
                var info = ladval?.Store?.Parent;
                if (info != null) info.Add(ladval);
            }
        }

        /// <summary>
        /// Reverses ValInfoRegist by removing each pin's ladder value from the Parent of its Store,
        /// with the same skips.
        /// </summary>
        public static void ValInfoUnregist(IFbdUnit unit)
        {
            for (int a = 0; a < unit.Count; a++)
            {
                var ladval = unit[a].LadVal;
                var info = ladval?.Store?.Parent;
                if (info != null) info.Remove(ladval);
            }
        }

        /// <summary>
        /// Does nothing for a null unit or one without a ladder unit. Otherwise the work is done by
        /// LadUnit.UpdateEx.
        /// </summary>
        public static void UpdateEx(IFbdUnit unit)
        {
            if (unit?.LadUnit == null) return;
            LadUnit.UpdateEx(unit.LadUnit);
        }

        /// <summary>
        /// Does nothing for a null unit or one without a ladder unit. Otherwise it delegates to
        /// LadUnit.ClearUsedIds.
        /// </summary>
        public static void ClearUsedIds(IFbdUnit unit)
        {
            if (unit?.LadUnit == null) return;
            LadUnit.ClearUsedIds(unit.LadUnit);
        }


        /// <summary>
        /// With no type, ResetArrange leaves Width and Height at 0.
        /// </summary>
        public FbdUnit() : this(null, null) { }

        /// <summary>
        /// Parent is set before Type, so IsBase is false during this first _SetParent and at most
        /// two pins are re-parented. Count and the indexer are virtual, so a subclass's overrides
        /// already run here, before that subclass's own constructor body.
        /// </summary>
        public FbdUnit(FbdNet _parent, FbdUnitType _type)
        {
            _SetParent(_parent);
            _SetType(_type);
            x = 0;
            y = 0;
            pospre = Enum_FbdPositionPreferred.None;
            // Applies the type's default size and pin positions. The position preference starts at
            // None.
            ResetArrange();
        }

        /// <summary>
        /// The event handlers are cleared first, so detaching from the parent raises no
        /// notifications. The linked ladder and STL units are left as they are.
        /// </summary>
        public virtual void Dispose()
        {
            PropertyChanging = null;
            PropertyChanged = null;
            _SetParent(null);
        }

        /// <summary>
        /// For example, a unit at X 3, Y 5 of a type named ADD, with pin texts D0 and D1, gives
        /// "FBDUnit:X3Y5:ADD,D0,D1".
        /// </summary>
        public override string ToString()
        {
            var str = new StringBuilder("FBDUnit:");
            str.Append("X"); str.Append(X);
            str.Append("Y"); str.Append(Y);
            str.Append(":"); str.Append(Type?.Name ?? "NULL");
            for (int a = 0; a < Count; a++)
            {
                str.Append(",");
                str.Append(this[a]?.Text ?? "NULL");
            }
            return str.ToString();
        }

        /// <summary>
        /// The subclass is picked from the type enum. A null type falls to the default branch and
        /// gives an FbdU with a null type. Fresh ladder and STL units of NULL type are then
        /// attached, under the parent's nets if there is a parent.
        /// </summary>
        public static FbdUnit CreatePure(FbdNet _parent, FbdUnitType _type)
        {
            FbdUnit ret = null;
            switch (_type?.E)
            {
                case Enum_IFbdUnitType.HLine:
                    ret = new FbdH(_parent);
                    break;
                case Enum_IFbdUnitType.VLine:
                    ret = new FbdV(_parent);
                    break;
                case Enum_IFbdUnitType.And:
                case Enum_IFbdUnitType.Or:
                    ret = new FbdB(_parent, _type);
                    break;
                default:
                    ret = new FbdU(_parent, _type);
                    break;
            }
            ret.LadUnit = new LadUnit(_parent?.LadNet, LadUnitType.NULL, false);
            ret.StlUnit = new StlUnit(_parent?.StlNet, StlUnitType.NULL);
            // Links all four ways, so any of the three units can reach the other two.
            ret.LadUnit.FbdUnit = ret;
            ret.LadUnit.StlUnit = ret.StlUnit;
            ret.StlUnit.FbdUnit = ret;
            ret.StlUnit.LadUnit = ret.LadUnit;
            return ret;
        }

        /// <summary>
        /// Lines and And/Or gates are built by CreatePure. A type with a ladder type is built by
        /// LadUnit.Create, and the FbdUnit attached to that ladder unit is returned. Any other type
        /// becomes an FbdU with no ladder or STL unit.
        /// </summary>
        public static FbdUnit Create(FbdNet _parent, FbdUnitType _type)
        {
            switch (_type?.E)
            {
                case Enum_IFbdUnitType.HLine:
                case Enum_IFbdUnitType.VLine:
                case Enum_IFbdUnitType.And:
                case Enum_IFbdUnitType.Or:
                    return CreatePure(_parent, _type);
            }
            if (_type.LadType != null) return LadUnit.Create(_parent?.LadNet, (LadUnitType)_type.LadType)?.FbdUnit;
            return new FbdU(_parent, _type);
        }

        

        /// <summary>
        /// Reads the two type ints that Save(BinaryWriter) writes first. The four fixed kinds
        /// ignore the ladder enum; every other kind is looked up by its ladder enum. An unknown
        /// ladder type gives null, and Load is not called.
        /// </summary>
        public static FbdUnit Create(FbdNet _parent, BinaryReader _br)
        {
            var t = (Enum_IFbdUnitType)_br.ReadInt32();
            var lt = (Enum_ILadUnitType)_br.ReadInt32();
            FbdUnitType tp = null;
            switch (t)
            {
                case Enum_IFbdUnitType.HLine:
                    tp = FbdUnitType.HLINE;
                    break;
                case Enum_IFbdUnitType.VLine:
                    tp = FbdUnitType.VLINE;
                    break;
                case Enum_IFbdUnitType.And:
                    tp = FbdUnitType.And;
                    break;
                case Enum_IFbdUnitType.Or:
                    tp = FbdUnitType.Or;
                    break;
                default:
                    tp = FbdUnitType.Get(lt);
                    break;
            }
            if (tp == null) return null;
            var unt = Create(_parent, tp);
            // Load(BinaryReader) reads the rest of the record in the order Save(BinaryWriter)
            // wrote it.
            unt.Load(_br);
            return unt;
        }



        public FbdNet Parent
        {
            get { return parent; }
            set { _SetParent(value); }
        }
        /// <summary>
        /// These explicit interface members cast the value. Passing an object of a different
        /// implementing class throws InvalidCastException.
        /// </summary>
        IFbdNet IFbdUnit.Parent { get { return Parent; } set { Parent = (FbdNet)value; } }

        public LadUnit LadUnit
        {
            get { return ladunit; }
            set { _SetLadUnit(value); }
        }
        ILadUnit IFbdUnit.LadUnit { get { return LadUnit; } set { LadUnit = (LadUnit)value; } }

        public StlUnit StlUnit
        {
            get { return stlunit; }
            set { _SetStlUnit(value); }
        }
        IStlUnit IFbdUnit.StlUnit { get { return StlUnit; } set { StlUnit = (StlUnit)value; } }

        public FbdUnitType Type
        {
            get { return type; }
            set { _SetType(value); }
        }
        IFbdUnitType IFbdUnit.Type { get { return Type; } set { Type = (FbdUnitType)value; } }

        public FbdError Error
        {
            get { return error; }
            set { _SetError(value); }
        }
        IFbdError IFbdUnit.Error { get { return Error; } set { Error = (FbdError)value; } }

        public int X
        {
            get { return x; }
            set { _SetX(value); }
        }

        public int Y
        {
            get { return y; }
            set { _SetY(value); }
        }

        public int Width
        {
            get { return width; }
            set { _SetWidth(value); }
        }

        public int Height
        {
            get { return height; }
            set { _SetHeight(value); }
        }

        public int Tick0
        {
            get { return tick0; }
            set { _SetTick0(value); }
        }

        public int Tick1
        {
            get { return tick1; }
            set { _SetTick1(value); }
        }

        public bool IsHLine
        {
            get { return Type.E == Enum_IFbdUnitType.HLine; }
        }

        public bool IsVLine
        {
            get { return Type.E == Enum_IFbdUnitType.VLine; }
        }

        /// <summary>
        /// True for every type other than the two line kinds, including And and Or.
        /// </summary>
        public bool IsRect
        {
            get { return !IsHLine && !IsVLine; }
        }

        public bool IsBase
        {
            get { return Type?.IsBase ?? false; }
        }

        /// <summary>
        /// The EN pin (ID 1 in the hit tests) shows only on rectangular, non-base units whose
        /// ladder unit has a non-Base shape and is not a label.
        /// </summary>
        public virtual bool IsShowEN
        {
            get
            {
                if (!IsRect) return false;
                if (IsBase) return false;
                if (LadUnit == null) return false;
                if (LadUnit.Type.Shape.E == Enum_ILadUnitShape.Base) return false;
                if (LadUnit.Type.IsLabel) return false;
                return true;
            }
        }

        /// <summary>
        /// Same tests as IsShowEN without the shape check. So a ladder unit with Base shape shows
        /// ENO (ID 0) but not EN.
        /// </summary>
        public virtual bool IsShowENO
        {
            get
            {
                if (!IsRect) return false;
                if (IsBase) return false;
                if (LadUnit == null) return false;
                if (LadUnit.Type.IsLabel) return false;
                return true;
            }
        }

        public Enum_FbdPositionPreferred PositionPreferred
        {
            get { return pospre; }
            set { _SetPosPre(value); }
        }

        public int LID0 { get { return lid0; } set { lid0 = value; } }
        public int LID1 { get { return lid1; } set { lid1 = value; } }

        /// <summary>
        /// Base has no pins. Subclasses override Count together with the indexer.
        /// </summary>
        public virtual int Count { get { return 0; } }
        public virtual IFbdVal this[int id] { get { return null; } }

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;



        /// <summary>
        /// After the change events, the ladder units owning the pins' ladder values are moved to
        /// the new parent's LadNet, or to null when the parent is null. Base units re-parent every
        /// pin, others only indices 0 and 1. For example, a non-base unit with 5 pins gives a limit
        /// of Min(5, 2) = 2. Events fire even when the value is unchanged.
        /// </summary>
        protected virtual void _SetParent(FbdNet value) { IvProp0("Parent"); parent = value; IvProp1("Parent");
            for (int a = 0; a < Math.Min(Count, IsBase ? Count : 2); a++)
            {
                var ladval = this[a].LadVal;
                if (ladval != null) ((LadUnit)ladval.Parent).Parent = parent?.LadNet;
            }
        }

        protected virtual void _SetLadUnit(LadUnit value) { IvProp0("LadUnit"); ladunit = value; IvProp1("LadUnit"); }
        protected virtual void _SetStlUnit(StlUnit value) { IvProp0("StlUnit"); stlunit = value; IvProp1("StlUnit"); }

        /// <summary>
        /// Returns early for the same reference, so an unchanged type raises no events. The other
        /// setters always raise both events.
        /// </summary>
        protected virtual void _SetType(FbdUnitType value) { if (type == value) return; IvProp0("Type"); type = value; IvProp1("Type"); }

        protected void _SetError(FbdError value) { IvProp0("Error"); error = value; IvProp1("Error"); }

        protected void _SetX(int value) { IvProp0("X"); x = value; IvProp1("X"); }
        protected void _SetY(int value) { IvProp0("Y"); y = value; IvProp1("Y"); }


        protected void _SetWidth(int value) { IvProp0("Width"); width = value; IvProp1("Width"); }

        protected void _SetHeight(int value) { IvProp0("Height"); height = value; IvProp1("Height"); }


        /// <summary>
        /// These two setters raise no events.
        /// </summary>
        protected void _SetTick0(int value) { tick0 = value; }
        protected void _SetTick1(int value) { tick1 = value; }

        /// <summary>
        /// The event carries the name "PosPre", not the property name PositionPreferred.
        /// </summary>
        protected void _SetPosPre(Enum_FbdPositionPreferred value) { IvProp0("PosPre"); pospre = value; IvProp1("PosPre"); }



        /// <summary>
        /// One argument header is allocated per pin, plus one extra when the ladder unit's Ex uses
        /// file data. lpArgs keeps only the first header's pointer, or -1 when there are none. Load
        /// finds later headers by adding each header's HeaderSize, starting from lpArgs.
        /// </summary>
        public virtual void Save(FbdUnitHeader_V3 hd)
        {
            int argscount = Count;
            if (LadUnit?.Ex?.IsFileUsed == true) argscount++;

            var argsl = new LocatedFileHeader[argscount];
            for (int a = 0; a < argscount; a++) argsl[a] = FileFormat.AllocHeader(FileHeaderTypes.FBD_ARGUMENT, -1);

            // The header fields are narrower than int. In the default unchecked context the casts
            // keep only the low bits, so a width of 300 is stored as 44.
            hd.bBaseType = (byte)type.E;
            hd.wUnitType = (ushort)type.ELad;
            hd.wX = (ushort)x;
            hd.wY = (ushort)y;
            hd.bWidth = (byte)width;
            hd.bHeight = (byte)height;
            hd.wArgsCount = (ushort)argscount;
            hd.lpArgs = argsl.FirstOrDefault()?.LPHeader ?? -1;


            for (int a=0;a< argscount; a++)
            {
                var arg = (FbdArgHeader_V3)argsl[a].Header;
                if (a<Count)
                {
                    // A null pin leaves its allocated header unfilled.
                    var val = this[a]; if (val == null) continue;
                    FileFormat.AllocHeaderString(arg, 0, val.Text);
                    // Stored as a byte. Load casts it back to sbyte, so a row of -1 is written as
                    // 255 and read back as -1.
                    arg.bY = (byte)val.Y;
                    arg.bConversion = (byte)val.Conv;
                }
                else
                {
                    // The extra trailing argument carries Ex's file data pointer in lpText and the
                    // unit's Height in bY.
                    if (LadUnit?.Ex?.IsFileUsed == true)
                    {
                        arg.lpText = LadUnit.Ex.SaveFile();
                        arg.bY = (byte)Height;
                        arg.bConversion = 0;
                    }
                }
            }

            // Only this header version carries the AI comments, and only non-blank comments are
            // allocated.
            if (hd is FbdUnitHeader_V3_22_0)
            {
                var hdex = (FbdUnitHeader_V3_22_0)hd;
                if (StlUnit != null)
                {
                    if (!string.IsNullOrWhiteSpace(StlUnit.AI_CommentHead)) FileFormat.AllocHeaderString(hdex, 10000, StlUnit.AI_CommentHead);
                    if (!string.IsNullOrWhiteSpace(StlUnit.AI_CommentTail)) FileFormat.AllocHeaderString(hdex, 10001, StlUnit.AI_CommentTail);
                }
            }
        }



        /// <summary>
        /// Loading from a header.
        /// </summary>
        public virtual void Load(FbdUnitHeader_V3 hd)
        {
            var arglp = hd.lpArgs;
            while (this is FbdB && Count < hd.wArgsCount) ((FbdB)this).InsertValueAt(Count);

            // Geometry is written to the fields directly, so no property events fire here.
            // Load(BinaryReader) goes through the setters instead.
            x = hd.wX;
            y = hd.wY;
            width = hd.bWidth;
            height = hd.bHeight;

            for (int a = 0; a < hd.wArgsCount; a++)
            {
                var arg = FileFormat.GetHeader(arglp, FileHeaderTypes.FBD_ARGUMENT) as FbdArgHeader_V3;
                // Steps to the next argument header, matching the layout Save built.
                arglp += arg.HeaderSize;
                if (a < Count)
                {
                    var val = this[a]; if (val == null) continue;
                    val.Text = FileFormat.GetString(arg.lpText);
                    val.Y = (sbyte)arg.bY;
                    val.Conv = (Enum_FbdValConv)arg.bConversion;
                    // Only the argument at index KeyId + 2 is checked; with KeyId 0 that is the
                    // value at index 2. Its text resolves the concrete ladder type. This index is
                    // lower than Count, so the type is replaced before the trailing Ex argument is
                    // read, and that branch's TECAM data set test sees the resolved type.
                    if (Type?.LadType != null
                        && Type.LadType.KeyId >= 0
                        && a - 2 == Type.LadType.KeyId)
                    {
                        // The as-cast gives null if GetReal returns a type that is not a
                        // LadUnitType.
                        var tmp = Type.LadType.GetReal(val.Text);
                        LadUnit.Type = tmp as LadUnitType;
                    }
                }
                else
                {
                    if (LadUnit?.Ex?.IsFileUsed == true)
                    {
                        if (LadUnit.Type.E == Enum_ILadUnitType.TECAM_DATASET)
                        {
                            // For a TECAM data set, Ex is replaced by one built from the header
                            // instead of loading into the existing object.
                            LadUnit.Ex = TECAMDataSet.CreateFromFileHeader(arg.lpText);
                        }
                        else
                        {
                            // Other Ex kinds load file data into the existing Ex object from the
                            // stored pointer.
                            LadUnit.Ex.LoadFile(arg.lpText);
                        }
                    }
                }
            }
            // The comments are restored only when the header is this version and an STL unit
            // exists.
            if (hd is FbdUnitHeader_V3_22_0)
            {
                var hdex = (FbdUnitHeader_V3_22_0)hd;
                if (StlUnit != null)
                {
                    StlUnit.AI_CommentHead = FileFormat.GetString(hdex.spAICommentHead);
                    StlUnit.AI_CommentTail = FileFormat.GetString(hdex.spAICommentTail);
                }
            }
        }


        /// <summary>
        /// Writes, in order: FBD type int, ladder type int, X, Y, Width, Height, then the head and
        /// tail comments as sized strings inside an Enter/Leave block. Missing comments, or a
        /// missing STL unit, give empty strings.
        /// </summary>
        public virtual void Save(BinaryWriter bw)
        {
            bw.Write((int)Type.E);
            bw.Write((int)Type.ELad);
            bw.Write(X);
            bw.Write(Y);
            bw.Write(Width);
            bw.Write(Height);
            bw.Enter();
            {
                string cm0 = string.Empty;
                string cm1 = string.Empty;

                if (StlUnit != null)
                {
                    cm0 = StlUnit.AI_CommentHead ?? string.Empty;
                    cm1 = StlUnit.AI_CommentTail ?? string.Empty;
                }
                bw.WriteSizedString(cm0);
                bw.WriteSizedString(cm1);
            }
            bw.Leave();
        }

        /// <summary>
        /// Expects the two type ints to have been read already by Create(FbdNet, BinaryReader).
        /// Geometry goes through the setters, so change events fire.
        /// </summary>
        protected virtual void Load(BinaryReader br)
        {
            X = br.ReadInt32();
            Y = br.ReadInt32();
            Width = br.ReadInt32();
            Height = br.ReadInt32();
            br.Enter();
            // Both strings are read even without an STL unit, so the reader moves past them either
            // way.
            var cm0 = br.ReadSizedString();
            var cm1 = br.ReadSizedString();
            if (StlUnit != null)
            {
                StlUnit.AI_CommentHead = cm0;
                StlUnit.AI_CommentTail = cm1;
            }
            br.Leave();
        }

        /// <summary>
        /// Builds a new unit of the same type under the given parent, and gives an FbdB the same
        /// pin count. If both units have ladder units, copying is left to LadUnit.Load. Otherwise
        /// only geometry is copied through Load(IFbdUnit).
        /// </summary>
        public virtual IFbdUnit Clone(IFbdNet _parent)
        {
            var unit = Create((FbdNet)_parent, Type);
            if (unit is FbdB)
            {
                var fbd = (FbdB)unit;
                while (fbd.Count < Count) fbd.InsertValueAt(fbd.Count);
            }
            if (LadUnit != null && unit.LadUnit != null)
            {
                unit.LadUnit.Load(LadUnit);
            }
            else
            {
                unit.Load(this);
            }
            // Type is set again last, so the clone carries this unit's type object whatever Create
            // assigned.
            unit.Type = Type;
            return unit;
        }



        /// <summary>
        /// Copies only position and size, through the setters. Pins, type and linked units are not
        /// copied here.
        /// </summary>
        public virtual void Load(IFbdUnit that)
        {
            X = that.X;
            Y = that.Y;
            Width = that.Width;
            Height = that.Height;
        }

   

        /// <summary>
        /// A pin's grid cell is the unit's origin plus the pin's offset. For example, a unit at
        /// (4,2) with a pin at offset (-1,1) is hit at (3,3). ENO (ID 0) and EN (ID 1) can match
        /// only when shown or when the unit is a base unit. The first match in index order is
        /// returned.
        /// </summary>
        public virtual IFbdVal GetValue(int x, int y)
        {
            for (int a = 0; a < Count; a++)
            {
                var val = this[a];
                if (val != null)
                {
                    if (this.X + val.X == x && this.Y + val.Y == y)
                    {
                        if (val.ID != 0 || IsBase || IsShowENO)
                        {
                            if (val.ID != 1 || IsBase || IsShowEN)
                            {
                                return val;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Maps a cell on the unit's edge columns to the pin just outside that edge on the same
        /// row. Left pins (X -1) match column X; right pins (X equal to Width) match column X +
        /// Width - 1. For example, with X 4 and Width 3 a right pin matches column 6.
        /// </summary>
        public virtual IFbdVal GetValueInside(int x, int y)
        {
            for (int a = 0; a < Count; a++)
            {
                var val = this[a];
                if (val != null)
                {
                    if (this.Y + val.Y == y)
                    {
                        if (val.ID != 0 || IsBase || IsShowENO)
                        {
                            if (val.ID != 1 || IsBase || IsShowEN)
                            {
                                if (val.X == -1 && x == this.X) return val;
                                if (val.X == Width && x == this.X + Width-1) return val;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Left-edge part of GetValueInside only.
        /// </summary>
        public virtual IFbdVal GetValueLeftInside(int x, int y)
        {
            for (int a = 0; a < Count; a++)
            {
                var val = this[a];
                if (val != null)
                {
                    if (this.Y + val.Y == y)
                    {
                        if (val.ID != 0 || IsBase || IsShowENO)
                        {
                            if (val.ID != 1 || IsBase || IsShowEN)
                            {
                                if (val.X == -1 && x == this.X) return val;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Right-edge part of GetValueInside only.
        /// </summary>
        public virtual IFbdVal GetValueRightInside(int x, int y)
        {
            for (int a = 0; a < Count; a++)
            {
                var val = this[a];
                if (val != null)
                {
                    if (this.Y + val.Y == y)
                    {
                        if (val.ID != 0 || IsBase || IsShowENO)
                        {
                            if (val.ID != 1 || IsBase || IsShowEN)
                            {
                                if (val.X == Width && x == this.X + Width-1) return val;
                            }
                        }
                    }
                }
            }
            return null;
        }



        /// <summary>
        /// Half-open bounds: with X 4 and Width 3, columns 4 to 6 are inside. A zero width or
        /// height contains no cell.
        /// </summary>
        public bool IsInside(int x, int y)
        {
            return x >= X && x < X + Width && y >= Y && y < Y + Height;
        }



        /// <summary>
        /// A base unit returns Count - 1 without looking at positions. Otherwise it counts visible
        /// pins at X -1, hiding ENO and EN when not shown.
        /// </summary>
        public int ValueLeftCount()
        {
            int c = 0;
            if (IsBase) return Count - 1;
            for (int a = 0; a < Count; a++)
            {
                var val = this[a];
                if (val != null)
                {
                    if (val.ID != 0 || IsShowENO)
                    {
                        if (val.ID != 1 || IsShowEN)
                        {
                            if (val.X == -1) c++;
                        }
                    }
                }
            }
            return c;
        }

        /// <summary>
        /// Same as ValueLeftCount for pins at X equal to Width. A base unit again returns Count -
        /// 1.
        /// </summary>
        public int ValueRightCount()
        {
            int c = 0;
            if (IsBase) return Count - 1;
            for (int a = 0; a < Count; a++)
            {
                var val = this[a];
                if (val != null)
                {
                    if (val.ID != 0 || IsShowENO)
                    {
                        if (val.ID != 1 || IsShowEN)
                        {
                            if (val.X == Width) c++;
                        }
                    }
                }
            }
            return c;
        }

        /// <summary>
        /// Only for Rect types. Indices 0 and 1 (ENO, EN) never move. Down stacks the left pins
        /// from index 2 on onto consecutive rows, starting below EN, or at row 0 when EN is hidden.
        /// For example, with EN at row 0, three left pins go to rows 1, 2 and 3. Down reads
        /// this[1], so it needs at least two pins.
        /// </summary>
        public void ValueLeftPush(Enum_FbdDirection dir)
        {
            if (Type?.E != Enum_IFbdUnitType.Rect) return;
            if (dir == Enum_FbdDirection.Down)
            {
                int y = this[1].Y + 1;
                if (!IsShowEN) y = 0;
                for (int a = 2; a < Count; a++)
                {
                    var val = this[a];
                    if (val != null)
                    {
                        if (val.X < 0) val.Y = y++;
                    }
                }
                return;
            }
            // Walks from the last pin backward so the last left pin sits on row Height - 1. For
            // example, with Height 4 and three left pins, they get rows 3, 2 and 1.
            if (dir == Enum_FbdDirection.Up)
            {
                int y = Height - 1;
                for (int a = Count - 1; a > 1; a--)
                {
                    var val = this[a];
                    if (val != null)
                    {
                        if (val.X < 0) val.Y = y--;
                    }
                }
                return;
            }
        }

        /// <summary>
        /// Mirror of ValueLeftPush for right-side pins (X at or past Width). Down starts below ENO
        /// (this[0]), or at row 0 when ENO is hidden.
        /// </summary>
        public void ValueRightPush(Enum_FbdDirection dir)
        {
            if (Type?.E != Enum_IFbdUnitType.Rect) return;
            if (dir == Enum_FbdDirection.Down)
            {
                int y = this[0].Y + 1;
                if (!IsShowENO) y = 0;
                for (int a = 2; a < Count; a++)
                {
                    var val = this[a];
                    if (val != null)
                    {
                        if (val.X >= Width) val.Y = y++;
                    }
                }
                return;
            }
            if (dir == Enum_FbdDirection.Up)
            {
                int y = Height - 1;
                for (int a = Count - 1; a > 1; a--)
                {
                    var val = this[a];
                    if (val != null)
                    {
                        if (val.X >= Width) val.Y = y--;
                    }
                }
                return;
            }
        }

        /// <summary>
        /// With no type, the size is left unchanged. A pin with its own type takes that type's
        /// default offset.
        /// </summary>
        public void ResetArrange()
        {
            if (Type != null)
            {
                Width = Type.DefaultWidth;
                Height = Type.DefaultHeight;
            }
            for (int a = 0; a < Count; a++)
            {
                var val = this[a];
                if (val != null)
                {
                    var vt = val.Type;
                    if (vt == null)
                    {
                        // Untyped pins are placed only on And/Or blocks. For example, with three
                        // pins: pin 0 is the output at (1,0), and pins 1 and 2 are inputs at
                        // (-1,0) and (-1,1). On other kinds untyped pins keep their offsets.
                        switch (Type?.E)
                        {
                            case Enum_IFbdUnitType.And:
                            case Enum_IFbdUnitType.Or:
                                if (a == 0) { val.X = 1; val.Y = 0; }
                                else { val.X = -1; val.Y = a - 1; }
                                break;
                        }
                    }
                    else
                    {
                        val.X = vt.DefaultX;
                        val.Y = vt.DefaultY;
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing in the base class.
        /// </summary>
        public virtual void InsertValueAt(int id)
        {

        }

        public virtual void RemoveValueAt(int id)
        {

        }

        /// <summary>
        /// A routing step can end on a routable pin that has no value yet, on row _y. A left pin
        /// matches moving Left at its own column. A right pin matches moving Right from the cell
        /// just before it. For example, with X 2 and a right pin at offset 3 (column 5), moving
        /// Right from _x 4 returns true.
        /// </summary>
        public virtual bool CanRoute(int _x, int _y, Enum_FbdDirection _dir)
        {
            for (int a = 0; a < Count; a++)
            {
                var val = this[a];
                if (val.CanRoute && !val.HasValue && Y + val.Y == _y)
                {
                    if (val.IsLeft && X + val.X == _x
                        && _dir == Enum_FbdDirection.Left) return true;
                    if (val.IsRight && X + val.X == _x + 1
                        && _dir == Enum_FbdDirection.Right) return true;
                }
            }
            return false;
        }
        #region Override

        /// <summary>
        /// The base class refuses every row or column resize: the Can methods return false and the
        /// actions do nothing.
        /// </summary>
        public virtual bool CanAddR(int y, int count)
        {
            return false;
        }

        public virtual void AddR(int y, int count)
        {

        }

        public virtual bool CanRemoveR(int y, int count)
        {
            return false;
        }

        public virtual void RemoveR(int y, int count)
        {

        }

        public virtual bool CanAddC(int x, int count)
        {
            return false;
        }

        public virtual void AddC(int x, int count)
        {

        }

        public virtual bool CanRemoveC(int x, int count)
        {
            return false;
        }

        public virtual void RemoveC(int x, int count)
        {

        }

        #endregion


        /// <summary>
        /// Units whose ladder unit is not of type Com take the ladder unit's hash. Others combine
        /// the type hash with the pin hashes by XOR, so pin order does not matter and two equal pin
        /// hashes cancel out.
        /// </summary>
        public override int GetHashCode()
        {
            if (LadUnit != null && LadUnit.Type.E != Enum_ILadUnitType.Com)
            {
                return LadUnit.GetHashCode(); ;
            }
            else
            {
                var v = Type.GetHashCode();
                for (int a = 0; a < Count; a++) v ^= this[a].GetHashCode();
                return v;
            }
        }



        /// <summary>
        /// IvProp0 is raised before a field changes and IvProp1 after it. Each does nothing when no
        /// handler is attached.
        /// </summary>
        public void IvProp0(string name) { PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name)); }
        public void IvProp1(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }
}
