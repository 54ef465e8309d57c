/*
 * Models one statement-list instruction that shares its operands with a linked ladder unit and FBD
 * unit; its operand list, Count and indexer all read from the ladder unit. The factory methods
 * build that linked trio, either through the ladder factory when the STL type has a ladder
 * counterpart or with NULL-typed partners otherwise. After that, Load fills the unit from a binary
 * stream or from a V3 file header, and each Save writes the matching layout. For compilation,
 * InitLtx methods count stack depth ahead of time, and the ToC methods emit C code for the stack
 * instructions or hand the work to the ladder unit. Every property setter raises PropertyChanging
 * before the assignment and PropertyChanged after it.
 */
using System;
using System.Linq;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Draverio.Common.Files;
using Draverio.Common.Compile;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadExs.TECAMs;
using Draverio.Core.Programs.FBDs;

namespace Draverio.Core.Programs.STLs
{
    /// <summary>
    /// Exposes the operands of its linked LadUnit as a list of ladder values; without a LadUnit it
    /// appears empty, with Count 0 and a null indexer.
    /// </summary>
    public class StlUnit : Common.Programs.STLs.IStlUnit, INotifyPropertyChanging, INotifyPropertyChanged, IDisposable, Common.Collection.IQList<Common.Programs.Ladders.ILadVal>
    {
        private StlNet parent = null;
        private LadUnit ladunit = null;
        private FbdUnit fbdunit = null;
        private StlUnitType type = null;
        private StlError error;
        private int id = 0;
        private int stackindex;
        private int stackpops;
        private Common.Programs.STLs.Enum_StlLogicType backlogic;
        
        private string ai_commenthead;
        private string ai_commenttail;
        
