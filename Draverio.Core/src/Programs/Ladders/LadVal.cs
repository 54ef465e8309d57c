/*
 * Holds one operand of a ladder unit: the raw text the user typed, the value store and error
 * parsed from that text, and the C code that reads or writes that operand. Setting Text or Type
 * runs _UpdateStoreAndError, which resolves the text through App.VS and applies checks that depend
 * on the type, the unit kind and the operand position. Setting Parent or Text also moves this
 * value's registration in the table held by the parent unit's parent. The ToCSimu* and ToCFinal*
 * members choose a data type and a parameter mode, from NewCPara or the parent unit's
 * CTypeSimu/CTypeFinal entry at ID, and pass them to _ToCRead or _ToCWrite. Every setter raises
 * PropertyChanging before the change and PropertyChanged after it.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.PlsBlocks;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Values;
using Draverio.Core.Compile;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.Values;
using System;
using System.ComponentModel;
using System.Linq;

namespace Draverio.Core.Programs.Ladders
{
    /// <summary>
    /// 梯形图零件的地址值。
    /// C代码构造过程中，要将表达式分解到变量，所以有这个类。
    /// </summary>
    public class LadVal : ILadVal, IDisposable, IMonitorViewportElement, IComparable, INotifyPropertyChanging, INotifyPropertyChanged, IComparable<ILadVal>
    {
        /// <summary>
        /// 构造函数。
        /// </summary>
        public LadVal(LadUnit _parent, int _id)
        {
            // Goes through the property, so _SetParent registers this value in the table of the
            // parent's parent right away. The text field is still null at that moment, so the
            // value is registered with an empty Text.
            Parent = _parent;
            ID = _id;
            // Assigned to the fields directly rather than through the properties. Nothing is
            // parsed and nothing is re-registered, so Store stays null and Error stays Empty until
            // Text or Type is first set.
            text = string.Empty;
            error = new ValError(Enum_IValError.Empty);
        }

        /// <summary>
        /// 析构函数。
        /// </summary>
        public void Dispose()
        {
            // Subscribers are cleared first, so the Store and Parent changes below raise no
            // notifications to former listeners.
            PropertyChanging = null;
            PropertyChanged = null;
            Store = null;
            // Goes through _SetParent, so this value is also unregistered from the old parent's
            // table.
            Parent = null;
        }

        /// <summary>
        /// 转化到字符串。
        /// </summary>
        public override string ToString()
        {
            // Returns the raw operand text, never null, rather than ShowName.
            return Text;
        }

        //////////////////////////////////////////////////////////////// 需要转换的数据/属性
        /// <summary>
        /// ILadUnit的引用。
        /// </summary>
        private LadUnit parent = null;
        /// <summary>
        /// ILadUnit的引用。
        /// </summary>
        public LadUnit Parent
        {
            get { return parent; }
            // Goes through _SetParent, which moves the table registration from the old parent to
            // the new one.
            set { _SetParent(value); }
        }
        /// <summary>
        /// ILadUnit的引用。
        /// </summary>
        ILadUnit ILadVal.Parent
        {
            get { return Parent; }
            // The explicit interface setter casts. Any ILadUnit that is not a LadUnit throws
            // InvalidCastException.
            set { Parent = (LadUnit)value; }
        }
        /// <summary>
        /// 当前设备。
        /// </summary>
        public IDevice Device
        {
            // Read from App.VS on every access and not cached per value.
            get { return App.VS.Device; }
        }
        /// <summary>
        /// 参数在梯形图零件中的位置。
        /// </summary>
        private int id = 0;
        /// <summary>
        /// 参数在梯形图零件中的位置。
        /// </summary>
        public int ID
        {
            get { return id; }
            // Changing ID does not reparse the text. ID still selects the CTypeSimu/CTypeFinal
            // entry, the Redist attributes and the _buffer slot used in generated C, and it
            // decides which unit-specific range checks apply.
            set { _SetID(value); }
        }
        /// <summary>
        /// 参数文本。
        /// </summary>
        private string text = null;
        /// <summary>
        /// 参数文本。
        /// </summary>
        public string Text
        {
            // Never returns null, even when the field holds null, which it does before the
            // constructor finishes or after a null assignment.
            get { return text ?? string.Empty; }
            // Every assignment reparses the text into Store and Error, including an assignment of
            // the same text.
            set { _SetText(value); }
        }
        /// <summary>
        /// 参数值。
        /// </summary>
        private IValStore store = null;
        /// <summary>
        /// 参数值。
        /// </summary>
        public IValStore Store
        {
            get { return store; }
            // Only stores and notifies. Text and Error are left alone; _UpdateStoreAndError is the
            // normal writer.
            set { _SetStore(value); }
        }
        /// <summary>
        /// 参数错误。
        /// </summary>
        private IValError error = null;
        /// <summary>
        /// 参数错误。
        /// </summary>
        public IValError Error
        {
            get { return error; }
            set { _SetError(value); }
        }
        /// <summary>
        /// 梯形图连接值。
        /// </summary>
        private IValNetKey netkey = null;
        /// <summary>
        /// 梯形图连接值。
        /// </summary>
        public IValNetKey NetKey
        {
            get { return netkey; }
            set { _SetNetKey(value); }
        }
        /// <summary>
        /// 参数类型。
        /// </summary>
        private LadValType type = null;
        /// <summary>
        /// 参数类型。
        /// </summary>
        public LadValType Type
        {
            get { return type; }
            // The setter reparses, because the type's data type and extra kind steer how the text
            // is resolved.
            set { _SetType(value); }
        }
        ILadValType ILadVal.Type
        {
            get { return Type; }
            set { Type = (LadValType)value; }
        }
        /// <summary>
        /// 显示名称再解析。
        /// </summary>
        public string ShowName
        {
            get
            {
                // A GXW3Pro project shows a constant on an OUT unit as P plus its integer, the
                // reverse of the P-to-K rewrite in _SetText. Text "P5" is stored as "K5" and shown
                // again as "P5".
                if (App.MC.GXW3Pro != null && Parent?.Type?.E == Enum_ILadUnitType.OUT && Store != null && Store.IsConst)
                    return string.Format("P{0}", Store.GetInt());
                // Falls back to the raw text while there is no store, for example after a parse
                // error.
                return Store?.ShowName ?? Text;
            }
        }
        /// <summary>
        /// 显示值再解析。
        /// </summary>
        public string ShowValue
        {
            get { return Store?.ShowValue ?? string.Empty; }
            // Writes are dropped silently when there is no store.
            set { if (Store != null) Store.ShowValue = value; }
        }
        /// <summary>
        /// 显示批注再解析。
        /// </summary>
        public string Comment
        {
            get
            {
                // With no owning variable, there is no comment to show.
                if (Store?.Parent == null) return string.Empty;
                // For a word-bit operand, the per-bit comment at index Arg wins if it is in range
                // and not empty; otherwise the whole variable's comment is used. With Arg 3 and an
                // empty entry 3, the variable comment is returned.
                if (Store?.IsWordBit == true)
                    if (Store.Arg >= 0 && Store.Arg < Store.Parent.CommentWBs.Count)
                        if (!string.IsNullOrEmpty(Store.Parent.CommentWBs[Store.Arg]))
                            return Store.Parent.CommentWBs[Store.Arg];
                return Store.Parent.Comment;
            }
        }
        /// <summary>
        /// (ID，标签或标签描述)。
        /// </summary>
        public string Label
        {
            get { return Store?.Parent?.Label ?? string.Empty; }
        }
        /// <summary>
        /// 用新的转换。
        /// </summary>
        ILadUnitCPara newcpara = null;
        /// <summary>
        /// 用新的转换。
        /// </summary>
        public ILadUnitCPara NewCPara
        {
            get { return newcpara; }
            set { newcpara = value; }
        }
        /// <summary>
        /// 功能块结果。
        /// </summary>
        private FbdVal fbdval = null;
        /// <summary>
        /// 功能块结果。
        /// </summary>
        public FbdVal FbdVal
        {
            get { return fbdval; }
            set { _SetFbdVal(value); }
        }
        IFbdVal ILadVal.FbdVal
        {
            get { return FbdVal; }
            set { FbdVal = (FbdVal)value; }
        }
        /// <summary>
        /// 这是常量。
        /// </summary>
        public bool IsConst
        {
            // False when there is no store, so a failed parse never counts as a constant.
            get { return Store?.Acc?.E == Enum_IValAccessType.Const; }
        }
        /// <summary>
        /// 这是常量字符串。
        /// </summary>
        public bool IsConstString
        {
            get { return Store?.Acc?.E == Enum_IValAccessType.Const && Store?.Dat?.E == Enum_IValDataType.STRING; }
        }
        /// <summary>
        /// 这是字内指定位。
        /// </summary>
        public bool IsWordBit
        {
            get { return Store?.Acc?.E == Enum_IValAccessType.IsWordBit; }
        }
        /// <summary>
        /// BIT-X-WORD-X也是字内指定位。
        /// 因此，要判断字内指定位，用方法而不是属性。
        /// </summary>
        public bool IsBitWord
        {
            // IsWordBit and IsBitWord test two different access kinds. A caller wanting both must
            // check each.
            get { return Store?.Acc?.E == Enum_IValAccessType.IsBitWord; }
        }
        /// <summary>
        /// 这是演示变量变量。
        /// 演示变量应促使参数显示并在必要时赋值。
        /// 但演示变量不作为普通变量编译进程序，不作为变量分配存储空间。
        /// </summary>
        private bool isdemo = false;
        /// <summary>
        /// 这是演示变量变量。
        /// 演示变量应促使参数显示并在必要时赋值。
        /// 但演示变量不作为普通变量编译进程序，不作为变量分配存储空间。
        /// </summary>
        public bool IsDemo
        {
            get { return isdemo; }
            // Not reparsed on change. To take the demo parse path, set IsDemo before Text is
            // assigned.
            set { _SetIsDemo(value); }
        }
        /// <summary>
        /// 这是空的空白值。
        /// </summary>
        public bool IsNull
        {
            // Tests the NullPtr access kind only. A value with no store gives false here.
            get { return Store?.Acc?.E == Enum_IValAccessType.NullPtr; }
        }
        /// <summary>
        /// 这是参数。
        /// </summary>
        public bool IsArgument
        {
            get { return Store?.IsArgument ?? false; }
        }

        //////////////////////////////////////////////////////////////// 方法
        /// <summary>
        /// ILadVal的比较。
        /// 将根据ILadVal解析的IValStore的比较结果比较。
        /// </summary>
        public int CompareTo(ILadVal that)
        {
            // A null other sorts before this value. Two values without stores compare by text
            // using the current culture's string comparison. A value with a store sorts after one
            // without.
            if (that == null) return 1;
            if (Store == null && that.Store == null) return Text.CompareTo(that.Text);
            if (Store != null && that.Store == null) return 1;
            if (Store == null && that.Store != null) return -1;
            return Store.CompareTo(that.Store);
        }
        /// <summary>
        /// 更改连接键。
        /// </summary>
        protected void _SetNetKey(IValNetKey value)
        {
            // Storage and notification only; no reparse happens.
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs("NetKey"));
            netkey = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("NetKey"));
        }
        //////////////////////////////////////////////////////////////// 新数据/属性设置
        /// <summary>
        /// 更改父零件。
        /// </summary>
        protected void _SetParent(LadUnit value)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs("Parent"));
            // The value is unregistered under the old parent before the field changes and
            // registered under the new one after. This keeps the table from ever holding it under
            // the wrong parent.
            parent?.Parent?.TableUnregist(this);
            parent = value;
            parent?.Parent?.TableRegist(this);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Parent"));
        }
        /// <summary>
        /// 更改父零件中的位置。
        /// </summary>
        protected void _SetID(int value)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs("ID"));
            id = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ID"));
        }
        /// <summary>
        /// 更改参数文本。
        /// </summary>
        protected void _SetText(string value)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs("Text"));
            // Registration is removed before the text, store and error change and added back
            // after. The table therefore sees this value only in its final state.
            parent?.Parent?.TableUnregist(this);
            // In a GXW3Pro project, a P operand on an OUT unit is rewritten to K by dropping the
            // first character. The match ignores case, so "p12" becomes "K12" before parsing.
            if (App.MC.GXW3Pro != null)
                if (parent?.Type?.E == Enum_ILadUnitType.OUT && !string.IsNullOrEmpty(value) && value.StartsWith("P", StringComparison.CurrentCultureIgnoreCase))
                    value = string.Format("K{0}", value.SafeSub(1));
            text = value;
            _UpdateStoreAndError();
            parent?.Parent?.TableRegist(this);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Text"));
        }
        /// <summary>
        /// 更新参数值和参数错误。
        /// </summary>
        protected void _UpdateStoreAndError()
        {
            // Without App.VS nothing is parsed, and Store and Error keep their previous values.
            if (App.VS == null) return;

            // Star 的特殊处理。
            if (Type?.Ex == Enum_ILadValTypeEx.Star)
            {
                // \" \"。
                if (!string.IsNullOrEmpty(text) && text.StartsWith("\"") && text.EndsWith("\"") && text.Length >= 2)
                {
                    // For a Star operand, text wrapped in double quotes, at least two characters
                    // long, becomes a string store with no error. Text that matches neither this
                    // nor the DNS: form falls through to the checks below.
                    Store = App.VS.GetStringStore(text);
                    Error = null;
                    return;
                }
                // DNS:。
                if (!string.IsNullOrEmpty(text) && text.StartsWith("DNS:", StringComparison.CurrentCultureIgnoreCase) && text.Length >= 6)
                {
                    // A "DNS:" prefix, matched ignoring case and with at least six characters in
                    // total, is also taken as a string. "DNS:a" is too short and is parsed
                    // normally.
                    Store = App.VS.GetStringStore(text);
                    Error = null;
                    return;
                }
            }

            // MSA、TCT 的特殊处理。
            if (Type?.Dat?.E == Enum_IValDataType.STRING)
            {
                // Any operand typed STRING always gets a string store and starts without an error.
                // The switch below only checks that a named target exists, and on failure it sets
                // Error while keeping the store.
                Store = App.VS.GetStringStore(text);
                Error = null;
                switch (Type?.Ex)
                {
                    // The name must equal a ladder name in the project exactly, using ordinal
                    // case-sensitive Equals. Empty text reports Empty before any lookup.
                    case Enum_ILadValTypeEx.SubRoutine:
                        if (string.IsNullOrEmpty(Text)) { Error = new ValError(Enum_IValError.Empty); return; }
                        if (App.MC.Pro?.Lads?.FirstOrDefault(_lad => _lad.Name?.Equals(Text) == true) == null)
                        { Error = new ValError(Enum_IValError.CannotFoundSubRoutine); return; }
                        break;
                    // Same pattern as above, matched against the project's function blocks.
                    case Enum_ILadValTypeEx.FuncBlock:
                        if (string.IsNullOrEmpty(Text)) { Error = new ValError(Enum_IValError.Empty); return; }
                        if (App.MC.Pro?.Funcs?.FirstOrDefault(_func => _func.Name?.Equals(Text) == true) == null)
                        { Error = new ValError(Enum_IValError.CannotFoundFuncBlock); return; }
                        break;
                    // Same pattern, matched against the project's ST blocks; a failure reports
                    // CannotFoundFuncBlock.
                    case Enum_ILadValTypeEx.STBlock:
                        if (string.IsNullOrEmpty(Text)) { Error = new ValError(Enum_IValError.Empty); return; }
                        if (App.MC.Pro?.Sts?.FirstOrDefault(_st => _st.Name?.Equals(Text) == true) == null)
                        { Error = new ValError(Enum_IValError.CannotFoundFuncBlock); return; }
                        break;
                    // Same pattern, matched by name against the project's Modbus entries through
                    // QListFace.
                    case Enum_ILadValTypeEx.Modbus:
                        if (string.IsNullOrEmpty(Text)) { Error = new ValError(Enum_IValError.Empty); return; }
                        if (new QListFace<IModbus>(App.MC.Pro?.Modbus)?.FirstOrDefault(_mbs => _mbs.Name?.Equals(Text) == true) == null)
                        { Error = new ValError(Enum_IValError.CannotFoundModbus); return; }
                        break;
                    case Enum_ILadValTypeEx.SDOModbus:
                        if (string.IsNullOrEmpty(Text)) { Error = new ValError(Enum_IValError.Empty); return; }
                        if (new QListFace<ISDOModbus>(App.MC.Pro?.SDOModbus)?.FirstOrDefault(_mbs => _mbs.Name?.Equals(Text) == true) == null)
                        { Error = new ValError(Enum_IValError.CannotFoundModbus); return; }
                        break;
                    // Same pattern against the project's pulse blocks, using an ordinal ==
                    // comparison.
                    case Enum_ILadValTypeEx.TCT:
                        if (string.IsNullOrEmpty(Text)) { Error = new ValError(Enum_IValError.Empty); return; }
                        if (App.MC.Pro?.Pbks?.FirstOrDefault(_pbk => _pbk.Name == Text) == null)
                        { Error = new ValError(Enum_IValError.CannotFoundPlsBlock); return; }
                        break;
                    case Enum_ILadValTypeEx.JumpToLabel:
                        if (string.IsNullOrEmpty(Text)) { Error = new ValError(Enum_IValError.Empty); return; }
                        // Only characters that are upper case, lower case, a digit or '_' are
                        // accepted. Letters without case, such as CJK characters, fail IsUpper and
                        // IsLower and are rejected. "L_1" passes; "L-1" gives AlphaDigitUDLOnly.
                        if (Text.Any(c => !char.IsUpper(c) && !char.IsLower(c) && !char.IsDigit(c) && c != '_'))
                        { Error = new ValError(Enum_IValError.AlphaDigitUDLOnly); return; }
                        break;
                    default: break;
                }
                // String operands never reach the general parse below.
                return;
            }

            // 真正的。
            ILad oldlad = App.VS.Lad;
            // App.VS.Lad is pointed at the ladder that owns the parent unit, so names resolve in
            // that context. The finally block restores the previous ladder even if an exception is
            // thrown.
            App.VS.Lad = parent?.Parent?.Parent;
            try
            {
                // Demo values are analysed with the demo variant. Demo variables are not allocated
                // as normal variables.
                IValAna ana = IsDemo ? App.VS.GetDemoAna(text) : App.VS.GetAna(text);
                // Store is cleared before the analysis error is applied, so a text that fails
                // analysis leaves no stale store from an earlier parse.
                Store = null;
                Error = ana.Error;
                if (Error != null) return;

                IValDataType dt = Type?.Dat;
                // The declared data type is normally used. A special-use ladder-argument type that
                // the analysis reports as BOOL keeps BOOL, so the declared type is not forced onto
                // that boolean operand.
                if (Type is LadValTypeToLadArg && (Type as LadValTypeToLadArg).Arg.SpUse != Enum_LadArgSpecialUse.None && ana.Dat?.E == Enum_IValDataType.BOOL)
                    dt = ana.Dat;
                Store = IsDemo ? App.VS.GetDemoStore(text) : App.VS.GetStore(text, dt);
                // GetLastError must be read right after GetStore, because it reports on the latest
                // call.
                Error = App.VS.GetLastError();
                // For word operands of a Modbus-virtual unit, a failed non-demo parse is retried
                // as DWord. The retry's error replaces the first one.
                if (Error != null && !IsDemo && Parent?.Type?.IsModbusVirtual == true
                    && (Type.Dat.E == Enum_IValDataType.UWORD || Type.Dat.E == Enum_IValDataType.WORD))
                {
                    Store = App.VS.GetStore(text, ValDataType.DWord);
                    Error = App.VS.GetLastError();
                }
                // Demo values skip the type and unit checks once their store resolves.
                if (Error != null || IsDemo) return;

                // The value type applies its own rule to this operand before the unit-specific
                // checks run.
                Error = Type.GetError(this);
                if (Error != null) return;

                // These checks use the parent unit kind together with the operand position ID, and
                // each one only sets Error.
                switch (Parent?.Type?.E)
                {
                    // ID 0~3	传感器编号 0=数字输入	~3=模拟输入(0.3秒及1秒刷新率)
                    case Enum_ILadUnitType.DS_Write:
                    case Enum_ILadUnitType.DS_DWrite:
                    case Enum_ILadUnitType.DS_ARead:
                    case Enum_ILadUnitType.DS_DARead:
                    case Enum_ILadUnitType.DS_DRead:
                    case Enum_ILadUnitType.DS_HDRead:
                    case Enum_ILadUnitType.DS_DHDRead:
                        // On the DS units, operand 0 that resolves to a ladder argument must carry
                        // one of the two sensor-address special uses. Stores that are not
                        // arguments pass.
                        if (ID == 0 && Store.Parent is ILadArgVal arg 
                            && arg.SpUse != Enum_LadArgSpecialUse.DS_SensorAddrR && arg.SpUse != Enum_LadArgSpecialUse.DS_SensorAddrA)
                            Error = new ValError(Enum_IValError.IllegalUsage);
                        break;

                    // ID 0~3		错误字
                    // ID 0~3		错误位
                    case Enum_ILadUnitType.CLEAR_Err:
                    case Enum_ILadUnitType.INC_Err:
                    case Enum_ILadUnitType.DEC_Err:
                    case Enum_ILadUnitType.PUT_Err:
                        // On the error-counter units, an argument with no special use passes. Any
                        // special use other than Err_BitWord is IllegalUsage.
                        if (ID == 0 && Store.Parent is ILadArgVal arg1 && arg1.SpUse != Enum_LadArgSpecialUse.None)
                            if (arg1.SpUse != Enum_LadArgSpecialUse.Err_BitWord)
                                Error = new ValError(Enum_IValError.IllegalUsage);
                        break;

                    // ID 0		光标位,开关[LCD0,LCD1]
                    case Enum_ILadUnitType.LCDCursor: if (ID == 0) { if (!Store.IsConst) { Error = new ValError(Enum_IValError.IllegalUsage); break; } if (Store.GetInt() < 0) { Error = new ValError(Enum_IValError.OutOfRange, Draverio.Common.Properties.Resources.Error_LcdCursorOutOfRange1); break; } if (Store.GetInt() < 2) break; Error = new ValError(Enum_IValError.OutOfRange, Draverio.Common.Properties.Resources.Error_LcdCursorOutOfRange1); } break;

                    // ID 0~119		参数
                    // ID 0~1		开关[LCD0,LCD1]
                    case Enum_ILadUnitType.LCDDefine: if (ID == 0) { if (!Store.IsConst) { Error = new ValError(Enum_IValError.Unknown); break; } if (Store.GetInt() < 0) { Error = new ValError(Enum_IValError.OutOfRange, Draverio.Common.Properties.Resources.Error_LcdDefineOutOfRange119); break; } if (Store.GetInt() < 120) break; Error = new ValError(Enum_IValError.OutOfRange, Draverio.Common.Properties.Resources.Error_LcdDefineOutOfRange119); } break;
                    // On LCDClear, operand 0 must be the constant 0 or 1, and a non-constant
                    // reports Unknown. The LCDCursor and LCDDefine cases above follow the same
                    // shape; LCDDefine allows 0 to 119, so K120 is OutOfRange.
                    case Enum_ILadUnitType.LCDClear:  if (ID == 0) { if (!Store.IsConst) { Error = new ValError(Enum_IValError.Unknown); break; } if (Store.GetInt() < 0) { Error = new ValError(Enum_IValError.OutOfRange, Draverio.Common.Properties.Resources.Error_LcdCursorOutOfRange1); break; } if (Store.GetInt() < 2) break; Error = new ValError(Enum_IValError.OutOfRange, Draverio.Common.Properties.Resources.Error_LcdCursorOutOfRange1); } break;

                    // ID 0~3		MBUS端口号
                    case Enum_ILadUnitType.MBUS_ENABLE: if (ID == 0) { string m = Draverio.Common.Properties.Resources.Error_MBUSPortIdOutOfRange; if (!Store.IsConst) { Error = new ValError(Enum_IValError.IllegalUsage); break; } if (Store.GetInt() < 0) { Error = new ValError(Enum_IValError.OutOfRange, m); break; } if (Store.GetInt() < 4) break; Error = new ValError(Enum_IValError.OutOfRange, m); } break;
                    // On MBUS units, operand 0 must be a constant port from 0 to 3. K4 or a
                    // variable is rejected, OutOfRange and IllegalUsage respectively.
                    case Enum_ILadUnitType.MBUS_READ: if (ID == 0) { string m = Draverio.Common.Properties.Resources.Error_MBUSPortIdOutOfRange; if (!Store.IsConst) { Error = new ValError(Enum_IValError.IllegalUsage); break; } if (Store.GetInt() < 0) { Error = new ValError(Enum_IValError.OutOfRange, m); break; } if (Store.GetInt() < 4) break; Error = new ValError(Enum_IValError.OutOfRange, m); } break;
                    case Enum_ILadUnitType.MBUS_WRITE: if (ID == 0) { string m = Draverio.Common.Properties.Resources.Error_MBUSPortIdOutOfRange; if (!Store.IsConst) { Error = new ValError(Enum_IValError.IllegalUsage); break; } if (Store.GetInt() < 0) { Error = new ValError(Enum_IValError.OutOfRange, m); break; } if (Store.GetInt() < 4) break; Error = new ValError(Enum_IValError.OutOfRange, m); } break;

                    // ID 0~7		MBTCP端口号
                    case Enum_ILadUnitType.MBUSTCP_CONN_IP: if (ID == 0) { string m = Draverio.Common.Properties.Resources.Error_MBUSTCPPortIdOutOfRange; if (!Store.IsConst) { Error = new ValError(Enum_IValError.IllegalUsage); break; } if (Store.GetInt() < 0) { Error = new ValError(Enum_IValError.OutOfRange, m); break; } if (Store.GetInt() < 8) break; Error = new ValError(Enum_IValError.OutOfRange, m); } break;
                    // MBUSTCP port numbers are constants from 0 to 7. For the DNS connect unit the
                    // port is checked at operand 1 rather than 0.
                    case Enum_ILadUnitType.MBUSTCP_CONN_DNS: if (ID == 1) { string m = Draverio.Common.Properties.Resources.Error_MBUSTCPPortIdOutOfRange; if (!Store.IsConst) { Error = new ValError(Enum_IValError.IllegalUsage); break; } if (Store.GetInt() < 0) { Error = new ValError(Enum_IValError.OutOfRange, m); break; } if (Store.GetInt() < 8) break; Error = new ValError(Enum_IValError.OutOfRange, m); } break;
                    case Enum_ILadUnitType.MBUSTCP_READ:
                    // On MBUSTCP read and write, operand 0 that is an argument must have the
                    // MBUSTCP_Read or MBUSTCP_Write special use.
                    case Enum_ILadUnitType.MBUSTCP_WRITE: if (ID == 0 && Store.Parent is ILadArgVal argtcp && argtcp.SpUse != Enum_LadArgSpecialUse.MBUSTCP_Read && argtcp.SpUse != Enum_LadArgSpecialUse.MBUSTCP_Write) { Error = new ValError(Enum_IValError.IllegalUsage); break; } break;

                    // ID 0~0		均衡控制参数 0~范围
                    case Enum_ILadUnitType.WI3_BALANCE_ENABLE:
                    case Enum_ILadUnitType.WI3_BALANCE_ENABLE_GD:
                    // On the WI3 balance units, operand 0 that is an argument with any special use
                    // is IllegalUsage.
                    case Enum_ILadUnitType.WI3_BALANCE_ALARM: if (ID == 0 && Store.Parent is ILadArgVal && ((ILadArgVal)Store.Parent).SpUse != Enum_LadArgSpecialUse.None) Error = new ValError(Enum_IValError.IllegalUsage); break;
                }
                if (Error != null) return;

                // Checks that a constant-indexed element of an array argument lies within
                // RealizeCount. With RealizeCount 4, Vzi 3 and a bit-word Arg of 2, the index is 3
                // + 2 - 1 = 4, which is out of range.
                if (Store != null && Store.IsArgument == true && Store.Parent is ILadArgVal)
                {
                    IValBaseType bas = Store.Vzb;
                    if (bas?.E == Enum_IValBaseType.K)
                    {
                        ILadArgVal arg = (ILadArgVal)Store.Parent;
                        if (arg.ArgDat?.IsArray == true)
                        {
                            int index = Store.Vzi;
                            if (Store.IsBitWord) index += Store.Arg - 1;
                            // The store is dropped as well, so C generation emits nothing for this
                            // operand.
                            if (index >= arg.RealizeCount) { Error = new ValError(Enum_IValError.IllegalUsage); Store = null; }
                        }
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                // Any exception becomes an Unknown error carrying the message. A store set before
                // the throw is kept.
                Error = new ValError(Enum_IValError.Unknown, ex.Message);
                return;
            }
            finally
            {
                // Runs on every exit path, including the early returns above.
                App.VS.Lad = oldlad;
            }
        }
        /// <summary>
        /// 更改参数值。
        /// </summary>
        protected void _SetStore(IValStore value)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs("Store"));
            store = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Store"));
        }
        /// <summary>
        /// 更改参数错误。
        /// </summary>
        protected void _SetError(IValError value)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs("Error"));
            error = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Error"));
        }
        /// <summary>
        /// 更改参数类型。
        /// </summary>
        protected void _SetType(LadValType value)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs("Type"));
            type = value;
            // The reparse runs between the Type changing and changed notifications, so Store and
            // Error events arrive nested inside that pair.
            _UpdateStoreAndError();
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Type"));
        }
        /// <summary>
        /// 更改是否演示变量。
        /// </summary>
        protected void _SetIsDemo(bool value)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs("IsDemo"));
            isdemo = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsDemo"));
        }
        /// <summary>
        /// 更改功能块结果。
        /// </summary>
        protected void _SetFbdVal(FbdVal value)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs("FbdVal"));
            fbdval = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("FbdVal"));
        }

        //////////////////////////////////////////////////////////////// 工具：
        /// <summary>
        /// CODE。
        /// </summary>
        protected string _ToCBase()
        {
            // "0" is the C fallback whenever there is no store.
            return Store?.ToCBase() ?? "0";
        }
        /// <summary>
        /// CODE。
        /// </summary>
        protected string _ToCSimuEnableBase()
        {
            return Store?.ToCSimuEnableBase() ?? "0";
        }
        /// <summary>
        /// CODE。
        /// </summary>
        protected string _ToCIndex()
        {
            return Store?.ToCIndex() ?? "0";
        }
        /// <summary>
        /// CODE。
        /// 从起始值。
        /// </summary>
        protected string _ToCIndexFromBase()
        {
            return Store?.ToCIndexFromBase() ?? "0";
        }
        /// <summary>
        /// 最终为判断独立函数之用。
        /// </summary>
        protected string _ToCDataType(IValDataType _newdat, bool _issimu)
        {
            // BOOL maps to uint32_t in final code unless the device is RT1061, and to uint8_t in
            // simulation. Data types not listed, such as STRING or HEX, fall through to uint16_t.
            switch (_newdat.E)
            {
                case Enum_IValDataType.BOOL:
                    if (!_issimu && App.MC?.Pro?.Device?.IsRT1061 != true)
                        return "uint32_t";
                    return "uint8_t";
                case Enum_IValDataType.WORD: return "int16_t";
                case Enum_IValDataType.DWORD: return "int32_t";
                case Enum_IValDataType.UWORD: return "uint16_t";
                case Enum_IValDataType.UDWORD: return " uint32_t";
                case Enum_IValDataType.FLOAT: return "float";
            }
            return "uint16_t";
        }
        /// <summary>
        /// C码，读。
        /// </summary>
        public string ToCRead(IValDataType _newdat, ILadUnitCPara _newcpara, bool _issimu)
        {
            // Public entry that skips both NewCPara and Redist; the caller supplies the type and
            // mode.
            return _ToCRead(_newdat, _newcpara, _issimu);
        }
        /// <summary>
        /// C码，读。
        /// </summary>
        protected string _ToCRead(IValDataType _newdat, ILadUnitCPara _newcpara, bool _issimu)
        {
            // With no store, the operand reads as an empty string. _newcpara must not be null,
            // since its flags are read next.
            if (Store == null) return string.Empty;
            Enum_ILadUnitCPara np = _newcpara.E;

            // On HPM devices the buffer bit is cleared except for a constant FLOAT passed by
            // pointer. That is the one case ToCFinalRead_PreviewWork fills _buffer[ID] for, so the
            // read then refers to that slot.
            if (App.MC.Pro.Device.IsHPM == true)
            {
                if (_newdat == null || _newdat.E != Enum_IValDataType.FLOAT || (_newcpara.E & Enum_ILadUnitCPara.Pointer) == 0 || IsConst == false)
                    np &= ~Enum_ILadUnitCPara.BufferWord;
            }

            // These tests use exact equality, so only a pure buffer mode returns here. The slot is
            // the operand position: ID 2 gives "_buffer[2]" or "&_buffer[2]".
            if (np == Enum_ILadUnitCPara.BufferWord || np == Enum_ILadUnitCPara.BufferConstWord) return string.Format("_buffer[{0}]", id);
            if (np == Enum_ILadUnitCPara.BufferPointer || np == Enum_ILadUnitCPara.BufferConstPointer) return string.Format("&_buffer[{0}]", id);

            string c;
            // Constants ignore the mode switch below. Strings become a C string variable, and
            // numbers are cast literals: K10 read as WORD gives "(int16_t)(10)".
            if (Store.IsConst == true)
            {
                c = null;
                if (Store.Dat.E == Enum_IValDataType.STRING)
                {
                    c = Store.GetText();
                    c = CCodeBuilder.ToCConstStringVar(c); return c;
                }
                if (Store.Dat.E == Enum_IValDataType.FLOAT) c = string.Format("({0})({1})", _ToCDataType(_newdat, _issimu), Store.GetFloat());
                else c = string.Format("({0})({1})", _ToCDataType(_newdat, _issimu), Store.GetInt());
                return c;
            }
            // The default form is base[indexFromBase]. The access kinds below replace it: bit
            // helpers for bit-word and word-bit, the raw text for locals, and the argument forms.
            c = string.Format("{0}[{1}]", _ToCBase(), _ToCIndexFromBase());
            // Bit-in-word reads call _get_bdword when the target is wider than two bytes,
            // otherwise _get_bword. A WORD target with base X, index 4 and Arg 8 gives
            // "_get_bword(X+4, 8)".
            if (Store?.Acc?.E == Enum_IValAccessType.IsBitWord) c = string.Format(_newdat.SizeOf > 2 ? "_get_bdword({0}+{1}, {2})" : "_get_bword({0}+{1}, {2})", _ToCBase(), _ToCIndexFromBase(), Store.Arg);
            else if (Store?.Acc?.E == Enum_IValAccessType.IsWordBit) c = string.Format("_get_wbit({0}+{1}, {2})", _ToCBase(), _ToCIndexFromBase(), Store.Arg);
            else if (Store?.Acc?.E == Enum_IValAccessType.Local) c = Text;
            else if (Store?.Acc?.E == Enum_IValAccessType.Argument || Store?.Acc?.E == Enum_IValAccessType.ArgumentBitWord)
            {
                // A special-use argument produces its own read code and skips everything below.
                // Otherwise an indexed argument becomes its array element, and a plain one its
                // function name.
                if (Store.Parent is ILadArgVal arg)
                {
                    if (arg.ArgDat.SpUse != Enum_LadArgSpecialUse.None) return arg.ToCSpRead(_newdat, _newcpara, _issimu);
                    if (Store.Vzb != null && Store.Vzb.E != Enum_IValBaseType.NULL) c = arg.ToCArrayElement(Store.Vzb, Store.Vzi);
                    else c = arg.ToCFuncName();
                }
                // For a bit-word argument, the address of the argument expression is passed to the
                // bit helper.
                if (Store.Acc.E == Enum_IValAccessType.ArgumentBitWord) c = string.Format(_newdat.SizeOf > 2 ? "_get_bdword(&{0}, {1})" : "_get_bword(&{0}, {1})", c, Store.Arg);
            }

            // Word mode reinterprets addressable forms (Normal, Local, Argument) through a pointer
            // cast, for example "(*((int16_t*)(&X[4])))". Computed forms such as bit helpers get a
            // plain value cast.
            switch (np)
            {
                case Enum_ILadUnitCPara.Word:
                    if (Store?.Acc?.E == Enum_IValAccessType.Normal || Store?.Acc?.E == Enum_IValAccessType.Local || Store?.Acc?.E == Enum_IValAccessType.Argument)
                        c = string.Format("(*(({0}*)(&{1})))", _ToCDataType(_newdat, _issimu), c);
                    else
                        c = string.Format("({0})({1})", _ToCDataType(_newdat, _issimu), c);
                    break;
                // Pointer modes take the address only of addressable forms. Bit-helper expressions
                // are left as they are.
                case Enum_ILadUnitCPara.Pointer:
                case Enum_ILadUnitCPara.ConstPointer:
                    if (Store?.Acc?.E == Enum_IValAccessType.Normal || Store?.Acc?.E == Enum_IValAccessType.Local || Store?.Acc?.E == Enum_IValAccessType.Argument)
                        c = string.Format("(({0}*)(&{1}))", _ToCDataType(_newdat, _issimu), c);
                    break;
                // The StoreConst modes return only the index expression, without base or cast.
                case Enum_ILadUnitCPara.StoreConstNoPointer:
                case Enum_ILadUnitCPara.StoreConstPointer:
                    return _ToCIndex();

                case Enum_ILadUnitCPara.BufferWord:
                case Enum_ILadUnitCPara.BufferConstWord: return string.Format("_buffer[{0}]", id);
                case Enum_ILadUnitCPara.BufferConstPointer:
                case Enum_ILadUnitCPara.BufferPointer: return string.Format("(&_buffer[{0}])", id);

                // The mode is a flag set, so any combination without a matching case produces an
                // empty string.
                default: return string.Empty;
            }

            // In final code, some special registers are wrapped as a comma expression. A refresh
            // call runs first, then the value is read. The UART flag is skipped on HPM, and the
            // refresh argument is the index minus a fixed offset.
            if (Store?.IsUartIsRevingFlag == true && !_issimu && !App.MC.Pro.Device.IsHPM)
                return string.Format("(UpdateUartIsRevingFlag({0}-8178), {1})", _ToCIndex(), c);
            // The pulse-count refresh receives the index minus a fixed offset, shifted right by
            // one.
            if (Store?.IsPulseCount == true && !_issimu)
                return string.Format("(UpdatePulseCount(({0}-8140)>>1), {1})", _ToCIndex(), c);
            // The high-counter refresh is emitted when there is no CPU, when the CPU is not
            // traditional, or when it is traditional with online download.
            if (Store?.IsHighCount == true && !_issimu)
            {
                IDeviceCpu cpu = App.MC.Pro?.Device?.Cpu;
                if (cpu == null || !cpu.Tranditional || cpu.OnlineDownloadInTranditional)
                    return string.Format("(_CI_HcntValueRefresh(1,{0}), {1})", _ToCIndex(), c);
            }
            return c;
        }
        /// <summary>
        /// C码，写。
        /// </summary>
        protected string _ToCWrite(IValDataType _newdat, ILadUnitCPara _newcpara, bool _issimu, out bool _iscall)
        {
            // _iscall is false unless an open call prefix is returned.
            _iscall = false;
            if (Store == null) return string.Empty;
            Enum_ILadUnitCPara np = _newcpara.E;

            // Unlike reads, HPM clears the buffer bit for every write.
            if (App.MC.Pro.Device.IsHPM == true)
                np &= ~Enum_ILadUnitCPara.BufferWord;

            // Constants cannot be written, so there is no target and no call.
            if (Store.IsConst == true) { _iscall = false; return string.Empty; }
            string c = string.Format("{0}[{1}]", _ToCBase(), _ToCIndexFromBase());
            if (Store?.Acc?.E == Enum_IValAccessType.IsBitWord)
            {
                if ((np & Enum_ILadUnitCPara.Pointer) == 0)
                {
                    // Without a pointer mode, a bit write returns an open call prefix ending in ",
                    // ". The caller appends the value and ")". With a pointer mode it falls
                    // through to the base[index] forms.
                    c = string.Format(_newdat.SizeOf > 2 ? "_set_bdword({0}+{1}, {2}, " : "_set_bword({0}+{1}, {2}, ", _ToCBase(), _ToCIndexFromBase(), Store.Arg);
                    _iscall = true; return c;
                }
            }
            else if (Store?.Acc?.E == Enum_IValAccessType.IsWordBit)
            {
                if ((np & Enum_ILadUnitCPara.Pointer) == 0)
                {
                    // Example prefix: "_set_wbit(Y+2, 3, ", with _iscall set so the caller closes
                    // the call.
                    c = string.Format("_set_wbit({0}+{1}, {2}, ", _ToCBase(), _ToCIndexFromBase(), Store.Arg);
                    _iscall = true; return c;
                }
            }
            else if (Store?.Acc?.E == Enum_IValAccessType.Local) c = Text;
            else if (Store?.Acc?.E == Enum_IValAccessType.Argument || Store?.Acc?.E == Enum_IValAccessType.ArgumentBitWord)
            {
                if (Store.Parent is ILadArgVal arg)
                {
                    // Special-use arguments supply their own write code, and ToCSpWrite sets
                    // _iscall.
                    if (arg.ArgDat.SpUse != Enum_LadArgSpecialUse.None) return arg.ToCSpWrite(_newdat, _newcpara, _issimu, out _iscall);
                    if (Store.Vzb != null && Store.Vzb.E != Enum_IValBaseType.NULL) c = arg.ToCArrayElement(Store.Vzb, Store.Vzi);
                    else c = arg.ToCFuncName();
                }
                // A bit-word argument written without a pointer mode becomes an open _set_bdword
                // or _set_bword call on the argument's address.
                if (Store.Acc.E == Enum_IValAccessType.ArgumentBitWord && (np & Enum_ILadUnitCPara.Pointer) == 0)
                {
                    c = string.Format(_newdat.SizeOf > 2 ? "_set_bdword(&{0}, {1}, " : "_set_bword(&{0}, {1}, ", c, Store.Arg);
                    _iscall = true; return c;
                }
            }

            switch (np)
            {
                // Unlike reads, Word mode always produces a pointer-cast lvalue, whatever the
                // access kind.
                case Enum_ILadUnitCPara.Word:
                    c = string.Format("(*(({0}*)(&{1})))", _ToCDataType(_newdat, _issimu), c);
                    _iscall = false;
                    break;
                case Enum_ILadUnitCPara.Pointer:
                case Enum_ILadUnitCPara.ConstPointer:
                    c = string.Format("(({0}*)(&{1}))", _ToCDataType(_newdat, _issimu), c);
                    break;

                case Enum_ILadUnitCPara.BufferWord:
                case Enum_ILadUnitCPara.BufferConstWord: return string.Format("_buffer[{0}]", id);
                case Enum_ILadUnitCPara.BufferConstPointer:
                case Enum_ILadUnitCPara.BufferPointer: return string.Format("(&_buffer[{0}])", id);
                // Unmatched flag combinations produce no target.
                default: _iscall = false; return string.Empty;
            }

            // High-counter writes become an open WriteHcntCount call. The index is used as is on
            // HPM and minus a fixed offset elsewhere.
            if (Store?.IsHighCount == true && !_issimu)
            {
                _iscall = true;
                if (App.MC.Pro.Device.IsHPM == true) return string.Format("WriteHcntCount({0},", _ToCIndex());
                else return string.Format("WriteHcntCount({0}-235,", _ToCIndex());
            }
            if (Store?.IsPulseCount == true && !_issimu)
            {
                // Pulse-count writes become an open WritePulseCount call with the offset, halved
                // index.
                _iscall = true; return string.Format("WritePulseCount(({0}-8140)>>1,", _ToCIndex());
            }
            return c;
        }
        /// <summary>
        /// C码，写，FD。
        /// </summary>
        protected string _ToCWriteFD(IValDataType _newdat, bool _issimu)
        {
            if (Store == null) return string.Empty;
            // Returns an open call name for the caller to complete: Movdfd for four-byte targets,
            // Movfd otherwise.
            string ft = "Movfd";
            if (_newdat.SizeOf == 4) ft = "Movdfd";
            return string.Format("{0}(", ft);
        }

        //////////////////////////////////////////////////////////////// 运用
        /// <summary>
        /// C码。
        /// </summary>
        public string ToCSimuType()
        {
            // 参数视自定义控制参数大小。
            IValDataType dt = parent?.Type?.CTypeSimu[ID]?.DataType ?? Type.Dat;
            // The data type comes from the parent unit's CTypeSimu entry at ID, or the value's own
            // type. VarRW and Address operands are passed by value, anything else by pointer. A
            // WORD VarRW gives "int16_t" and a WORD of another kind "int16_t*". STRING is always
            // "int8_t*", and unknown types "int32_t*".
            switch (dt?.E)
            {
                case Enum_IValDataType.BOOL: if (Type?.E == Enum_ILadValType.VarRW || Type?.E == Enum_ILadValType.Address) return "int8_t"; return "int8_t*";
                case Enum_IValDataType.WORD: if (Type?.E == Enum_ILadValType.VarRW || Type?.E == Enum_ILadValType.Address) return "int16_t"; return "int16_t*";
                case Enum_IValDataType.UWORD:
                case Enum_IValDataType.HEX:
                case Enum_IValDataType.BCD:
                    if (Type?.E == Enum_ILadValType.VarRW || Type?.E == Enum_ILadValType.Address) return "uint16_t"; return "uint16_t*";
                case Enum_IValDataType.DWORD: if (Type?.E == Enum_ILadValType.VarRW || Type?.E == Enum_ILadValType.Address) return "int32_t"; return "int32_t*";
                case Enum_IValDataType.UDWORD:
                case Enum_IValDataType.DHEX:
                case Enum_IValDataType.DBCD:
                    if (Type?.E == Enum_ILadValType.VarRW || Type?.E == Enum_ILadValType.Address) return "uint32_t"; return "uint32_t*";
                case Enum_IValDataType.FLOAT: if (Type?.E == Enum_ILadValType.VarRW || Type?.E == Enum_ILadValType.Address) return "float"; return "float*";
                case Enum_IValDataType.STRING: return "int8_t*";
            }
            return "int32_t*";
        }
        /// <summary>
        /// C码。
        /// </summary>
        public string ToCFinalType()
        {
            // 参数视自定义控制参数大小，bool则视写入操作数大小。
            IValDataType dt = parent?.Type?.CTypeSimu[ID]?.DataType ?? Type.Dat;
            // Outside RT1061 and MC devices, a BOOL operand in final code is widened to int32_t or
            // int32_t*. This matches the 32-bit bool type that _ToCDataType picks for final code.
            // Every other case is the same as simulation.
            if (dt?.E == Enum_IValDataType.BOOL && App.MC.Pro.Device.IsRT1061 != true && App.MC.Pro.Device.IsMC != true)
            {
                switch (Type?.E)
                {
                    case Enum_ILadValType.VarRW:
                    case Enum_ILadValType.Address:
                        return "int32_t";
                    default:
                        return "int32_t*";
                }
            }
            return ToCSimuType();
        }
        /// <summary>
        /// C码。
        /// </summary>
        public string ToCSimuRead()
        {
            // Mode precedence is NewCPara first, then the parent entry that the data-type overload
            // picks.
            if (newcpara != null) return ToCSimuRead(newcpara);
            return ToCSimuRead(parent?.Type?.CTypeSimu[ID]?.DataType ?? Type.Dat);
        }
        ///<summary>
        ///C代码。当前为最后准备工作读取转换。
        ///</summary>
        public string ToCSimuRead_PreviewWork()
        {
            // Simulation uses the final pre- and post-work, so simulation gets the same _buffer
            // prefill.
            return ToCFinalRead_PreviewWork();
        }
        ///<summary>
        ///C代码。当前为最后完成工作读取转换。
        ///</summary>
        public string ToCSimuRead_FinishWork()
        {
            return ToCFinalRead_FinishWork();
        }
        /// <summary>
        /// C码。
        /// </summary>
        public string ToCSimuRead(ILadUnitCPara _newcpara)
        {
            // Simulation reads do not pass through Redist.
            return _ToCRead(parent?.Type?.CTypeSimu[ID]?.DataType ?? Type.Dat, _newcpara, true);
        }
        /// <summary>
        /// C码。
        /// </summary>
        public string ToCSimuRead(IValDataType _newdat)
        {
            if (newcpara != null) return ToCSimuRead(_newdat, newcpara);
            return _ToCRead(_newdat, parent.Type.CTypeSimu[ID], true);
        }
        /// <summary>
        /// C码。
        /// </summary>
        public string ToCSimuRead(IValDataType _newdat, ILadUnitCPara _newcpara)
        {
            return _ToCRead(_newdat, _newcpara, true);
        }
        /// <summary>
        /// C码。
        /// </summary>
        public string ToCFinalRead()
        {
            if (newcpara != null) return ToCFinalRead(newcpara);
            // With no override, the data-type overload picks parent.Type.CTypeFinal[ID] as the
            // mode and runs it through Redist.
            return ToCFinalRead(parent?.Type?.CTypeFinal[ID]?.DataType ?? Type.Dat);
        }
        ///<summary>
        ///C代码。当前为最后准备工作读取转换。複製自：ToCFinalRead()
        ///现在只准备工作恒定浮点数参数传递指针。
        ///</summary>
        public string ToCFinalRead_PreviewWork()
        {
            // Mirrors the conditions in _ToCRead. On HPM, a constant FLOAT passed by pointer is
            // first copied into _buffer[ID], for example "_buffer[1] = " plus the store's Value
            // text. Redist runs first, so operands marked NoPointer get no prefill.
            IValDataType _newdat = parent?.Type?.CTypeFinal[ID]?.DataType ?? Type?.Dat;
            ILadUnitCPara _newcpara = newcpara ?? parent?.Type?.CTypeFinal[ID] ?? null;
            if(_newcpara != null)_newcpara = Redist(_newcpara);
            if (App.MC.Pro.Device.IsHPM == true && _newcpara != null && (_newcpara.E & Enum_ILadUnitCPara.Pointer) != 0 && _newdat != null && _newdat.E == Enum_IValDataType.FLOAT && IsConst == true)
            {
                return string.Format("_buffer[{0}] = {1};", ID, Store?.Value ?? "0");
            }
            return string.Empty;
        }
        ///<summary>
        ///C代码。当前为最后完成工作读取转换。
        ///</summary>
        public string ToCFinalRead_FinishWork()
        {
            // No finishing statement is produced yet; callers may still emit it in order.
            return string.Empty;
        }
        /// <summary>
        /// C码。
        /// </summary>
        public string ToCFinalRead(ILadUnitCPara _newcpara)
        {
            // Redist can drop the pointer flag for this operand before the read is built.
            _newcpara = Redist(_newcpara); // 决定特定指令参数是否跨越浮点恒定不变指针。
            return _ToCRead(parent?.Type?.CTypeFinal[ID]?.DataType ?? Type.Dat, _newcpara, false);
        }
        /// <summary>
        /// C码。
        /// </summary>
        public string ToCFinalRead(IValDataType _newdat)
        {
            if (newcpara != null) return ToCFinalRead(_newdat, newcpara);
            // Needs parent and parent.Type to be non-null, since they are dereferenced directly.
            return _ToCRead(_newdat, Redist(parent.Type.CTypeFinal[ID]), false);
        }
        /// <summary>
        /// C码。
        /// </summary>
        public string ToCFinalRead(IValDataType _newdat, ILadUnitCPara _newcpara)
        {
            // An explicit mode still goes through Redist in final code.
            return _ToCRead(_newdat, Redist(_newcpara), false);
        }
        /// <summary>
        /// C码。
        /// </summary>
        public string ToCSimuWrite(out bool _iscall)
        {
            if (newcpara != null) return ToCSimuWrite(out _iscall, newcpara);
            // Without an override, writes start from the value's own data type. The data-type
            // overload then takes the mode from the parent's CTypeSimu entry.
            return ToCSimuWrite(out _iscall, Type.Dat);
        }
        /// <summary>
        /// C码。
        /// </summary>
        public string ToCSimuWrite(out bool _iscall, ILadUnitCPara _newcpara)
        {
            // Uses the value's own data type even when the mode comes from the caller.
            return _ToCWrite(Type.Dat, _newcpara, true, out _iscall);
        }
        /// <summary>
        /// C码。
        /// </summary>
        public string ToCSimuWrite(out bool _iscall, IValDataType _newdat)
        {
            if (newcpara != null) return ToCSimuWrite(out _iscall, _newdat, newcpara);
            // Like the read path, this needs parent and parent.Type to be non-null.
            return _ToCWrite(_newdat, parent.Type.CTypeSimu[ID], true, out _iscall);
        }
        /// <summary>
        /// C码。
        /// </summary>
        public string ToCSimuWrite(out bool _iscall, IValDataType _newdat, ILadUnitCPara _newcpara)
        {
            return _ToCWrite(_newdat, _newcpara, true, out _iscall);
        }
        /// <summary>
        /// C码。
        /// </summary>
        public string ToCSimuWriteFD()
        {
            return _ToCWriteFD(Type.Dat, true);
        }
        /// <summary>
        /// C码。
        /// </summary>
        public string ToCSimuWriteFD(IValDataType _newdat)
        {
            return _ToCWriteFD(_newdat, true);
        }
        /// <summary>
        /// C码。
        /// </summary>
        public string ToCFinalWrite(out bool _iscall)
        {
            if (newcpara != null) return ToCFinalWrite(out _iscall, newcpara);
            return ToCFinalWrite(out _iscall, Type.Dat);
        }
        /// <summary>
        /// C码。
        /// </summary>
        public string ToCFinalWrite(out bool _iscall, ILadUnitCPara _newcpara)
        {
            // Final writes always pass the mode through Redist. Simulation writes do not.
            return _ToCWrite(Type.Dat, Redist(_newcpara), false, out _iscall);
        }
        /// <summary>
        /// C码。
        /// </summary>
        public string ToCFinalWrite(out bool _iscall, IValDataType _newdat)
        {
            if (newcpara != null) return ToCFinalWrite(out _iscall, _newdat, newcpara);
            return _ToCWrite(_newdat, Redist(parent.Type.CTypeFinal[ID]), false, out _iscall);
        }
        /// <summary>
        /// C码。
        /// </summary>
        public string ToCFinalWrite(out bool _iscall, IValDataType _newdat, ILadUnitCPara _newcpara)
        {
            return _ToCWrite(_newdat, Redist(_newcpara), false, out _iscall);
        }
        /// <summary>
        /// C码。
        /// </summary>
        public string ToCFinalWriteFD()
        {
            // Open Movfd/Movdfd call based on the value's own data type.
            return _ToCWriteFD(Type.Dat, false);
        }
        /// <summary>
        /// C码。
        /// </summary>
        public string ToCFinalWriteFD(IValDataType _newdat)
        {
            return _ToCWriteFD(_newdat, false);
        }
        /// <summary>
        /// C码。
        /// </summary>
        public string ToCIndex()
        {
            return _ToCIndex();
        }
        /// <summary>
        /// C码。
        /// </summary>
        public string ToCAddress(IValDataType _newdat)
        {
            // Always builds a pointer to base[indexFromBase], using the final (non-simulation)
            // type mapping. The access kind is ignored.
            string c = string.Format("{0}[{1}]", _ToCBase(), _ToCIndexFromBase());
            return string.Format("({0}*)(&{1})", _ToCDataType(_newdat, false), c);
        }
        /// <summary>
        /// C码。
        /// </summary>
        public string ToCSimuEnable()
        {
            // The simulation-enable array is indexed with the full index, not the index from base.
            return string.Format("{0}[{1}]", _ToCSimuEnableBase(), _ToCIndex());
        }
        /// <summary>
        /// C码。
        /// </summary>
        public string ToCParas()
        {
            // Produces "base+index, Arg", the argument list of the bit helpers. Unlike the other
            // helpers it has no fallback, so Store must be set.
            return string.Format("{0}+{1}, {2}", _ToCBase(), _ToCIndexFromBase(), Store.Arg);
        }

        //////////////////////////////////////////////////////////////// 工具
        public ILadUnitCPara Redist(ILadUnitCPara cpara)
        {
            // Returns the mode unchanged whenever the unit type, CPU, redistribution table or
            // attribute list for this ID is missing.
            if (cpara == null) return cpara;
            if (Parent?.Type == null) return cpara;
            IDeviceCpu cp = App.MC.Pro?.Device?.Cpu;
            if (cp == null) return cpara;
            IInstRedist redist = cp.GetInstRedist(Parent.Type.E);
            if (redist == null) return cpara;
            string[] attrs = redist.GetAttribute(ID);
            if (attrs == null) return cpara;
            foreach (string attr in attrs)
            {
                switch (attr)
                {
                    case "NoPointer":
                        // The mode is cloned before the pointer flag is cleared, so the shared
                        // table entry is not changed. Attributes other than NoPointer are ignored.
                        cpara = cpara.Clone(); cpara.CancelEnum(Enum_ILadUnitCPara.Pointer);
                        break;
                }
            }
            return cpara;
        }

        //////////////////////////////////////////////////////////////// 控件运用
        /// <summary>
        /// 比较，一般情况。
        /// </summary>
        public override int GetHashCode()
        {
            // Values without a usable store hash by type, while parsed values hash by store.
            if (Error != null || Store == null) return Type.GetHashCode();
            return Store.GetHashCode();
        }
        /// <summary>
        /// 比较，一般情况。
        /// </summary>
        public override bool Equals(object obj)
        {
            // Equality is defined by CompareTo(object), so it matches the ordering rules below.
            return CompareTo(obj) == 0;
        }
        /// <summary>
        /// 取整数值。
        /// </summary>
        public int GetInt()
        {
            // Each getter falls back to 0, empty text, or the given default when there is no
            // store.
            return Store?.GetInt() ?? 0;
        }
        /// <summary>
        /// 取无符号整数值。
        /// </summary>
        public uint GetUInt()
        {
            return Store?.GetUInt() ?? 0;
        }
        /// <summary>
        /// 取单精度浮点数。
        /// </summary>
        public float GetFloat()
        {
            return Store?.GetFloat() ?? 0;
        }
        /// <summary>
        /// 取文本。
        /// </summary>
        public string GetText()
        {
            return Store?.GetText() ?? string.Empty;
        }
        /// <summary>
        /// 取整数值。
        /// </summary>
        public int GetInt(int defaultvalue)
        {
            return Store?.GetInt() ?? defaultvalue;
        }
        /// <summary>
        /// 取无符号整数值。
        /// </summary>
        public uint GetUInt(uint defaultvalue)
        {
            return Store?.GetUInt() ?? defaultvalue;
        }
        /// <summary>
        /// 取单精度浮点数。
        /// </summary>
        public float GetFloat(float defaultvalue)
        {
            return Store?.GetFloat() ?? defaultvalue;
        }
        /// <summary>
        /// CompareTo父接口。
        /// </summary>
        public int CompareTo(object other)
        {
            // Anything that is not an ILadVal, including null, sorts before this value. Otherwise
            // the rules match CompareTo(ILadVal).
            if (!(other is ILadVal)) return -1;
            ILadVal that = (ILadVal)other;
            if (Store == null && that.Store == null) return Text.CompareTo(that.Text);
            if (Store != null && that.Store == null) return 1;
            if (Store == null && that.Store != null) return -1;
            return Store.CompareTo(that.Store);
        }
        /// <summary>
        /// 渐变匹距。
        /// </summary>
        int IMonitorViewportElement.Tick
        {
            // Storage only; the viewport element interface reads and writes it.
            get { return monitick; }
            set { monitick = value; }
        }
        /// <summary>
        /// 渐变匹距。
        /// </summary>
        private int monitick = 0;
        /// <summary>
        /// 渐变执行。
        /// </summary>
        public void Step(ILadVal v0, ILadVal v1)
        {
            // Step derives this operand's text by continuing the step from v0 to v1. If v0 is
            // missing or not comparable, the step is 1. Text is set through its setter, so the
            // result is reparsed.
            if (v1 == null) return;
            if (v1.Store == null) return;
            if (v1.IsConst)
            {
                if (v1.Store.Dat?.E == Enum_IValDataType.FLOAT)
                {
                    float d = 1.0f;
                    // Example: v0 K2 and v1 K5 give a step of 3, so the text becomes "K8".
                    if (v0 != null && v0.IsConst) d = v1.GetFloat() - v0.GetFloat();
                    Text = string.Format("K{0}", v1.GetFloat() + d);
                    return;
                }
                int d1 = 1;
                if (v0 != null && v0.IsConst) d1 = v1.GetInt() - v0.GetInt();
                // Hex constants keep H notation: H0F followed by a step of 1 gives "H10".
                if (v1.Store.Bas?.E == Enum_IValBaseType.H)
                {
                    Text = string.Format("H{0:X}", v1.GetInt() + d1);
                    return;
                }
                Text = string.Format("K{0}", v1.GetInt() + d1);
                return;
            }

            int d2 = 1;
            IValStore store = null;
            // When both stores share a base, the delta between them is applied to v1. Otherwise
            // v1's index is advanced by one, keeping its other attributes.
            if (v0?.Store != null && v0.Store.Bas?.E == v1.Store.Bas?.E) store = App.VS.GetStore(v1.Store, new ValStoreDelta(v0.Store as Draverio.Core.Programs.Values.ValStore, v1.Store as Draverio.Core.Programs.Values.ValStore));
            else store = App.VS.GetStore(v1.Store.Bas, v1.Store.Idx + d2, v1.Store.Vzb, v1.Store.Vzi, v1.Store.Dat, v1.Store.Acc, v1.Store.Arg, v1.Store.IsHighHalf);
            // If no store can be formed, the text is left unchanged.
            if (store == null) return;
            Text = store.ShowName;
        }
        /// <summary>
        /// 属性更新接口。
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging = null;
        /// <summary>
        /// 属性更新接口。
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = null;
        /// <summary>
        /// 手动触发属性更新。
        /// </summary>
        public void IvProp0(string name)
        {
            // For state changed outside the setters: call IvProp0 before the change and IvProp1
            // after, with the same property name.
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
        }
        /// <summary>
        /// 手动触发属性更新。
        /// </summary>
        public void IvProp1(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
