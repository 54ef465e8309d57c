/*
 * Models one argument pin of a block in a ladder or function-block network. The pin is an input,
 * an output or both, and has free text that is parsed as an ST expression, an optional variable,
 * an optional extension element and bitwise conversion flags (Neg, Fn, Fe). Setting Text re-parses
 * it against the owning POU. Check derives InputType and OutputType from the parent block's flow
 * and reports errors. InitGtxFinal and the _InitLtxFinal* methods size the global bits and stack
 * that the matching _ToCFinal* methods then use to emit C. InitializeMonitor binds a memory
 * monitor, and AnalogMonitor turns the values read back into displayed pin values. Much of the
 * behaviour depends on the parent PouUnit: the order of its Items, its InputChild and OutputChild,
 * IsWithEN and LDBaseLogic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Files;
using Draverio.Common.Programs;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.LDs;
using Draverio.Common.Programs.CodeSys.Memories;
using Draverio.Common.Programs.CodeSys.Monitors;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Properties;
using Draverio.Core.CodeSys.Compile;
using Draverio.Core.CodeSys.LDs;
using Draverio.Core.CodeSys.Monitors;
using Draverio.Core.CodeSys.STs;
using Draverio.Core.CodeSys.STs.Expressions;
using Draverio.Core.CodeSys.Values;

namespace Draverio.Core.CodeSys
{
    /// <summary>
    /// 引数オブジェクトクラス
    /// </summary>
    public class PouArg : PouObj, IPouArg
    {
        /// <summary>
        /// Raw user text. It is assigned either through _SetText, which re-parses it, or directly
        /// in DeepClone, which does not.
        /// </summary>
        private string text; // 入力編集の文章
        private bool isinput = false;
        private bool isoutput = false;
        /// <summary>
        /// Variable reference used for Name, and on output pins as the source of InputType during
        /// Check.
        /// </summary>
        private ICsVar variable = null; // 変数選択シンボル参照
        /// <summary>
        /// Result of the most recent parse of text. It is replaced on every successful call to
        /// _UpdateStObjectAndError.
        /// </summary>
        private IStObject stobject = null; // 入力編集の文章を解析結果
        /// <summary>
        /// Cleared and refilled on each parse. Its count before and after a parse decides whether
        /// the view is redrawn.
        /// </summary>
        private List<IStError> sterrors = new List<IStError>(); // ST構文エラー
        /// <summary>
        /// Bit flags. Check and the C generation test each flag with a bitwise AND.
        /// </summary>
        private Enum_PouArgConv conv = 0;
        /// <summary>
        /// Owned child element. DeepClone and Load make this object its parent, and the check, code
        /// generation and monitor methods forward calls to it.
        /// </summary>
        private IPouObj ex = null; // 拡張要素

        /// <summary>
        /// Null until InitializeMonitor succeeds, and set back to null by DisposeMonitor.
        /// </summary>
        private CsMonitorObject monitor = null;
        /// <summary>
        /// Error list passed to the most recent Check. StChecker_Callback appends to it while the
        /// output-side assignment check runs.
        /// </summary>
        private IList<ICsError> _checkingerrors;

        public PouArg()
            : base(Enum_PouObj.PouArg)
        {
            // Goes through the Text setter, so it raises the change notification and attempts a
            // parse. The parse does nothing while Network has no parent POU.
            Text = "???";
        }


        /// <summary>
        /// 名前文字
        /// </summary>
        public string Name { get { return _GetName(); } }
        /// <summary>
        /// テキスト
        /// </summary>
        public string Text { get { return text; } set { _SetText(value); } }
        /// <summary>
        /// 入力
        /// </summary>
        public bool IsInput { get { return isinput; } set { _SetIsInput(value); } }
        /// <summary>
        /// 出力
        /// </summary>
        public bool IsOutput { get { return isoutput; } set { _SetIsOutput(value); } }
        /// <summary>
        /// 入力最初の引数フラグ
        /// </summary>
        public bool IsFirstInput { get { return _IsFirstInput(); } }
        /// <summary>
        /// 出力最初の引数フラグ
        /// </summary>
        public bool IsFirstOutput { get { return _IsFirstOutput(); } }
        /// <summary>
        /// 左に接続されている
        /// </summary>
        public bool IsConnectedInput { get { return _IsConnectedInput(); } }
        /// <summary>
        /// 右に接続されている
        /// </summary>
        public bool IsConnectedOutput { get { return _IsConnectedOutput(); } }
        /// <summary>
        /// EN専用
        /// </summary>
        public bool IsEN { get { return _GetIsEN(); } }
        /// <summary>
        /// ENO専用
        /// </summary>
        public bool IsENO { get { return _GetIsENO(); } }
        /// <summary>
        /// テキスト編集可能
        /// </summary>
        public bool IsTextEnable { get { return _GetIsTextEnable(); } }
        /// <summary>
        /// コンパイル定数か
        /// </summary>
        public bool IsConstant { get { return _GetIsConstant(); } }
        /// <summary>
        /// 変数
        /// </summary>
        public ICsVar Variable { get { return variable; } set { _SetVariable(value); } }
        /// <summary>
        /// 構文解析済オブジェクト
        /// </summary>
        public IStObject StObject { get { return stobject; } set { _SetStObject(value); } }
        /// <summary>
        /// 構文解析エラーリスト
        /// </summary>
        public IList<IStError> StErrors { get { return sterrors; } }
        /// <summary>
        /// 変換
        /// </summary>
        public Enum_PouArgConv Conv { get { return conv; } set { _SetConv(value); } }
        /// <summary>
        /// 拡張要素
        /// </summary>
        public IPouObj Ex { get { return ex; } set { _SetEx(value); } }

        /// <summary>
        /// 監視変数
        /// </summary>
        public CsMonitorObject Monitor { get { return this.monitor; } }

        /// <summary>
        /// Explicit interface implementation that exposes the concrete monitor through the
        /// interface type.
        /// </summary>
        ICsMonitorObject IPouArg.Monitor { get { return Monitor; } }


        /// <summary>
        /// 名前文字
        /// </summary>
        protected string _GetName()
        {
            // EN and ENO take precedence over any variable, so a pin that acts as EN shows "EN"
            // even when a variable is set.
            if (IsEN)
            {
                return "EN";
            }
            else if (IsENO)
            {
                return "ENO";
            }
            else
            {
                // Returns an empty string when no variable is set.
                return variable?.Name ?? string.Empty;
            }
        }

        /// <summary>
        /// 入力最初の引数フラグ
        /// </summary>
        protected bool _IsFirstInput()
        {
            // Only input pins can be the first input.
            if (!IsInput)
            {
                return false;
            }
            // 自身が引数でない
            if (!(parent is PouUnit))
            {
                // A pin outside a PouUnit is never treated as the first input.
                return false;
            }
            // 先頭の引数オブジェクトを取得
            foreach (PouObj obj in ((PouUnit)parent).Items)
            {
                // Walks the parent's Items in order, and the first input argument found decides
                // the result. For example, with Items [A(in), B(out), C(in)], A returns true and C
                // returns false.
                if (obj is PouArg)
                {
                    PouArg arg = (PouArg)obj;
                    if (arg.IsInput)
                    {
                        return arg == this;
                    }
                }
            }
            // Reached only when no input argument appears in Items, for example when this object
            // is not listed there.
            return true;
        }

        /// <summary>
        /// 出力最初の引数フラグ
        /// </summary>
        protected bool _IsFirstOutput()
        {
            if (!IsOutput)
            {
                return false;
            }
            // 自身が引数でない
            if (!(parent is PouUnit))
            {
                return false;
            }
            // 先頭の引数オブジェクトを取得
            foreach (PouObj obj in ((PouUnit)parent).Items)
            {
                // Same scan as for inputs, but over output arguments. With Items [A(in), B(out),
                // C(out)], B is the first output.
                if (obj is PouArg)
                {
                    PouArg arg = (PouArg)obj;
                    if (arg.IsOutput)
                    {
                        return arg == this;
                    }
                }
            }
            // Reached only when no output argument appears among the parent's Items.
            return true;
        }

        /// <summary>
        /// 左に接続されている
        /// </summary>
        protected bool _IsConnectedInput()
        {
            // 親が無意味
            if (!(parent is PouUnit))
            {
                // Without a PouUnit parent there is no block to connect through.
                return false;
            }
            PouUnit unit = (PouUnit)parent;
            // 左接続がない場合
            if (unit.InputChild == null)
            {
                // When the block has no explicit left connection, its first input pin acts as the
                // connected one by default.
                return _IsFirstInput();
            }
            // An explicit InputChild overrides the default, so at most one pin per block reports a
            // left connection.
            return unit.InputChild == this;
        }

        /// <summary>
        /// 右に接続されている
        /// </summary>
        protected bool _IsConnectedOutput()
        {
            // 親が無意味
            if (!(parent is PouUnit))
            {
                // Without a PouUnit parent there is no block to connect through.
                return false;
            }
            PouUnit unit = (PouUnit)parent;
            // 右接続がない場合
            if (unit.OutputChild == null)
            {
                // When the block has no explicit right connection, its first output pin acts as
                // the connected one by default.
                return _IsFirstOutput();
            }
            // An explicit OutputChild overrides the default, so at most one pin per block reports
            // a right connection.
            return unit.OutputChild == this;
        }

        /// <summary>
        /// EN専用
        /// </summary>
        protected bool _GetIsEN()
        {
            // 親が無意味
            if (!(parent is PouUnit))
            {
                // EN exists only on pins of a block.
                return false;
            }
            // ENがない場合、無意味
            if (!((PouUnit)parent).IsWithEN)
            {
                // EN applies only when the parent block is flagged IsWithEN.
                return false;
            }
            // ENO専用以外
            if (!IsInput)
            {
                // EN must be an input pin. Only the first input can then qualify.
                return false;
            }
            // 先頭は唯一
            return _IsFirstInput();
        }

        /// <summary>
        /// ENO専用
        /// </summary>
        protected bool _GetIsENO()
        {
            // 親が無意味
            if (!(parent is PouUnit))
            {
                // ENO exists only on pins of a block.
                return false;
            }
            // ENOがない場合、無意味
            if (!((PouUnit)parent).IsWithEN)
            {
                // ENO is also keyed on the parent's IsWithEN flag, the same flag that enables EN.
                return false;
            }
            // ENO専用以外
            if (!IsOutput)
            {
                // ENO must be an output pin. Only the first output can then qualify.
                return false;
            }
            // 先頭は唯一
            return _IsFirstOutput();
        }

        /// <summary>
        /// テキスト編集可能
        /// </summary>
        protected bool _GetIsTextEnable()
        {
            // 拡張要素がある場合
            if (Ex != null)
            {
                // A pin with an extension element gets its value from that element, so its text
                // cannot be edited.
                return false;
            }
            // 親が存在しないか
            if (!(parent is PouUnit))
            {
                // A pin outside a PouUnit has no editable text.
                return false;
            }
            PouUnit unit = (PouUnit)parent;
            // 省略
            if (unit.LDBaseLogic.E == Enum_LDBaseLogic.Or)
            {
                // Blocks whose base logic is Or or And keep every pin editable and skip the
                // connection checks below.
                return true;
            }
            // And behaves the same as Or here.
            if (unit.LDBaseLogic.E == Enum_LDBaseLogic.And)
            {
                return true;
            }
            // When the block attaches to the wire on its left, the connected input or EN pin
            // carries the wire's value instead of text.
            if (unit.ConnectParentLeft())
            {
                // Such a pin is not editable.
                if (IsConnectedInput || IsEN)
                {
                    return false;
                }
            }
            // When the block attaches on its right, the connected output or ENO pin feeds the wire
            // instead of a target text.
            if (unit.ConnectParentRight())
            {
                // Such a pin is not editable.
                if (IsConnectedOutput || IsENO)
                {
                    return false;
                }
            }
            // (特殊) 最後のEN/ENOは編集不可
            if (IsEN || IsENO)
            {
                // EN and ENO pins stay read-only when the network's POU uses the ST programming
                // style.
                if (unit.Network?.Parent?.ProgStyle == Enum_PouProgStyle.ST)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// コンパイル定数か
        /// </summary>
        public bool _GetIsConstant()
        {
            // テキスト編集不可能か
            if (!_GetIsTextEnable())
            {
                // A pin whose value comes from a wire or an extension is never a compile-time
                // constant, even if old parse results remain.
                return false;
            }
            // 定数オブジェクト
            if (StObject is IStConst)
            {
                // Only a parse result that is a constant counts. Names and other expressions
                // return false.
                return true;
            }
            return false;
        }

        /// <summary>
        /// テキスト
        /// </summary>
        protected void _SetText(string value)
        {
            // Stores the text before parsing, because _UpdateStObjectAndError reads it back
            // through Text.
            text = value;
            // The change is announced before the parse. The parse may then raise its own StObject
            // notification.
            IvProp("Text");

            // Parses immediately so StObject and StErrors follow the text. The parse is skipped
            // while no parent POU is known.
            _UpdateStObjectAndError();
        }

        /// <summary>
        /// 変数
        /// </summary>
        protected void _SetVariable(ICsVar value)
        {
            // Stores the new variable reference.
            variable = value;
            IvProp("Variable");
            // Name is derived from the variable, so its change is announced as well.
            IvProp("Name");
        }

        /// <summary>
        /// 構文解析済オブジェクト
        /// </summary>
        protected void _SetStObject(IStObject value)
        {
            // Stores the parse result. No redraw is requested here; _UpdateStObjectAndError
            // decides when to redraw.
            stobject = value;
            IvProp("StObject");
        }

        /// <summary>
        /// 変換
        /// </summary>
        protected void _SetConv(Enum_PouArgConv value)
        {
            // Stores the conversion flags.
            conv = value;
            IvProp("Conv");
            // Conversions change how the pin is drawn, so a redraw is requested.
            InvalidateView();
        }

        /// <summary>
        /// 拡張要素
        /// </summary>
        protected void _SetEx(IPouObj value)
        {
            // Stores the new extension element.
            ex = value;
            IvProp("Ex");
            // Adding or removing an extension changes the drawing and makes the text non-editable.
            InvalidateView();
        }

        /// <summary>
        /// 入力
        /// </summary>
        protected void _SetIsInput(bool value)
        {
            // Only this property is announced. Derived flags such as IsEN or IsFirstInput are not
            // announced here.
            isinput = value;
            IvProp("IsInput");
        }

        /// <summary>
        /// 出力
        /// </summary>
        protected void _SetIsOutput(bool value)
        {
            // Only this property is announced. Derived flags such as IsENO or IsFirstOutput are
            // not announced here.
            isoutput = value;
            IvProp("IsOutput");
        }

        /// <summary>
        /// 解析とエラーチェック
        /// </summary>
        protected void _UpdateStObjectAndError()
        {
            if (Network?.Parent == null)
            {
                // With no parent POU there is no scope for resolving names. The previous StObject
                // and errors stay as they were.
                return; // 親が確定していない
            }
            // 解析とエラーチェックをする前の状態
            bool old_isexistederrsts = (sterrors.Count() > 0) ? true : false;
            // ST構文解析
            sterrors.Clear();
            // Parses the current text in the scope of the owning POU. The result may be a
            // constant, a name, another expression or a non-expression object.
            StObject = MC.CodeSysStAnalyze(Network?.Parent, Text);
            // 式でなければ終了
            if (!(StObject is IStExpr))
            {
                // Non-expressions receive no syntax check, so the error list stays empty after the
                // Clear above.
                return;
            }
            // エラーチェック
            ((IStExpr)StObject).SyntaxCheck(sterrors, Network?.Parent);
            // 解析とエラーチェックをした後の状態
            bool new_isexistederrsts = (sterrors.Count() > 0) ? true : false;
            // エラーの有無が変わった。
            if (old_isexistederrsts ^ new_isexistederrsts)
            {
                // Redraws only when the presence of errors flips. For example, going from 0 errors
                // to 2 redraws, but going from 1 error to 3 does not.
                InvalidateView();
            }
        }

        /// <summary>
        /// 複製する
        /// </summary>
        public override PouObj DeepClone()
        {
            // The constructor runs first, so the clone briefly holds the "???" text before the
            // fields below overwrite it.
            PouArg newobj = new PouArg();
            newobj.parent = parent;
            newobj.network = network;
            newobj.isinput = isinput;
            newobj.isoutput = isoutput;
            // Assigned to the field, bypassing the setter, so no notification or parse happens for
            // the clone.
            newobj.text = text;
            // The variable reference is shared between the original and the clone, not copied.
            newobj.variable = variable;
            newobj.fromtolevel = this.fromtolevel;
            // The extension is deep-copied so the clone owns its own element.
            newobj.ex = ex?.DeepClone();
            // The copied extension is re-parented to the clone, not to the original.
            if (newobj.ex is PouObj)
            {
                ((PouObj)newobj.ex).Parent = newobj;
            }
            return newobj;
        }



        /// <summary>
        /// ファイルヘッダ形式取得
        /// </summary>
        protected override FileHeaderTypes GetHeaderType()
        {
            return FileHeaderTypes.CsPouArgument;
        }

        /// <summary>
        /// ファイルに保存
        /// </summary>
        public override void Save(FileHeader_CodeSys_PouObject hd)
        {
            // The base class saves the common fields first. bValue0 is then rebuilt from zero.
            base.Save(hd);
            // Flag layout: bit 0 input, bit 1 output, bit 2 the parent's InputChild, bit 3 the
            // parent's OutputChild. For example, an input pin that is the explicit InputChild
            // saves 0b0101 (5).
            hd.bValue0 = 0;
            if (IsInput)
            {
                // Bit 0 marks an input pin.
                hd.bValue0 |= 0b0000_0001;
            }
            if (IsOutput)
            {
                // Bit 1 marks an output pin.
                hd.bValue0 |= 0b0000_0010;
            }
            // 接続情報
            if (parent is PouUnit)
            {
                // Connection bits are written only for explicit children, not for the default
                // first pins.
                PouUnit unit = (PouUnit)parent;
                if (this == unit.InputChild)
                {
                    // Bit 2 marks the parent's explicit InputChild.
                    hd.bValue0 |= 0b0000_0100;
                }
                if (this == unit.OutputChild)
                {
                    // Bit 3 marks the parent's explicit OutputChild.
                    hd.bValue0 |= 0b0000_1000;
                }
            }
            // Text and the extension are stored only when the header is an argument header.
            if (hd is FileHeader_CodeSys_PouArgument)
            {
                FileHeader_CodeSys_PouArgument hd2 = (FileHeader_CodeSys_PouArgument)hd;
                // The text is stored as header string slot 0. Load reads it back through spText.
                FileFormat.AllocHeaderString(hd2, 0, Text);
                // A value of -1 means no extension element. Load loads one only for values of 0 or
                // more.
                hd2.lpEx = -1;
                // The extension is saved only when one exists.
                if (ex != null)
                {
                    // The extension element is saved under its own header, whose location Load reads.
                    LocatedFileHeader lhd3 = ((PouObj)ex).LocatedFileHeader();
                    // Records where the extension's header lives so Load can find it.
                    hd2.lpEx = lhd3.LPHeader;
                    ((PouObj)ex).Save((FileHeader_CodeSys_PouObject)lhd3.Header);
                }
            }
        }

        /// <summary>
        /// ファイルから読込
        /// </summary>
        public override void Load(FileHeader_CodeSys_PouObject hd)
        {
            // The base class restores the common fields first.
            base.Load(hd);
            // Assigned through the setters, so change notifications are raised during loading.
            IsInput = (hd.bValue0 & 0b0000_0001) != 0;
            IsOutput = (hd.bValue0 & 0b0000_0010) != 0;
            // 接続情報
            if (parent is PouUnit)
            {
                PouUnit unit = (PouUnit)parent;
                if ((hd.bValue0 & 0b0000_0100) != 0)
                {
                    // Restores the explicit connection. A cleared bit leaves the parent's existing
                    // InputChild or OutputChild untouched.
                    unit.InputChild = this;
                }
                if ((hd.bValue0 & 0b0000_1000) != 0)
                {
                    unit.OutputChild = this;
                }
            }
            if (hd is FileHeader_CodeSys_PouArgument)
            {
                FileHeader_CodeSys_PouArgument hd2 = (FileHeader_CodeSys_PouArgument)hd;
                // The Text setter re-parses, but only if the network's POU is already known at
                // this point.
                Text = FileFormat.GetString(hd2.spText);
                // A value of -1 means no extension was saved.
                if (hd2.lpEx >= 0)
                {
                    // Loads the extension from its saved location with this pin as its parent.
                    Ex = LoadFile(hd2.lpEx, null, this);
                }
            }
        }


        /// <summary>
        /// 構文エラーをチェックする。
        /// - 内部でエラーリストへ追加する
        /// </summary>
        public override void Check(IList<ICsError> errors)
        {
            // The base class check runs first, then the pin-specific checks append to the same
            // list.
            base.Check(errors);

            // Stored for StChecker_Callback, which has no other way to reach the list.
            _checkingerrors = errors;

            // 入力引数計算
            if (IsInput)
            {
                // 拡張要素
                if (Ex != null)
                {
                    ((PouObj)Ex).InputType = this.InputType;
                    ((PouObj)Ex).Check(errors);
                    // The extension runs its own check with this pin's InputType and hands back
                    // both types, so it can also adjust InputType.
                    this.OutputType = Ex.OutputType;
                    this.InputType = Ex.InputType;
                }
                else if (!IsTextEnable)
                {
                    // 入出力は同じ型
                    OutputType = InputType;
                }
                else
                {
                    // Re-parses, so StErrors reflects the current names and text before they are
                    // turned into check errors.
                    _UpdateStObjectAndError();
                    if (StObject is IStExpr)
                    {
                        IStExpr expr = (IStExpr)StObject;
                        // The expression's type becomes the value this input feeds the block. It
                        // is null when the type is unknown.
                        OutputType = expr.Type?.DataType;
                    }
                    foreach (IStError err in sterrors)
                    {
                        // Each ST syntax error is wrapped so the error list points at this pin.
                        PouArgInputErrorAsSt cerror = new PouArgInputErrorAsSt(Enum_CsError.PouArgInputErrorAsSt, err.Message, this, err);
                        errors.Add(cerror);
                    }
                }
                // 変換
                if ((Conv & Enum_PouArgConv.Neg) != 0)
                {
                    // 整数、BOOLでない場合
                    if (OutputType != null)
                    {
                        // Neg on an input accepts only integer or boolean values. An unknown
                        // OutputType skips this check.
                        if (!OutputType.IsInteger() && !OutputType.IsBoolean())
                        {
                            PouArgError cerror = new PouArgError(Enum_CsError.PouArgError, Resources.Message_UnsupportedDataType, this);
                            errors.Add(cerror);
                        }
                    }
                }
                // Fn and Fe are tested together. Either one requires a boolean value.
                if ((Conv & (Enum_PouArgConv.Fn | Enum_PouArgConv.Fe)) != 0)
                {
                    // BOOLでない場合
                    if (OutputType != null)
                    {
                        // A non-boolean value is reported as an unsupported data type.
                        if (!OutputType.IsBoolean())
                        {
                            PouArgError cerror = new PouArgError(Enum_CsError.PouArgError, Resources.Message_UnsupportedDataType, this);
                            errors.Add(cerror);
                        }
                    }
                }
            }
            // 出力引数計算
            if (IsOutput)
            {
                // 変数宣言あり
                if (Variable != null)
                {
                    // For an output pin, the incoming type comes from the declared variable.
                    // Without a variable, the type set by the block stays.
                    InputType = Variable.DataType;
                }
                // 入力変換
                if ((Conv & Enum_PouArgConv.Neg) != 0)
                {
                    // 整数、BOOLでない場合
                    if (InputType != null)
                    {
                        // Neg on an output is checked against the incoming type, because it is
                        // applied before the value reaches the target.
                        if (!InputType.IsInteger() && !InputType.IsBoolean())
                        {
                            PouArgError cerror = new PouArgError(Enum_CsError.PouArgError, Resources.Message_UnsupportedDataType, this);
                            errors.Add(cerror);
                        }
                    }
                }
                // コンパイル関数計算
                if (Ex != null)
                {
                    ((PouObj)Ex).InputType = this.InputType;
                    ((PouObj)Ex).Check(errors);
                    // Only OutputType is taken back from the extension on the output side.
                    this.OutputType = Ex.OutputType;
                }
                else if (!IsTextEnable)
                {
                    // 入出力は同じ型
                    OutputType = InputType;
                }
                else
                {
                    // Re-parses so the assignment check below uses the current expression.
                    _UpdateStObjectAndError();
                    // 構文解析チェック
                    if (StObject is IStExpr)
                    {
                        // The text on an output pin is an assignment target, so its expression
                        // type is checked as the destination of an assignment from InputType.
                        IStType outputtype = ((IStExpr)StObject).Type;
                        // Wraps the block's output type as the source of the assignment.
                        IStType inputtype = new StType(InputType);
                        // The check uses the Assign operator.
                        IStOper oper = new StOper(Enum_StOper.Assign);
                        // A fresh checker is created for this one check.
                        StErrorChecker checker = new StErrorChecker();
                        // The handler is attached only for this one call and detached right after,
                        // so type mismatches become PouArgError entries in the list stored by
                        // Check.
                        checker.Callback += StChecker_Callback;
                        // Passes the Assign operator, the value 1, the expression type and the
                        // source type. The result becomes the pin's OutputType.
                        outputtype = checker.CheckOperatorMiddle(oper, 1, outputtype, inputtype);
                        checker.Callback -= StChecker_Callback;
                        // A null result leaves OutputType null, which skips later type-dependent
                        // checks.
                        OutputType = outputtype?.DataType;
                    }
                    foreach (IStError err in sterrors)
                    {
                        // Each ST syntax error is wrapped so the error list points at this pin.
                        PouArgInputErrorAsSt cerror = new PouArgInputErrorAsSt(Enum_CsError.PouArgInputErrorAsSt, err.Message, this, err);
                        errors.Add(cerror);
                    }
                }
            }
        }

        /// <summary>
        /// Fn and Fe each keep the previous value in one global bit, counted here so the C
        /// declares enough of them.
        /// </summary>
        internal override void InitGtxFinal(CsCGlobalContext gtx)
        {
            // Each flag reserves one bit. A pin with both Fn and Fe reserves 2.
            // _ToCFinalStackConversion advances BitIndex once per flag, so the two counts stay in
            // step.
            if ((Conv & Enum_PouArgConv.Fn) != 0) { gtx.BitCount++; }
            // Fe reserves its own bit in the same way.
            if ((Conv & Enum_PouArgConv.Fe) != 0) { gtx.BitCount++; }
            ((PouObj)Ex)?.InitGtxFinal(gtx);
        }

        /// <summary>
        /// Only the Push action reserves stack space; all other actions do nothing, matching
        /// _ToCFinalStack. _InitLtxFinalOperator pushes and then pops right away, so an operand
        /// affects only the recorded maximum depth.
        /// </summary>
        internal override void _InitLtxFinalStack(CsCLocalContext ltx, Enum_StlLogicType stackaction, Enum_StlLogicType stackback)
        {
            // Dispatches on the requested stack action.
            switch (stackaction)
            {
                case Enum_StlLogicType.Push:
                    // A push reserves stack space for this pin's value.
                    _InitLtxFinalPushStack(ltx);
                    break;
                default:
                    // 何もしない
                    break;
            }
        }

        /// <summary>
        /// LD/FDの演算取得向けにスタックプッシュを実施する
        /// </summary>
        internal override void _InitLtxFinalOperator(CsCLocalContext ltx, IStOper stoper)
        {
            // スタックにプッシュ
            _InitLtxFinalPushStack(ltx);
            // 一時的なオブジェクトなので、巻き戻す
            ltx.StackPop();
        }


        /// <summary>
        /// Sizing pass that mirrors _ToCFinalPushStack. It records the largest stack depth so the C
        /// code can declare enough slots.
        /// </summary>
        internal override void _InitLtxFinalPushStack(CsCLocalContext ltx)
        {
            // An output pin contributes a single BOOL slot.
            if (this.IsOutput)
            {
                // Pushes that BOOL slot.
                ltx.StackPush(new CsDataType(Enum_CsDataType.BOOL));
                // StackCount keeps the peak depth. For example, if StackIndex rises to 3 while
                // StackCount is 2, StackCount becomes 3.
                ltx.StackCount = Math.Max(ltx.StackCount, ltx.StackIndex);
            }
            else
            {
                // [EN] が左にあるとき
                if (!(parent is PouUnit))
                {
                }
                else if (((PouUnit)parent).LDBaseLogic.E != Enum_LDBaseLogic.Equal)
                {
                }
                else if (!parent.ConnectParentLeft())
                {
                }
                else
                {
                    // In an Equal-logic block attached on the left, the EN or connected input
                    // copies the wire value by duplicating the top entry's type.
                    if (this.IsENO || this._IsConnectedInput())
                    {
                        // Reads the type of the current top entry.
                        ICsDataType type = ltx.GetStackTopDataType();
                        ltx.StackPush(type);
                        ltx.StackCount = Math.Max(ltx.StackCount, ltx.StackIndex);
                    }
                }
                // The extension or the parsed expression then reserves its own slot.
                if (Ex != null)
                {
                    ((PouObj)Ex)._InitLtxFinalPushStack(ltx);
                }
                else if (StObject is StExpr)
                {
                    // Only a concrete StExpr reserves a slot. Other parse results add nothing.
                    StExpr expr = (StExpr)StObject;
                    StType valtype = expr.Type;
                    // Reserves a slot of the expression's type.
                    ltx.StackPush(valtype.DataType);
                    ltx.StackCount = Math.Max(ltx.StackCount, ltx.StackIndex);
                }
            }
        }

        /// <summary>
        /// Sizing pass that mirrors _ToCFinalReadStack. Inputs need no change here.
        /// </summary>
        internal override void _InitLtxFinalReadStack(CsCLocalContext ltx)
        {
            // 入力
            if (this.IsInput)
            {
            }
            // 出力
            else
            {
                // 条件付ブロックに左から入るEN/ENOは、入力のときにスタックしているので、ここでは無効化する
                if (!(parent is PouUnit))
                {
                }
                else if (((PouUnit)parent).LDBaseLogic.E != Enum_LDBaseLogic.Equal)
                {
                }
                else if (!parent.ConnectParentRight())
                {
                }
                else
                {
                    // In an Equal-logic block attached on the right, the connected output or ENO
                    // leaves the value on the stack for the wire, so nothing is reserved.
                    if (this.IsENO || this._IsConnectedOutput())
                    {
                        // Returns without reserving anything.
                        return;
                    }
                }
                // The extension does its own sizing.
                if (Ex != null)
                {
                    ((PouObj)Ex)._InitLtxFinalReadStack(ltx);
                }
                else if (StObject is StExpr)
                {
                    // The expression is the assignment target.
                    StExpr expr = (StExpr)StObject;
                    StType type = expr.Type;
                    // 算出式そのもの
                    expr.GenCNameAndOffset(ltx.LocalPou);
                    // Replaces the top entry with one of the target's type, as the generated code
                    // converts the value to that type before assigning it.
                    ltx.StackPop();
                    ltx.StackPush(type.DataType);
                    ltx.StackCount = Math.Max(ltx.StackCount, ltx.StackIndex);
                }
            }
        }


        /// <summary>
        /// Code-generation counterpart of _InitLtxFinalStack.
        /// </summary>
        internal override string _ToCFinalStack(CsCCodeBuilder cb, Enum_StlLogicType stackaction, Enum_StlLogicType stackback)
        {
            // Dispatches on the requested stack action.
            switch (stackaction)
            {
                // Only Push emits code.
                case Enum_StlLogicType.Push:
                    return _ToCFinalPushStack(cb);
                default:
                    // Every other action emits nothing and yields the constant C expression "1".
                    return "1"; //何もしない
            }
        }

        /// <summary>
        /// 計算を行ったスタックの値を返す
        /// </summary>
        internal override string _ToCFinalOperator(CsCCodeBuilder cb, IStOper stoper)
        {
            // スタックにプッシュ
            _ToCFinalPushStack(cb);
            // 計算
            string rexpr = cb.GetStackTop();
            // The pushed operand's type is read before the pop removes it.
            ICsDataType rtype = cb.Ltx.GetStackTopDataType();
            // Pops the operand just pushed.
            cb.StackPop();
            // Combines the new top with the popped operand. For example, with [a] on the stack and
            // b pushed, the pop leaves [a] and the operator applies a with b.
            cb.StackOperator(stoper, rtype, rexpr);
            // The combined value stays on top and is returned.
            return cb.GetStackTop();
        }

        /// <summary>
        /// Pushes this pin's value and returns the C expression for the new top.
        /// _InitLtxFinalPushStack must reserve exactly what this pushes.
        /// </summary>
        internal override string _ToCFinalPushStack(CsCCodeBuilder cb)
        {
            // 入力-出力
            if (this.IsOutput)
            {
                // An output pin only reserves a BOOL slot, which the block writes later.
                return cb.StackPush(new CsDataType(Enum_CsDataType.BOOL));
            }
            else
            {
                // [EN] が左にあるとき
                if (!(parent is PouUnit))
                {
                }
                else if (((PouUnit)parent).LDBaseLogic.E != Enum_LDBaseLogic.Equal)
                {
                }
                else if (!parent.ConnectParentLeft())
                {
                }
                else
                {
                    // In an Equal-logic block attached on the left, the EN or connected input
                    // takes the incoming signal instead of its text.
                    if (this.IsENO || this._IsConnectedInput())
                    {
                        // Fetches the signal expression before pushing, because pushing changes
                        // the top.
                        string colexpr = cb.GetSignal();
                        {
                            ICsDataType type = cb.Ltx.GetStackTopDataType();
                            // The new slot takes the type of the current top entry.
                            cb.StackPush(type);
                        }
                        // Writes the incoming signal into the new slot.
                        cb.StackWrite(colexpr);
                        // Applies Neg, Fn and Fe to the copied signal.
                        _ToCFinalStackConversion(cb);
                        return cb.GetStackTop();
                    }
                }
                // Otherwise the extension or the parsed expression supplies the value.
                if (Ex != null)
                {
                    ((PouObj)Ex)._ToCFinalPushStack(cb);
                    // Conversions apply to whatever the extension left on top.
                    _ToCFinalStackConversion(cb);
                }
                else if (StObject is StExpr)
                {
                    // The parsed expression supplies the value.
                    StExpr expr = (StExpr)StObject;
                    StType valtype = expr.Type;
                    // 算出式そのもの
                    expr.GenCNameAndOffset(cb.Ltx.LocalPou);
                    // Reserves a slot of the expression's type.
                    cb.StackPush(valtype.DataType);
                    // Writes the expression's C form into that slot.
                    cb.StackWrite(expr.ToCExpr());
                    _ToCFinalStackConversion(cb);
                }
                // Without an extension or expression nothing is pushed, and the existing top is
                // returned.
                return cb.GetStackTop();
            }
        }

        /// <summary>
        /// Consumes the block's result for this pin. Input pins leave the stack as it is.
        /// </summary>
        internal override string _ToCFinalReadStack(CsCCodeBuilder cb)
        {
            // 入力
            if (this.IsInput)
            {
                // Input pins leave the stack unchanged.
                return cb.GetStackTop();
            }
            // 出力
            else
            {
                // 条件付ブロックに左から入るEN/ENOは、入力のときにスタックしているので、ここでは無効化する
                if (!(parent is PouUnit))
                {
                }
                else if (((PouUnit)parent).LDBaseLogic.E != Enum_LDBaseLogic.Equal)
                {
                }
                else if (!parent.ConnectParentRight())
                {
                }
                else
                {
                    // A connected output or ENO passes the value on to the wire untouched.
                    if (this.IsENO || this._IsConnectedOutput())
                    {
                        return cb.GetStackTop();
                    }
                }
                // The extension consumes the value.
                if (Ex != null)
                {
                    // Conversions are applied before the extension consumes the value.
                    _ToCFinalStackConversion(cb);
                    // The extension reads the value and returns its expression.
                    return ((PouObj)Ex)._ToCFinalReadStack(cb);
                }
                else if (StObject is StExpr)
                {
                    // The expression is the assignment target.
                    StExpr expr = (StExpr)StObject;
                    StType valtype = expr.Type;
                    // 算出式そのもの
                    expr.GenCNameAndOffset(cb.Ltx.LocalPou);
                    // Converts the top value to the target's type before the conversions are
                    // applied.
                    cb.StackConversion(valtype.DataType);
                    _ToCFinalStackConversion(cb);
                    // 出力
                    cb.StackRead(expr.ToCExpr());
                    // Returns the new top after the value is stored into the target.
                    return cb.GetStackTop();
                }
                else
                {
                    // With no target, the value is left on the stack.
                    return cb.GetStackTop();
                }
            }
        }


        /// <summary>
        /// C言語コードを作成すスタック変換
        /// </summary>
        protected void _ToCFinalStackConversion(CsCCodeBuilder cb)
        {
            // Captured once. Each conversion below builds from this original top text, not from an
            // earlier rewrite.
            string strexpr = cb.GetStackTop();
            // The current global bit holds the value seen on the previous scan.
            string condbitexpr = cb.GetGlobalBit(0);
            // The value's type decides between logical and arithmetic negation.
            ICsDataType valtype = cb.Ltx.GetStackTopDataType();
            // Neg is applied first.
            if ((Conv & Enum_PouArgConv.Neg) != 0)
            {
                // For example, a BOOL top "t" becomes "!t" and an integer top becomes "-t".
                string newexpr = (valtype.IsBoolean() ? "!" : "-") + strexpr;
                cb.StackWrite(newexpr);
            }
            // Fn handling.
            if ((Conv & Enum_PouArgConv.Fn) != 0)
            {
                // The result is true only when the value was false last scan and is true now.
                cb.StackWrite(string.Format("(!{0}&&{1})", condbitexpr, strexpr));
                // Saves the current value for the next scan.
                cb.WriteLine("{0}={1};", condbitexpr, strexpr);
                // Moves to the next reserved bit, as counted by InitGtxFinal.
                cb.Gtx.BitIndex++;
            }
            // Fe handling.
            if ((Conv & Enum_PouArgConv.Fe) != 0)
            {
                // The result is true only when the value was true last scan and is false now. The
                // following lines store the value and advance the bit as for Fn.
                cb.StackWrite(string.Format("({0}&&!{1})", condbitexpr, strexpr));
                cb.WriteLine("{0}={1};", condbitexpr, strexpr);
                cb.Gtx.BitIndex++;
            }
        }

        /// <summary>
        /// 監視対象を解析する
        /// </summary>
        public override void InitializeMonitor()
        {
            // 初期化済の要素を解放する
            if (monitor != null)
            {
                // Detaches the old handler so a discarded monitor no longer marks the network.
                monitor.ValueInvalidated -= OnMonitorValueInvalidated;
            }
            // Clears the old monitor before any early return.
            monitor = null;
            // 監視対象となるPOU
            IPou pou = Network?.Parent;
            // 存在が確定していない
            if (pou == null)
            {
                // Without a known POU the monitor stays null, and no Monitor notification is
                // raised on this path.
                return;
            }
            // メモリマップ
            ICsMemoryMap memmap = MC.Pro?.CodeSys?.MemorySystem?.Map;
            // The memory map comes from the current project's CodeSys memory system.
            if (memmap == null)
            {
                // Without a memory map the monitor stays null, and no notification is raised.
                return;
            }
            // 新規作成する
            monitor = new CsMonitorObject();
            // Value changes will mark the network for redraw.
            monitor.ValueInvalidated += OnMonitorValueInvalidated;
            // 構成要素
            if (StObject is IStConst)
            {
                // A constant is monitored as the constant itself.
                IStConst stconst = (IStConst)StObject;
                monitor.RelativeContext = stconst;
            }
            else if (StObject is IStName)
            {
                IStName stname = (IStName)StObject;
                if (stname.Variable != null)
                {
                    // A resolved name is monitored through its variable.
                    monitor.RelativeContext = stname.Variable;
                }
                else
                {
                    // An unresolved name is monitored as the name object.
                    monitor.RelativeContext = stname;
                }
            }
            else if (StObject is IStExpr)
            {
                // Any other expression is monitored as the whole expression. Non-expression parse
                // results leave RelativeContext unset.
                IStExpr stname = (IStExpr)StObject;
                monitor.RelativeContext = stname;
            }
            // 監視割当
            monitor.LocateMemoryEntry(pou, pou.WatchingMemoryEntry, memmap);
            // Announced only once a monitor has been created.
            IvProp("Monitor");
            // 配下の要素を初期化
            ((PouObj)Ex)?.InitializeMonitor();
        }

        /// <summary>
        /// 監視対象を解放する
        /// </summary>
        public override void DisposeMonitor()
        {
            // 初期化済の要素を解放する
            if (monitor != null)
            {
                // Detaches the handler before the monitor is dropped.
                monitor.ValueInvalidated -= OnMonitorValueInvalidated;
            }
            monitor = null;
            // Announced even when no monitor existed.
            IvProp("Monitor");
            // 配下の要素を初期化
            ((PouObj)Ex)?.DisposeMonitor();
        }

        /// <summary>
        /// アナログ変換
        /// </summary>
        public override void AnalogMonitor()
        {
            // 入力引数計算
            if (IsInput)
            {
                // 拡張要素
                if (Ex != null)
                {
                    ((PouObj)Ex).InputValue = InputValue;
                    ((PouObj)Ex).AnalogMonitor();
                    // The extension computes its values from the passed input, and both values are
                    // taken back, as in Check.
                    this.OutputValue = Ex.OutputValue;
                    this.InputValue = Ex.InputValue;
                }
                else if (!IsTextEnable)
                {
                    // 入出力は同じ
                    OutputValue = InputValue;
                }
                else
                {
                    // Without a monitor the previous OutputValue is kept.
                    if (monitor != null)
                    {
                        // Reads the monitored value before using it.
                        monitor.AcquireValue();
                        OutputValue = monitor.Value;
                    }
                }
                // 変換を解除する
                switch (conv)
                {
                    // The switch matches the exact conv value. Any other value leaves the value as
                    // it is.
                    default:
                        // 変換する項目がない
                        break;
                    // Negates the monitored value so the display matches the negated value the
                    // generated code feeds the block. For example, a monitored 5 shows as -5.
                    case Enum_PouArgConv.Neg:
                        if (OutputValue is int)
                        {
                            // Numeric types are negated in their own type. Other types, such as
                            // booleans, are left unchanged.
                            OutputValue = -(int)OutputValue;
                        }
                        else if (OutputValue is long)
                        {
                            OutputValue = -(long)OutputValue;
                        }
                        else if (OutputValue is float)
                        {
                            OutputValue = -(float)OutputValue;
                        }
                        else if (OutputValue is double)
                        {
                            OutputValue = -(double)OutputValue;
                        }
                        else
                        {
                            // 値が更新されない
                        }
                        break;
                    // Fn and Fe are handled together.
                    case Enum_PouArgConv.Fn:
                    case Enum_PouArgConv.Fe:
                        // Fn and Fe results are not derived from the monitored value. The shown
                        // value is set to 0.
                        OutputValue = 0;
                        break;
                }
            }
            // 出力引数計算
            else if (IsOutput)
            {
                // 変換
                if (conv == Enum_PouArgConv.Neg)
                {
                    // On the output side, negation applies to the incoming value before the
                    // extension or target sees it.
                    if (InputValue is int)
                    {
                        InputValue = -(int)InputValue;
                    }
                    else if (InputValue is long)
                    {
                        InputValue = -(long)InputValue;
                    }
                    else if (InputValue is float)
                    {
                        InputValue = -(float)InputValue;
                    }
                    else if (InputValue is double)
                    {
                        InputValue = -(double)InputValue;
                    }
                    else
                    {
                        // 値が更新されない
                    }
                }
                // コンパイル関数計算
                if (Ex != null)
                {
                    ((PouObj)Ex).InputValue = InputValue;
                    ((PouObj)Ex).AnalogMonitor();
                    // Only OutputValue is taken back from the extension on the output side.
                    this.OutputValue = Ex.OutputValue;
                }
                else if (!IsTextEnable)
                {
                    // 入出力は同じ型
                    OutputValue = InputValue;
                }
                else
                {
                    // Without a monitor the previous OutputValue is kept.
                    if (monitor != null)
                    {
                        monitor.AcquireValue();
                        OutputValue = monitor.Value;
                    }
                }
            }
        }

        /// <summary>
        /// 配下の要素の描画更新を要求する。
        /// 根元の描画が更新される
        /// </summary>
        public override void InvalidateViewDownward()
        {
            // Redraws this element first, then its extension.
            base.InvalidateViewDownward();
            // 配下の要素に依頼する
            ((PouObj)Ex)?.InvalidateViewDownward();
        }

        /// <summary>
        /// 名前空間等の反映により、再構文解析とエラーチェックを実施する
        /// </summary>
        public override void NameApply()
        {
            // The base class applies the name changes first.
            base.NameApply();
            // 構文解析再
            _UpdateStObjectAndError(); // 内部でエラーチェックとエラーオブジェクト更新があり
            ((PouObj)Ex)?.NameApply(); // 再構文解析及びエラーチェックを要請
        }

        /// <summary>
        /// 変数形式を更新
        /// ST式でPOU形式を更新する場合
        /// </summary>
        public override void RematchFromTo()
        {
            // 自己に適用
            base.RematchFromTo();
            ((PouObj)Ex)?.RematchFromTo();
        }

        // イベントハンドラ

        private void StChecker_Callback(object sender, StErrorCheckerCallbackErrorEventArgs e)
        {
            // Every assignment mismatch reported during Check's output-side check becomes a
            // PouArgError.
            Enum_CsError errorenum = Enum_CsError.PouArgError;
            // The message includes the pin's OutputType as it is when the callback runs.
            string errormsg = string.Format(Resources.Format_UnsupportedDataType_0DataType, OutputType);
            PouArgError cerror = new PouArgError(errorenum, errormsg, this);
            // Appends to the list stored by the current Check call.
            _checkingerrors.Add(cerror);
        }

        private void OnMonitorValueInvalidated(object sender, EventArgs e)
        {
            // Monitor events can arrive while the pin is detached from any network.
            if (Network != null)
            {
                // Marks the whole network as having new values to show, not only this pin.
                Network.IsValueInvalidated = true;
            }
        }

    }
}