        //[1]构造函数组
        public StlUnit(StlNet _parent, StlUnitType _type)
        {
            // The assignments go through the property setters, but no handlers can be attached yet
            // at this point, so no events reach anyone.
            Parent = _parent;
            Type = _type;
        }
        public void Dispose()
        {
            // Only breaks the links to the parent and partner units, raising change events for
            // each; Dispose is not called on the partner units.
            Parent = null;
            LadUnit = null;
            FbdUnit = null;
        }
        /// <summary>
        /// Builds a unit whose ladder and FBD partners have NULL types and links all three to each
        /// other in both directions, so any one can reach the others; a null parent is allowed and
        /// gives the partners null nets.
        /// </summary>
        public static StlUnit CreatePure(StlNet _parent, StlUnitType _type)
        {
            StlUnit su = new StlUnit(_parent, _type);
            su.LadUnit = new LadUnit(_parent?.LadNet, LadUnitType.NULL, false);
            su.FbdUnit = new FbdUnit(_parent?.FbdNet, FbdUnitType.NULL);
            su.LadUnit.StlUnit = su;
            su.LadUnit.FbdUnit = su.FbdUnit;
            su.FbdUnit.StlUnit = su;
            su.FbdUnit.LadUnit = su.LadUnit;
            return su;
        }
        public static StlUnit Create(StlNet _parent, StlUnitType _type)
        {
            // When the STL type maps to a ladder type, the ladder factory creates the linked
            // StlUnit, and its Type is then set to the requested type so the result matches _type.
            if (_type?.LadType != null)
            {
                LadUnit lu = LadUnit.Create(_parent?.LadNet, _type.LadType);
                lu.StlUnit.Type = _type;
                return lu.StlUnit;
            }
            else
                return CreatePure(_parent, _type);
        }
        public static StlUnit Create(StlNet _parent, BinaryReader _br)
        {
            // The type code is read first as an Int32, the same order Save(BinaryWriter) writes
            // it, and Load then reads the rest of the stream.
            StlUnitType sut = StlUnitType.Get((Common.Programs.STLs.Enum_IStlUnitType)_br.ReadInt32());
            StlUnit su = Create(_parent, sut);
            su.Load(_br);
            return su;
        }
        public static StlUnit Create(StlNet _parent, StlUnitHeader_V3 _header)
        {
            // Decodes wUnitType: 0xFFFF and 0xFFFE are sentinels for the two memory-stack types,
            // and any other value with bit 0x8000 set marks a rising edge, with the type in the
            // low 15 bits. For example, 0x8005 gives rising edge true and type code 5. The
            // sentinels are tested first because they also have the high bit set.
            bool b = false;
            ushort wut = _header.wUnitType;
            Common.Programs.STLs.Enum_IStlUnitType wet = (Common.Programs.STLs.Enum_IStlUnitType)wut;
            if (wut == 0xFFFF)
            {
                wet = Common.Programs.STLs.Enum_IStlUnitType.SET_MSTACK_REAL;
            }
            else if (wut == 0xFFFE)
            {
                wet = Common.Programs.STLs.Enum_IStlUnitType.RESET_MSTACK_REAL;
            }
            else if ((wut & 0x8000) != 0)
            {
                b = true;
                wut &= 0x7FFF;
                wet = (Common.Programs.STLs.Enum_IStlUnitType)wut;
            }
            StlUnitType sut = StlUnitType.Get(wet);
            // An unknown type code yields null instead of a unit.
            if (sut == null) return null;
            if (wet == Common.Programs.STLs.Enum_IStlUnitType.SET_MSTACK_REAL || wet == Common.Programs.STLs.Enum_IStlUnitType.RESET_MSTACK_REAL)
            {
                // The concrete memory-stack variant is taken from the ladder type's announce
                // table, using (HeaderSize - 6) / 4 as the index; for example, HeaderSize 14
                // selects index 2.
                sut = (StlUnitType)sut.LadType.GetAnnounce((_header.HeaderSize - 6) / 4).StlType;
            }

            StlUnit su = Create(_parent, sut);
            // The rising-edge flag can only be stored on a ladder unit, so it is dropped when
            // there is none.
            if (su.LadUnit != null)
                su.LadUnit.IsRisingEdge = b;
            su.Load(_header);

            return su;
        }
        public override string ToString()
        {
            // For a type named A with operand texts B and C the result is "StlUnit:A,B,C"; without
            // a ladder unit only the type name is shown.
            if (ladunit == null) return String.Format("StlUnit:{0}", Type?.Name ?? "NULL");
            StringBuilder sb = new StringBuilder("StlUnit:");
            sb.Append(Type?.Name ?? "NULL");
            for (int i = 0; i < Count; i++)
            {
                sb.Append(",");
                sb.Append(this[i]?.Text ?? "NULL");
            }
            return sb.ToString();
        }
        
        //[2]属性组
        public StlNet Parent
        {
            get { return parent; }
            set
            {
                _SetParent(value);
            }
        }
        Common.Programs.STLs.IStlNet Common.Programs.STLs.IStlUnit.Parent
        {
            get { return Parent; }
            set { Parent = (StlNet)value; }
        }
        public LadUnit LadUnit
        {
            get { return ladunit; }
            set
            {
                _SetLadUnit(value);
            }
        }
        Common.Programs.Ladders.ILadUnit Common.Programs.STLs.IStlUnit.LadUnit
        {
            get { return LadUnit; }
            set { LadUnit = (LadUnit)value; }
        }
        public FbdUnit FbdUnit
        {
            get { return fbdunit; }
            set
            {
                _SetFbdUnit(value);
            }
        }
        Common.Programs.FBDs.IFbdUnit Common.Programs.STLs.IStlUnit.FbdUnit
        {
            get { return FbdUnit; }
            set { FbdUnit = (FbdUnit)value; }
        }
        public StlUnitType Type
        {
            get { return type; }
            set
            {
                _SetType(value);
            }
        }
        Common.Programs.STLs.IStlUnitType Common.Programs.STLs.IStlUnit.Type
        {
            get { return Type; }
            set { Type = (StlUnitType)value; }
        }
        public StlError Error
        {
            get { return error; }
            set { _SetError(value); }
        }
        Common.Programs.STLs.IStlError Common.Programs.STLs.IStlUnit.Error
        {
            get { return Error; }
            set
            {
                Error = (StlError)value;
            }
        }
        public int ID
        {
            get { return id; }
            set { _SetID(value); }
        }
        public int StackIndex
        {
            get { return stackindex; }
            set { stackindex = value; }
        }
        public int StackPops
        {
            get { return stackpops; }
            set { stackpops = value; }
        }
        public Common.Programs.STLs.Enum_StlLogicType BackLogic
        {
            get { return backlogic; }
            set { backlogic = value; }
        }
        public double CommentHeight
        {
            get
            {
                // The height starts at the active item's unit height, or 20 when there is no
                // active item, and is raised to the tallest comment among the commentable
                // operands, so it never falls below that base.
                double res = Common.App.LV.ActivedItem?.GetUnitHeight() ?? 20;
                if (LadUnit == null) return res;
                foreach (Common.Programs.Ladders.ILadVal lv in LadUnit.CommentableChildren)
                {
                    var ft = Common.App.LV.ActivedItem?.GetComment(lv);
                    if (ft == null) continue;
                    res = Math.Max(res, ft.Height);
                }
                return res;
            }
        }
        public string AI_CommentHead
        {
            get { return ai_commenthead; }
            set { IvProp0("AI_CommentHead"); ai_commenthead = value; IvProp1("AI_CommentHead"); }
        }
        public string AI_CommentTail
        {
            get { return ai_commenttail; }
            set { IvProp0("AI_CommentTail"); ai_commenttail = value; IvProp1("AI_CommentTail"); }
        }

