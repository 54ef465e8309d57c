/*
 * Represents one node of a ladder diagram: its grid position, its type, up to several value slots,
 * an optional extension object and the resource IDs its type needs. It keeps two twin nodes, a
 * StlUnit and an FbdUnit, linked to it and re-parented or re-typed with it. It reads and writes
 * itself as XML, as a sized binary record, as a packed file header and through .NET serialization.
 * It also writes C code for the simulation and final targets through an ICCodeBuilder. Code
 * generation runs in order: the InitGtx and InitLtx passes count global bits, stack depth and
 * externs, then ToCSimu or ToCFinal emits code that spends those counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Xml.Linq;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Windows;
using Draverio.Common;
using Draverio.Common.Langs;
using Draverio.Common.Files;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.PlsBlocks;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.STs;
using Draverio.Common.Converters.Objects;
using Draverio.Common.Simulate.Breakpoints;
using Draverio.Common.Compile;
using Draverio.Common.Collection;
using Draverio.Core.Programs.STLs;
using Draverio.Core.STs;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.Values;
using Draverio.Core.Programs.Ladders.LadUnits;
using Draverio.Core.Programs.Ladders.LadExs;
using Draverio.Core.Programs.Ladders.LadExs.TECAMs;
using Draverio.Core.Programs.Ladders.LadExs.POLYLINEs;
using Draverio.Core.Programs.Ladders.LadExs.HMIPLINEs;
using Draverio.Core.Programs.Ladders.LadExs.HSCSs;
using Draverio.Core.Programs.Ladders.LadExs.EPIDs;
using Draverio.Core.Compile;
#pragma warning disable 0214
#pragma warning disable 0067

namespace Draverio.Core.Programs.Ladders
{
    /// <summary>
    /// 梯形图节点
    /// </summary>
    [Serializable]
    public class LadUnit : ILadUnit, ISerializable
    {
        /// <summary>
        /// 批量的操作方法
        /// </summary>
        public static void ValInfoRegist(IEnumerable<ILadUnit> units)
        {
            // Runs the single-unit ValInfoRegist on each unit in order. An empty sequence does
            // nothing; a null sequence throws when foreach starts.
            foreach (var e in units)
            {
                ValInfoRegist(e);
            }
        }
        /// <summary>
        /// Batch form of ValInfoUnregist. Units are handled in sequence order, so when several
        /// units share the last references to a local variable, that local is removed while the
        /// last of them is handled.
        /// </summary>
        public static void ValInfoUnregist(IEnumerable<ILadUnit> units)
        {
            foreach (var e in units)
            {
                ValInfoUnregist(e);
            }
        }
        /// <summary>
        /// Batch form of UpdateEx. Units without an extension are passed through with no effect.
        /// </summary>
        public static void UpdateEx(IEnumerable<ILadUnit> units)
        {
            foreach (var e in units)
            {
                UpdateEx(e);
            }
        }
        /// <summary>
        /// Batch form of ClearUsedIds. Only the IDs each unit's own type declares are reset.
        /// </summary>
        public static void ClearUsedIds(IEnumerable<ILadUnit> units)
        {
            foreach (var e in units)
            {
                ClearUsedIds(e);
            }
        }
        /// <summary>
        /// Adds each value slot of the unit to the variable info that owns its store, so the info
        /// knows where it is used. Null slots, null stores and stores without a parent are skipped.
        /// Local variables are rebound to the ladder's own local table by name. When the unit has
        /// no net, or the net has no parent, local values are left unregistered.
        /// </summary>
        public static void ValInfoRegist(ILadUnit unit)
        {
            for (int x = 0; x < unit.Count; x++)
            {
                var val = unit[x];
                var valinfo = val?.Store?.Parent;
                if (valinfo != null)
                {
                    if (valinfo is ILadLocalVal valparent)
                    {
                        // The ladder is reached through the net's parent, so a unit not yet placed
                        // in a net, or in a net not yet placed in a ladder, cannot register
                        // locals.
                        var ladder = unit.Parent?.Parent;
                        if (ladder != null)
                        {
                            // The local is found by the value's text, and its store is fetched
                            // with the data type the user gave that local. The slot is then
                            // pointed at this store, so the value follows the ladder's local and
                            // not whichever local object it carried before. The cast to LadVal
                            // throws if the slot holds another ILadVal implementation.
                            var local = ladder.GetLocal(val.Text);
                            var store = local.GetStore(val.Text, local.DataTypeFromUser);
                            ((LadVal)val).Store = store;
                            local.Add(val);
                        }
                    }
                    else
                    {
                        valinfo.Add(val);
                    }
                }
            }
        }
        /// <summary>
        /// Undoes ValInfoRegist for each slot. The value is removed from its info first. Only then
        /// is a local info checked for remaining values, so the count already reflects this removal
        /// and the last user removes the local from its ladder.
        /// </summary>
        public static void ValInfoUnregist(ILadUnit unit)
        {
            for (int x = 0; x < unit.Count; x++)
            {
                var val = unit[x];
                var valinfo = val?.Store?.Parent;
                if (valinfo != null)
                {
                    valinfo.Remove(val);
                    if (valinfo is ILadLocalVal valparent)
                    {
                        if (valparent.LadVals.Count() == 0)
                        {
                            // Dropping the last reference removes the whole local variable from
                            // its ladder. Registering the same name again later makes
                            // ValInfoRegist create or find a local afresh.
                            valparent.LadParent.RemoveLocal(valparent);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Makes the extension reload itself from the unit's current values. Units without an
        /// extension are left as they are.
        /// </summary>
        public static void UpdateEx(ILadUnit unit)
        {
            unit.Ex?.Load(unit);
        }
        /// <summary>
        /// Resets each resource ID whose type flag says the unit uses it back to -1, the same value
        /// the fields start with. MCId, PlsId of types that report IsPlsId false and all other
        /// fields stay as they are.
        /// </summary>
        public static void ClearUsedIds(ILadUnit unit)
        {
            if (unit.IsGMId) { unit.GMId = -1; }
            if (unit.IsPlsId) { unit.PlsId = -1; }
            if (unit.IsModbusId) { unit.ModbusId = -1; }
            if (unit.IsAtch) { unit.AtchId = -1; }
        }
        /// <summary>
        /// Owning net. Assign it through Parent so that the twin StlUnit and FbdUnit move to the
        /// net's StlNet and FbdNet as well.
        /// </summary>
        protected LadNet parent = null;
        protected StlUnit stlunit = null;
        protected FbdUnit fbdunit = null;
        /// <summary>
        /// Grid column and row of the node. X is stored as a byte in the file header and in
        /// GetObjectData, so values above 255 do not survive those formats.
        /// </summary>
        protected int x = 0;
        private int y = 0;
        protected int width = 0;
        protected int height = 0;
        protected LadUnitType type = null;
        protected LadError error = null;
        private int tick0 = 0;
        private int tick1 = 0;
        protected ILadEx ex = null;
        protected ILadExError exerror = null;
        /// <summary>
        /// Set from bit 0x8000 of a file header type word and saved in the binary record. When
        /// true, _ToCCode gates the node on a rising edge of its enable and InitGtxFinal reserves
        /// one global bit for that.
        /// </summary>
        private bool isrisingedge = false;
        /// <summary>
        /// Plain fields with no change notification, unlike most other properties of this node.
        /// </summary>
        private int lid0 = 0;
        private int lid1 = 0;
        /// <summary>
        /// Breakpoint ID written into the simulation code as ctx.BPID and passed to em.BPCycle
        /// before the node's own code.
        /// </summary>
        private int bpid = 0;
        private ISimulateBreakpoint breakpoint = null;
        private Enum_LadPositionPreferred positionpreferred;
        /// <summary>
        /// 具体的资源ID
        /// </summary>
        private int gmid = -1;
        /// <summary>
        /// Each resource ID starts at -1, the value ClearUsedIds also restores.
        /// </summary>
        private int plsid = -1;
        private int modbusid = -1;
        private int atchid = -1;
        private int mcid = -1;
        /// <summary>
        /// Starts at -1 like the resource IDs and changes only through GlobMemToken.
        /// </summary>
        private int globmemtoken = -1;
        /// <summary>
        /// 使用反序列化方法
        /// </summary>
        protected SerializationInfo _info = null;
        /// <summary>
        /// 初始化
        /// </summary>
        public LadUnit() : this(null, null) { }
        /// <summary>
        /// With a null type, V3Initialize returns at once, so the parameterless constructor leaves
        /// the node with no twin units.
        /// </summary>
        public LadUnit(LadNet _parent, LadUnitType _type) : this(_parent, _type, true) { }
        /// <summary>
        /// Parent is set before type, and twins are built last. The type setter sizes the node and
        /// may create the extension; V3Initialize then needs that type to pick the twin types.
        /// Passing false skips the twins so that CreatePure can attach NULL-typed ones itself.
        /// </summary>
        public LadUnit(LadNet _parent, LadUnitType _type, bool _isv3system)
        {
            this._SetParent(_parent);
            this._SetType(_type);
            this.x = 0;
            this.y = 0;
            if (_isv3system)
            {
                this.V3Initialize();
            }
        }
        /// <summary>
        /// 是否正在释放资源
        /// </summary>
        public bool IsDisposing { get; private set; } = false;
        /// <summary>
        /// 是否已经释放资源
        /// </summary>
        public bool IsDisposed { get; private set; } = false;
        /// <summary>
        /// 释放资源
        /// </summary>
        public virtual void Dispose()
        {
            // A second call made while disposal is under way returns at once. Event handlers are
            // dropped first, so disposing the twins and clearing the parent raise no
            // notifications. Any exception is swallowed; IsDisposed is set only when every step
            // succeeds. IsDisposing is reset at the end, so a later call runs the steps again.
            if (IsDisposing) { return; }
            IsDisposing = true;
            try
            {
                PropertyChanging = null;
                PropertyChanged = null;
                V3Dispose();
                this._SetParent(null);
                IsDisposed = true;
            }
            catch (Exception e) { }
            finally { IsDisposing = false; }
        }
        /// <summary>
        /// 创建节点
        /// </summary>
        public static LadUnit Create(LadNet _parent, LadUnitType _type)
        {
            // Picks the subclass from the type's shape. Horizontal lines become LadH and vertical
            // lines become LadV. Any other shape becomes LadE when the type declares EA items and
            // LadU otherwise. A null type throws.
            switch (_type.Shape.E)
            {
                case Enum_ILadUnitShape.HLine: return new LadH(_parent);
                case Enum_ILadUnitShape.VLine: return new LadV(_parent);
                default:
                    {
                        if (_type.CountEA > 0) { return new LadE(_parent, _type); }
                        return new LadU(_parent, _type);
                    }
            }
        }
        /// <summary>
        /// Same subclass choice as Create, but the twins are not derived from the type. Instead
        /// NULL-typed StlUnit and FbdUnit objects are created and the four cross links are set so
        /// each of the three nodes can reach the other two. A type with EA items returns its LadE
        /// at once, without these NULL twins.
        /// </summary>
        public static LadUnit CreatePure(LadNet _parent, LadUnitType _type)
        {
            LadUnit ladunit = null;
            switch (_type.Shape.E)
            {
                case Enum_ILadUnitShape.HLine: ladunit = new LadH(_parent); break;
                case Enum_ILadUnitShape.VLine: ladunit = new LadV(_parent); break;
                default:
                    {
                        if (_type.CountEA > 0) { return new LadE(_parent, _type, false); }
                        ladunit = new LadU(_parent, _type, false); 
                    }
                    break;
            }
            ladunit.StlUnit = new StlUnit(_parent?.StlNet, StlUnitType.NULL);
            ladunit.FbdUnit = new FbdUnit(_parent?.FbdNet, FbdUnitType.NULL);
            ladunit.StlUnit.LadUnit = ladunit;
            ladunit.StlUnit.FbdUnit = ladunit.FbdUnit;
            ladunit.FbdUnit.LadUnit = ladunit;
            ladunit.FbdUnit.StlUnit = ladunit.StlUnit;
            return ladunit;
        }
        /// <summary>
        /// The type name comes from the element's Type value. An unknown name returns null before
        /// any node is built. Otherwise the node is created and Load reads X, Y and the Value
        /// children.
        /// </summary>
        public static LadUnit Create(LadNet _parent, XElement _xe)
        {
            var iqt = LadUnitType.Parse(_xe.GetV("Type"));
            if (iqt == null) { return null; }
            var lu = Create(_parent, iqt);
            lu.Load(_xe);
            return lu;
        }
        /// <summary>
        /// Peeks at the start of a record written by Save(BinaryWriter): the ushort tag, an Int32
        /// and the type name. It then seeks back so Load rereads and checks the whole record. On an
        /// unknown type it returns null and leaves the stream just after the type name.
        /// </summary>
        public static LadUnit Create(LadNet _parent, BinaryReader _br)
        {
            var pos = (int)_br.BaseStream.Position;
            var uheader = _br.ReadUInt16();
            var size = _br.ReadInt32();
            var iqt = LadUnitType.Parse(_br.ReadSizedString());
            if (iqt == null) { return null; }
            var lu = Create(_parent, iqt);
            _br.BaseStream.Position = pos;
            lu.Load(_br);
            return lu;
        }
        /// <summary>
        /// Rebuilds a node from a packed file header. The four reserved codes stand for list types.
        /// Otherwise bit 0x8000 marks a rising edge and the low 15 bits hold the type, so 0x8005
        /// gives a rising-edge node of type 5. The reserved checks come first because those codes
        /// also have the top bit set. An unknown type returns null.
        /// </summary>
        public static LadUnit Create(LadNet _parent, LadderUnitHeader _header)
        {
            //0x8000 上升沿
            //0xffff 结构体成员表
            //0xfffe 局部变量索引表
            //0xfffd 数组列表表
            //0xfffc 成员列表表
            var isrisingedge = false;
            var itype = _header.wType;
            Enum_ILadUnitType etype = (Enum_ILadUnitType)itype;
            if (itype == 0xffff) { etype = Enum_ILadUnitType.MEMBER_ANNOUNCE; }
            else if (itype == 0xfffe) { etype = Enum_ILadUnitType.LOCAL_VAR_LIST; }
            else if (itype == 0xfffd) { etype = Enum_ILadUnitType.ARRAY_LIST; }
            else if (itype == 0xfffc) { etype = Enum_ILadUnitType.MEMBER_LIST; }
            else if ((itype & 0x8000) != 0) 
            {
                isrisingedge = true;
                itype = (ushort)(itype & 0x7fff);
                etype = (Enum_ILadUnitType)itype;
            }
            //获取类型占据的个数
            var fuu = LadUnitType.Get(etype);
            switch (fuu?.E)
            {
                case Enum_ILadUnitType.ARRAY_LIST:
                    // An ARRAY_LIST header is turned into the type GetAnnounce(1) gives before the
                    // node is created.
                    fuu = (LadUnitType)fuu.GetAnnounce(1);
                    break;
            }
            if (fuu == null) { return null; }
            var lu = Create(_parent, fuu);
            lu.Load(_header);
            // Set after Load, so this header bit is the final value of IsRisingEdge.
            lu.IsRisingEdge = isrisingedge;
            return lu;
        }
        /// <summary>
        /// 输出文本
        /// </summary>
        public override string ToString()
        {
            // Produces text such as "LadUnit:X3Y5:LD,X0": position, type name, then each slot's
            // text. "NULL" stands in for a missing type or slot.
            var sb = new StringBuilder("LadUnit:");
            sb.Append("X"); sb.Append(X);
            sb.Append("Y"); sb.Append(Y);
            sb.Append(":");
            sb.Append(Type?.Name ?? "NULL");
            for (int x = 0; x < this.Count; x++)
            {
                sb.Append(",");
                sb.Append(this[x]?.Text ?? "NULL");
            }
            return sb.ToString();
        }
        /// <summary>
        /// 父设备
        /// </summary>
        public LadNet Parent
        {
            get { return this.parent; }
            set { this._SetParent(value); }
        }
        /// <summary>
        /// The explicit interface members cast to the concrete classes. Passing another
        /// implementation of the interface throws InvalidCastException.
        /// </summary>
        ILadNet ILadUnit.Parent
        {
            get { return Parent; }
            set { Parent = (LadNet)value; }
        }
        /// <summary>
        /// 对应的stl元素
        /// </summary>
        public StlUnit StlUnit
        {
            get { return this.stlunit; }
            set { this._SetStlUnit(value); }
        }
        IStlUnit ILadUnit.StlUnit
        {
            get { return StlUnit; }
            set { StlUnit = (StlUnit)value; }
        }
        /// <summary>
        /// 对应的fbd元素
        /// </summary>
        public FbdUnit FbdUnit
        {
            get { return this.fbdunit; }
            set { this._SetFbdUnit(value); }
        }
        IFbdUnit ILadUnit.FbdUnit
        {
            get { return FbdUnit; }
            set { FbdUnit = (FbdUnit)value; }
        }
        /// <summary>
        /// X轴坐标
        /// </summary>
        public int X
        {
            get { return this.x; }
            set { this._SetX(value); }
        }
        /// <summary>
        /// Y轴坐标
        /// </summary>
        public int Y
        {
            get { return this.y; }
            set { this._SetY(value); }
        }
        /// <summary>
        /// 占据的Column
        /// </summary>
        public int Width
        {
            // The setter writes the field directly and raises no change events, unlike X and Y.
            get { return width; }
            set { width = value; }
        }
        /// <summary>
        /// 占据的Row
        /// </summary>
        public int Height
        {
            get { return height; }
            set { height = value; }
        }
        /// <summary>
        /// 节点样式
        /// </summary>
        public LadUnitType Type
        {
            get { return this.type; }
            set { this._SetType(value); }
        }
        ILadUnitType ILadUnit.Type
        {
            get { return Type; }
            set { Type = (LadUnitType)value; }
        }
        /// <summary>
        /// 是否有错
        /// </summary>
        public LadError Error
        {
            get { return this.error; }
            set { this._SetError(value); }
        }
        ILadError ILadUnit.Error
        {
            get { return Error; }
            set { Error = (LadError)value; }
        }
        /// <summary>
        /// 起tick数
        /// </summary>
        public int Tick0
        {
            get { return this.tick0; }
            set { this._SetTick0(value); }
        }
        /// <summary>
        /// 止tick数
        /// </summary>
        public int Tick1
        {
            get { return this.tick1; }
            set { this._SetTick1(value); }
        }
        /// <summary>
        /// 是否使用在画面上
        /// </summary>
        public bool IsUsed
        {
            // A node outside any net counts as unused.
            get { return this.parent?.IsUsed ?? false; }
        }
        /// <summary>
        /// 输出栏
        /// </summary>
        public int OutputColumn
        {
            // The column for output elements is 7 or the ladder's MinWidth minus 1, whichever is
            // larger. BLOCK_REGIST is then capped at 4. With MinWidth 12 most types get 11 and
            // BLOCK_REGIST gets 4; with MinWidth 5 the result stays 7.
            get
            {
                var col = 7;
                if (this.parent?.Parent != null)
                {
                    col = Math.Max(col, this.parent.Parent.MinWidth - 1);
                }
                if (this.type?.E == Enum_ILadUnitType.BLOCK_REGIST) { col = Math.Min(col, 4); }
                return col;
            }
        }
        /// <summary>
        /// 可能显示备注的块
        /// </summary>
        public IEnumerable<ILadVal> CommentableChildren
        {
            // Gives the slots that may show a variable comment, one per variable. Slots without a
            // store and constants are skipped. A slot whose store shares its parent with one
            // already taken is skipped too, so D0 used in slots 0 and 2 yields only slot 0. Stores
            // with a null parent all compare equal, so only the first of them is kept.
            get
            {
                var list = new List<ILadVal>();
                for (int x = 0; x < this.Count; x++)
                {
                    var val = this[x];
                    if (val?.Store == null) { continue; }
                    if (val.Store.IsConst) { continue; }
                    if (list.FirstOrDefault(_val => val.Store.Parent == _val.Store.Parent) != null) { continue; }
                    list.Add(val);
                }
                return list;
            }
        }
        /// <summary>
        /// 显示备注
        /// </summary>
        public double CommentHeight
        {
            get
            {
                // The base height is the active item's unit height, or 20 without one. The GXW3
                // profile takes the tallest of the base and each comment. The S7 profile on block
                // shapes keeps required and optional parameters in two columns and returns the
                // taller one once any comment exists. Every other case stacks all comment heights
                // on the base.
                var captionheight = App.LV.ActivedItem?.GetUnitHeight() ?? 20;
                //GXW3大改动
                if (App.MC.GXW3Pro != null)
                {
                    foreach (var e in CommentableChildren)
                    {
                        var comment = App.LV.ActivedItem?.GetComment(e);
                        if (comment == null) { continue; }
                        captionheight = Math.Max(captionheight, comment.Height);
                    }
                }
                else if (App.MC.S7Pro != null && Type?.Shape?.E == Enum_ILadUnitShape.BLOCK_ACT /*块于V3无限制显示位置*/)
                {
                    //上下不要加在一起，应该取至多高度
                    var height0 = 0d; var height1 = 0d;
                    foreach (var e in CommentableChildren)
                    {
                        var comment = App.LV.ActivedItem?.GetComment(e);
                        if (comment == null) { continue; }
                        switch (e.Type.E)
                        {
                            case Enum_ILadValType.In:
                            case Enum_ILadValType.Out:
                            case Enum_ILadValType.InOut:
                                height0 += comment.Height;
                                break;
                            case Enum_ILadValType.OPTIONAL_INPUT:
                            case Enum_ILadValType.OPTIONAL_OUTPUT:
                            case Enum_ILadValType.OPTIONAL_BOTH:
                                height1 += comment.Height;
                                break;
                            default: break;
                        }
                        captionheight = Math.Max(height0, height1);
                    }
                }
                else
                {
                    foreach (var e in CommentableChildren)
                    {
                        var comment = App.LV.ActivedItem?.GetComment(e);
                        if (comment == null) { continue; }
                        // Base 20 with two comments of 15 and 10 gives 45 here, while the GXW3
                        // branch would give 20.
                        captionheight += comment.Height;
                    }
                }
                return captionheight;
            }
        }
        /// <summary>
        /// Returns the short symbol drawn inside a contact or coil, such as "/" for a negated
        /// contact or "W≥" for a word compare. Types not listed get an empty string. A null Type
        /// throws.
        /// </summary>
        public string GetCenterString()
        {
            switch (Type.E)
            {
                case Enum_ILadUnitType.LDI:
                case Enum_ILadUnitType.INV: return "/";
                case Enum_ILadUnitType.LDIIM: return "/|";
                case Enum_ILadUnitType.LDIM:
                case Enum_ILadUnitType.OUT: return "|";
                case Enum_ILadUnitType.LDP:
                case Enum_ILadUnitType.MEP: return "↑";
                case Enum_ILadUnitType.LDF:
                case Enum_ILadUnitType.MEF: return "↓";
                case Enum_ILadUnitType.INPUT_BU: return "/↑";
                case Enum_ILadUnitType.INPUT_BD: return "/↓";
                case Enum_ILadUnitType.SET: return "S";
                case Enum_ILadUnitType.RST: return "R";
                case Enum_ILadUnitType.SETIM: return "SI";
                case Enum_ILadUnitType.RSTIM: return "RI";
                case Enum_ILadUnitType.LDWEQ: return "W＝";
                case Enum_ILadUnitType.LDWNE: return "W≠";
                case Enum_ILadUnitType.LDWGE: return "W≥";
                case Enum_ILadUnitType.LDWLE: return "W≤";
                case Enum_ILadUnitType.LDWG: return "W＞";
                case Enum_ILadUnitType.LDWL: return "W＜";
                case Enum_ILadUnitType.LDDEQ: return "D＝";
                case Enum_ILadUnitType.LDDNE: return "D≠";
                case Enum_ILadUnitType.LDDGE: return "D≥";
                case Enum_ILadUnitType.LDDLE: return "D≤";
                case Enum_ILadUnitType.LDDG: return "D＞";
                case Enum_ILadUnitType.LDDL: return "D＜";
                case Enum_ILadUnitType.LDFEQ: return "F＝";
                case Enum_ILadUnitType.LDFNE: return "F≠";
                case Enum_ILadUnitType.LDFGE: return "F≥";
                case Enum_ILadUnitType.LDFLE: return "F≤";
                case Enum_ILadUnitType.LDFG: return "F＞";
                case Enum_ILadUnitType.LDFL: return "F＜";
                default: return string.Empty;
            }
        }
        /// <summary>
        /// 具备扩展内容
        /// </summary>
        public virtual bool HasEx { get { return false; /* 暂无任何情况;事实上更合适的判断是this.Ex!=null */ } }
        /// <summary>
        /// 用于存放扩展内容
        /// </summary>
        public ILadEx Ex
        {
            get { return this.ex; }
            set { this._SetEx(value); }
        }
        /// <summary>
        /// 扩展内容的异常情况 
        /// </summary>
        public ILadExError ExError
        {
            get { return this.exerror; }
            set { this._SetExError(value); }
        }
        /// <summary>
        /// 是否Pls的数据表
        /// </summary>
        public virtual bool IsPlsTable
        {
            // A node without an extension is never a pulse table.
            get
            {
                if (this.ex == null) { return false; }
                return this.ex.IsPlsTable;
            }
        }
        /// <summary>
        /// 是否拥有资源ID
        /// </summary>
        public virtual bool IsGMId
        {
            // These types keep per-node state in a resource ID. GMIdSpan tells how many
            // consecutive IDs each one takes.
            get
            {
                switch (this.Type?.E)
                {
                    case Enum_ILadUnitType.LDP:
                    case Enum_ILadUnitType.LDF:
                    case Enum_ILadUnitType.MEP:
                    case Enum_ILadUnitType.MEF:
                    case Enum_ILadUnitType.INPUT_BU:
                    case Enum_ILadUnitType.INPUT_BD:
                    case Enum_ILadUnitType.ALT:
                    case Enum_ILadUnitType.CTU:
                    case Enum_ILadUnitType.CTD:
                    case Enum_ILadUnitType.CTUD:
                    case Enum_ILadUnitType.STL:
                    case Enum_ILadUnitType.IST:
                    case Enum_ILadUnitType.INPUT_STLU:
                    case Enum_ILadUnitType.INPUT_STLD:
                    case Enum_ILadUnitType.SFC_STEP:
                    case Enum_ILadUnitType.SFC_STEP_ST:
                        return true;
                    default: return false;
                }
            }
        }
        /// <summary>
        /// 是否拥有脉冲ID
        /// </summary>
        public virtual bool IsPlsId
        {
            // The order of checks matters. INPUT_HPLS always takes a pulse ID. Three listed types
            // are ruled out even if their outline is ARGDOT. Any other ARGDOT outline takes one.
            // After that the extension decides: a pulse table, or whatever the extension reports
            // through IsPlsIdUsed.
            get
            {
                if (this.Type?.E == Enum_ILadUnitType.INPUT_HPLS) { return true; }
                if (this.Type?.E == Enum_ILadUnitType.OUTPUT_PLSY_CCW) { return false; }
                if (this.Type?.E == Enum_ILadUnitType.OUTPUT_PLSY_ANY_XMAX_ANY) { return false; }
                if (this.Type?.E == Enum_ILadUnitType.BLOCK_DIAL) { return false; }
                if (this.Type?.Outline?.E == Enum_ILadUnitOutline.ARGDOT) { return true; }
                if (this.ex != null)
                {
                    if (this.IsPlsTable) { return true; }
                    return this.ex.IsPlsIdUsed;
                }
                return false;
            }
        }
        /// <summary>
        /// 是否拥有MC嵌套ID
        /// </summary>
        public virtual bool IsMCId
        {
            // Subroutine outlines take an MC nesting ID, except MCR.
            get
            {
                if (this.Type?.E == Enum_ILadUnitType.MCR) { return false; }
                if (this.Type?.Outline?.E == Enum_ILadUnitOutline.SUBROUTINE) { return true; }
                return false;
            }
        }
        /// <summary>
        /// 是否拥有Modbus的ID
        /// </summary>
        public virtual bool IsModbusId
        {
            get
            {
                // A fixed list of Modbus, TCP and call block types take a Modbus reference ID. Any
                // other type, or a null type, returns false.
                if (Type?.E == Enum_ILadUnitType.OUTPUT_MMSC) { return true; }
                if (Type?.E == Enum_ILadUnitType.OUTPUT_MMSCX) { return true; }
                if (Type?.E == Enum_ILadUnitType.OUTPUT_MMSC_H) { return true; }
                if (Type?.E == Enum_ILadUnitType.OUTPUT_MMRC) { return true; }
                if (Type?.E == Enum_ILadUnitType.OUTPUT_MMRCX) { return true; }
                if (Type?.E == Enum_ILadUnitType.OUTPUT_MMRC_H) { return true; }
                if (Type?.E == Enum_ILadUnitType.OUTPUT_MMSS) { return true; }
                if (Type?.E == Enum_ILadUnitType.OUTPUT_MMSS_H) { return true; }
                if (Type?.E == Enum_ILadUnitType.BLOCK_MMSE) { return true; }
                if (Type?.E == Enum_ILadUnitType.BLOCK_MTCP) { return true; }//Pl3/公版/S7 一致
                if (Type?.E == Enum_ILadUnitType.SDO_MODBUS) { return true; }
                if (Type?.E == Enum_ILadUnitType.BLOCK_MBUSCTL) { return true; }
                if (Type?.E == Enum_ILadUnitType.BLOCK_MBUSCTL_NP) { return true; }
                if (Type?.E == Enum_ILadUnitType.BLOCK_PA_READ) { return true; }
                if (Type?.E == Enum_ILadUnitType.BLOCK_PA_WRITE) { return true; }
                if (Type?.E == Enum_ILadUnitType.MBUSTCP) { return true; }
                if (Type?.E == Enum_ILadUnitType.MMSC) { return true; }
                if (Type?.E == Enum_ILadUnitType.MMRC) { return true; }
                if (Type?.E == Enum_ILadUnitType.BLOCK_CALLP) { return true; }
                if (Type?.E == Enum_ILadUnitType.BLOCK_CALLS) { return true; }
                if (Type?.E == Enum_ILadUnitType.BLOCK_CALLS_ST) { return true; }
                return false;
            }
        }
        /// <summary>
        /// 是否拥有PLC中断的ID
        /// </summary>
        public virtual bool IsAtch
        {
            get
            {
                if (Type?.E == Enum_ILadUnitType.ATCH) { return true; }
                return false;
            }
        }
        /// <summary>
        /// 拥有跳转标签
        /// </summary>
        public virtual bool IsLabel
        {
            // Types that carry a jump label: JMP, LADDER_JUMP_NP, LBL, FOR and ADVANCE_AISC.
            get
            {
                if (Type?.E == Enum_ILadUnitType.JMP) { return true; }
                if (Type?.E == Enum_ILadUnitType.LADDER_JUMP_NP) { return true; }
                if (Type?.E == Enum_ILadUnitType.LBL) { return true; }
                if (Type?.E == Enum_ILadUnitType.FOR) { return true; }
                if (Type?.E == Enum_ILadUnitType.ADVANCE_AISC) { return true; }
                return false;
            }
        }
        /// <summary>
        /// 拥有梯形块
        /// </summary>
        public virtual bool IsLadBlock
        {
            // Types that open a ladder block. LBL and ADVANCE_AISC carry labels but are not in
            // this list.
            get
            {
                if (Type?.E == Enum_ILadUnitType.JMP) { return true; }
                if (Type?.E == Enum_ILadUnitType.LADDER_JUMP_NP) { return true; }
                if (Type?.E == Enum_ILadUnitType.BLOCK_FORIN) { return true; }
                if (Type?.E == Enum_ILadUnitType.FOR) { return true; }
                return false;
            }
        }
        /// <summary>
        /// 具备资源ID
        /// </summary>
        public int GMId
        {
            get { return this.gmid; }
            set { this._SetGMId(value); }
        }
        /// <summary>
        /// IST takes a run of 16 IDs and every other type takes one. A null Type throws here,
        /// unlike the null-safe checks above.
        /// </summary>
        public int GMIdSpan
        {
            get
            {
                switch (Type.E)
                {
                    case Enum_ILadUnitType.IST: return 16;
                    default:
                        return 1;
                }
            }
        }
        /// <summary>
        /// 具备脉冲ID
        /// </summary>
        public int PlsId
        {
            get { return this.plsid; }
            set { this._SetPlsId(value); }
        }
        /// <summary>
        /// Modbus参照ID
        /// </summary>
        public int ModbusId
        {
            get { return this.modbusid; }
            set { this._SetModbusId(value); }
        }
        /// <summary>
        /// PLC中断参照ID
        /// </summary>
        public int AtchId
        {
            get { return this.atchid; }
            set { this._SetAtchId(value); }
        }
        /// <summary>
        /// M嵌套ID
        /// </summary>
        public int MCId
        {
            get { return this.mcid; }
            set { this._SetMCId(value); }
        }
        /// <summary>
        /// 是否横向条
        /// </summary>
        public bool IsHLine
        {
            get
            {
                if (Type == null) { return false; }
                if (Type.Shape?.E == Enum_ILadUnitShape.HLine) { return true; }
                return false;
            }
        }
        /// <summary>
        /// 是否纵向条
        /// </summary>
        public bool IsVLine
        {
            get
            {
                if (Type == null) { return false; }
                if (Type.Shape?.E == Enum_ILadUnitShape.VLine) { return true; }
                return false;
            }
        }
        /// <summary>
        /// 输出元素
        /// </summary>
        public bool IsOutput
        {
            get
            {
                // Both rectangular and plain output shapes count as outputs.
                if (Type?.Shape?.E == Enum_ILadUnitShape.OutputRect) { return true; }
                if (Type?.Shape?.E == Enum_ILadUnitShape.Output) { return true; }
                return false;
            }
        }
        /// <summary>
        /// 输入元素
        /// </summary>
        public bool IsInput
        {
            // Anything that is neither an output nor a vertical line counts as input. That
            // includes horizontal lines and nodes whose type is null.
            get
            {
                if (IsOutput == true) { return false; }
                if (IsVLine == true) { return false; }
                return true;
            }
        }
        /// <summary>
        /// 是否为通电
        /// </summary>
        public bool IsOn
        {
            get
            {
                // Outside monitor status every node shows unpowered. In monitor status it reads
                // live values from slots 0 and 1, so those slots must exist for the listed types.
                // Types not listed return false.
                if (App.MC?.Pro?.Status != Enum_LadStatus.Monitor) { return false; }
                switch (this.Type?.E)
                {
                    //输入元素是否满足判断
                    case Enum_ILadUnitType.LD:
                    case Enum_ILadUnitType.LDIM:
                        return (this[0].GetInt() == 1);
                    case Enum_ILadUnitType.LDI:
                    case Enum_ILadUnitType.LDIIM:
                        return (this[0].GetInt() == 0);
                    //输出元素
                    case Enum_ILadUnitType.OUTPUT_B:
                    case Enum_ILadUnitType.OUT:
                    case Enum_ILadUnitType.SET:
                    case Enum_ILadUnitType.SETIM:
                    case Enum_ILadUnitType.RST:
                    case Enum_ILadUnitType.RSTIM:
                        return (this[0].GetInt() == 1);
                    //比较等
                    case Enum_ILadUnitType.LDWEQ: return (this[0].GetInt() == this[1].GetInt());
                    case Enum_ILadUnitType.LDWNE: return (this[0].GetInt() != this[1].GetInt());
                    case Enum_ILadUnitType.LDWGE: return (this[0].GetInt() >= this[1].GetInt());
                    case Enum_ILadUnitType.LDWLE: return (this[0].GetInt() <= this[1].GetInt());
                    case Enum_ILadUnitType.LDWG: return (this[0].GetInt() > this[1].GetInt());
                    case Enum_ILadUnitType.LDWL: return (this[0].GetInt() < this[1].GetInt());
                    case Enum_ILadUnitType.LDDEQ: return (this[0].GetInt() == this[1].GetInt());
                    case Enum_ILadUnitType.LDDNE: return (this[0].GetInt() != this[1].GetInt());
                    case Enum_ILadUnitType.LDDGE: return (this[0].GetInt() >= this[1].GetInt());
                    case Enum_ILadUnitType.LDDLE: return (this[0].GetInt() <= this[1].GetInt());
                    case Enum_ILadUnitType.LDDG: return (this[0].GetInt() > this[1].GetInt());
                    case Enum_ILadUnitType.LDDL: return (this[0].GetInt() < this[1].GetInt());
                    // Float compares use a tolerance of 0.00001. With 1.000004 and 1.0, LDFEQ,
                    // LDFGE and LDFLE are true while LDFG is false. The same tolerance appears in
                    // the generated C for these types.
                    case Enum_ILadUnitType.LDFEQ: return (Math.Abs(this[0].GetFloat() - this[1].GetFloat()) <= 0.00001f);
                    case Enum_ILadUnitType.LDFNE: return (Math.Abs(this[0].GetFloat() - this[1].GetFloat()) > 0.00001f);
                    case Enum_ILadUnitType.LDFGE: return (this[0].GetFloat() > this[1].GetFloat() || Math.Abs(this[0].GetFloat() - this[1].GetFloat()) <= 0.00001f);
                    case Enum_ILadUnitType.LDFLE: return (this[0].GetFloat() < this[1].GetFloat() || Math.Abs(this[0].GetFloat() - this[1].GetFloat()) <= 0.00001f);
                    case Enum_ILadUnitType.LDFG: return (this[0].GetFloat() > this[1].GetFloat());
                    case Enum_ILadUnitType.LDFL: return (this[0].GetFloat() < this[1].GetFloat());
                };
                return false;
            }
        }
        /// <summary>
        /// 是否为上升沿节点
        /// </summary>
        public bool IsRisingEdge
        {
            get { return this.isrisingedge; }
            set { this._SetIsRisingEdge(value); }
        }
        /// <summary>
        /// 增加的MBit LoadFileIn尺寸
        /// </summary>
        public int LID0 
        {
            get { return this.lid0; }
            set { this.lid0 = value; }
        }
        /// <summary>
        /// 增加的MBit LoadFileOut尺寸
        /// </summary>
        public int LID1
        {
            get { return this.lid1; }
            set { this.lid1 = value; }
        }
        /// <summary>
        /// 全局使用的MBit个数
        /// </summary>
        public int GlobMemToken
        {
            get { return this.globmemtoken; }
            set { this._SetGlobMemToken(value); }
        }
        /// <summary>
        /// 断点ID
        /// </summary>
        public int BPID
        {
            get { return this.bpid; }
            set { this._SetBPID(value); }
        }
        /// <summary>
        /// 断点情况
        /// </summary>
        public ISimulateBreakpoint Breakpoint
        {
            get { return this.breakpoint; }
            set { this._SetBreakpoint(value); }
        }
        /// <summary>
        /// 梯形图单元素的鼠标获取方向
        /// </summary>
        public Enum_LadPositionPreferred PositionPreferred
        {
            get { return this.positionpreferred; }
            set { this._SetPositionPreferred(value); }
        }
        public virtual int Count { get { return 0; } }
        public virtual ILadVal this[int id] { get { return null; } }
        /// <summary>
        /// The change events wrap the field write, then the twins move to the new net's StlNet and
        /// FbdNet. A null parent detaches the twins as well.
        /// </summary>
        protected virtual void _SetParent(LadNet value)
        {
            this.IvProp0("Parent");
            this.parent = value;
            this.IvProp1("Parent");
            this.V3SetParent(this.parent);
        }
        /// <summary>
        /// The _Set methods share one pattern: IvProp0 before the write and IvProp1 after it.
        /// PropertyChanging handlers therefore still see the old value and PropertyChanged handlers
        /// see the new one. They are virtual so subclasses can add steps.
        /// </summary>
        protected virtual void _SetStlUnit(StlUnit value)
        {
            this.IvProp0("StlUnit");
            this.stlunit = value;
            this.IvProp1("StlUnit");
        }
        protected virtual void _SetFbdUnit(FbdUnit value)
        {
            this.IvProp0("FbdUnit");
            this.fbdunit = value;
            this.IvProp1("FbdUnit");
        }
        protected virtual void _SetX(int value)
        {
            this.IvProp0("X");
            this.x = value;
            this.IvProp1("X");
        }
        protected virtual void _SetY(int value)
        {
            this.IvProp0("Y");
            this.y = value;
            this.IvProp1("Y");
        }
        protected virtual void _SetWidth(int value)
        {
            this.IvProp0("Width");
            this.width = value;
            this.IvProp1("Width");
        }
        protected virtual void _SetHeight(int value)
        {
            this.IvProp0("Width");
            this.height = value;
            this.IvProp1("Width");
        }
        /// <summary>
        /// Setting the same type object again does nothing, with no events and no resize. Otherwise
        /// the node takes the type's default size. OtherCorpoStylelize may then replace that size
        /// for the GXW3 or S7 profile. An extension is created only when none exists yet, so a type
        /// change keeps the old extension.
        /// </summary>
        protected virtual void _SetType(LadUnitType value)
        {
            if (this.type == value) { return; }
            this.IvProp0("Type");
            this.type = value;
            this.IvProp1("Type");
            //如果有真正的类型，那么使用它的长宽
            if (this.type != null)
            {
                this.Width = this.type.DefaultWidth;
                this.Height = this.type.DefaultHeight;
                this.OtherCorpoStylelize();
                //初始化扩展数据
                if (this.Ex == null) { this.Ex = this.type.GetEx(this); }
            }
            // Runs even when the new type is null, so the twins' types become null too.
            this.V3SetType(value);
        }
        protected virtual void _SetError(LadError value)
        {
            this.IvProp0("Error");
            this.error = value;
            this.IvProp1("Error");
        }
        protected virtual void _SetTick0(int value)
        {
            this.IvProp0("Tick0");
            this.tick0 = value;
            this.IvProp1("Tick0");
        }
        protected virtual void _SetTick1(int value)
        {
            this.IvProp0("Tick1");
            this.tick1 = value;
            this.IvProp1("Tick1");
        }
        /// <summary>
        /// Setting the same extension again does nothing. The old extension is detached before the
        /// new one is attached, so an extension never points at this node while it is replaced. The
        /// new one gets its Parent before Save(this), so Save can reach this node through Parent.
        /// Save runs after PropertyChanged has fired.
        /// </summary>
        protected virtual void _SetEx(ILadEx value)
        {
            if (this.ex == value) { return; }
            this.IvProp0("Ex");
            if (this.ex != null) { this.ex.Parent = null; }
            this.ex = value;
            if (this.ex != null) { this.ex.Parent = this; }
            this.IvProp1("Ex");
            this.ex?.Save(this);
        }
        protected virtual void _SetExError(ILadExError value)
        {
            this.IvProp0("ExError");
            this.exerror = value;
            this.IvProp1("ExError");
        }
        protected virtual void _SetGMId(int value)
        {
            this.IvProp0("GMId");
            this.gmid = value;
            this.IvProp1("GMId");
        }
        protected virtual void _SetPlsId(int value)
        {
            this.IvProp0("PlsId");
            this.plsid = value;
            this.IvProp1("PlsId");
        }
        protected virtual void _SetModbusId(int value)
        {
            this.IvProp0("ModbusId");
            this.modbusid = value;
            this.IvProp1("ModbusId");
        }
        protected virtual void _SetAtchId(int value)
        {
            this.IvProp0("AtchId");
            this.atchid = value;
            this.IvProp1("AtchId");
        }
        protected virtual void _SetMCId(int value)
        {
            this.IvProp0("MCId");
            this.mcid = value;
            this.IvProp1("MCId");
        }
        protected virtual void _SetGlobMemToken(int value)
        {
            this.IvProp0("GlobMemToken");
            this.globmemtoken = value;
            this.IvProp1("GlobMemToken");
        }
        protected virtual void _SetBPID(int value)
        {
            this.IvProp0("BPID");
            this.bpid = value;
            this.IvProp1("BPID");
        }
        protected virtual void _SetBreakpoint(ISimulateBreakpoint value)
        {
            this.IvProp0("Breakpoint");
            this.breakpoint = value;
            this.IvProp1("Breakpoint");
        }
        protected virtual void _SetPositionPreferred(Enum_LadPositionPreferred value)
        {
            this.IvProp0("PositionPreferred");
            this.positionpreferred = value;
            this.IvProp1("PositionPreferred");
        }
        protected virtual void _SetIsRisingEdge(bool value)
        {
            this.IvProp0("IsRisingEdge");
            this.isrisingedge = value;
            this.IvProp1("IsRisingEdge");
        }
        /// <summary>
        /// Builds the C boolean expression for an input element from slots 0 and 1, read in
        /// simulation or final form as cb.IsSimu says. Edge types compare the stored previous bit
        /// with _signal. That means the matching _ToCLogicInputPreviewWork line must be written
        /// first. Any type not listed yields "1".
        /// </summary>
        protected string _ToCLogicInput(ICCodeBuilder cb)
        {
            var v1_getA = this[0];
            var v1_getB = this[1];
            var findA = cb.IsSimu ? v1_getA?.ToCSimuRead() : v1_getA?.ToCFinalRead();
            var findB = cb.IsSimu ? v1_getB?.ToCSimuRead() : v1_getB?.ToCFinalRead();
            switch (Type.E)
            {
                //真值
                case Enum_ILadUnitType.LD: return string.Format("{0}", findA);
                case Enum_ILadUnitType.LDIM:
                    // On an X input, LDIM stores a fresh ScanIm_X scan into the read expression
                    // and then tests it. LDIIM negates the same assignment.
                    if (v1_getA.Store.Bas.E == Enum_IValBaseType.X) { return string.Format("({0}=ScanIm_X({1}))",findA, v1_getA.ToCIndex()); }
                    return string.Format("{0}", findA);
                case Enum_ILadUnitType.LDI: return string.Format("!{0}", findA);
                case Enum_ILadUnitType.LDIIM:
                    if (v1_getA.Store.Bas.E == Enum_IValBaseType.X) { return string.Format("!({0}=ScanIm_X({1}))", findA, v1_getA.ToCIndex()); }
                    return string.Format("!({0})", findA);
                // For edge contacts, the read of slot 0 reaches the expression through _signal,
                // which the preview line assigned. The expression itself uses only the previous
                // bit and _signal. LDP is true when the bit was 0 and _signal is now 1.
                case Enum_ILadUnitType.LDP: return string.Format("((({0}==0)&&(_signal==1)))", cb.GetGlobalBit(0), findA);
                case Enum_ILadUnitType.LDF: return string.Format("((({0}==1)&&(_signal==0)))", cb.GetGlobalBit(0), findA);
                case Enum_ILadUnitType.INPUT_BU: return string.Format("!((({0}==0)&&(_signal==1)))", cb.GetGlobalBit(0), findA);
                case Enum_ILadUnitType.INPUT_BD: return string.Format("!((({0}==1)&&(_signal==0)))", cb.GetGlobalBit(0), findA);
                // MEP and MEF have no operand. _signal here carries the current power flow and is
                // compared with the bit stored on the last scan.
                case Enum_ILadUnitType.MEP: return string.Format("(({0}==0)&&(_signal==1))", cb.GetGlobalBit(0));
                case Enum_ILadUnitType.MEF: return string.Format("(({0}==1)&&(_signal==0))", cb.GetGlobalBit(0));
                case Enum_ILadUnitType.INV: return "!_signal";
                case Enum_ILadUnitType.LDWEQ:
                // Word and double compares share one template. With operand reads a and b, LDWEQ
                // gives ((a)==(b)).
                case Enum_ILadUnitType.LDDEQ: return string.Format("(({0})==({1}))", findA, findB);
                case Enum_ILadUnitType.LDWNE:
                case Enum_ILadUnitType.LDDNE: return string.Format("(({0})!=({1}))", findA, findB);
                case Enum_ILadUnitType.LDWGE:
                case Enum_ILadUnitType.LDDGE: return string.Format("(({0})>=({1}))", findA, findB);
                case Enum_ILadUnitType.LDWLE:
                case Enum_ILadUnitType.LDDLE: return string.Format("(({0})<=({1}))", findA, findB);
                case Enum_ILadUnitType.LDWG:
                case Enum_ILadUnitType.LDDG:
                case Enum_ILadUnitType.LDFG: return string.Format("(({0})>({1}))", findA, findB);
                case Enum_ILadUnitType.LDWL:
                case Enum_ILadUnitType.LDDL:
                case Enum_ILadUnitType.LDFL: return string.Format("(({0})<({1}))", findA, findB);
                // Edge of the current top-of-stack value against the stored bit: STLU is true when
                // the bit was off and the stack is now on, STLD the reverse.
                case Enum_ILadUnitType.INPUT_STLU: return string.Format("(!({0})&&({1}))", cb.GetGlobalBit(0), cb.GetStackValue(-1));
                case Enum_ILadUnitType.INPUT_STLD: return string.Format("(({0})&&!({1}))", cb.GetGlobalBit(0), cb.GetStackValue(-1));
                // BOOLT is enable and (B or A). BOOLP replaces the plain B with a rising edge of B
                // against the stored bit.
                case Enum_ILadUnitType.INPUT_BOOLT: return string.Format("(({0})&&(({1})||({2})))", cb.GetEnable(), findB, findA);
                case Enum_ILadUnitType.INPUT_BOOLTI: return string.Format("(({0})&&(({1})||!({2})))", cb.GetEnable(), findB, findA);
                case Enum_ILadUnitType.INPUT_BOOLP: return string.Format("(({0})&&(({1})||(!({2})&&({3}))))", cb.GetEnable(), findA, cb.GetGlobalBit(0), findB);
                case Enum_ILadUnitType.INPUT_BOOLPI: return string.Format("(({0})&&(({1})||(({2})&&!({3}))))", cb.GetEnable(), findA, cb.GetGlobalBit(0), findB);
                // fabsf keeps the same 0.00001 tolerance that IsOn uses for float compares.
                case Enum_ILadUnitType.LDFEQ: return string.Format("(fabsf(({0}) - ({1})) <= 0.00001)", findA, findB);
                case Enum_ILadUnitType.LDFNE: return string.Format("(fabsf(({0}) - ({1})) > 0.00001)", findA, findB);
                case Enum_ILadUnitType.LDFGE: return string.Format("((({0})>=({1}) || fabsf(({0}) - ({1})) <= 0.00001))", findA, findB);
                case Enum_ILadUnitType.LDFLE: return string.Format("((({0})<=({1})) || fabsf(({0}) - ({1})) <= 0.00001)", findA, findB);
            }
            return "1";
        }
        /// <summary>
        /// Only the four edge-reading contacts need a preview line. It copies the current value of
        /// slot 0 into _signal before the compare expression uses it. Every other type returns an
        /// empty string.
        /// </summary>
        protected string _ToCLogicInputPreviewWork(ICCodeBuilder cb)
        {
            var v1_getA = this[0];
            var v1_getB = this[1];
            var findA = cb.IsSimu ? v1_getA?.ToCSimuRead() : v1_getA?.ToCFinalRead();
            var findB = cb.IsSimu ? v1_getB?.ToCSimuRead() : v1_getB?.ToCFinalRead();
            switch (Type.E)
            {
                case Enum_ILadUnitType.LDP:
                case Enum_ILadUnitType.LDF:
                case Enum_ILadUnitType.INPUT_BU:
                case Enum_ILadUnitType.INPUT_BD:
                    return string.Format("_signal={0};", findA);
            }
            return string.Empty;
        }
        /// <summary>
        /// Slot -1 stands for the enable input. Otherwise the slot's own preview code and the C
        /// type's preview code are joined. A newline goes between them only when the first part is
        /// not empty. A missing C type entry adds nothing.
        /// </summary>
        protected string _ToCCallInput_PreviewWork(ICCodeBuilder cb, int _id)
        {
            if (_id == -1) { return cb.GetEnable_PreviewWork(); }
            if (cb.IsSimu)
            {
                var simuin = new StringBuilder();
                simuin.Append(this[_id]?.ToCSimuRead_PreviewWork() ?? string.Empty);
                if (simuin.Length > 0) { simuin.AppendLine(); }
                simuin.Append(this.Type?.CTypeSimu[_id]?.ToCRead_PreviewWork(cb, this));
                return simuin.ToString();
            }
            else
            {
                var finalin = new StringBuilder();
                finalin.Append(this[_id]?.ToCFinalRead_PreviewWork() ?? string.Empty);
                if (finalin.Length > 0) { finalin.AppendLine(); }
                finalin.Append(this.Type?.CTypeFinal[_id]?.ToCRead_PreviewWork(cb, this));
                return finalin.ToString();
            }
        }
        /// <summary>
        /// Mirror of the preview form that collects the code to run after the call: the slot's
        /// finish text first, then the C type's.
        /// </summary>
        protected string _ToCCallInput_FinishWork(ICCodeBuilder cb, int _id)
        {
            if (_id == -1) { return cb.GetEnable_FinishWork(); }
            if (cb.IsSimu)
            {
                var simuin = new StringBuilder();
                simuin.Append(this[_id]?.ToCSimuRead_FinishWork() ?? string.Empty);
                if (simuin.Length > 0) { simuin.AppendLine(); }
                simuin.Append(this.Type?.CTypeSimu[_id]?.ToCRead_FinishWork(cb, this));
                return simuin.ToString();
            }
            else
            {
                var finalin = new StringBuilder();
                finalin.Append(this[_id]?.ToCFinalRead_FinishWork() ?? string.Empty);
                if (finalin.Length > 0) { finalin.AppendLine(); }
                finalin.Append(this.Type?.CTypeFinal[_id]?.ToCRead_FinishWork(cb, this));
                return finalin.ToString();
            }
        }
        /// <summary>
        /// Falls back from the slot's read to the C type's read to "0". Only null falls through, so
        /// an empty read from the slot is kept as it is.
        /// </summary>
        protected string _ToCCallInput(ICCodeBuilder cb, int _id)
        {
            if (_id == -1) { return cb.GetEnable(); }
            if (cb.IsSimu)
            {
                return this[_id]?.ToCSimuRead() ?? this.Type?.CTypeSimu[_id]?.ToCRead(cb,this) ?? "0";
            }
            else
            {
                return this[_id]?.ToCFinalRead() ?? this.Type?.CTypeFinal[_id]?.ToCRead(cb,this) ?? "0";
            }
        }
        /// <summary>
        /// Writes the inline C for this node. Preview code for every slot comes first. Then up to
        /// four operands are read, the enable is chosen and the shape-specific code is written.
        /// Finish code for every slot follows only on the plain Output shape. Slots 0 to 3 are
        /// fetched whether or not the type has them; missing ones give null reads.
        /// </summary>
        protected void _ToCInline(ICCodeBuilder cb, ILadUnitCType _ctype)
        {
            string v1_enable = string.Empty;
            //变量准备工作
            for(int x = 0;x < Count;x++)
            {
                var val = this[x];
                if(val != null)
                {
                    string outv = null;
                    if (cb.IsSimu) { outv = val.ToCSimuRead_PreviewWork(); }
                    else { outv = val.ToCFinalRead_PreviewWork(); }
                    if(!string.IsNullOrEmpty(outv))
                    {
                        cb.WriteLine(outv);
                    }
                }
            }
            //执行过程
            v1_enable = cb.GetStackValue(-1);
            var AToC = string.Empty;
            var v1_getA = this[0];
            var v1_getB = this[1];
            var v1_getC = this[2];
            var v1_getD = this[3];
            var findA = cb.IsSimu ? v1_getA?.ToCSimuRead() : v1_getA?.ToCFinalRead();
            var findB = cb.IsSimu ? v1_getB?.ToCSimuRead() : v1_getB?.ToCFinalRead();
            var findC = cb.IsSimu ? v1_getC?.ToCSimuRead() : v1_getC?.ToCFinalRead();
            var findD = cb.IsSimu ? v1_getD?.ToCSimuRead() : v1_getD?.ToCFinalRead();
            var isword_bit = false;
            var sdevice = cb.Stl.Parent.Device;
            switch (Type?.Shape?.E)
            {
                case Enum_ILadUnitShape.OutputRect:
                case Enum_ILadUnitShape.Output:
                    v1_enable = cb.GetEnable();
                    break;
            }
            switch (Type?.Shape?.E)
            {
                case Enum_ILadUnitShape.OutputRect:
                    switch (this.StlUnit.Type.Logic)
                    {
                        case Enum_StlLogicType.Stack:
                            if (this.StlUnit.BackLogic == Enum_StlLogicType.MAYLOGICSTACK) { cb.GetSignal(0); }
                            else { cb.GetSignal(-1); }
                            break;
                        case Enum_StlLogicType.MPush: cb.GetSignal(0); break;
                        case Enum_StlLogicType.MPop: cb.GetSignal(-1); break;
                    }
                    //输出值的准备
                    if (this.StlUnit?.Type?.Logic == Enum_StlLogicType.Stack)
                    {
                        var outstr = this._ToCLogicInputPreviewWork(cb);
                        if (!string.IsNullOrEmpty(outstr))
                        {
                            cb.WriteLine(outstr);
                        }
                        cb.Set(cb.GetStackValue(0), this._ToCLogicInput(cb));
                        if (this.Type.E == Enum_ILadUnitType.LDP || this.Type.E == Enum_ILadUnitType.LDF)
                        {
                            cb.Set(cb.GetGlobalBit(0), "_signal");
                            cb.Gtx.BitIndex++;
                        }
                        if (cb.Ltx.HasRoute) { cb.Set(cb.GetStackMsg(0), "1"); }
                        cb.Ltx.StackIndex++;
                        cb.Ltx.StackCalcs.Add(this.StlUnit.BackLogic);
                    }
                    else if (this.StlUnit?.Type?.Logic == Enum_StlLogicType.MPush)
                    {
                        var outstr = this._ToCLogicInputPreviewWork(cb);
                        if (!string.IsNullOrEmpty(outstr))
                        {
                            cb.WriteLine(outstr);
                        }
                        cb.Set(cb.GetStackValue(-1), this._ToCLogicInput(cb));
                        if (this.Type.E == Enum_ILadUnitType.LDP || this.Type.E == Enum_ILadUnitType.LDF)
                        {
                            cb.Set(cb.GetGlobalBit(0), "_signal");
                            cb.Gtx.BitIndex++;
                        }
                        if (cb.Ltx.HasRoute) { cb.Set(cb.GetStackMsg(-1), "1"); }
                    }
                    else if (this.StlUnit?.Type?.Logic == Enum_StlLogicType.MPop)
                    {
                        var outstr = this._ToCLogicInputPreviewWork(cb);
                        if (!string.IsNullOrEmpty(outstr))
                        {
                            cb.WriteLine(outstr);
                        }
                        cb.Set(cb.GetStackValue(-1), string.Format("{0}||{1}", cb.GetStackValue(-1), this._ToCLogicInput(cb)));
                        if (cb.Ltx.HasRoute) { cb.Set(cb.GetStackMsg(-1), string.Format("{0}||{1}", cb.GetStackMsg(-1), this._ToCLogicInput(cb))); }
                        if (this.Type.E == Enum_ILadUnitType.LDP || this.Type.E == Enum_ILadUnitType.LDF)
                        {
                            cb.Set(cb.GetGlobalBit(0), "_signal");
                            cb.Gtx.BitIndex++;
                        }
                    }
                    break;
                case Enum_ILadUnitShape.Output:
                    // The do/while(false) runs its body exactly once.
                    do
                    {
                        switch (Type.E)
                        {
                            case Enum_ILadUnitType.OUTPUT_B:
                                // On the final target, a plain Y output that is not an extended
                                // store is written through _outy(index, enable). Any other target
                                // gets an ordinary write action.
                                if (!cb.IsSimu && v1_getA.Store.Bas.E == Enum_IValBaseType.Y && !v1_getA.Store.IsEx)
                                {
                                    cb.Action(v1_getA, new CValueAction(Enum_ICValueAction.Write, string.Format("_outy({1}, {0})", cb.GetEnable(), v1_getA.ToCIndex())));
                                    break;
                                }
                                cb.Action(v1_getA, new CValueAction(Enum_ICValueAction.Write, cb.GetEnable()));
                                break;
                            case Enum_ILadUnitType.OUT:
                                // Inside an STL step the output is wrapped in an if on the step
                                // value or its down-edge expression, and closed after the write.
                                // For Y outputs, the simulation writes the image only, an IsHPM
                                // device calls OutputIm_Y alone, and other devices write the image
                                // and then output the value read back from slot 0.
                                if (!string.IsNullOrEmpty(cb.Ltx.StlValue)) { cb.Write("if (unlikely(({0}) || ({1}))) {{", cb.Ltx.StlValue, cb.Ltx.StlDownEdge); }
                                if (v1_getA.Store.Bas.E == Enum_IValBaseType.Y)
                                {
                                    if (cb.IsSimu)
                                    {
                                        cb.Action(v1_getA, new CValueAction(Enum_ICValueAction.Write, v1_enable));
                                    }
                                    else if (App.MC.Pro.Device.IsHPM)
                                    {
                                        cb.Write("OutputIm_Y(({0}), ({1}));", v1_getA.ToCIndex(), v1_enable);
                                    }
                                    else
                                    {
                                        cb.Action(v1_getA, new CValueAction(Enum_ICValueAction.Write, v1_enable));
                                        cb.Write("OutputIm_Y(({0}), ({1}));", v1_getA.ToCIndex(), findA);
                                    }
                                }
                                else
                                {
                                    cb.Action(v1_getA, new CValueAction(Enum_ICValueAction.Write, v1_enable));
                                }
                                if (!string.IsNullOrEmpty(cb.Ltx.StlValue)) { cb.Write("}"); }
                                break;
                            case Enum_ILadUnitType.SET:
                            case Enum_ILadUnitType.SETIM:
                                // Local booleans are written directly as 1, with no enable test
                                // and no STL bookkeeping. The remaining branches are tried in
                                // order: word-bit targets, SETIM on a final Y, a constant 1 in
                                // slot 2, then _bitset with slot 1's read.
                                if (v1_getA.Store.IsLocal)
                                {
                                    cb.Action(v1_getA, new CValueAction(Enum_ICValueAction.Write, "1"));
                                    break;
                                }
                                if (!string.IsNullOrEmpty(cb.Ltx.StlValue) && v1_getA.Store.Bas.E == Enum_IValBaseType.SM)
                                {
                                    // Inside a step, a SET of an SM-based store also requires
                                    // MBit[8020] to be clear. With an IST present it further
                                    // requires that the step index is not 2 or that bit 0x02 of
                                    // _stl_flag is clear.
                                    v1_enable = string.Format("(({0})&&!MBit[8020])", v1_enable);
                                    if (cb.Gtx.HasIST) { v1_enable = string.Format("({0}) && (({1})!=2 || !(_stl_flag&0x02))", v1_enable, cb.Ltx.StlIndex); }
                                }
                                cb.Enter(Enum_ICLevelContext.If, v1_enable);
                                if (cb.IsSimu && v1_getA.IsWordBit)
                                {
                                    AToC = v1_getA.ToCSimuWrite(out isword_bit);
                                    cb.Enter(Enum_ICLevelContext.Call, AToC);
                                    cb.Write(string.Format("&{0}, ", v1_getA.ToCSimuEnable()));
                                    cb.Write(string.Format("{0}, 1", findB));
                                    cb.Leave();
                                }
                                else if (v1_getA.IsWordBit)
                                {
                                    AToC = v1_getA.ToCFinalWrite(out isword_bit);
                                    cb.Enter(Enum_ICLevelContext.Call, AToC);
                                    cb.Write(string.Format("{0}, 1", findB));
                                    cb.Leave();
                                }
                                else if (!cb.IsSimu && this.Type.E == Enum_ILadUnitType.SETIM && v1_getA.Store.Bas.E == Enum_IValBaseType.Y)
                                {
                                    cb.Write("_imyset({0}, {1});\n", v1_getA.ToCIndex(), findB);
                                }
                                else if (v1_getC.Store.IsConst && v1_getC.Store.GetInt() == 1)
                                {
                                    cb.Action(v1_getA, new CValueAction(Enum_ICValueAction.Write, "1"));
                                }
                                else if (cb.IsSimu)
                                {
                                    cb.Write("_bitset(&{0}, &{2}, {1});\n", findA, findB, v1_getA.ToCSimuEnable());
                                }
                                else
                                {
                                    cb.Write("_bitset(&{0}, {1});\n", findA, findB);
                                }
                                if (!string.IsNullOrEmpty(cb.Ltx.StlValue) && v1_getA.Store.Bas.E == Enum_IValBaseType.SM)
                                {
                                    // Sets the current step's bit in _stlrst and clears the
                                    // target's bit. Index n lands in word n>>5 at bit n&31, so
                                    // index 37 is word 1, bit 5.
                                    cb.WriteLine("_stlrst[({0})>>5] |= (1<<(({0})&31));", cb.Ltx.StlIndex);
                                    cb.WriteLine("_stlrst[({0})>>5] &= ~(1<<(({0})&31));", v1_getA.ToCIndex());//STL+外部状态S继电器组合回收的情况
                                }

                                cb.Leave();
                                break;
                            // Mirrors SET with 0 and _bitrst. In the simulation build the generic
                            // _bitrst branch is taken before the RSTIM check. Counter and timer
                            // stores also get CRST or _trst so their state is cleared along with
                            // the bit.
                            case Enum_ILadUnitType.RST:
                            case Enum_ILadUnitType.RSTIM:
                                if (v1_getA.Store.IsLocal)
                                {
                                    cb.Action(v1_getA, new CValueAction(Enum_ICValueAction.Write, "0"));
                                    break;
                                }
                                cb.Enter(Enum_ICLevelContext.If, cb.GetEnable());
                                if (cb.IsSimu && v1_getA.IsWordBit)
                                {
                                    AToC = v1_getA.ToCSimuWrite(out isword_bit);
                                    cb.Enter(Enum_ICLevelContext.Call, AToC);
                                    cb.Write(string.Format("&{0}, ", v1_getA.ToCSimuEnable()));
                                    cb.Write(string.Format("{0}, 0", findB));
                                    cb.Leave();
                                }
                                else if (v1_getA.IsWordBit)
                                {
                                    AToC = v1_getA.ToCFinalWrite(out isword_bit);
                                    cb.Enter(Enum_ICLevelContext.Call, AToC);
                                    cb.Write(string.Format("{0}, 0", findB));
                                    cb.Leave();
                                }
                                else if (cb.IsSimu)
                                {
                                    cb.Write("_bitrst(&{0}, &{2}, {1});\n", findA, findB, v1_getA.ToCSimuEnable());
                                }
                                else if (!cb.IsSimu && this.Type.E == Enum_ILadUnitType.RSTIM && v1_getA.Store.Bas.E == Enum_IValBaseType.Y)
                                {
                                    cb.Write("_imyrst({0}, {1});\n", v1_getA.ToCIndex(), findB);
                                }
                                else if (v1_getC.Store.IsConst && v1_getC.Store.GetInt() == 1)
                                {
                                    cb.Action(v1_getA, new CValueAction(Enum_ICValueAction.Write, "0"));
                                }
                                else
                                {
                                    cb.Write("_bitrst(&{0}, {1});\n", findA, findB);
                                }
                                if (v1_getA.Store.Bas.E == Enum_IValBaseType.C) { cb.Write("CRST({0}, {1});\n", v1_getA.ToCIndex(), findB); }
                                if (v1_getA.Store.Bas.E == Enum_IValBaseType.T) { cb.Write("_trst({0}, {1});\n", v1_getA.ToCIndex(), findB); }
                                cb.Leave();
                                break;
                            case Enum_ILadUnitType.LDWEQ:
                            case Enum_ILadUnitType.LDWNE:
                            case Enum_ILadUnitType.LDWGE:
                            case Enum_ILadUnitType.LDWLE:
                            case Enum_ILadUnitType.LDWG:
                            case Enum_ILadUnitType.LDWL:
                            case Enum_ILadUnitType.LDDEQ:
                            case Enum_ILadUnitType.LDDNE:
                            case Enum_ILadUnitType.LDDGE:
                            case Enum_ILadUnitType.LDDLE:
                            case Enum_ILadUnitType.LDDG:
                            case Enum_ILadUnitType.LDDL:
                            case Enum_ILadUnitType.LDFEQ:
                            case Enum_ILadUnitType.LDFNE:
                            case Enum_ILadUnitType.LDFGE:
                            case Enum_ILadUnitType.LDFLE:
                            case Enum_ILadUnitType.LDFG:
                            case Enum_ILadUnitType.LDFL:
                            case Enum_ILadUnitType.INPUT_BOOLT:
                            case Enum_ILadUnitType.INPUT_BOOLTI:
                            case Enum_ILadUnitType.INPUT_BOOLP:
                            case Enum_ILadUnitType.INPUT_BOOLPI:
                                // Compare and boolean contacts on an output shape only write the
                                // enable into slot 0.
                                cb.Action(v1_getA, new CValueAction(Enum_ICValueAction.Write, v1_enable));//有一部分处理还是靠此赋值
                                break;
                            // Counts a rising edge of the top-of-stack value against the stored
                            // bit, capped at 0x7fffffff. M is set when the count reaches slot 1's
                            // index value or when that value is 0. With 3, the third edge sets M.
                            // The current value is then stored and BitIndex moves on.
                            case Enum_ILadUnitType.CTU:
                            case Enum_ILadUnitType.FUNC_CTU_R:
                                cb.Write("if (!{0} && {1} && {2}_c < 0x7fffffff) {2}_c++;\n", cb.GetGlobalBit(0), cb.GetStackValue(-1), v1_getA.ToCIndex());
                                cb.Write("if ({0}_c >= {1} || {1}==0) M[{0}] = 1;\n", v1_getA.ToCIndex(), v1_getB.ToCIndex());
                                cb.Set(cb.GetGlobalBit(0), cb.GetStackValue(-1));
                                cb.Gtx.BitIndex++;
                                break;
                            // Counts down on each rising edge, floored at -2147483648, and sets M
                            // once the count is 0 or below.
                            case Enum_ILadUnitType.CTD:
                            case Enum_ILadUnitType.FUNC_CTD_R:
                                cb.Write("if (!{0} && {1} && {2}_c > -2147483648) {2}_c--;\n", cb.GetGlobalBit(0), cb.GetStackValue(-1), v1_getA.ToCIndex());
                                cb.Write("if ({0}_c <= 0) M[{0}] = 1;\n", v1_getA.ToCIndex());
                                cb.Set(cb.GetGlobalBit(0), cb.GetStackValue(-1));
                                cb.Gtx.BitIndex++;
                                break;
                            // Writes an increment bounded by 4294967295 and a decrement bounded by
                            // 0, both gated by the same edge condition. M is set when the count
                            // equals slot 1's index value or that value is 0.
                            case Enum_ILadUnitType.CTUD:
                                //0~4294967295
                                cb.Write("if (!{0} && {1} && {2}_c < 4294967295) {2}_c++;", cb.GetGlobalBit(0), cb.GetStackValue(-1), v1_getA.ToCIndex());
                                cb.Write("if(!{0} && {1} && {2}_c > 0) {2}_c--;", cb.GetGlobalBit(0), cb.GetStackValue(-1), v1_getA.ToCIndex());
                                cb.Write("if ({0}_c == {1} || {1}==0) M[{0}] = 1;\n", v1_getA.ToCIndex(), v1_getB.ToCIndex());
                                cb.Set(cb.GetGlobalBit(0), cb.GetStackValue(-1));
                                cb.Gtx.BitIndex++;
                                break;
                            // BLOCK_WHEN opens a level that only BLOCK_WHEN_END closes, so the two
                            // must appear in pairs.
                            case Enum_ILadUnitType.BLOCK_WHEN:
                                cb.EnterIf(cb.GetEnable(), Enum_ICLevelContext.If, findA);
                                break;
                            case Enum_ILadUnitType.BLOCK_WHEN_END:
                                cb.Leave();
                                break;
                            // _signal keeps the previous or current enable, so the block body runs
                            // while enable is on and on the scan where it turns off. The body
                            // declares _mc_N with a fresh McIndex. FUNC_TON_END closes the level
                            // and gives the index back.
                            case Enum_ILadUnitType.TON:
                                cb.Set("_signal", string.Format("{0}||{1}", cb.GetGlobalBit(0), cb.GetEnable()));
                                cb.Set(cb.GetGlobalBit(0), cb.GetEnable());
                                cb.Gtx.BitIndex++;
                                cb.Enter(Enum_ICLevelContext.If, string.Format("{0}||_signal", cb.GetEnable()));
                                cb.WriteLine("int8_t _mc_{0} = (({1})&&({2}));\n", ++cb.Ltx.McIndex, findA, v1_enable);
                                break;
                            case Enum_ILadUnitType.FUNC_TON_END:
                                cb.Leave();
                                cb.Ltx.McIndex--;
                                break;
                            // JMP and LBL both build LABEL_ plus slot 0's text, so a jump matches
                            // only a label with the same text.
                            case Enum_ILadUnitType.JMP:
                                cb.WriteLine("goto LABEL_{0};", this[0].GetText());
                                break;
                            case Enum_ILadUnitType.LBL:
                                cb.WriteLine("LABEL_{0}:", this[0].GetText());
                                break;
                            // Packs eight consecutive values starting at slot 0's address into one
                            // byte, bit i from element i. XOR with the last byte then marks which
                            // inputs changed.
                            case Enum_ILadUnitType.IST:
                                var AISTSIGNAL = new StringBuilder();
                                for (int i = 0; i < 8; i++)
                                {
                                    if(i > 0) { AISTSIGNAL.Append("|"); }
                                    AISTSIGNAL.Append(string.Format("((*(({0})+{1}))<<{1})", findA, i));
                                }
                                cb.WriteLine("int8_t _ist_in = ({0});", AISTSIGNAL.ToString());
                                cb.WriteLine("int8_t _ist_xor = (_ist_in ^ _ist_last);");
                                cb.WriteLine("_ist_last = _ist_in;");
                                cb.WriteLine("_ist(_ist_in, _ist_xor, IST_ClearState, IST_ClearOutput);");
                                break;
                            // Writes MBit[8020] to 0 and clears the two low bits of _stl_flag.
                            case Enum_ILadUnitType.ADVANCE_AISC:
                                cb.WriteLine("MBit[8020] = 0;");
                                cb.WriteLine("_stl_flag &= (~3);");
                                break;
                            // Inside a loop it becomes a break. Outside any step it writes
                            // nothing. Inside a step it jumps to a new STL_END_n label, whose name
                            // is left in Ltx.StlEnd for code written later.
                            case Enum_ILadUnitType.LADDER_JUMP_NP:
                                if(cb.Ltx.ForIndex > 0)
                                {
                                    cb.WriteLine("break;");
                                    break;
                                }
                                if (string.IsNullOrEmpty(cb.Ltx.StlValue)) { break; }
                                cb.Ltx.StlEnd = string.Format("STL_END_{0}", ++cb.Ltx.StlEndIndex);
                                cb.WriteLine(string.Format("goto {0};", cb.Ltx.StlEnd));
                                break;
                            // Inside a step, the step value is saved to its global before
                            // returning. The simulation also calls em.CallLeave() before the
                            // return.
                            case Enum_ILadUnitType.BLOCK_END:
                                if (!string.IsNullOrEmpty(cb.Ltx.StlValue)) { cb.Set(cb.Ltx.StlGlobal, cb.Ltx.StlValue); }
                                if (cb.IsSimu) { cb.WriteLine("em.CallLeave();"); }
                                cb.WriteLine("return;");
                                break;
                            case Enum_ILadUnitType.BLOCK_BREAK_WHILE:
                                cb.ActionIf(cb.GetEnable(), v1_getA, new CValueAction(Enum_ICValueAction.Write, "1"));
                                break;
                            // These block moves combine A with B by AND, OR, XOR, negated XOR or
                            // NOT of A, and always write the result to B.
                            case Enum_ILadUnitType.BLOCK_MOV_BTOW:
                                cb.Action(v1_getB, new CValueAction(Enum_ICValueAction.Write, string.Format("(({0})&({1}))", findA, findB)));
                                break;
                            case Enum_ILadUnitType.BLOCK_MOV_BOTW:
                                cb.Action(v1_getB, new CValueAction(Enum_ICValueAction.Write, string.Format("(({0})|({1}))", findA, findB)));
                                break;
                            case Enum_ILadUnitType.BLOCK_MOV_BXTW:
                                cb.Action(v1_getB, new CValueAction(Enum_ICValueAction.Write, string.Format("(({0})^({1}))", findA, findB)));
                                break;
                            case Enum_ILadUnitType.BLOCK_MOV_BNXTW:
                                cb.Action(v1_getB, new CValueAction(Enum_ICValueAction.Write, string.Format("!(({0})^({1}))", findA, findB)));
                                break;
                            case Enum_ILadUnitType.BLOCK_MOV_INVW:
                                cb.Action(v1_getB, new CValueAction(Enum_ICValueAction.Write, string.Format("~({0})", findA)));
                                break;
                            // Picks the exchange helper by which operands are bit words. In
                            // simulation each one also passes its enable mask. When only B is a
                            // bit word, A and B swap places in the call.
                            case Enum_ILadUnitType.SWAP:
                                if (cb.IsSimu)
                                {
                                    if (v1_getA.IsBitWord && v1_getB.IsBitWord) { cb.Write("_xch_bword_to_bword({0},&{1},{2},&{3});", v1_getA.ToCParas(), v1_getA.ToCSimuEnable(), v1_getB.ToCParas(), v1_getB.ToCSimuEnable()); }
                                    else if (v1_getA.IsBitWord) { cb.Write("_xch_bword_to_word({0},&{1},{2},{3});", v1_getA.ToCParas(), v1_getA.ToCSimuEnable(), findB, v1_getB.ToCSimuEnable()); }
                                    else if (v1_getB.IsBitWord) { cb.Write("_xch_bword_to_word({0},&{1},{2},{3});", v1_getB.ToCParas(), v1_getB.ToCSimuEnable(), findA, v1_getA.ToCSimuEnable()); }
                                    else { cb.Write("_xchw({0},{1});", findA, findB); }
                                    break;
                                }
                                if (v1_getA.IsBitWord && v1_getB.IsBitWord) { cb.Write("_xch_bword_to_bword({0},{1});", v1_getA.ToCParas(), v1_getB.ToCParas()); }
                                else if (v1_getA.IsBitWord) { cb.Write("_xch_bword_to_word({0},{1});", v1_getA.ToCParas(), findB); }
                                else if (v1_getB.IsBitWord) { cb.Write("_xch_bword_to_word({0},{1});", v1_getB.ToCParas(), findA); }
                                else { cb.Write("_xchw({0},{1});", findA, findB); }
                                break;
                            case Enum_ILadUnitType.SWAPD:
                                if (cb.IsSimu)
                                {
                                    if (v1_getA.IsBitWord && v1_getB.IsBitWord) { cb.Write("_xchd_bdword_to_bdword({0},&{1},{2},&{3});", v1_getA.ToCParas(), v1_getA.ToCSimuEnable(), v1_getB.ToCParas(), v1_getB.ToCSimuEnable()); }
                                    else if (v1_getA.IsBitWord) { cb.Write("_xchd_bdword_to_dword({0},&{1},{2},{3});", v1_getA.ToCParas(), v1_getA.ToCSimuEnable(), findB, v1_getB.ToCSimuEnable()); }
                                    else if (v1_getB.IsBitWord) { cb.Write("_xchd_bdword_to_dword({0},&{1},{2},{3});", v1_getB.ToCParas(), v1_getB.ToCSimuEnable(), findA, v1_getA.ToCSimuEnable()); }
                                    else { cb.Write("_xchd({0},{1});", findA, findB); }
                                    break;
                                }
                                if (v1_getA.IsBitWord && v1_getB.IsBitWord) { cb.Write("_xchd_bdword_to_bdword({0},{1});", v1_getA.ToCParas(), v1_getB.ToCParas()); }
                                else if (v1_getA.IsBitWord) { cb.Write("_xchd_bdword_to_dword({0},{1});", v1_getA.ToCParas(), findB); }
                                else if (v1_getB.IsBitWord) { cb.Write("_xchd_bdword_to_dword({0},{1});", v1_getB.ToCParas(), findA); }
                                else { cb.Write("_xchd({0},{1});", findA, findB); }
                                break;
                            case Enum_ILadUnitType.BLOCK_SWAP_F:
                                cb.Write("_xchf({0},{1});", findA, findB);
                                break;
                            case Enum_ILadUnitType.BLOCK_BLK_BMOVW:
                                if (cb.IsSimu) { cb.Write("_mvwblk({0},{1},&{2},{3});", findA, findB, v1_getC.ToCSimuEnable(), findD); }
                                else if (v1_getC.Store.Bas.E == Enum_IValBaseType.FD) { cb.Write("_mvblk_fd({0},&{1},{2});", v1_getC.ToCIndex(), findA, findD); }
                                else { cb.Write("_mvwblk({0},{1},{2});", findA, findB, findD); }
                                break;
                            // On the final target, when C is a pulse counter and D is a constant
                            // N, the block move is unrolled into N WritePulseCount calls. Channels
                            // start at (C index - 8140) / 2, so index 8144 with N = 2 writes
                            // channels 2 and 3 from source elements 0 and 1.
                            case Enum_ILadUnitType.BLOCK_BLK_BMOVD:
                                if(!cb.IsSimu && v1_getC != null)
                                {
                                    if(v1_getC.Store?.IsPulseCount == true && v1_getD != null)
                                    {
                                        if(v1_getD.Store?.IsConst == true)
                                        {
                                            var csize = v1_getD.Store.GetInt();
                                            var cbegin = (v1_getC.Store.Idx - 8140) / 2;
                                            for(int x = 0;x < csize;x++)
                                            {
                                                var tosrc = x;
                                                var topls = cbegin + x;
                                                cb.Write("WritePulseCount({0}, ((int32_t*)({1}))+{2});\n", topls, findA, tosrc);
                                            }
                                            break;
                                        }
                                    }
                                }
                                if (cb.IsSimu) { cb.Write("_mvdblk({0},{1},&{2},{3});", findA, findB, v1_getC.ToCSimuEnable(), findD); }
                                else if (v1_getC.Store.Bas.E == Enum_IValBaseType.FD) { cb.Write("_mvdblk_fd({0},&{1},{2});", v1_getC.ToCIndex(), findA, findD); }
                                else { cb.Write("_mvdblk({0},{1},{2});", findA, findB, findD); }
                                break;
                            case Enum_ILadUnitType.BLOCK_BLK_FMOVW:
                                if (cb.IsSimu) { cb.Write("_fmovw({0},{1},&{2},{3});", findA, findB, v1_getC.ToCSimuEnable(), findD); }
                                else if (v1_getC.Store.Bas.E == Enum_IValBaseType.FD) { cb.Write("_fmov_fd({0},{1},{2});", v1_getC.ToCIndex(), findA, findD); }
                                else { cb.Write("_fmovw({0},{1},{2});", findA, findB, findD); }
                                break;
                            // Same unrolling as BMOVD, but every channel receives the same value
                            // from A.
                            case Enum_ILadUnitType.BLOCK_BLK_FMOVD:
                                if (!cb.IsSimu && v1_getC != null)
                                {
                                    if (v1_getC.Store?.IsPulseCount == true && v1_getD != null)
                                    {
                                        if (v1_getD.Store?.IsConst == true)
                                        {
                                            var csize = v1_getD.Store.GetInt();
                                            var cbegin = (v1_getC.Store.Idx - 8140) / 2;
                                            for(int x = 0;x < csize;x++)
                                            {
                                                var topls = cbegin + x;
                                                cb.Write("WritePulseCount({0}, {1});\n", topls, findA);
                                            }
                                            break;
                                        }
                                    }
                                }
                                if (cb.IsSimu) { cb.Write("_fmovd({0},{1},&{2},{3});", findA, findB, v1_getC.ToCSimuEnable(), findD); }
                                else if (v1_getC.Store.Bas.E == Enum_IValBaseType.FD) { cb.Write("_fmovd_fd({0},{1},{2});", v1_getC.ToCIndex(), findA, findD); }
                                else { cb.Write("_fmovd({0},{1},{2});", findA, findB, findD); }
                                break;
                            // The helper name is built from shl or shr and from which operands are
                            // word bits. In simulation, B's enable mask is passed before the C and
                            // D arguments.
                            case Enum_ILadUnitType.BLOCK_BLK_BSHL:
                            case Enum_ILadUnitType.BLOCK_BLK_BSHR:
                                var issignd = (Type.E == Enum_ILadUnitType.BLOCK_BLK_BSHL) ? "shl" : "shr";
                                if (v1_getA.IsWordBit && v1_getB.IsWordBit) { cb.Write("_{0}_wbit_to_wbit({1},{2},{5}{3},{4});", issignd, v1_getA.ToCParas(), v1_getB.ToCParas(), findC, findD, cb.IsSimu ? "&" + v1_getB.ToCSimuEnable() + "," : string.Empty); }
                                else if (v1_getA.IsWordBit && !v1_getB.IsWordBit) { cb.Write("_{0}_wbit_to_bit({1},{2},{5}&{3},{4});", issignd, v1_getA.ToCParas(), findB, findC, findD, cb.IsSimu ? "&" + v1_getB.ToCSimuEnable() + "," : string.Empty); }
                                else if (!v1_getA.IsWordBit && v1_getB.IsWordBit) { cb.Write("_{0}_bit_to_wbit(&{1},&{2},{5}{3},{4});", issignd, findA, v1_getB.ToCParas(), findC, findD, cb.IsSimu ? "&" + v1_getB.ToCSimuEnable() + "," : string.Empty); }
                                else { cb.Write("_bit{0}(&{1},&{2},{5}{3},{4});", issignd, findA, findB, findC, findD, cb.IsSimu ? "&" + v1_getB.ToCSimuEnable() + "," : string.Empty); }
                                break;
                            // Builds the store just before slot 0: the previous index, or for a
                            // word bit the previous bit, where bit 0 wraps to bit 15 of the
                            // previous word. Index 10 bit 0 becomes index 9 bit 15, and bit 3
                            // becomes bit 2. Slot 0 takes that store's value and the store is
                            // cleared. Nothing is written if the store cannot be built.
                            case Enum_ILadUnitType.MMSC:
                                var v1_getstore = Draverio.Common.App.VS.GetStore(this[0].Store.Bas, this[0].Store.Idx - 1, this[0].Store.Vzb, this[0].Store.Vzi, this[0].Store.Dat, this[0].Store.Acc, this[0].Store.Arg, this[0].Store.IsHighHalf);
                                var v1_ntoc = new LadVal(this, this.Count);
                                if (this[0].IsWordBit)
                                {
                                    if(this[0].Store.Arg == 0) { v1_getstore = Draverio.Common.App.VS.GetStore(this[0].Store.Bas, this[0].Store.Idx - 1, this[0].Store.Vzb, this[0].Store.Vzi, this[0].Store.Dat, this[0].Store.Acc, 15, this[0].Store.IsHighHalf); }
                                    else { v1_getstore = Draverio.Common.App.VS.GetStore(this[0].Store.Bas, this[0].Store.Idx, this[0].Store.Vzb, this[0].Store.Vzi, this[0].Store.Dat, this[0].Store.Acc, this[0].Store.Arg - 1, this[0].Store.IsHighHalf); }
                                }
                                if (v1_getstore == null) { break; }
                                v1_ntoc.Type = this[0].Type as LadValType;
                                v1_ntoc.Text = v1_getstore.ShowName;
                                cb.Action(this[0], new CValueAction(Enum_ICValueAction.Write, cb.IsSimu ? v1_ntoc.ToCSimuRead() : v1_ntoc.ToCFinalRead()));
                                cb.Action(v1_ntoc, new CValueAction(Enum_ICValueAction.Write, "0"));
                                break;
                            // Looks up the function by slot 0's name; if none matches, nothing is
                            // written. Up to five slots use _callm with 5 values after the open
                            // bracket, and more use _callm8 with 9, padded with zeros. Count 3
                            // gives the CID, two arguments and two zeros.
                            case Enum_ILadUnitType.CALLM:
                                var findfunc = App.MC.Pro.FuncList.FirstOrDefault(_func => _func.Name.Equals(this[0].Text));
                                if (findfunc == null) { break; }
                                var callfuncname = "_callm";
                                var callnum = 5;
                                if (Count > 5) { callfuncname = "_callm8"; callnum = 9; }
                                cb.Write("{0}({1}", callfuncname, findfunc.CID);
                                for (int x = 1; x < Count; x++)
                                {
                                    var ntoc = this[x];
                                    var getntoc = cb.IsSimu ? ntoc?.ToCSimuRead() : ntoc?.ToCFinalRead();
                                    if (ntoc.Type.E == Enum_ILadValType.Out || ntoc.Type.E == Enum_ILadValType.OPTIONAL_OUTPUT)
                                    {
                                        cb.Write(",(int)({0})", getntoc);
                                    }
                                    else if (ntoc.Store?.Dat?.E == Enum_IValDataType.FLOAT && ntoc.IsConst)
                                    {
                                        cb.Write(",{0}", QConverters.IFP.ToSource(ntoc.GetFloat()));
                                    }
                                    else if (ntoc.Store?.Dat?.E == Enum_IValDataType.FLOAT)
                                    {
                                        cb.Write(",*((int*)(&{0}))", getntoc);
                                    }
                                    else
                                    {
                                        cb.Write(",(int)({0})", getntoc);
                                    }
                                }
                                for (int x = Count; x < callnum; x++)
                                {
                                    cb.Write(",0");
                                }
                                cb.WriteLine(");");
                                break;
                            // Only call-or-attach types with a non-empty AtchEntry write anything.
                            // The simulation calls _atch. A traditional CPU with online download
                            // uses _CI_INTR_ATCH, and any other CPU uses CI_INTR_ATCH. Slot 1
                            // supplies the extra argument.
                            case Enum_ILadUnitType.BLOCK_CALLM_ST:
                                if(!(Type is ILadUnitTypeCallOrAtch)) { break; }
                                var callorattype = (ILadUnitTypeCallOrAtch)this.Type;
                                var simucpu = Draverio.Common.App.MC.Pro?.Device?.Cpu;
                                if(string.IsNullOrEmpty(callorattype.AtchEntry)) { break; }
                                if(cb.IsSimu)
                                {
                                    cb.WriteLine("if ({0}) _atch({2}, &{1});\n", v1_enable, callorattype.AtchEntry, this._ToCCallInput(cb, 1));
                                }
                                else if(simucpu != null && simucpu.Tranditional && simucpu != null && simucpu.OnlineDownloadInTranditional)
                                {
                                    cb.WriteLine("_CI_INTR_ATCH({0}, &{1}, {2});", v1_enable, callorattype.AtchEntry, this._ToCCallInput(cb, 1));
                                }
                                else
                                {
                                    cb.WriteLine("CI_INTR_ATCH({0}, &{1}, {2});", v1_enable, callorattype.AtchEntry, this._ToCCallInput(cb, 1));
                                }
                                break;
                            case Enum_ILadUnitType.BLOCK_PLSY_POLYLINE_P:
                            case Enum_ILadUnitType.BLOCK_PLSY_POLYLINE_AM_P:
                            case Enum_ILadUnitType.BLOCK_PLSY_POLYLINE_MA_P:
                                // Passes the DWord address of the extension's reference store, the
                                // number of polyline items and the pulse ID to the C type's call.
                                if(!(Ex is LadPolyline)) { break; }
                                var info = (LadPolyline)Ex;
                                var v1_store = info.RefAddr;
                                cb.Write("{0}({1},{2},((uint32_t*)(&DWord[{3}])),{4},{5});\n", _ctype.CallName, v1_enable, findA, v1_store.ToCIndex(), info.Items.Count(), this.PlsId);
                                break;
                            case Enum_ILadUnitType.BLOCK_HMI_PLSY_POLYLINE_P:
                            case Enum_ILadUnitType.BLOCK_HMI_PLSY_POLYLINE_AM_P:
                            case Enum_ILadUnitType.BLOCK_HMI_PLSY_POLYLINE_MA_P:
                                if(!(Ex is HMIPLINE)) { break; }
                                var hmipline = (HMIPLINE)this.Ex;
                                cb.Write("{0}({1},{2},{3});\n", _ctype.CallName, v1_enable, hmipline.Plane?.ID ?? 0, this.PlsId);
                                break;
                            case Enum_ILadUnitType.BLOCK_PLSY_PTO_P:
                            case Enum_ILadUnitType.BLOCK_PLSY_PTO_AM_P:
                            case Enum_ILadUnitType.BLOCK_PLSY_PTMO_P:
                            case Enum_ILadUnitType.BLOCK_PLSY_PTMO_AM_P:
                            case Enum_ILadUnitType.BLOCK_PLSY_PTOA_P:
                            case Enum_ILadUnitType.BLOCK_PLSY_PTOA_AM_P:
                                if(!(Ex is IDVIT)) { break; }
                                var pl5 = (IDVIT)this.Ex;
                                var para31 = this[4];
                                var para31str = cb.IsSimu ? para31?.ToCSimuRead() : para31?.ToCFinalRead();
                                // The format places B before A, so the call gets enable, B, A, C,
                                // D and slot 4, then the extension's four C parameters and the
                                // pulse ID.
                                cb.Write("{0}({1},{3},{2},{4},{5},{6},{7},{8},{9},{10},{11});\n",
                                    _ctype.CallName, v1_enable, findA, findB, findC, findD, para31str, pl5.GetCPara(0), pl5.GetCPara(1), pl5.GetCPara(2), pl5.GetCPara(3), this.PlsId);
                                break;
                            // Finds the Modbus entry whose name matches slot 1's text and passes
                            // its index, or -1 when none matches.
                            case Enum_ILadUnitType.BLOCK_MMSC:
                                var modbusbas43 = -1;
                                for (int x = 0; x < Draverio.Common.App.MC.Pro.Modbus.Count; x++)
                                {
                                    if (Draverio.Common.App.MC.Pro.Modbus[x].Name.Equals(this[1].Text)) { modbusbas43 = x; }
                                    if (modbusbas43 >= 0) { break; }
                                }
                                cb.WriteLine("CI_MODBUS_MASTER({0},{1},{2},{3},{4});\n", v1_enable, findA, modbusbas43, findC, findD);
                                break;
                            case Enum_ILadUnitType.MBUSTCP:
                                var modbusbas40 = -1;
                                for (int x = 0; x < Draverio.Common.App.MC.Pro.Modbus.Count; x++)
                                {
                                    if (Draverio.Common.App.MC.Pro.Modbus[x].Name.Equals(this[1].Text)) { modbusbas40 = x; }
                                    if (modbusbas40 >= 0) { break; }
                                }
                                cb.WriteLine("_CI_MBUSTCP({0},{1},{2},{3},{4});\n", v1_enable, findA, modbusbas40, findC, findD);
                                break;
                            // Finds the pulse block whose name matches slot 0's text, skipping
                            // missing and unnamed entries, and passes its index or -1.
                            case Enum_ILadUnitType.BLOCK_EPLSY_BLOCK:
                                var blockid = -1;
                                for (int x = 0; x < Draverio.Common.App.MC.Pro.PbkCount; x++)
                                {
                                    var findpbk = Draverio.Common.App.MC.Pro.GetPbk(x);
                                    if (findpbk == null) { continue; }
                                    if (string.IsNullOrEmpty(findpbk.Name)) { continue; }
                                    if (!findpbk.Name.Equals(this[0].Text)) { continue; }
                                    blockid = x;
                                    break;
                                }
                                cb.WriteLine("_CI_BLOCK({0},{1},{2},{3});\n", v1_enable, blockid, findB, this.PlsId);
                                break;
                            // Writes one call per extension item. An IsHPM device uses _CI_EPID on
                            // the final target and other devices use CI_EPID; the simulation uses
                            // _epid. The measure is read with the same C type entry as the target.
                            // A trigger output passes 0, anything else 1.
                            case Enum_ILadUnitType.EPID:
                                if(!(Ex is EPID)) { break; }
                                foreach(var item in ((EPID)Ex).Items)
                                {
                                    var strpv1 = cb.IsSimu ? item.VM_ArgStart.ToCRead(Type.CTypeSimu[1].DataType, Type.CTypeSimu[1], true) : item.VM_ArgStart.ToCRead(Type.CTypeFinal[1].DataType, Type.CTypeFinal[1], false);
                                    var strpv2 = cb.IsSimu ? item.VM_Target.ToCRead(Type.CTypeSimu[2].DataType, Type.CTypeSimu[2], true) : item.VM_Target.ToCRead(Type.CTypeFinal[2].DataType, Type.CTypeFinal[2], false);
                                    var strpv3 = cb.IsSimu ? item.VM_Measure.ToCRead(Type.CTypeSimu[2].DataType, Type.CTypeSimu[2], true) : item.VM_Measure.ToCRead(Type.CTypeFinal[2].DataType, Type.CTypeFinal[2], false);
                                    var strpv4 = cb.IsSimu ? item.VM_Output.ToCRead(Type.CTypeSimu[3].DataType, Type.CTypeSimu[3], true) : item.VM_Output.ToCRead(Type.CTypeFinal[3].DataType, Type.CTypeFinal[3], false);
                                    if (App.MC.Pro.Device.IsHPM)
                                    {
                                        cb.Write("{7}({0}, {1}, (uint16_t*)({2}), {3}, {4}, {5}, (uint32_t*)(&{6}));\n"
                                            , v1_enable, item.LoopIndex, strpv1, strpv2, strpv3, item.OutputType.IsTrigger ? 0 : 1, strpv4, cb.IsSimu ? "_epid" : "_CI_EPID");
                                    }
                                    else
                                    {
                                        cb.Write("{7}({0}, {1}, (uint16_t*)({2}), {3}, {4}, {5}, (uint32_t*)(&{6}));\n"
                                            , v1_enable, item.LoopIndex, strpv1, strpv2, strpv3, item.OutputType.IsTrigger ? 0 : 1, strpv4, cb.IsSimu ? "_epid" : "CI_EPID");
                                    }
                                }
                                break;
                            case Enum_ILadUnitType.TRDS:
                                // Clock read and write run only when the enable holds, MBit[8151]
                                // is set and MBit[8152] is clear. The last argument comes from
                                // _ToRealTimeIsBCD.
                                cb.WriteLine("if (MBit[8151] && !MBit[8152] && {0}) _trds(&{1}, {2});\n", v1_enable, findA, this._ToRealTimeIsBCD());
                                break;
                            case Enum_ILadUnitType.TWRS:
                                cb.WriteLine("if (MBit[8151] && !MBit[8152] && {0}) _twrs(&{1}, {2});\n", v1_enable, findA, this._ToRealTimeIsBCD());
                                break;
                            case Enum_ILadUnitType.TSEC:
                                cb.WriteLine("if ({0}) _tsec({1}, {2}, {3});", v1_enable, findA, findB, this._ToRealTimeIsBCD());
                                break;
                            case Enum_ILadUnitType.RSEC:
                                cb.WriteLine("if ({0}) _rsec({1}, {2}, {3});", v1_enable, findA, findB, this._ToRealTimeIsBCD());
                                break;
                            // The modulo is guarded in the generated C, so a zero divisor writes 0
                            // into C.
                            case Enum_ILadUnitType.B_MOD:
                                cb.Action(v1_getC, new CValueAction(Enum_ICValueAction.Write, string.Format("((!{1}) ? 0 : ({0}%{1}))", findA, findB)));
                                break;
                        }
                    } while (false);
                    //变量收尾工作
                    for (int x = 0; x < Count; x++)
                    {
                        var val = this[x];
                        if (val != null)
                        {
                            string outv = null;
                            if (cb.IsSimu) { outv = val.ToCSimuRead_FinishWork(); }
                            else { outv = val.ToCFinalRead_FinishWork(); }
                            if (!string.IsNullOrEmpty(outv))
                            {
                                cb.WriteLine(outv);
                            }
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Main code writer for a node. It opens up to three levels: the condition gate, the
        /// out-of-range guard and its else. Inside them it writes the shape-specific code, then
        /// closes the guard's else before the condition, in reverse order. Each Enter here must be
        /// matched by one of the final Leave calls.
        /// </summary>
        protected void _ToCCode(ICCodeBuilder cb, ILadUnitCType _ctype)
        {
            var cpu = Draverio.Common.App.MC.Pro?.Device?.Cpu;
            //变量准备
            if (_ctype.HasCondition)
            {
                var enable = cb.GetEnable();
                // On a rising-edge node, _signal becomes "not before and now", the current enable
                // is stored, and the gate then uses _signal.
                if (IsRisingEdge)
                {
                    var glob = cb.GetGlobalBit(0);
                    cb.Set("_signal", string.Format("(!{0}&&{1})", glob, enable));
                    cb.Set(glob, enable);
                    cb.Gtx.BitIndex++;
                    enable = "_signal";
                }
                cb.Enter(Enum_ICLevelContext.If, enable);
            }
            //零重置检测
            var addholded = false;
            var addholdedc = new StringBuilder();
            // Every slot with a real base and no V, Z or T index modifier gets a bound check,
            // unless Type.Ranges lists it as a range start. The extended bounds are used when the
            // index falls there. With start 0, end 99 and index i the clause is (i<0||i>99).
            for (int i = 0; i < Count; i++)
            {
                var val = this[i];
                if (val?.Store?.Vzb?.E == Enum_IValBaseType.V) { continue; }
                if (val?.Store?.Vzb?.E == Enum_IValBaseType.Z) { continue; }
                if (val?.Store?.Vzb?.E == Enum_IValBaseType.T) { continue; }
                var endis = val?.Store?.Bas;
                if (endis == null) { continue; }
                if (endis.E == Enum_IValBaseType.NULL) { continue; }
                var st = endis.Start.ToString();
                var ed = endis.End.ToString();
                var s1 = val.ToCIndex();
                var iswarn = false;
                foreach(var e in Type.Ranges)
                {
                    if(e.DI != i) { continue; }
                    iswarn = true;
                    break;
                }
                if(!iswarn)
                {
                    if (endis.ContainEx(val.Store.Idx))
                    {
                        st = endis.EStart.ToString();
                        ed = endis.EEnd.ToString();
                    }
                    if (addholdedc.Length > 0) { addholdedc.Append("||"); }
                    addholdedc.Append("("); addholdedc.Append(s1); addholdedc.Append("<"); addholdedc.Append(st);
                    addholdedc.Append("||"); addholdedc.Append(s1); addholdedc.Append(">"); addholdedc.Append(ed);
                    addholdedc.Append(")"); addholded = true;
                }
            }
            // A range start is checked with its end reduced by the length. The length comes from
            // the NI slot's read, or from NC when NI is absent. End 99 with length n gives
            // (i<0||i>99-n). With no index modifier the check is skipped when the length is a
            // constant NI or when NI is absent.
            foreach (var e in Type.Ranges)
            {
                var di = this[e.DI];
                var ni = this[e.NI];
                if (di == null) { continue; }
                var endis = di?.Store?.Bas;
                if (endis == null) { continue; }
                if (endis.E == Enum_IValBaseType.NULL) { continue; }
                var st = endis.Start.ToString();
                var ed = endis.End.ToString();
                var s1 = di.ToCIndex();
                var warnend = false;
                if (di?.Store?.Vzb?.E == Enum_IValBaseType.V) { warnend = true; }
                if (di?.Store?.Vzb?.E == Enum_IValBaseType.Z) { warnend = true; }
                if (di?.Store?.Vzb?.E == Enum_IValBaseType.T) { warnend = true; }
                var niconst = ni?.IsConst == true;
                if (endis.ContainEx(di.Store.Idx))
                {
                    st = endis.EStart.ToString();
                    ed = endis.EEnd.ToString();
                }
                if (ni != null)
                {
                    if (!warnend && niconst) { continue; }
                    var s2 = cb.IsSimu ? ni?.ToCSimuRead() : ni?.ToCFinalRead();
                    ed = string.Format("{0}-{1}", ed, s2);
                }
                else
                {
                    if (!warnend) { continue; }
                    ed = string.Format("{0}-{1}", ed, e.NC);
                }
                if (addholdedc.Length > 0) { addholdedc.Append("||"); }
                addholdedc.Append("("); addholdedc.Append(s1); addholdedc.Append("<"); addholdedc.Append(st);
                addholdedc.Append("||"); addholdedc.Append(s1); addholdedc.Append(">"); addholdedc.Append(ed);
                addholdedc.Append(")"); addholded = true;
            }
            // If any clause holds, the code sets MBit[8173] and MBit[8174] and reports 123:
            // through em.RaiseError in simulation and DWord[8176] otherwise. The node's real work
            // then goes into the else branch, which stays open until the end of this method.
            if (!string.IsNullOrEmpty(addholdedc.ToString()))
            {
                addholded = true;
                cb.Enter(Enum_ICLevelContext.If, string.Format("{0}", addholdedc));
                cb.WriteLine("MBit[8173] = 1;");
                cb.WriteLine("MBit[8174] = 1;");
                if (cb.IsSimu) { cb.WriteLine("em.RaiseError(123);\n"); }
                else { cb.WriteLine("DWord[8176] = 123;\n"); }
                cb.Leave();
                cb.Enter(Enum_ICLevelContext.Else, string.Empty);
            }
            //使用操作源
            switch (Type?.Shape?.E)
            {
                // A rectangular input contact writes its preview line, then puts its expression on
                // the logic stack as the STL logic says: a new load, an AND into the top or an OR
                // into the top. Edge contacts store _signal into their bit afterwards.
                case Enum_ILadUnitShape.OutputRect:
                    switch (this.StlUnit.Type.Logic)
                    {
                        case Enum_StlLogicType.Stack:
                        case Enum_StlLogicType.MPush:
                        case Enum_StlLogicType.MPop:
                            {
                                var outstr = this._ToCLogicInputPreviewWork(cb);
                                if (!string.IsNullOrEmpty(outstr)) { cb.WriteLine(outstr); }
                                var findinput = this._ToCLogicInput(cb);
                                if (this.Type?.Shape?.E == Enum_ILadUnitShape.Output) { this._ToCInline(cb, _ctype); }
                                else
                                {
                                    switch (this.StlUnit?.Type?.Logic)
                                    {
                                        case Enum_StlLogicType.Stack: if (this.Type?.Shape?.E != Enum_ILadUnitShape.Output) { cb.StackLd(findinput, this.StlUnit.BackLogic); } break;
                                        case Enum_StlLogicType.MPush: if (this.Type?.Shape?.E != Enum_ILadUnitShape.Output) { cb.StackAnd(findinput); } break;
                                        case Enum_StlLogicType.MPop: if (this.Type?.Shape?.E != Enum_ILadUnitShape.Output) { cb.StackOr(findinput); } break;
                                    }
                                }
                                switch (Type?.E)
                                {
                                    case Enum_ILadUnitType.LDP:
                                    case Enum_ILadUnitType.LDF:
                                    case Enum_ILadUnitType.INPUT_BU:
                                    case Enum_ILadUnitType.INPUT_BD:
                                        cb.Set(cb.GetGlobalBit(0), "_signal");
                                        cb.Gtx.BitIndex++;
                                        break;
                                }
                            }
                            break;
                        default:
                            // Inline-only C types are written inline. Types marked both inline and
                            // call are also written inline on a traditional CPU without online
                            // download. Otherwise Call or CallExtern types are written as calls.
                            // Any other combination writes nothing here.
                            if ((_ctype.E & Enum_ILadUnitCType.Inline) != 0 && (_ctype.E & Enum_ILadUnitCType.Call) == 0)
                            {
                                this._ToCInline(cb, _ctype);
                            }
                            else if ((_ctype.E & Enum_ILadUnitCType.Inline) != 0 && (_ctype.E & Enum_ILadUnitCType.Call) != 0 && cpu.Tranditional && !cpu.OnlineDownloadInTranditional)
                            {
                                this._ToCInline(cb, _ctype);
                            }
                            else if ((_ctype.E & (Enum_ILadUnitCType.Call | Enum_ILadUnitCType.CallExtern)) != 0)
                            {
                                if (Type is ILadUnitTypeCallOrAtch)
                                {
                                    var callorat = (ILadUnitTypeCallOrAtch)Type;
                                    // CALLP and CALLS go through CCaller with the enable. Only
                                    // slots whose type carries a LadArg are passed, so other slots
                                    // are dropped from the argument lists.
                                    if (callorat.E == Enum_ILadUnitType.BLOCK_CALLP || callorat.E == Enum_ILadUnitType.BLOCK_CALLS)
                                    {
                                        using (var calltocall = new CCaller())
                                        {
                                            var funcname = callorat.Called.CName;
                                            var issim = cb.GetEnable();
                                            var csts = new List<ILadArgVal>();
                                            var cvals = new List<ILadVal>();
                                            for (int x = 1; x < callorat.Count; x++)
                                            {
                                                var v1 = this[x];
                                                var argb = ((v1?.Type as LadValTypeToLadArg)?.Arg);
                                                if(argb == null) { continue; }
                                                csts.Add(argb);
                                                cvals.Add(v1);
                                            }
                                            calltocall.Call(cb, funcname, issim, csts, cvals);
                                        }
                                    }
                                }
                                else
                                {
                                    //输入规划准备
                                    foreach (var e in _ctype.CallInputs.Select(id => this._ToCCallInput_PreviewWork(cb, id)).ToArray())
                                    {
                                        if (!string.IsNullOrEmpty(e)) { cb.WriteLine(e); }
                                    }
                                    //1:输入参数接入规划
                                    var toargs = _ctype.CallInputs.Select(id => this._ToCCallInput(cb, id)).ToArray();
                                    // When the output slot is empty no call is written at all.
                                    // When it exists but has no write text, the call is written as
                                    // a plain statement.
                                    if (this[_ctype.CallOutput] != null)
                                    {
                                        //第一个参数若为修饰符号包裹，则直接写处
                                        var val = this[_ctype.CallOutput];
                                        var isinlinemody = false;
                                        var isfd = false;
                                        string wrapstr = null;
                                        //是FD变量则使用FD修饰
                                        if (val?.Store?.Bas?.E == Enum_IValBaseType.FD) { wrapstr = cb.IsSimu ? val?.ToCSimuWriteFD() : val?.ToCFinalWriteFD(); isfd = true; }
                                        else { wrapstr = cb.IsSimu ? val?.ToCSimuWrite(out isinlinemody) : val?.ToCFinalWrite(out isinlinemody); }
                                        if (val != null && !string.IsNullOrEmpty(wrapstr))
                                        {
                                            if (isinlinemody | isfd) { cb.Enter(Enum_ICLevelContext.Call, wrapstr); }
                                            else { cb.Write("{0} = ", wrapstr); }
                                            if (isinlinemody && cb.IsSimu && val.IsBitWord)
                                            {
                                                cb.Write("&{0},", val.ToCSimuEnable());
                                            }
                                            //负bit参数要多一个1
                                            if (isinlinemody && val.IsWordBit)
                                            {
                                                if (cb.IsSimu) { cb.Write("&{0},", val.ToCSimuEnable()); }
                                                cb.Write("1,");
                                            }
                                            cb.CallPart(_ctype.CallName, toargs);
                                            //FD变量增加额外的FD索引
                                            if (isfd) { cb.Write(",{0}", val?.ToCIndex()); }
                                            if (isinlinemody | isfd) { cb.Leave(); }
                                            else { cb.WriteLine(";"); }
                                        }
                                        else
                                        {
                                            cb.Call(_ctype.CallName, toargs);
                                        }
                                    }
                                    //输出收尾工作
                                    foreach (var e in _ctype.CallInputs.Select(id => this._ToCCallInput_FinishWork(cb, id)).ToArray())
                                    {
                                        if (!string.IsNullOrEmpty(e)) { cb.WriteLine(e); }
                                    }
                                    // When the STL step value is false, each call in the HSCS
                                    // extension is written once more with enable "0".
                                    if (this.Type.E == Enum_ILadUnitType.BLOCK_MST_NST && cb.Ltx.StlValue != null)
                                    {
                                        cb.Enter(Enum_ICLevelContext.If, string.Format("!{0}", cb.Ltx.StlValue));
                                        ToCFinal_StlKeepFalse(cb, this);
                                        cb.Leave();
                                    }
                                }
                            }
                            break;
                    }
                    break;
                // Powered shapes move each writable OUT parameter out of the float buffer before
                // the inline code and each readable IN parameter back afterwards. IsHPM devices
                // skip both passes.
                default://带电源线规划的，一*个都不能少
                    //变量准备 仅无逻辑修饰符号支持外部变量的回写
                    for (int x = 0; x < Count; x++)
                    {
                        var val = this[x];
                        var wtype = _ctype[x];
                        if (val == null) { continue; }
                        if (wtype == null) { continue; }
                        if (!val.Type.CanWrite) { continue; }
                        if ((wtype.E & Enum_ILadUnitCPara.OUT) != Enum_ILadUnitCPara.OUT) { continue; }
                        if (App.MC.Pro.Device.IsHPM) { continue; }
                        cb.Action(val, new CValueAction(Enum_ICValueAction.WriteFromFloatBuffer));
                    }
                    //条件取得
                    if (this.StlUnit?.Type?.Logic == Enum_StlLogicType.Stack || this.StlUnit?.Type?.Logic == Enum_StlLogicType.MPush || this.StlUnit?.Type?.Logic == Enum_StlLogicType.MPop)
                    {
                        var outstr = this._ToCLogicInputPreviewWork(cb);
                        if(!string.IsNullOrEmpty(outstr)) { cb.WriteLine(outstr); }
                        var findinput = this._ToCLogicInput(cb);
                        this._ToCInline(cb, _ctype);
                    }
                    else
                    {
                        this._ToCInline(cb, _ctype);
                    }
                    //变量回写 仅无逻辑修饰符号支持外部变量的回写
                    for (int x = 0; x < Count; x++)
                    {
                        var val = this[x];
                        var wtype = _ctype[x];
                        if (val == null) { continue; }
                        if (wtype == null) { continue; }
                        if (!val.Type.CanRead) { continue; }
                        if ((wtype.E & Enum_ILadUnitCPara.IN) != Enum_ILadUnitCPara.IN) { continue; }
                        if (App.MC.Pro.Device.IsHPM) { continue; }
                        cb.Action(val, new CValueAction(Enum_ICValueAction.ReadToFloatBuffer));
                    }
                    break;
            }
            //变量析构
            if (addholded)
            {
                cb.Leave();
            }
            if (_ctype.HasCondition)
            {
                cb.Leave();
            }
        }
        /// <summary>
        /// Conditional C types write nothing on reset. The listed stateful or structural types are
        /// skipped as well. Any other type writes its normal code again, gate and range guard
        /// included.
        /// </summary>
        protected void _ToCReset(ICCodeBuilder cb, ILadUnitCType _ctype)
        {
            if (_ctype.HasCondition) { return; }
            switch (this.Type.E)
            {
                case Enum_ILadUnitType.SET:
                case Enum_ILadUnitType.SETIM:
                case Enum_ILadUnitType.RST:
                case Enum_ILadUnitType.RSTIM:
                case Enum_ILadUnitType.OUTPUT_INV:
                case Enum_ILadUnitType.ALT:
                case Enum_ILadUnitType.CTU:
                case Enum_ILadUnitType.CTD:
                case Enum_ILadUnitType.CTUD:
                case Enum_ILadUnitType.BLOCK_WHEN:
                case Enum_ILadUnitType.BLOCK_WHEN_END:
                case Enum_ILadUnitType.JMP:
                case Enum_ILadUnitType.LBL:
                case Enum_ILadUnitType.STL:
                case Enum_ILadUnitType.STLE:
                case Enum_ILadUnitType.INPUT_STLU:
                case Enum_ILadUnitType.INPUT_STLD:
                case Enum_ILadUnitType.TON:
                case Enum_ILadUnitType.FUNC_TON_END:
                    break;
                default: this._ToCCode(cb, _ctype); break;
            }
        }
        /// <summary>
        /// Returns a C expression, not a value. An IsRT1061 device decides at run time from
        /// FSDWord[4]. Other devices give "1" unless the project's RTCFormat is 1, which gives "0".
        /// </summary>
        protected string _ToRealTimeIsBCD()
        {
            if (App.MC.Pro.Device.IsRT1061) { return "!FSDWord[4]"; }
            if (Draverio.Common.App.MC.Pro.Para.Other.RTCFormat != 1) { return "1"; }
            return "0";
        }
        protected void ForEachSTBInline(Action<ILadUnit> todo)
        {
            var isstb = this.Ex as ISTB;
            if (isstb == null) { return; }
            var ist = isstb.GetSt();
            if (ist == null) { return; }
            foreach (var obj in isstb.Objects)
            {
                this.ForEachSTBInline(ist, obj, todo);
            }
        }
        protected void ForEachSTBInline(ISt st, IStObject obj, Action<ILadUnit> todo)
        {
            // Null objects stop the walk. HandleObject calls back for each child, so the recursion
            // goes as deep as the tree.
            if (obj == null) { return; }
            if (obj.DataContext is ILadUnit) { todo?.Invoke((ILadUnit)obj.DataContext); }
            st.HandleObject(obj, _sub => this.ForEachSTBInline(st, _sub, todo));
        }
        /// <summary>
        /// In simulation these four types each take one global bit and skip the final counting,
        /// including its constant strings. Every other type counts as in the final build. Nested
        /// nodes are counted after this one.
        /// </summary>
        public void InitGtxSimu(ICGlobalContext gtx)
        {
            switch (type.E)
            {
                case Enum_ILadUnitType.ATCH:
                case Enum_ILadUnitType.OUTPUT_MEM_SFTWM:
                case Enum_ILadUnitType.OUTPUT_MEM_SFTWR:
                case Enum_ILadUnitType.OUTPUT_MEM_SFTWRM:
                    gtx.BitCount++;
                    break;
                default: this.InitGtxFinal(gtx); break;
            }
            this.ForEachSTBInline(_unit => _unit.InitGtxSimu(gtx));
        }
        /// <summary>
        /// Reserves the global bits that emission later takes through GetGlobalBit(0) and
        /// Gtx.BitIndex++, for example for edge contacts, counters, TON and rising-edge nodes. A
        /// type that takes a bit in emission needs a matching count here.
        /// </summary>
        public void InitGtxFinal(ICGlobalContext gtx)
        {
            switch (Type.E)
            {
                case Enum_ILadUnitType.LDP:
                case Enum_ILadUnitType.LDF:
                case Enum_ILadUnitType.MEP:
                case Enum_ILadUnitType.MEF:
                case Enum_ILadUnitType.INPUT_BU:
                case Enum_ILadUnitType.INPUT_BD:
                case Enum_ILadUnitType.ALT:
                case Enum_ILadUnitType.CTU:
                case Enum_ILadUnitType.CTUD:
                case Enum_ILadUnitType.INPUT_STLU:
                case Enum_ILadUnitType.INPUT_STLD:
                case Enum_ILadUnitType.SFC_STEP:
                case Enum_ILadUnitType.SFC_STEP_ST:
                case Enum_ILadUnitType.INPUT_BOOLP:
                case Enum_ILadUnitType.INPUT_BOOLPI:
                    gtx.BitCount++;
                    break;
                case Enum_ILadUnitType.CTD:
                    var countva = this[0];
                    // CTD marks its counter index in CtdUsed. STL marks word idx >> 5 of StlUsed,
                    // so index 40 marks word 1.
                    if (countva?.Store != null) { gtx.CtdUsed[countva.Store.Idx] = true; }
                    gtx.BitCount++;
                    break;
                case Enum_ILadUnitType.STL:
                    var mstr = this[0];
                    if (mstr?.Store != null) { gtx.StlUsed[mstr.Store.Idx >> 5] = true; }
                    gtx.BitCount++;//like the input A
                    break;
                case Enum_ILadUnitType.IST:
                    gtx.HasIST = true;
                    break;
                case Enum_ILadUnitType.TON:
                    gtx.BitCount++;
                    break;
                default:
                    if (this.IsRisingEdge) { gtx.BitCount++; }
                    break;
            }
            for (int x = 0; x < Count; x++)
            {
                var val = this[x];
                if (val == null) { continue; }
                // Constant message and text operands are gathered as global strings.
                if (val.Type.Ex == Enum_ILadValTypeEx.MSG || val.Type.Ex == Enum_ILadValTypeEx.TXT)
                {
                    if (val.IsConstString)
                    {
                        gtx.ConstStrings.Add(val.GetText());
                    }
                }
            }
            this.ForEachSTBInline(_unit => _unit.InitGtxFinal(gtx));
        }
        /// <summary>
        /// Runs the shared local setup, then records the C type of CALLP, CALLS and ATCH nodes once
        /// each in the extern lists. Nested nodes follow.
        /// </summary>
        public void InitLtxSimu(ICLocalContext ltx)
        {
            this.InitLtx(ltx);
            if (Type is ILadUnitTypeCallOrAtch)
            {
                if (Type.E == Enum_ILadUnitType.BLOCK_CALLP || Type.E == Enum_ILadUnitType.BLOCK_CALLS)
                {
                    if (!ltx.Externs.Contains(Type.CTypeSimu)) { ltx.Externs.Add(Type.CTypeSimu); }
                }
                if (Type.E == Enum_ILadUnitType.ATCH)
                {
                    if(!ltx.ExternAttachs.Contains(Type.CTypeSimu))
                    {
                        ltx.ExternAttachs.Add(Type.CTypeSimu);
                    }
                }
            }
            this.ForEachSTBInline(_unit => _unit.InitLtxSimu(ltx));
        }
        public void InitLtxFinal(ICLocalContext ltx)
        {
            this.InitLtx(ltx);
            if (Type is ILadUnitTypeCallOrAtch)
            {
                if (Type.E == Enum_ILadUnitType.BLOCK_CALLP || Type.E == Enum_ILadUnitType.BLOCK_CALLS)
                {
                    if (!ltx.Externs.Contains(Type.CTypeFinal)) { ltx.Externs.Add(Type.CTypeFinal); }
                }
                if (Type.E == Enum_ILadUnitType.ATCH)
                {
                    if(!ltx.ExternAttachs.Contains(Type.CTypeFinal))
                    {
                        ltx.ExternAttachs.Add(Type.CTypeFinal);
                    }
                }
            }
            this.ForEachSTBInline(_unit => _unit.InitLtxFinal(ltx));
        }
        /// <summary>
        /// A stack load stores its StlUnit at StackIndex, appending or overwriting, and then raises
        /// StackIndex. StackCount keeps the deepest point, so three loads give 3. MEP, MEF and INV
        /// turn on HasRoute. WHEN and WHEN_END raise and lower ForIndex, and ForCount keeps the
        /// deepest nesting.
        /// </summary>
        protected void InitLtx(ICLocalContext ltx)
        {
            if (StlUnit?.Type?.Logic == Enum_StlLogicType.Stack)
            {
                if(ltx.StackLoads.Count() <= ltx.StackIndex) { ltx.StackLoads.Add(StlUnit); }
                else { ltx.StackLoads[ltx.StackIndex] = StlUnit; }
                ltx.StackCount = Math.Max(ltx.StackCount, ++ltx.StackIndex);
            }
            if (Type.E == Enum_ILadUnitType.MEP || Type.E == Enum_ILadUnitType.MEF || Type.E == Enum_ILadUnitType.INV)
            {
                ltx.HasRoute = true;
            }
            if (Type.E == Enum_ILadUnitType.BLOCK_WHEN)
            {
                ltx.ForCount = Math.Max(ltx.ForCount, ++ltx.ForIndex);
            }
            if (Type.E == Enum_ILadUnitType.BLOCK_WHEN_END)
            {
                ltx.ForIndex--;
            }
        }
        /// <summary>
        /// The breakpoint ID and BPCycle come before the node's code. CPCycle follows only when the
        /// logic stack is not empty.
        /// </summary>
        public void ToCSimu(ICCodeBuilder cb)
        {
            cb.WriteLine("ctx.BPID = {0};", BPID);
            cb.WriteLine("em.BPCycle({0});", BPID);
            this._ToCCode(cb, Type.CTypeSimu);
            if (cb.Ltx.StackIndex > 0)
            {
                cb.WriteLine("em.CPCycle({0},{1});", BPID, cb.GetSignal(0));
            }
        }
        public void ToCFinal(ICCodeBuilder cb)
        {
            this._ToCCode(cb, Type.CTypeFinal);
        }
        /// <summary>
        /// Nodes without a type write nothing on reset.
        /// </summary>
        public void ToCReset(ICCodeBuilder cb, bool issimu)
        {
            if (Type == null) { return; }
            if (issimu)
            {
                this._ToCReset(cb, Type.CTypeSimu);
            }
            else
            {
                this._ToCReset(cb, Type.CTypeFinal);
            }
        }
        private void ToCFinal_StlKeepFalse(ICCodeBuilder cb, ILadUnit unit)
        {
            // Only Call items are called, each with enable "0". The key is the function name
            // followed by its argument texts, so two items calling F with D0 and D1 produce one
            // call. The one caller here uses this for BLOCK_MST_NST, whose extension is cast to
            // HSCS.
            var processed = new HashSet<string>();
            // The cast requires the extension to be an HSCS and throws for any other kind.
            foreach (var e in ((HSCS)unit.Ex).Items)
            {
                if (e.Operation.E == Enum_HSCSOperation.Call)
                {
                    using (var calltocall = new CCaller())
                    {
                        var funcname = e.Call.CName;
                        var expr = e.Call.CName;
                        var csts = new List<ILadArgVal>();
                        var cvals = new List<ILadVal>();
                        for (int x = 0; x < e.Args.Count; x++)
                        {
                            var c1 = e.Args[x].Val;
                            csts.Add(e.Args[x].LadArg);
                            cvals.Add(c1);
                            // The key grows by each argument's text, so the same function with the
                            // same argument texts is written only once.
                            expr += c1.Text.ToString();
                        }
                        if(!processed.Contains(expr))
                        {
                            calltocall.Call(cb, funcname, "0", csts, cvals);
                            processed.Add(expr);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// XML保存
        /// </summary>
        public virtual void Save(XElement xe)
        {
            // Writes the type name, X, Y and one Value child per slot. A null slot throws.
            // Create(LadNet, XElement) reads the type back before Load.
            xe.SetV("Type", Type.Name);
            xe.SetI("X", X);
            xe.SetI("Y", Y);
            for (int x = 0; x < Count; x++)
            {
                xe.AddC("Value").Value = this[x].Text;
            }
        }
        /// <summary>
        /// XML读取
        /// </summary>
        public virtual void Load(XElement xe)
        {
            // The type is not read here; Create has already set it. Extra Value children beyond
            // Count are ignored, and missing ones leave their slots unchanged.
            X = xe.GetI("X");
            Y = xe.GetI("Y");
            var id = 0;
            foreach (var e in xe.Elements("Value"))
            {
                if (id >= Count) { return; }
                this[id++].Text = e.Value;
            }
        }
        /// <summary>
        /// 二进制保存
        /// </summary>
        public virtual void Save(BinaryWriter bw)
        {
            // Layout: tag 0x0121, a section with type name, X, Y and the rising-edge flag, the
            // slot count and each slot's text, a section for the extension, then a section with
            // the head and tail comments. Create(LadNet, BinaryReader) reads the tag, an Int32 and
            // the type name from the start of this layout.
            bw.Write((ushort)0x0121);
            bw.Enter();
            bw.WriteSizedString(Type.Name);
            bw.Write(X);
            bw.Write(Y);
            bw.Write(IsRisingEdge);
            bw.Leave();
            bw.Write(Count);
            for (int x = 0; x < Count; x++)
            {
                var val = this[x];
                bw.WriteSizedString(val?.Text ?? string.Empty);
            }
            bw.Enter();
            Ex?.Save(bw);
            bw.Leave();
            bw.Enter();
            var commenthead = string.Empty;
            var commenttail = string.Empty;
            if (StlUnit != null)
            {
                commenthead = StlUnit.AI_CommentHead ?? string.Empty;
                commenttail = StlUnit.AI_CommentTail ?? string.Empty;
            }
            bw.WriteSizedString(commenthead);
            bw.WriteSizedString(commenttail);
            bw.Leave();
        }
        /// <summary>
        /// 二进制读取
        /// </summary>
        public virtual void Load(BinaryReader br)
        {
            // Rejects any record whose tag is not 0x0121 by throwing. The type is read again from
            // the record, so the header's type wins over the one Create picked.
            var uheader = br.ReadUInt16();
            if (uheader != 0x0121)
            {
                throw new Exception(string.Format("非法的Diagram头标识：0x{0:x4}", uheader));
            }
            br.Enter();
            var typename = br.ReadSizedString();
            Type = LadUnitType.Parse(typename);
            X = br.ReadInt32();
            Y = br.ReadInt32();
            IsRisingEdge = br.ReadBoolean();
            br.Leave();
            var count = br.ReadInt32();
            // Every stored text is read even when this[x] is null, which keeps the stream in step.
            // The slot at KeyId refines the type from its text before that text is stored.
            for (int x = 0; x < count; x++)
            {
                var val = this[x];
                var text = br.ReadSizedString();
                if (x == Type.KeyId) { Type = Type.GetReal(text) as LadUnitType; }
                if (val != null) { val.Text = text; }
            }
            br.Enter();
            // A TECAM dataset is rebuilt from the stream and replaces the extension. Any other
            // extension first reloads from the node and then reads its own section.
            if (Type?.E == Enum_ILadUnitType.TECAM_DATASET)
            {
                var dataset = TECAMDataSet.Create(br);
                dataset.Load(this);
                Ex = dataset;
                Ex.Parent = this;
            }
            else
            {
                Ex?.Load(this);
                Ex?.Load(br);
            }
            br.Leave();
            br.Enter();
            var commenthead = br.ReadSizedString();
            var commenttail = br.ReadSizedString();
            if (StlUnit != null)
            {
                StlUnit.AI_CommentHead = commenthead;
                StlUnit.AI_CommentTail = commenttail;
            }
            br.Leave();
            // Runs after every slot text is in place, so errors in the loaded values can switch
            // the type to an alternative.
            AnothorRepair();
        }
        /// <summary>
        /// 文件头保存
        /// </summary>
        public virtual void Save(LadderUnitHeader header)
        {
            // Packs X and Y, then the type word with bit 0x8000 for a rising edge. The four list
            // types overwrite the whole word with reserved codes, rising bit included. Argument
            // entries after the Count slots hold an optional extension file entry and then the
            // comments: both head and tail when the tail is not blank, otherwise the head alone.
            var id = Count;
            header.bX = (byte)X;
            header.wY = (ushort)Y;
            header.wType = (ushort)Type.E;
            if (isrisingedge) { header.wType |= 0x8000; }
            if (Type.E == Enum_ILadUnitType.MEMBER_ANNOUNCE) { header.wType = 0xffff; }
            if (Type.E == Enum_ILadUnitType.LOCAL_VAR_LIST) { header.wType = 0xfffe; }
            if (Type.E == Enum_ILadUnitType.ARRAY_LIST) { header.wType = 0xfffd; }
            if (Type.E == Enum_ILadUnitType.MEMBER_LIST) { header.wType = 0xfffc; }
            if (Ex?.IsFileUsed ?? false)
            {
                header.lpArgs[id++] = Ex.SaveFile();
            }
            if (StlUnit != null)
            {
                if (!string.IsNullOrWhiteSpace(StlUnit.AI_CommentTail))
                {
                    FileFormat.AllocHeaderString(header, id, StlUnit.AI_CommentHead);
                    FileFormat.AllocHeaderString(header, id + 1, StlUnit.AI_CommentTail);
                    return;
                }
                if (!string.IsNullOrWhiteSpace(StlUnit.AI_CommentHead))
                {
                    FileFormat.AllocHeaderString(header, id, StlUnit.AI_CommentHead);
                }
            }
        }
        /// <summary>
        /// 文件头读取
        /// </summary>
        public virtual void Load(LadderUnitHeader header)
        {
            // Reads entries in the order Save writes them, checking each index against lpArgs. A
            // TECAM dataset is replaced from its entry. Comments are read only for file versions
            // 3.22.0 and later, and a comment containing a NUL or control character is discarded.
            var id = Count;
            X = header.bX;
            Y = header.wY;
            if (Ex?.IsFileUsed ?? false)
            {
                if (Type?.E == Enum_ILadUnitType.TECAM_DATASET)
                {
                    if (id < header.lpArgs.Length) { Ex = TECAMDataSet.CreateFromFileHeader(header.lpArgs[id++]); }
                }
                else if (id < header.lpArgs.Length)
                {
                    Ex.LoadFile(header.lpArgs[id++]);
                }
            }
            if (StlUnit != null)
            {
                var version = FileFormat.FileVersion;
                if (version.CompareTo(new FileVersion() { dwVersionMain = 3, dwVersionSub = 22, dwVersionModify = 0 }) >= 0)
                {
                    if (id < header.lpArgs.Length) { StlUnit.AI_CommentHead = FileFormat.GetString(header.lpArgs[id++]); }
                    if (id < header.lpArgs.Length) { StlUnit.AI_CommentTail = FileFormat.GetString(header.lpArgs[id++]); }
                    if (!string.IsNullOrEmpty(StlUnit.AI_CommentHead))
                    {
                        if (StlUnit.AI_CommentHead.Any(_c => _c == 0 || char.IsControl(_c))) { StlUnit.AI_CommentHead = string.Empty; }
                    }
                    if (!string.IsNullOrEmpty(StlUnit.AI_CommentTail))
                    {
                        if (StlUnit.AI_CommentTail.Any(_c => _c == 0 || char.IsControl(_c))) { StlUnit.AI_CommentTail = string.Empty; }
                    }
                }
            }
        }
        /// <summary>
        /// 文件头尺寸
        /// </summary>
        public virtual int GetHeaderSize()
        {
            // Six fixed bytes plus 4 per entry: one per slot, one for an extension file, and two
            // or one for comments, the same choices Save makes. Two slots, a file extension and a
            // tail comment give 6 + 8 + 4 + 8 = 26.
            var size = 6 + 4 * Count;
            if (Ex?.IsFileUsed ?? false) { size += 4; }
            if (StlUnit != null)
            {
                if (!string.IsNullOrWhiteSpace(StlUnit.AI_CommentTail)) { size += 8; }
                else if (!string.IsNullOrWhiteSpace(StlUnit.AI_CommentHead)) { size += 4; }
            }
            return size;
        }
        /// <summary>
        /// 复制
        /// </summary>
        public virtual ILadUnit Clone(ILadNet _parent)
        {
            // Creates a node of the same type under the given net and copies this one into it.
            var lu = Create((LadNet)_parent, Type);
            lu.Load(this);
            return lu;
        }
        /// <summary>
        /// Copies type, position, size and then the extension and the twins' content. A TECAM
        /// extension is created afresh from its kind first, so the copy does not share the source's
        /// dataset object.
        /// </summary>
        public virtual void Load(ILadUnit that)
        {
            Type = (LadUnitType)that.Type;
            X = that.X;
            Y = that.Y;
            Width = that.Width;
            Height = that.Height;
            if (that.Ex is TECAMDataSet)
            {
                Ex = TECAMDataSet.Create(((TECAMDataSet)that.Ex).E);
            }
            if (Ex != null && that.Ex != null) { Ex.Load(that.Ex); }
            if (StlUnit != null && that.StlUnit != null) { StlUnit.Load(that.StlUnit); }
            if (FbdUnit != null && that.FbdUnit != null) { FbdUnit.Load(that.FbdUnit); }
        }
        /// <summary>
        /// 反序列化完成
        /// </summary>
        public virtual void OnDeserialized()
        {
            // Rebuilds the node from the captured info: InstType as a short, X as a byte, Y as a
            // ushort and the child texts. If the InstType name is also a node type name, that type
            // is used and the texts fill the slots. Otherwise a MEMBER_ANNOUNCE with one extra
            // slot holds the InstType name in slot 0 and the texts after it. Errors are logged,
            // and the info is cleared either way.
            if (_info == null) { return; }
            var insttype = Enum_MitarixPro_InstType.NULL;
            var unittype = Enum_ILadUnitType.NULL;
            var children = new List<string>();
            try
            {
                insttype = (Enum_MitarixPro_InstType)_info.GetInt16("InstType");
                x = _info.GetByte("X");
                y = _info.GetUInt16("Y");
                var count = _info.GetInt32("ChildrenCount");
                for (int i = 0; i < count; i++)
                {
                    children.Add(_info.GetString(string.Format("Children[{0}]", i)));
                }
                if (Enum.TryParse(insttype.ToString(), out unittype))
                {
                    Type = LadUnitType.Get(unittype);
                    for (int i = 0; i < Count; i++)
                    {
                        if (i >= children.Count) { break; }
                        this[i].Text = children[i];
                    }
                }
                else
                {
                    Type = LadUnitType.Get(Enum_ILadUnitType.MEMBER_ANNOUNCE).GetAnnounce(children.Count + 1) as LadUnitType;
                    if (Count > 0) { this[0].Text = insttype.ToString(); }
                    for (int i = 1; i < Count; i++)
                    {
                        if (i - 1 >= children.Count) { break; }
                        this[i].Text = children[i - 1];
                    }
                }
            }
            catch (Exception e)
            {
                App.Log.WriteLine(e.Message);
            }
            _info = null;
        }
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected LadUnit(SerializationInfo info, StreamingContext context)
        {
            _info = info;
        }
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            var insttype = Enum_MitarixPro_InstType.NULL;
            Enum.TryParse(Type.E.ToString(), out insttype);
            info.AddValue("InstType", (short)insttype);
            info.AddValue("X", (byte)x);
            info.AddValue("Y", (ushort)y);
            info.AddValue("ChildrenCount", Count);
            if (Type?.E == Enum_ILadUnitType.CALLM)
            {
                for (int i = 0; i < Count; i++)
                {
                    var val = this[i];
                    info.AddValue(string.Format("Children[{0}]", i), val.Text);
                    if (i != 0)
                    {
                        info.AddValue(string.Format("Arg[{0}]Type", i), (byte)val.Type.Dat.E);
                        info.AddValue(string.Format("Arg[{0}]Name", i), val.Type.Name);
                    }
                }
                return;
            }
            for (int i = 0; i < Count; i++)
            {
                info.AddValue(string.Format("Children[{0}]", i), this[i].Text);
            }
        }
        /// <summary>
        /// Combines the type hash with each slot's hash by XOR. The result ignores slot order, and
        /// two slots with equal hashes cancel each other. A null slot throws.
        /// </summary>
        public override int GetHashCode()
        {
            var hash = Type.GetHashCode();
            for (int i = 0; i < Count; i++)
            {
                hash ^= this[i].GetHashCode();
            }
            return hash;
        }
        /// <summary>
        /// 创建参数类型
        /// </summary>
        public ILadValType CreateValType(Enum_IValDataType edata, params string[] instances)
        {
            // Shortcut for a readable, non-writable input parameter named "A".
            return CreateValType(Enum_ILadValType.In, edata, instances, "A", null, null, true, false);
        }
        public ILadValType CreateValType(Enum_ILadValType e, Enum_IValDataType edata, string[] instances, string name, LangText fullname, LangText description, bool canread, bool canwrite)
        {
            // The collection initializer adds the whole instances array in one Add call.
            // InvalidateInstances runs after every property is set.
            var valtype = new LadValType(e, "A")
            {
                Dat = ValDataType.Get(edata),
                Name = name,
                FullName = fullname,
                Description = description,
                CanRead = canread,
                CanWrite = canwrite,
                InstanceInputs = { instances }
            };
            valtype.InvalidateInstances();
            return valtype;
        }
        /// <summary>
        /// 创建参数
        /// </summary>
        public ILadVal CreateVal(ILadValType valtype)
        {
            // The -1 index marks a value that is not one of this node's slots.
            return new LadVal(this, -1) { Type = (LadValType)valtype };
        }
        /// <summary>
        /// 初始化对应的stl和fbd元素
        /// </summary>
        protected void V3Initialize()
        {
            // Drops any current twins, then creates twins from the type's own StlType and FbdType,
            // or looks them up by the type's enum when it has none. Any other node still linked to
            // the new twins is disposed. When the FbdUnit holds other links, those nodes' links
            // are cut before they are disposed, so disposing them does not take the shared twins
            // down.
            if (Type == null) { return; }
            V3Dispose();
            var stltype = (StlUnitType)type?.StlType ?? StlUnitType.Get(Type.E);
            var fbdtype = (FbdUnitType)type?.FbdType ?? FbdUnitType.Get(Type.E);
            if (stltype != null) { StlUnit = StlUnit.CreatePure(parent?.StlNet, stltype); }
            if (fbdtype != null) { FbdUnit = FbdUnit.CreatePure(parent?.FbdNet, fbdtype); }
            if (StlUnit != null)
            {
                if (StlUnit.LadUnit != null && StlUnit.LadUnit != this) { StlUnit.LadUnit.Dispose(); }
                if (StlUnit.FbdUnit != null && StlUnit.FbdUnit != FbdUnit) { StlUnit.FbdUnit.Dispose(); }
                StlUnit.LadUnit = this;
                StlUnit.FbdUnit = FbdUnit;
            }
            if (FbdUnit != null)
            {
                if (FbdUnit.LadUnit != null && FbdUnit.LadUnit != this)
                {
                    FbdUnit.LadUnit.FbdUnit = null;
                    FbdUnit.LadUnit.StlUnit = null;
                    FbdUnit.LadUnit.Dispose();
                }
                if (FbdUnit.StlUnit != null && FbdUnit.StlUnit != StlUnit)
                {
                    FbdUnit.StlUnit.FbdUnit = null;
                    FbdUnit.StlUnit.LadUnit = null;
                    FbdUnit.StlUnit.Dispose();
                }
                FbdUnit.LadUnit = this;
                FbdUnit.StlUnit = StlUnit;
            }
        }
        /// <summary>
        /// Disposes the twins before clearing the references. The setters raise change events for
        /// both.
        /// </summary>
        protected void V3Dispose()
        {
            StlUnit?.Dispose();
            FbdUnit?.Dispose();
            StlUnit = null;
            FbdUnit = null;
        }
        protected void V3SetParent(LadNet parent)
        {
            if (StlUnit != null) { StlUnit.Parent = parent?.StlNet; }
            if (FbdUnit != null) { FbdUnit.Parent = parent?.FbdNet; }
        }
        protected void V3SetType(LadUnitType type)
        {
            if (StlUnit != null) { StlUnit.Type = (StlUnitType)type?.StlType; }
            if (FbdUnit != null) { FbdUnit.Type = (FbdUnitType)type?.FbdType; }
        }
        /// <summary>
        /// 参数有错时尝试替代的类型
        /// </summary>
        public void AnothorRepair()
        {
            // For the first slot that has an error and alternatives, tries each alternative type
            // from the original type until that slot's error clears. It stops after that slot. If
            // no alternative clears the error, the last one tried stays set.
            ILadUnitType oldtype = Type;
            if (oldtype == null) { return; }
            for (int i = 0; i < Count; i++)
            {
                var val = this[i];
                var valtype = val?.Type;
                if (val?.Error == null || valtype == null || valtype.AnothorCount == 0) { continue; }
                for (int j = 0; j < valtype.AnothorCount; j++)
                {
                    Type = (LadUnitType)oldtype.GetAnothor(i, j);
                    if (val.Error == null) { break; }
                }
                if (val.Error == null) { break; }
            }
        }
        /// <summary>
        /// 其他风格的尺寸
        /// </summary>
        public void OtherCorpoStylelize()
        {
            // The GXW3 profile takes precedence over S7, and S7 over the type's defaults. A null
            // type with neither profile leaves the size as it is.
            if (App.MC.GXW3Pro != null)
            {
                Width = App.MC.GXW3Pro.GetPreferredWidth(this);
                Height = App.MC.GXW3Pro.GetPreferredHeight(this);
                return;
            }
            if (App.MC.S7Pro != null)
            {
                Width = App.MC.S7Pro.GetPreferredWidth(this);
                Height = App.MC.S7Pro.GetPreferredHeight(this);
                return;
            }
            if (Type != null)
            {
                Width = Type.DefaultWidth;
                Height = Type.DefaultHeight;
            }
        }
        /// <summary>
        /// 按关键参数重建类型
        /// </summary>
        public void Rebuild()
        {
            // Nothing changes without a type, without a key slot or when that slot is empty. If
            // GetReal does not return a LadUnitType, the as cast makes the type null.
            if (Type == null) { return; }
            if (Type.KeyId < 0) { return; }
            var keyval = this[Type.KeyId];
            if (keyval == null) { return; }
            Type = Type.GetReal(keyval.Text) as LadUnitType;
        }
        /// <summary>
        /// The base node declares no EA items. Create picks LadE from the type's CountEA, not from
        /// this property.
        /// </summary>
        public virtual int CountEA { get { return 0; } }
        public virtual ILadEA GetEA(int id) { return null; }
        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised by every _Set method before a field changes. Dispose clears both events first, so
        /// a disposed node raises none.
        /// </summary>
        public void IvProp0(string name)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
        }
        public void IvProp1(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