        public int Count
        {
            // Operands live only in the ladder unit, so a unit without one reports zero operands.
            get { return ladunit?.Count ?? 0; }
        }
        public Common.Programs.Ladders.ILadVal this[int id]
        {
            get { return ladunit != null ? ladunit[id] : null; }
        }
        /// <summary>
        /// Each setter raises PropertyChanging, assigns, then raises PropertyChanged; there is no
        /// equality check, so setting the same value still fires both events.
        /// </summary>
        protected void _SetParent(StlNet value) { IvProp0("Parent"); parent = value; IvProp1("Parent"); }
        protected void _SetLadUnit(LadUnit value) { IvProp0("LadUnit"); ladunit = value; IvProp1("LadUnit"); }
        protected void _SetFbdUnit(FbdUnit value) { IvProp0("FbdUnit"); fbdunit = value; IvProp1("FbdUnit"); }
        protected void _SetType(StlUnitType value) { IvProp0("Type"); type = value; IvProp1("Type"); }
        protected void _SetError(StlError value) { IvProp0("Error"); error = value; IvProp1("Error"); }
        protected void _SetID(int value) { IvProp0("ID"); id = value; IvProp1("ID"); }

        //[3]文件保存/加载组
        public void Save(BinaryWriter bw)
        {
            // Binary layout: type code, operand count, each operand text, then a framed block with
            // the two AI comments. Load(BinaryReader) reads the fields after the type code in this
            // same order.
            bw.Write((int)(type.E));
            bw.Write(Count);
            for (int i = 0; i < Count; i++)
            {
                bw.WriteSizedString(this[i].Text);
            }
            bw.Enter();
            // A null comment is written as an empty string, so it loads back as empty, not null.
            bw.WriteSizedString(AI_CommentHead ?? String.Empty);
            bw.WriteSizedString(AI_CommentTail ?? String.Empty);
            bw.Leave();
        }
        protected void Load(BinaryReader br)
        {
            // The type code has already been read by Create. The stored count can differ from
            // this.Count: extra strings are still read, so the stream stays aligned, and operands
            // beyond the stored count keep their current text.
            int i = br.ReadInt32();
            for (int j = 0; j < i; j++)
            {
                string s = br.ReadSizedString();
                // At the ladder type's key operand, the ladder unit's type is resolved to its
                // concrete variant from the stored text, before that operand's text is assigned.
                if (j == Type.LadType?.KeyId)
                {
                    if (ladunit != null)
                        ladunit.Type = Type.LadType.GetReal(s) as LadUnitType;
                }
                if (j < this.Count)
                    this[j].Text = s;
            }
            br.Enter();
            AI_CommentHead = br.ReadSizedString();
            AI_CommentTail = br.ReadSizedString();
            br.Leave();
        }
        public void Save(StlUnitHeader_V3 hd)
        {
            // wUnitType starts as the type code and gets bit 0x8000 for a rising edge. The
            // memory-stack announce types then overwrite it with the sentinels 0xFFFF or 0xFFFE,
            // dropping the edge bit; this is the same encoding that Create(StlNet,
            // StlUnitHeader_V3) decodes.
            hd.wUnitType = (ushort)Type.E;
            if (LadUnit != null)
            {
                if (LadUnit.IsRisingEdge)
                    hd.wUnitType = (ushort)(hd.wUnitType | 0x8000);
                if (LadUnit.Type.E == Common.Programs.Ladders.Enum_ILadUnitType.ANN_SETMSTACK)
                    hd.wUnitType = 0xFFFF;
                if (LadUnit.Type.E == Common.Programs.Ladders.Enum_ILadUnitType.ANN_CLEARMSTACK)
                    hd.wUnitType = 0xFFFE;
                // Operand texts go into argument slots 0 to Count-1, and slot Count holds the
                // ladder extension's file data when it uses one.
                for (int N = 0; N < LadUnit.Count; N++)
                {
                    FileFormat.AllocHeaderString(hd, N, LadUnit[N].Text);
                }
                if (LadUnit?.Ex?.IsFileUsed == true)
                {
                    hd.lpArgs[Count] = LadUnit.Ex.SaveFile();
                }
            }
            // Only the V3_22_0 header carries AI comments; they are stored in slots 10000 and
            // 10001, and only when they are not blank.
            if (hd is StlUnitHeader_V3_22_0 _hd)
            {
                if (!String.IsNullOrWhiteSpace(AI_CommentHead))
                    FileFormat.AllocHeaderString(_hd, 10000, AI_CommentHead);
                if (!String.IsNullOrWhiteSpace(AI_CommentTail))
                    FileFormat.AllocHeaderString(_hd, 10001, AI_CommentTail);
            }
        }
        public void Load(StlUnitHeader_V3 hd)
        {
            if (LadUnit != null)
            {
                // Reads operand texts from the same slots Save used, and resolves the concrete
                // ladder type when the key operand is reached.
                for (int N = 0; N < LadUnit.Count; N++)
                {
                    LadUnit[N].Text = FileFormat.GetString(hd.lpArgs[N]);
                    if (N == LadUnit.Type.KeyId)
                        LadUnit.Type = LadUnit.Type.GetReal(LadUnit[N].Text) as LadUnitType;
                }
                if (LadUnit?.Ex?.IsFileUsed == true)
                {
                    // A TECAM data set replaces the extension with a new object built from slot
                    // Count; any other extension loads that slot into the existing object.
                    if (Type?.E == Common.Programs.STLs.Enum_IStlUnitType.TECAM_DATASET)
                        LadUnit.Ex = TECAMDataSet.CreateFromFileHeader(hd.lpArgs[Count]);
                    else
                        LadUnit.Ex.LoadFile(hd.lpArgs[Count]);
                }
            }
            if (hd is StlUnitHeader_V3_22_0 _hd)
            {
                // The AI comments are read from the header's dedicated fields, and only from
                // V3_22_0 headers.
                AI_CommentHead = FileFormat.GetString(_hd.spAICommentHead);
                AI_CommentTail = FileFormat.GetString(_hd.spAICommentTail);
            }
        }
        public int GetHeaderSize()
        {
            // With a ladder unit the size is its header size minus 2; otherwise it is the
            // marshalled size of the plain V3 header struct.
            return LadUnit != null ? LadUnit.GetHeaderSize() - 2 : Marshal.SizeOf(typeof(StlUnitHeader_V3));
        }

        //[4]复制&转换组
        public virtual Common.Programs.STLs.IStlUnit Clone(Common.Programs.STLs.IStlNet _parent)
        {
            // The copy is built through Create so that its partner units exist. Ladder content is
            // copied when both sides have a ladder unit; otherwise Load(IStlUnit) copies only the
            // ID and the AI comments. Type is assigned last.
            Common.Programs.STLs.IStlUnit unit = Create((StlNet)_parent, Type);
            if (LadUnit != null && unit.LadUnit != null)
                unit.LadUnit.Load(LadUnit);
            else
                unit.Load(this);
            unit.Type = Type;
            return unit;
        }
        public virtual void Load(Common.Programs.STLs.IStlUnit that)
        {
            ID = that.ID;
            AI_CommentHead = that.AI_CommentHead;
            AI_CommentTail = that.AI_CommentTail;
        }
        public void ToLogic(Common.Programs.STLs.Enum_StlLogicType _logic)
        {
            // Switches to the variant of this instruction for the requested logic, using
            // LogicGroups indexed by the ladder type's enum value. The type stays unchanged if
            // there is no ladder type, the index is out of range, or the group has no entry for
            // that logic.
            if (Type?.LadType == null)
                return;
            Common.Programs.Ladders.ILadUnitType lutype = LadUnitType.Get(Type.LadType.E);
            int ic = StlUnitType.LogicGroups.Count();
            if (lutype == null ||  (int)lutype.E >= ic)
                return;
            var group = StlUnitType.LogicGroups[(int)lutype.E];
            if (group == null || group[_logic] == null)
                return;
            Type = (StlUnitType)group[_logic];
        }

        //[5]编译组
        public void InitGtxSimu(ICGlobalContext gtx)
        {
            LadUnit?.InitGtxSimu(gtx);
        }
        public void InitGtxFinal(ICGlobalContext gtx)
        {
            LadUnit?.InitGtxFinal(gtx);
        }
        public void InitLtxSimu(ICLocalContext ltx)
        {
            // Units without a ladder partner, or whose ladder type is ANN_NULL, use the final
            // stack accounting in simulation as well.
            if (LadUnit == null || LadUnit.Type.E == Common.Programs.Ladders.Enum_ILadUnitType.ANN_NULL)
                InitLtxFinal(ltx);
            else
                LadUnit.InitLtxSimu(ltx);
        }
        public void InitLtxFinal(ICLocalContext ltx)
        {
            // Mirrors the stack effects of _ToCCode. AND, OR and XOR merge two entries into one,
            // so the stack index drops by one. MPS pushes onto the memory stack, and MStackCount
            // keeps the peak depth, so three nested MPS give 3. MPP pops. Any other type, MRD
            // included, is counted by the ladder unit.
            switch (Type.E)
            {
                case Common.Programs.STLs.Enum_IStlUnitType.AND:
                case Common.Programs.STLs.Enum_IStlUnitType.OR:
                case Common.Programs.STLs.Enum_IStlUnitType.XOR:
                    ltx.StackIndex--;
                    break;
                case Common.Programs.STLs.Enum_IStlUnitType.MPS:
                    ltx.MStackIndex++;
                    ltx.MStackCount = Math.Max(ltx.MStackCount, ltx.MStackIndex);
                    break;
                case Common.Programs.STLs.Enum_IStlUnitType.MPP:
                    ltx.MStackIndex--;
                    break;
                default:
                    LadUnit?.InitLtxFinal(ltx);
                    break;
            }
        }
        protected void _ToCCode(ICCodeBuilder cb, Common.Programs.STLs.IStlUnitCType _ctype, bool _issimu)
        {
            // In simulation, every instruction first checks for a forced stop and then calls
            // _itr_invoke.
            if (_issimu)
            {
                cb.WriteLine("if (ctx.IsForceStop) return;");
                cb.WriteLine("_itr_invoke();");
            }
            // Writes a source comment line with the type name followed by each operand's display
            // name.
            cb.Write("// {0} ", Type.Name);
            for (int i = 0; i < Count; i++)
            {
                var lv = this[i];
                cb.Write(" {0}", lv.ShowName);
            }
            cb.WriteLine();
            switch (Type.E)
            {
                case Common.Programs.STLs.Enum_IStlUnitType.AND:
                    cb.StackAndBack();
                    break;
                case Common.Programs.STLs.Enum_IStlUnitType.OR:
                    cb.StackOrBack();
                    break;
                // Negating both sides turns any nonzero value into the same truth value, so the
                // inequality works as XOR on booleans; for example, 2 and 1 are both true and give
                // false.
                case Common.Programs.STLs.Enum_IStlUnitType.XOR:
                    // Folds the top entry into the one beneath it with a logical XOR, then pops.
                    cb.Set(cb.GetStackValue(-2), string.Format("((!{0})!=(!{1}))", cb.GetStackValue(-2), cb.GetStackValue(-1)));
                    cb.StackBack();
                    break;
                case Common.Programs.STLs.Enum_IStlUnitType.MPS:
                    // Copies the top of the logic stack into the current memory-stack slot, then
                    // advances the memory index.
                    cb.Set(cb.GetMStackValue(0), cb.GetStackValue(-1));
                    cb.Ltx.MStackIndex++;
                    break;
                case Common.Programs.STLs.Enum_IStlUnitType.MPP:
                    // Restores the top of the logic stack from the last memory slot and pops it;
                    // MRD below reads the same slot without popping.
                    cb.Set(cb.GetStackValue(-1), cb.GetMStackValue(-1));
                    cb.Ltx.MStackIndex--;
                    break;
                case Common.Programs.STLs.Enum_IStlUnitType.MRD:
                    cb.Set(cb.GetStackValue(-1), cb.GetMStackValue(-1));
                    break;
                // All other instructions get their code from the ladder unit, in its simulation or
                // final form.
                default:
                    if (_issimu)
                        LadUnit?.ToCSimu(cb);
                    else
                        LadUnit?.ToCFinal(cb);
                    break;
            }
        }
        protected void _ToCReset(ICCodeBuilder cb, Common.Programs.STLs.IStlUnitCType _ctype, bool _issimu)
        {
            // Only instructions whose logic is Ladder emit reset code.
            if (Type?.Logic != Common.Programs.STLs.Enum_StlLogicType.Ladder)
                return;
            LadUnit?.ToCReset(cb, _issimu);
        }
        public void ToCSimu(ICCodeBuilder cb)
        {
            if (Type == null) return;
            _ToCCode(cb, Type.CTypeSimu, true);
        }
        public void ToCFinal(ICCodeBuilder cb)
        {
            if (Type == null) return;
            _ToCCode(cb, Type.CTypeFinal, false);
        }
        public void ToCReset(ICCodeBuilder cb)
        {
            if (Type == null) return;
            // The code builder decides whether the simulation or the final reset is produced.
            if (cb.IsSimu)
                _ToCReset(cb, Type.CTypeSimu, true);
            else
                _ToCReset(cb, Type.CTypeFinal, false);
        }

        //[6]杂项&事件组
        public override int GetHashCode()
        {
            // The hash follows the ladder unit when there is one, otherwise the type.
            return LadUnit != null ? LadUnit.GetHashCode() : Type.GetHashCode();
        }
        public event PropertyChangingEventHandler PropertyChanging = null;
        public event PropertyChangedEventHandler PropertyChanged = null;
        public void IvProp0(string name)
        {
            // The handler is copied to a local before the null check, so an unsubscribe between
            // the check and the call cannot leave a null delegate.
            var e = PropertyChanging;
            if (e != null)
                e(this, new PropertyChangingEventArgs(name));
        }
        public void IvProp1(string name)
        {
            var e = PropertyChanged;
            if (e != null)
                e(this, new PropertyChangedEventArgs(name));
        }
    }
    /// <summary>
    /// Immutable wrapper for a C-code type enum value that is set once in the constructor.
    /// </summary>
    public class StlUnitCType : Common.Programs.STLs.IStlUnitCType
    {
        private Common.Programs.STLs.Enum_IStlUnitCType e;
        public StlUnitCType(Common.Programs.STLs.Enum_IStlUnitCType _e) { e = _e; }
        public Common.Programs.STLs.Enum_IStlUnitCType E
        {
            get { return e; }
        }
    }
}
