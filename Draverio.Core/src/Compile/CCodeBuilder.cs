/*
 * Emits C source for an STL program into a StreamWriter, keeping track of block nesting,
 * evaluation stack slots and the enable condition as it goes. Output passes through the Write and
 * WriteLine overloads. These either write to the stream or, between BeginWriteEnableExpr and
 * EndWriteEnableExpr, append to a captured string that GetEnable returns in place of its
 * stack-based condition. Enter and Leave push and pop CLevelContext entries so that headers and
 * closers pair up. The stack helpers read and move StackIndex and StackCalcs on Ltx, so Ltx, and
 * Gtx for global names, must be set before they run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Linq;
using System.Diagnostics.Contracts;

using Draverio.Common.Compile;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Mains.Monitor;
using static Draverio.Common.App;
using Draverio.Core.Programs.Values;

using IO = System.IO;

namespace Draverio.Core.Compile
{
    /// <summary>
    /// 定义用于编译C代码的编译器。
    /// </summary>
    public partial class CCodeBuilder : ICCodeBuilder, IDisposable, INotifyPropertyChanging, INotifyPropertyChanged
    {
        #region 构造

        /// <summary>
        /// 用STL脚本获得一个C代码编译器。
        /// </summary>
        /// <param name="_stl">STL脚本。</param>
        /// <param name="_sw">这个编译器要写入的流。</param>
        public CCodeBuilder(IStl _stl, IO.StreamWriter _sw)
        {
            // The level list starts empty, so Level is 0 and the first lines get no indentation.
            // Stl is assigned through its property, which raises the change events; no handler can
            // have subscribed yet at this point.
            sw = _sw;
            lvctxs = new List<CLevelContext>();
            Stl = _stl;
        }

        /// <summary>
        /// 释放全部的非托管资源。
        /// </summary>
        public void Dispose()
        {
            // Disposing only closes the stream. The contexts and the level list keep their state.
            Close();
        }

        #endregion

        #region 数据
        #region 编译环境
        /// <summary>
        /// 目标实现的独立的STL语句表。
        /// </summary>
        private IStl stl;
        /// <summary>
        /// 目前是否是模拟编译。
        /// </summary>
        private bool issimu;
        /// <summary>
        /// 目标实现的独立的全局编译环境。
        /// </summary>
        private CGlobalContext gtx;
        /// <summary>
        /// 编译目前正在依赖的局部编译环境。一般来说是该渐强图实现。
        /// </summary>
        private CLocalContext ltx;
        /// <summary>
        /// 编译目前需要保存这个对象的流。
        /// </summary>
        private IO.StreamWriter sw;
        /// <summary>
        /// 目前的模块嵌套环境列表，为了方便而设置的计数器。
        /// </summary>
        private List<CLevelContext> lvctxs;
        /// <summary>
        /// 获得或设置编译使用的STL语句表。
        /// </summary>
        public IStl Stl
        {
            get
            {
                return stl;
            }
            set
            {
                _SetStl(value);
            }
        }
        /// <summary>
        /// 目前是否是编译主模块。
        /// </summary>
        public bool IsMain
        {
            get
            {
                // Returns false when Stl or its Lad is null, because the null-conditional chain
                // gives null and null == true is false.
                return stl?.Lad?.IsMain == true;
            }
        }
        /// <summary>
        /// 获得或设置是否是模拟编译。
        /// </summary>
        public bool IsSimu
        {
            get
            {
                return issimu;
            }
            set
            {
                _SetIsSimu(value);
            }
        }
        /// <summary>
        /// 获得或设置编译全局环境，即对应真实的最终编译对象。
        /// </summary>
        public CGlobalContext Gtx
        {
            get
            {
                return gtx;
            }
            set
            {
                _SetGtx(value);
            }
        }
        /// <summary>
        /// The setter casts, so assigning an ICGlobalContext that is not a CGlobalContext throws
        /// InvalidCastException; a null value passes the cast.
        /// </summary>
        ICGlobalContext ICCodeBuilder.Gtx
        {
            get
            {
                return Gtx;
            }
            set
            {
                Gtx = (CGlobalContext)value;
            }
        }
        /// <summary>
        /// 获得或设置编译局部环境，即一个渐强图的编译对象。
        /// </summary>
        public CLocalContext Ltx
        {
            get
            {
                return ltx;
            }
            set
            {
                _SetLtx(value);
            }
        }
        /// <summary>
        /// As with Gtx, the interface setter casts to CLocalContext, so any other ICLocalContext
        /// implementation is rejected with InvalidCastException.
        /// </summary>
        ICLocalContext ICCodeBuilder.Ltx
        {
            get
            {
                return Ltx;
            }
            set
            {
                Ltx = (CLocalContext)value;
            }
        }
        /// <summary>
        /// 依赖属性：目前嵌套结构的深度。
        /// </summary>
        public int Level
        {
            get
            {
                // This is the number of blocks opened by Enter and not yet closed by Leave. The
                // formatted WriteLine and the parameterless WriteLine write this many tabs after
                // each line break.
                return lvctxs.Count();
            }
        }
        /// <summary>
        /// 设置 Stl 属性的值。
        /// </summary>
        /// <param name="value">需要设置的 Stl 值。</param>
        protected void _SetStl(IStl value)
        {
            // No equality check is made, so assigning the current value again still raises both
            // events. The other three setters below follow the same changing, store, changed
            // order.
            IvProp0("Stl");
            //
            stl = value;
            //
            IvProp1("Stl");
        }
        /// <summary>
        /// 设置 IsSimu 属性的值。
        /// </summary>
        /// <param name="value">需要设置的 IsSimu 值。</param>
        protected void _SetIsSimu(bool value)
        {
            IvProp0("IsSimu");
            //
            issimu = value;
            //
            IvProp1("IsSimu");
        }
        /// <summary>
        /// 设置 Gtx 属性的值。
        /// </summary>
        /// <param name="value">需要设置的 Gtx 值。</param>
        protected void _SetGtx(CGlobalContext value)
        {
            IvProp0("Gtx");
            //
            gtx = value;
            //
            IvProp1("Gtx");
        }
        /// <summary>
        /// 设置 Ltx 属性的值。
        /// </summary>
        /// <param name="value">需要设置的 Ltx 值。</param>
        protected void _SetLtx(CLocalContext value)
        {
            IvProp0("Ltx");
            //
            ltx = value;
            //
            IvProp1("Ltx");
        }
        #endregion
        #endregion

        #region 行为
        #region C编译行为
        /// <summary>
        /// 关闭这个编译器的流。
        /// </summary>
        public void Close()
        {
            // Setting sw to null after closing makes a second Close or Dispose harmless. It also
            // turns later Write, WriteLine and Flush calls into no-ops through their null checks.
            // StackAndBack and StackOrBack call sw directly and need an open stream.
            sw?.Close();
            sw = null;
        }
        #endregion
        #region STL编译行为
        /// <summary>
        /// 写入一段文字。
        /// </summary>
        /// <param name="text">要写入的文字。</param>
        public void Write(string text)
        {
            // 如果目前正在写入一个表达式，那么。
            if (enexpr_writing)
            {
                // The text is appended to enexpr and never reaches the stream, so GetEnable can
                // later return everything written during the capture as one expression.
                enexpr += text;
                return;
            }
            //
            sw?.Write(text);
        }
        /// <summary>
        /// 写入一段格式化的文本。
        /// </summary>
        /// <param name="format">文本格式。</param>
        /// <param name="args">要对价的参数。</param>
        public void Write(string format, params object[] args)
        {
            // 如果目前正在写入一个表达式，那么。
            if (enexpr_writing)
            {
                // Formatting is done here with string.Format because enexpr is a plain string. The
                // stream branch below formats through the writer instead, with the same result.
                enexpr += string.Format(format, args);
                return;
            }
            //
            sw?.Write(format, args);
        }
        /// <summary>
        /// 写入一段文字并换行。
        /// </summary>
        /// <param name="text">要写入的文字。</param>
        public void WriteLine(string text)
        {
            // 如果目前正在写入一个表达式，那么。
            if (enexpr_writing)
            {
                // Unlike the formatted and parameterless overloads, this one writes no tabs after
                // the line break, in either mode. Single-string calls such as WriteLine("}") and
                // WriteLine(");") bind to this overload, so the line after them is not indented.
                enexpr += text + "\n";
                return;
            }
            //
            sw?.WriteLine(text);
        }
        /// <summary>
        /// 写入一段格式化的文本并换行。
        /// </summary>
        /// <param name="format">文本格式。</param>
        /// <param name="args">要对价的参数。</param>
        public void WriteLine(string format, params object[] args)
        {
            // 如果目前正在写入一个表达式，那么。
            if (enexpr_writing)
            {
                // In capture mode no indentation is added after the newline; only the stream
                // branch writes tabs.
                enexpr += string.Format(format, args) + "\n";
                return;
            }
            //
            sw?.WriteLine(format, args);
            // After the break, Level tabs are written so the next line is indented to the current
            // depth. Enter pushes its level before writing the header, so the line after a header
            // is already one tab deeper. Example: inside two open blocks, WriteLine("x = {0};", 1)
            // writes x = 1; and a newline, then two tabs.
            sw?.Write(new string('\t', Level));
        }
        /// <summary>
        /// 换行。
        /// </summary>
        public void WriteLine()
        {
            // 如果目前正在写入一个表达式，那么。
            if (enexpr_writing)
            {
                enexpr += "\n";
                return;
            }
            //
            sw?.WriteLine();
            // Same indentation rule as the formatted overload: Level tabs follow the line break,
            // but only when writing to the stream.
            sw?.Write(new string('\t', Level));
        }
        /// <summary>
        /// 刷新这个编译器的流。
        /// </summary>
        public void Flush()
        {
            // This does nothing after Close, because sw is null then.
            sw?.Flush();
        }
        #endregion
        #region C编译行为
        /// <summary>
        /// 书写一个if表达式。
        /// </summary>
        /// <param name="_cond">if表达式的条件。</param>
        /// <param name="_stmt">if表达式的语句。</param>
        public void If(string _cond, string _stmt)
        {
            // _stmt gets its semicolon here, so callers pass it without one. Example: If("a", "b =
            // 1") writes if (a) b = 1; followed by Level tabs.
            WriteLine("if ({0}) {1};", _cond, _stmt);
        }
        /// <summary>
        /// 进入一个if，while,for或其它语句块。
        /// </summary>
        /// <param name="_e">if等语态。</param>
        /// <param name="_text">适当的文字参数。</param>
        public void Enter(Enum_ICLevelContext _e, string _text)
        {
            // 进入新的结构。
            var ctx = new CLevelContext(_e);
            // The level is pushed before the header is written, so the formatted WriteLine below
            // already indents the block body by the new Level.
            lvctxs.Add(ctx);
            // An enum value with no case here still pushes a level but writes nothing. The
            // matching Leave then closes it with a brace, because Leave treats every kind other
            // than Call that way.
            switch (_e)
            {
                // 如果是if，那么输入if头部。
                case Enum_ICLevelContext.If:
                    WriteLine("if ({0}) {{", _text);
                    break;
                // 如果是while，那么输入while头部。
                case Enum_ICLevelContext.While:
                    WriteLine("while ({0}) {{", _text);
                    break;
                // 如果是for，那么输入for头部。
                case Enum_ICLevelContext.For:
                    // Each loop gets its own counter _iter_N, where N is ltx.ForIndex. The index
                    // is incremented so that a nested loop uses the next name, and Leave
                    // decrements it again. Example: with ForIndex 0 and _text "10", this writes
                    // for (_iter_0 = 0; _iter_0 < 10; _iter_0++) { and ForIndex becomes 1.
                    // WriteLocal declares counters only up to ForCount - 1, so nesting must stay
                    // within that count.
                    WriteLine("for (_iter_{0} = 0; _iter_{0} < {1}; _iter_{0}++) {{", ltx.ForIndex++, _text);
                    break;
                // 如果是阔号语句，那么直接输入。
                case Enum_ICLevelContext.Call:
                    // _text is written as given, followed by a line break. Whatever the caller
                    // writes next makes up the rest of the statement, and the matching Leave ends
                    // it with ");" instead of a brace.
                    WriteLine(_text);
                    break;
                // 如果是block，那么加上|{|。
                case Enum_ICLevelContext.Func:
                    // Example: "void f(void)" becomes void f(void) { with the body indented one
                    // level deeper.
                    WriteLine("{0} {{", _text);
                    break;
                // 如果是else，那么。
                case Enum_ICLevelContext.Else:
                    // This uses the single-string WriteLine, which does no formatting, so the
                    // brace is written literally. The formatted cases escape it as {{.
                    WriteLine("else {");
                    break;
                // 如果是else if（..那么。
                case Enum_ICLevelContext.ElseIf:
                    // Example: _text "x > 1" gives else if (x > 1) {. It is closed by Leave like
                    // any other block.
                    WriteLine("else if ({0}) {{", _text);
                    break;
            }
            // 否则不做任务额外工作。
        }
        /// <summary>
        /// 书写if表达式，并且进入一个if，while，for或其它语句块。一般用于一行if的情况。
        /// </summary>
        /// <param name="_cond">if的条件。</param>
        /// <param name="_e">if等语态。</param>
        /// <param name="_text">适当的文字参数。</param>
        public void EnterIf(string _cond, Enum_ICLevelContext _e, string _text)
        {
            // The if prefix goes on the same line as the block header, for example if (c) while
            // (x) {. Only one level is pushed, so a single Leave closes both.
            Write("if ({0}) ", _cond);
            Enter(_e, _text);
        }
        /// <summary>
        /// 离开一个if或其它结构。
        /// </summary>
        public void Leave()
        {
            // The context is read first and removed before any closing text is written. The closer
            // therefore follows the outer depth, and its kind decides what is written.
            var ctx = lvctxs.LastOrDefault();
            // 如果为空，那么直接忽略指令。
            if (ctx == null) return;
            //
            lvctxs.RemoveAt(lvctxs.Count() - 1);
            // 如果是if_sp，那么只要加上右括号和分号。
            if (ctx.E == Enum_ICLevelContext.Call)
            {
                // Call contexts close a call whose head was written by Enter. The arguments
                // written in between complete the statement.
                WriteLine(");");
                return;
            }
            // For Call, the early return above skips this brace and the ForIndex decrement below.
            WriteLine("}");
            // 如果原结构是for，那么将索引递减。
            if (ctx.E == Enum_ICLevelContext.For)
                ltx.ForIndex--;
        }
        /// <summary>
        /// 调用C函数。只调用函数名以及参数部分。
        /// </summary>
        /// <param name="name">函数名。</param>
        /// <param name="args">参数。</param>
        public void CallPart(string name, params object[] args)
        {
            // head suppresses the comma before the first argument, so arguments are joined with
            // bare commas. Example: CallPart("f", 1, "x") writes f(1,x), and with no arguments it
            // writes f(). Each argument goes through ToString, so a null element throws
            // NullReferenceException.
            bool head = true;
            // 写入调用头。
            Write(name);
            Write("(");
            // 写入其他参数。
            foreach (var iter in args)
            {
                if (!head) Write(",");
                Write(iter.ToString());
                head = false;
            }
            Write(")");
        }
        /// <summary>
        /// 调用C函数。
        /// </summary>
        /// <param name="name">函数名。</param>
        /// <param name="args">参数。</param>
        public void Call(string name, params object[] args)
        {
            // The semicolon goes through the single-string WriteLine, so no indentation tabs
            // follow this line.
            CallPart(name, args);
            WriteLine(";");
        }
        /// <summary>
        /// 进入if，调用C函数。
        /// </summary>
        /// <param name="cond">if条件。</param>
        /// <param name="name">函数名。</param>
        /// <param name="args">参数。</param>
        public void CallIf(string cond, string name, params object[] args)
        {
            // The condition and the call share one line. Example: CallIf("a", "f", 1) writes if
            // (a) f(1); followed by a newline.
            Write("if ({0}) ", cond);
            Call(name, args);
        }
        /// <summary>
        /// 调用C赋值语句。
        /// </summary>
        /// <param name="name">被赋值的名称。</param>
        /// <param name="expr">赋值到的值。</param>
        public void Set(string name, string expr)
        {
            // Example: Set("x", "y+1") writes x = y+1; through the formatted WriteLine, so Level
            // tabs follow the line.
            WriteLine("{0} = {1};", name, expr);
        }
        /// <summary>
        /// 进入if，调用C赋值语句。
        /// </summary>
        /// <param name="cond">if条件。</param>
        /// <param name="name">被赋值的名称。</param>
        /// <param name="expr">赋值到的值。</param>
        public void SetIf(string cond, string name, string expr)
        {
            // No space is written after the condition, so SetIf("a", "x", "1") gives if (a)x = 1;
            // which is still valid C.
            Write("if ({0})", cond);
            Set(name, expr);
        }
        /// <summary>
        /// 用一个Action来操作一个梯形组件的值。
        /// </summary>
        /// <param name="target">被操作的梯形组件的值。</param>
        /// <param name="action">操作方式。</param>
        public void Action(object target, ICValueAction action)
        {
            // Any target that is not an ILadVal, including null, is passed over and nothing is
            // written.
            if (target is ILadVal)
                _Action((ILadVal)target, action);
        }
        /// <summary>
        /// 进入if，用一个Action来操作一个梯形组件的值。
        /// </summary>
        /// <param name="cond">if条件。</param>
        /// <param name="target">被操作的梯形组件的值。</param>
        /// <param name="action">操作方式。</param>
        public void ActionIf(string cond, object target, ICValueAction action)
        {
            // The condition is written on the same line, just before whatever statement the action
            // emits, so that statement becomes the guarded body.
            Write("if ({0}) ", cond);
            Action(target, action);
        }
        /// <summary>
        /// 用一个Action来操作一个梯形组件的值。
        /// </summary>
        /// <param name="val">被操作的梯形组件的值。</param>
        /// <param name="action">操作方式。</param>
        protected void _Action(ILadVal val, ICValueAction action)
        {
            // 第一个参数：被操作的变量名。
            string val0 = null;
            // 是否添加到位图操作符
            bool ext2v2 = false;
            // 是否使用双字写入方式。
            bool icfd = false;
            // 根据行为选择操作。
            switch (action.E)
            {
                // 操作方式是赋值时。
                case Enum_ICValueAction.Read:
                    // 如果指定了数据类型，那么。
                    if (action.Dat != null)
                        Set(action.Text, IsSimu
                            ? val.ToCSimuRead(action.Dat)
                            : val.ToCFinalRead(action.Dat));
                    // 如果没有指定数据类型，那么。
                    else
                        Set(action.Text, IsSimu
                            ? val.ToCSimuRead()
                            : val.ToCFinalRead());
                    // The Read case emits a single assignment, action.Text = read expression.
                    // IsSimu picks the simulation read form over the final one, and action.Dat,
                    // when present, selects the typed overload.
                    break;
                // 操作方式是写入时。
                case Enum_ICValueAction.Write:
                    // 获得这个值对应的C参数描述。
                    var val0ct = IsSimu ? val.Parent.Type.CTypeSimu : val.Parent.Type.CTypeFinal;
                    // The parameter table comes from the value's parent type for the current mode.
                    // The null-conditional index gives null when the table is missing, and then no
                    // parameter flags apply.
                    var val0cp = val0ct?[val.ID];
                    // 是否是显示输出。
                    bool isdisp = false;
                    // isdisp is set only when the parameter entry carries the DisplayOutput flag.
                    // It keeps display outputs off the double-word path below.
                    if (val0cp != null && (val0cp.E & Enum_ILadUnitCPara.DisplayOutput) != 0)
                        isdisp = true;
                    // When the device reports IsHPM, the display flag is dropped, so a D-based
                    // value takes the FD path on such a device whether or not it is a display
                    // output.
                    if (MC.Pro.Device.IsHPM)
                        isdisp = false;
                    // 是否是双字存储。
                    var val0st = val.Store;
                    // isd is false when Store or Bas is null, because the chain then compares null
                    // with D.
                    bool isd = val0st?.Bas?.E == Enum_IValBaseType.D;
                    // A D-based value that is not a display output is written through the FD form.
                    // Setting icfd makes the branch chain below build a call that ends with the
                    // index argument.
                    if (isd && !isdisp)
                    {
                        // 如果指定了数据类型，那么。
                        if (action.Dat != null)
                            val0 = IsSimu
                                ? val.ToCSimuWriteFD(action.Dat)
                                : val.ToCFinalWriteFD(action.Dat);
                        // 如果没有指定数据类型，那么。
                        else
                            val0 = IsSimu
                                ? val.ToCSimuWriteFD()
                                : val.ToCFinalWriteFD();
                        // ext2v2 stays false on this path because the FD methods take no out
                        // parameter. The first four branches below are therefore skipped, and the
                        // icfd branch handles the write.
                        icfd = true;
                    }
                    // 如果指定了数据类型，那么。
                    else if (action.Dat != null)
                        val0 = IsSimu
                            ? val.ToCSimuWrite(out ext2v2, action.Dat)
                            : val.ToCFinalWrite(out ext2v2, action.Dat);
                    // 如果没有指定数据类型，那么。
                    else
                        val0 = IsSimu
                            ? val.ToCSimuWrite(out ext2v2)
                            : val.ToCFinalWrite(out ext2v2);
                    // 位存储的模拟编译：附加模拟使能参数。
                    if (ext2v2 && val.IsBitWord && IsSimu)
                    {
                        // For bit storage under simulation, the call gets the address of the
                        // simulation enable expression, then the value text. With enable E and
                        // text v, the arguments written are &E,v and Leave adds ");".
                        Enter(Enum_ICLevelContext.Call, val0);
                        Write("&{0},", val.ToCSimuEnable());
                        Write(action.Text);
                        Leave();
                    }
                    // 字中位的模拟编译：附加模拟使能参数和位宽。
                    else if (ext2v2 && val.IsWordBit && IsSimu)
                    {
                        // For a bit inside a word under simulation, a literal width of 1 goes
                        // between the enable address and the value: &E,1,v.
                        Enter(Enum_ICLevelContext.Call, val0);
                        Write("&{0},", val.ToCSimuEnable());
                        Write("1,");
                        Write(action.Text);
                        Leave();
                    }
                    // 字中位：附加位宽。
                    else if (ext2v2 && val.IsWordBit)
                    {
                        // Outside simulation, the bit-in-word call has no enable argument, only
                        // 1,v.
                        Enter(Enum_ICLevelContext.Call, val0);
                        Write("1,");
                        Write(action.Text);
                        Leave();
                    }
                    // PLC支持的情况：判定为双字变量。
                    else if (icfd)
                    {
                        // The value is cast to uint16_t when the FD call text contains Movfd and
                        // to uint32_t otherwise, and ToCIndex follows as the last argument.
                        // Example: text t and index i with a Movfd call give ((uint16_t)(t)),i.
                        Enter(Enum_ICLevelContext.Call, val0);
                        if (val0.Contains("Movfd"))
                            Write("((uint16_t)({0}))", action.Text);
                        else
                            Write("((uint32_t)({0}))", action.Text);
                        Write(",{0}", val.ToCIndex());
                        Leave();
                    }
                    else if (ext2v2)
                    {
                        // 编写为左相(右相)的情况
                        Enter(Enum_ICLevelContext.Call, val0);
                        // Any other write form that asked for a call takes the value text as its
                        // only argument.
                        Write(action.Text);
                        Leave();
                    }
                    // 否则。
                    else
                    {
                        // When the write form asks for no call, val0 is used as the left-hand side
                        // of a plain assignment, val0 = text;.
                        Set(val0, action.Text);
                    }
                    break;
                // 操作方式是取出时。
                case Enum_ICValueAction.ReadToCall:
                    // 编写为直接引用 输出(操作引用) 的部分。
                    Enter(Enum_ICLevelContext.Call, action.Text);
                    // 如果指定了数据类型，那么。
                    if (action.Dat != null)
                        Write(IsSimu
                            ? val.ToCSimuRead(action.Dat)
                            : val.ToCFinalRead(action.Dat));
                    // 如果没有指定数据类型，那么。
                    else
                        Write(IsSimu
                            ? val.ToCSimuRead()
                            : val.ToCFinalRead());
                    // The read expression becomes the only argument of the call opened with
                    // action.Text, and Leave closes it with ");".
                    Leave();
                    break;

                // 操作方式是入栈时。
                case Enum_ICValueAction.ReadToFloatBuffer:
                    // PLC实现：判定为直接访问模式时。
                    if (val.Store.Acc.E == Enum_IValAccessType.Normal)
                        // 编写为缓冲区的相应变量等于取地址引用 的部分。
                        Set(
                            $"*((uint32_t*)(_buffer+{val.ID}))",
                            $"*({val.ToCAddress(ValDataType.UDWord)})");
                    // 判定为非直接访问模式时。
                    else
                    {
                        // 根据编译方式获得变量描述。
                        var val0cv = IsSimu ? val.Parent.Type.CTypeSimu?[val.ID] : val.Parent.Type.CTypeFinal?[val.ID];
                        // Under indirect access, nothing is written when the type has no parameter
                        // entry for val.ID. Otherwise the flags are cleared on the clone, and the
                        // entry is passed to the typed read so that the read ignores
                        // display-output and compile-input handling.
                        if (val0cv != null)
                        {
                            // 复制变量描述。
                            val0cv = val0cv.Clone();
                            // 清除显示输出的标识。
                            val0cv.CancelEnum(Enum_ILadUnitCPara.DisplayOutput);
                            // 清除编译时输入的标识，因为现在的输入是虚拟变量。
                            val0cv.CancelEnum(Enum_ILadUnitCPara.CompileInput);
                            // 编写为缓冲区的相应变量等于获得值的部分。
                            Set($"_buffer[{val.ID}]", IsSimu ? val.ToCSimuRead(val0cv) : val.ToCFinalRead(val0cv));
                        }
                    }
                    // Under direct access, the branch above copies raw bits: the 32-bit word at
                    // the value's UDWord address is stored into _buffer at offset val.ID through a
                    // uint32_t pointer, with no conversion.
                    break;
                // 操作方式是出栈时。
                case Enum_ICValueAction.WriteFromFloatBuffer:
                    // PLC实现：判定为直接访问模式时。
                    if (val.Store.Acc.E == Enum_IValAccessType.Normal)
                        if (val.Store.Bas.E == Enum_IValBaseType.D)
                        {
                            // 编写为需要赋地址位运算符优先，否则只要直接赋值引用的部分。
                            val0 = IsSimu
                                ? val.ToCSimuWriteFD()
                                : val.ToCFinalWriteFD();
                            icfd = true;
                            // Direct D storage is written back through the FD call. The buffer
                            // slot is cast to uint16_t for a Movfd call, reinterpreted bit for bit
                            // as uint32_t when the stored data type is FLOAT, and converted by
                            // value to uint32_t otherwise. ToCIndex is the last argument.
                            Enter(Enum_ICLevelContext.Call, val0);
                            // 除了高16位的位运算符。
                            if (val0.Contains("Movfd"))
                                Write(
                                    "((uint16_t)(_buffer[{0}]))",
                                    val.ID);
                            // 如果位值为浮数。
                            else if (val.Store.Dat.E == Enum_IValDataType.FLOAT)
                                Write(
                                    "*((uint32_t*)(&_buffer[{0}]))",
                                    val.ID);
                            // 高16位的位运算符。
                            else
                                Write(
                                    "((uint32_t)(_buffer[{0}]))",
                                    val.ID);
                            Write(",{0}", val.ToCIndex());
                            Leave();
                        }
                        else
                            // 编写为缓冲区的相应变量等于取地址引用 的部分。
                            Set(
                                $"*({val.ToCAddress(ValDataType.UDWord)})",
                                $"*((uint32_t*)(_buffer+{val.ID}))");
                    // 判定为非直接访问模式时。
                    else
                    {
                        // 如果是模拟编译：
                        if (IsSimu)
                        {
                            // 获得梯形组件的虚拟变量。
                            var val0is = val.Parent.Type.CTypeSimu?[val.ID];
                            // PLC实现：如果这是浮点数，那么。
                            if (val.Store?.Bas.E == Enum_IValBaseType.D)
                            {
                                // 编写为需要赋地址位运算符优先，否则只要直接赋值引用的部分。
                                val0 = val.ToCSimuWriteFD();
                                // Unlike the direct case, both branches here read the slot through
                                // a pointer to its address: 16 bits for a Movfd call and 32 bits
                                // otherwise, with no value conversion, even for FLOAT.
                                icfd = true;
                                Enter(Enum_ICLevelContext.Call, val0);
                                if (val0.Contains("Movfd"))
                                    Write(
                                        "*((uint16_t*)(&_buffer[{0}]))",
                                        val.ID);
                                else
                                    Write(
                                        "*((uint32_t*)(&_buffer[{0}]))",
                                        val.ID);
                                Write(",{0}", val.ToCIndex());
                                Leave();
                            }
                            // 如果虚拟变量非空。
                            else if (val0is != null)
                            {
                                // 复制变量描述。
                                val0is = val0is.Clone();
                                // 清除显示输出的标识。
                                val0is.CancelEnum(Enum_ILadUnitCPara.DisplayOutput);
                                // 清除编译时输入的标识，因为现在的输入是虚拟变量。
                                val0is.CancelEnum(Enum_ILadUnitCPara.CompileInput);
                                // 获得目标写入处的表达式。
                                val0 = val.ToCSimuWrite(out ext2v2, val0is);
                                // 如果是直接赋值并且他们是位存储时。
                                if (ext2v2)
                                {
                                    // 编写为缓冲区的相应值等于取地址引用的部分。
                                    Enter(Enum_ICLevelContext.Call, val0);
                                    // With ext2v2 set, the write form is a call taking the buffer
                                    // slot as its only argument. Otherwise val0 is the target of a
                                    // plain assignment from the slot.
                                    Write($"_buffer[{val.ID}]");
                                    Leave();
                                }
                                // 否则。
                                else
                                {
                                    // 编写为取地址左相 = 缓冲区相应值表达式 的部分。
                                    Set(
                                        val0,
                                        $"_buffer[{val.ID}]");
                                }
                            }
                        }
                        else
                        {
                            // 获得梯形组件的虚拟变量。
                            var vali = val.Parent.Type.CTypeFinal?[val.ID];
                            // PLC实现：如果这是浮点数，那么。
                            if (val.Store?.Bas.E == Enum_IValBaseType.D)
                            {
                                // 编写为需要赋地址位运算符优先，否则只要直接赋值引用的部分。
                                val0 = val.ToCFinalWriteFD();
                                // This has the same shape as the simulation branch, but it uses
                                // the final FD and write forms and the CTypeFinal table.
                                icfd = true;
                                Enter(Enum_ICLevelContext.Call, val0);
                                if (val0.Contains("Movfd"))
                                    Write(
                                        "*((uint16_t*)(&_buffer[{0}]))",
                                        val.ID);
                                else
                                    Write(
                                        "*((uint32_t*)(&_buffer[{0}]))",
                                        val.ID);
                                Write(",{0}", val.ToCIndex());
                                Leave();
                            }
                            else if (vali != null)
                            {
                                // 复制变量描述。
                                vali = vali.Clone();
                                // 清除显示输出的标识。
                                vali.CancelEnum(Enum_ILadUnitCPara.DisplayOutput);
                                // 清除编译时输入的标识，因为现在的输入是虚拟变量。
                                vali.CancelEnum(Enum_ILadUnitCPara.CompileInput);
                                // 获得目标写入处的表达式。
                                val0 = val.ToCFinalWrite(out ext2v2, vali);
                                // 如果是直接赋值并且他们是位存储时。
                                if (ext2v2)
                                {
                                    // 编写为缓冲区的相应值等于取地址引用的部分。
                                    Enter(Enum_ICLevelContext.Call, val0);
                                    Write($"_buffer[{val.ID}]");
                                    Leave();
                                }
                                // 否则。
                                else
                                {
                                    // 编写为取地址左相 = 缓冲区相应值表达式 的部分。
                                    Set(
                                        val0,
                                        $"_buffer[{val.ID}]");
                                }
                            }
                        }
                    }
                    break;
            }
        }
        #endregion
        #region 解析STL语句所产生的C代码
        /// <summary>
        /// 获得一个栈位C变量名。
        /// </summary>
        /// <param name="delta">距离当前栈位的距离。</param>
        /// <returns>对应栈位的C变量名。</returns>
        public string GetStackValue(int delta)
        {
            // Example: with StackIndex 3, delta 0 gives _stack_3, the next free slot that StackLd
            // fills, and delta -1 gives _stack_2, the current top. ltx must be set.
            return $"_stack_{ltx.StackIndex + delta}";
        }
        /// <summary>
        /// 获得一个栈位信号C变量名。
        /// </summary>
        /// <param name="delta">距离当前栈位的距离。</param>
        /// <returns>对应栈位信号的C变量名。</returns>
        public string GetStackMsg(int delta)
        {
            // Numbering matches GetStackValue, so _stmsg_N pairs with _stack_N. WriteLocal
            // declares these names only when HasRoute is true.
            return $"_stmsg_{ltx.StackIndex + delta}";
        }
        /// <summary>
        /// 获得一个中间栈位C变量名。
        /// </summary>
        /// <param name="delta">距离当前中间栈位的距离。</param>
        /// <returns>对应栈位的C变量名。</returns>
        public string GetMStackValue(int delta)
        {
            // MStackIndex is a separate counter from StackIndex, so the _mstack_ names are
            // numbered independently of the main stack.
            return $"_mstack_{ltx.MStackIndex + delta}";
        }

        /// <summary>
        /// 获得一个对应位全局变量C变量名。
        /// </summary>
        /// <param name="delta">距离当前位全局变量的距离</param>
        /// <returns>对应位全局变量的名称</returns>
        public string GetGlobalBit(int delta)
        {
            // The index is an offset from gtx.BitIndex into the _global array, so Gtx must be set
            // before this is called.
            return $"_global[{gtx.BitIndex + delta}]";
        }
        /// <summary>
        /// 获得一个32位全局变量C变量名
        /// </summary>
        /// <param name="delta">距离当前32位全局变量的距离</param>
        /// <returns>对应32位全局变量的名称</returns>
        public string GetGlobalWord(int delta)
        {
            // Word globals index the _global16 array from gtx.WordIndex and do not share offsets
            // with the bit array.
            return $"_global16[{gtx.WordIndex + delta}]";
        }
        /// <summary>
        /// 编写计算当前栈的C计算式，产生编译器信号。
        /// </summary>
        /// <param name="delta">相对当前栈指针的栈差。</param>
        /// <returns>_signal。</returns>
        public string GetSignal(int delta)
        {
            // The result starts from the top slot _stack_{StackIndex+delta-1}. The loop then walks
            // StackCalcs downward from index StackIndex+delta-1 and appends &&_stack_{i-1} for
            // each AND entry. OR entries add nothing, and index 0 is never visited. Example:
            // StackIndex 3, delta 0 and StackCalcs [Load, AND, AND] give
            // _stack_2&&_stack_1&&_stack_0.
            var ret = new StringBuilder(GetStackValue(-1 + delta));
            for (var i = ltx.StackIndex + delta - 1; i > 0; i--)
            {
                var backlogic = ltx.StackCalcs[i];
                // The walk stops at the first Load entry going down, so entries below it never add
                // a term.
                if (backlogic == Enum_StlLogicType.Load)
                    break;
                if (backlogic == Enum_StlLogicType.AND)
                {
                    ret.Append($"&&");
                    ret.Append($"_stack_{i - 1}");
                }
            }
            // The combined value is assigned to the C variable _signal and that name is returned.
            // A later GetSignal call overwrites it, so callers use the result in the statements
            // that follow.
            Set("_signal", ret.ToString());
            return "_signal";
        }
        /// <summary>
        /// 编写一个成员方法的启动的条件项。
        /// </summary>
        /// <returns>C语言的逻辑与表达式。</returns>
        public string GetEnable()
        {
            // A non-empty captured expression wins, then a locked value, then the stack-based
            // condition. A null or empty enexpr falls through, so a capture in which nothing was
            // written does not override the other rules.
            if (!string.IsNullOrEmpty(enexpr))
                return enexpr;
            if (enlock)
                return enlockval ? "1" : "0";
            // Example: StackIndex 2, StlValue "s" and McIndex 1 give (_stack_1&&s&&_mc_1). An
            // empty StlValue or an McIndex of 0 leaves that term out.
            var ret = new StringBuilder();
            ret.Append("(");
            ret.Append(GetStackValue(-1));
            if (!string.IsNullOrEmpty(ltx.StlValue))
                ret.Append("&&" + ltx.StlValue);
            if (ltx.McIndex > 0)
                ret.Append(string.Format("&&_mc_{0}", ltx.McIndex));
            ret.Append(")");
            return ret.ToString();
        }

        /// <summary>
        /// 获得一个指定的成员实现条件值的预处理工作。
        /// </summary>
        /// <returns>预处理工作。</returns>
        public string GetEnable_PreviewWork()
        {
            // This always returns an empty string, so inserting it into the output adds nothing.
            return string.Empty;
        }
        /// <summary>
        /// 获得一个指定的成员实现条件值的收尾工作。
        /// </summary>
        /// <returns>收尾工作。</returns>
        public string GetEnable_FinishWork()
        {
            return string.Empty;
        }

        // 是否锁定值。
        private bool enlock;
        // 锁定值的值。
        private bool enlockval;
        // 锁定值。
        public void LockEnable(bool value)
        {
            // While locked, GetEnable returns "1" or "0" unless an enable expression is set, which
            // takes priority.
            enlock = true;
            enlockval = value;
        }
        // 解锁值。
        public void UnlockEnable()
        {
            // enlockval is reset along with the flag, so a later lock always sets its own value.
            enlock = false;
            enlockval = false;
        }

        // 如果不为空，则强制将使能条件的表达式设到这里。
        private string enexpr;
        /// <summary>
        /// This is true only between BeginWriteEnableExpr and EndWriteEnableExpr. While it is true,
        /// every Write and WriteLine overload of this class appends to enexpr and nothing reaches
        /// the stream.
        /// </summary>
        private bool enexpr_writing;
        // 设置使能条件的表达式。
        public void SetEnableExpr(string expr)
        {
            // This sets the expression without entering capture mode. A null or empty string makes
            // GetEnable fall back to its other rules.
            enexpr = expr;
        }
        // 清除使能条件的表达式
        public void ClearEnableExpr()
        {
            // After clearing, GetEnable returns the locked value or the stack-based condition
            // again.
            enexpr = null;
        }
        // 开始想这个使能条件的表达式中写入代码。
        public void BeginWriteEnableExpr()
        {
            // Resetting to empty starts a fresh capture and discards any earlier expression.
            enexpr = string.Empty;
            enexpr_writing = true;
        }
        // 结束向这个使能条件的表达式中的写入。
        public void EndWriteEnableExpr()
        {
            // Capture ends, but enexpr is kept, so GetEnable keeps returning it until
            // ClearEnableExpr or SetEnableExpr replaces it.
            enexpr_writing = false;
        }
        #endregion
        #region 支持STL生成的C代码
        #region 栈操作
        /// <summary>
        /// 编写一条通用的STL语句：Ld，向栈压入一个值。
        /// </summary>
        /// <param name="expr">这个值的表达式。</param>
        /// <param name="backlogic">返回到原地的逻辑操作数。</param>
        public void StackLd(string expr, Enum_StlLogicType backlogic)
        {
            // _stack_<index>=<expr>,;
            WriteLine("{0} = {1};", GetStackValue(0), expr);
            // With routing, the new slot's message starts at 0, so it does not carry a value left
            // from an earlier use of the same slot name.
            if (ltx.HasRoute)
                // 如果有路由，那么。
                WriteLine("{0} = 0;", GetStackMsg(0));
            // StackCalcs grows and shrinks together with StackIndex, so entry i describes
            // _stack_i, which GetSignal relies on. Example: at StackIndex 2, this writes _stack_2
            // = expr; and StackIndex becomes 3.
            ltx.StackCalcs.Add(backlogic);
            ltx.StackIndex++;
        }
        /// <summary>
        /// 编写一条返栈语句，出栈，不运算。
        /// </summary>
        public void StackBack()
        {
            // The pop writes no code. The top slot is abandoned, and the next StackLd reuses its
            // name.
            ltx.StackCalcs.RemoveAt(ltx.StackCalcs.Count() - 1);
            ltx.StackIndex--;
        }
        /// <summary>
        /// 编写一条假返栈语句，将expr赋值到栈首。
        /// </summary>
        /// <param name="expr">返栈时给栈首赋的值的表达式。</param>
        public void StackBack(string expr)
        {
            // expr is stored in the slot below the top, _stack_{StackIndex-2}, before the pop, so
            // after the pop it is the new top.
            WriteLine("{0} = {1};", GetStackValue(-2), expr);
            ltx.StackCalcs.RemoveAt(ltx.StackCalcs.Count() - 1);
            ltx.StackIndex--;
        }
        /// <summary>
        /// 对当前栈首执行|_stack_<index[-1]>和<expr>| `运算。
        /// </summary>
        /// <param name="expr">右操作数。</param>
        public void StackAnd(string expr)
        {
            // Example: with top _stack_1 and expr a, this writes _stack_1 = (_stack_1&&(a));.
            WriteLine("{0} = ({0}&&({1}));", GetStackValue(-1), expr);
        }
        /// <summary>
        /// 对当前栈首执行|_stack_<index[-1]>和<expr>| `运算，并更新_stmsg作为该运算的错误信号。
        /// </summary>
        /// <param name="expr">右操作数。</param>
        public void StackOr(string expr)
        {
            // 如果存在信号量的限制。
            if (ltx.HasRoute)
                WriteLine("{0} = ({0}&&!(!{1}&&({2})));", GetStackMsg(-1), GetStackValue(-1), expr);
            // The message line is written before the OR, so it reads the top's value from before
            // the change. It clears the message exactly when a false top is turned true by expr.
            // Example: top 0 and expr 1 give _stmsg 0, then _stack 1.
            WriteLine("{0} = ({0}||({1}));", GetStackValue(-1), expr);
        }
        /// <summary>
        /// 对当前栈首赋值。
        /// </summary>
        /// <param name="expr">赋值的值。</param>
        public void StackSet(string expr)
        {
            WriteLine("{0} = ({1});", GetStackValue(-1), expr);
        }
        /// <summary>
        /// 编写一条出栈语句，向栈首执行|_stack_<index[-2]>和_stack_<index[-1]>| `运算。
        /// </summary>
        public void StackAndBack()
        {
            // 如果存储了信号，那么。
            if (ltx.HasRoute)
            {
                // These lines go straight to sw, so they bypass enexpr capture and Level
                // indentation and need an open stream. With routing, a set message on the popped
                // slot makes its value replace the lower slot instead of being ANDed, and the two
                // messages are ORed. Example at StackIndex 3: _stack_1 = (_stmsg_2 ? _stack_2 :
                // (_stack_1&&_stack_2));.
                sw.Write("_stack_{0} = (_stmsg_{1} ? _stack_{1} : (_stack_{0}&&_stack_{1}));\n", ltx.StackIndex - 2, ltx.StackIndex - 1);
                sw.Write("_stmsg_{0} = (_stmsg_{0}||_stmsg_{1});\n", ltx.StackIndex - 2, ltx.StackIndex - 1);
            }
            // 否则。
            else
                sw.Write("_stack_{0} = (_stack_{0}&&_stack_{1});\n", ltx.StackIndex - 2, ltx.StackIndex - 1);
            // The pop happens after the code is written, because the lines above use the pre-pop
            // StackIndex to name both slots.
            ltx.StackCalcs.RemoveAt(ltx.StackCalcs.Count() - 1);
            ltx.StackIndex--;
        }
        /// <summary>
        /// 编写一条假出栈语句，向栈首执行|_stack_<index[-2]>和_stack_<index[-1]>| `运算。
        /// </summary>
        public void StackOrBack()
        {
            // 如果存在信号量的限制。
            if (ltx.HasRoute)
            {
                // The lower slot's old message is saved in _signal first, because the next line
                // overwrites it. The message lines all run before the OR below changes the lower
                // slot. The result is (L&&s)||(U&&mu)||(!L&&s&&!U&&mu), where L and U are the
                // lower and upper values and s and mu their messages.
                sw.Write("_signal = _stmsg_{0};\n", ltx.StackIndex - 2);
                sw.Write("_stmsg_{0} = (_stack_{0}&&_signal);\n", ltx.StackIndex - 2);
                sw.Write("_stmsg_{0} = (_stmsg_{0}||(_stack_{1}&&_stmsg_{1}));\n", ltx.StackIndex - 2, ltx.StackIndex - 1);
                sw.Write("_stmsg_{0} = (_stmsg_{0}||(!_stack_{0}&&_signal&&!_stack_{1}&&_stmsg_{1}));\n", ltx.StackIndex - 2, ltx.StackIndex - 1);
            }
            // The OR is written last and outside the routing check, so it runs in both modes.
            // {0:d} formats the integers in decimal, the same as {0}.
            sw.Write("_stack_{0:d} = (_stack_{0:d}||_stack_{1:d});\n", ltx.StackIndex - 2, ltx.StackIndex - 1);
            ltx.StackCalcs.RemoveAt(ltx.StackCalcs.Count() - 1);
            ltx.StackIndex--;
        }
        #endregion
        /// <summary>
        /// 根据一个梯形图的描述，编写一个C语言的局部变量定义区段。
        /// </summary>
        /// <param name="lad">使用的梯形图描述。</param>
        public void WriteLocal(ILad lad)
        {
            // 写入固定的信号值定义。
            WriteLine("uint8_t _signal;");
            // _signal is declared first because GetSignal assigns to it in the emitted code.
            WriteLine("uint8_t _stl_signal;");
            // 写入栈值的定义。
            for (var i = 0; i < ltx.StackCount; i++)
            {
                // StackCount, MStackCount and ForCount bound the names that GetStackValue,
                // GetMStackValue and the for counters can use. The indexes reached while emitting
                // must stay below these counts for every name to be declared.
                WriteLine("uint8_t _stack_{0};", i);
                if (ltx.HasRoute)
                    WriteLine("uint8_t _stmsg_{0};", i);
            }
            // 写入中间栈值的定义。
            for (var i = 0; i < ltx.MStackCount; i++)
                WriteLine("uint8_t _mstack_{0};", i);
            // 写入for模块的定义。
            for (var i = 0; i < ltx.ForCount; i++)
                WriteLine("uint16_t _iter_{0};", i);
            // 寻找顶级的局部变量定义列表。
            var locs = new List<ILadLocalVal>();
            // A local is kept only when each character is a cased letter, an underscore, or a
            // digit that is not first. Example: "a1" is kept, while "1a" and "x-y" are skipped. An
            // empty name passes because the loop never runs.
            foreach (var iter in lad.GetLocals())
            {
                // 如果变量不是符合标识符的命名格式。
                var b = true;
                var name = iter.Name;
                for (var i = 0; i < name.Length; i++)
                    if (!char.IsLower(name[i]) &&
                        !char.IsUpper(name[i]) &&
                        name[i] != '_')
                        if ((i <= 0 || !char.IsDigit(name[i])))
                        {
                            b = false;
                            break;
                        }
                // 将这个变量加到顶级局部变量。
                if (b) locs.Add(iter);
            }
            // 写入局部变量。
            foreach (var iter in locs)
                if (iter?.Dat?.E == Enum_IValDataType.BYTE)
                    WriteLine("uint8_t {0};", iter.Name);
            // Declarations are grouped by type: all BYTE locals first, then WORD as int16_t, DWORD
            // as int32_t and FLOAT as float. Locals of any other data type, or with none, are not
            // declared.
            foreach (var iter in locs)
                if (iter?.Dat?.E == Enum_IValDataType.WORD)
                    WriteLine("int16_t {0};", iter.Name);
            foreach (var iter in locs)
                if (iter?.Dat?.E == Enum_IValDataType.DWORD)
                    WriteLine("int32_t {0};", iter.Name);
            foreach (var iter in locs)
                if (iter?.Dat?.E == Enum_IValDataType.FLOAT)
                    WriteLine("float {0};", iter.Name);
        }
        #endregion
        #region 静态方法
        #region C语言支持
        /// <summary>
        /// 获得一个C语言字符串表达式所对应的C变量名。
        /// </summary>
        /// <param name="str">字符串。</param>
        /// <returns>C变量名。</returns>
        public static string ToCConstStringVar(string str)
        {
            // Each character that is not an underscore, digit or cased letter becomes _uXXXX_ with
            // its UTF-16 code in four upper-case hex digits. Example: "a b" becomes
            // _const_string_a_u0020_b, and an empty string gives just the prefix.
            var ret = new StringBuilder();
            ret.Append("_const_string_");
            foreach (var iter in str)
                if (iter == '_' || char.IsDigit(iter) || char.IsLower(iter) || char.IsUpper(iter))
                    ret.Append(iter);
                else
                    ret.Append($"_u{(ushort)iter:X4}_");
            return ret.ToString();
        }
        /// <summary>
        /// 将一个字符串输入表达式转换为可以写入C程序中的字符串输入表达式。
        /// </summary>
        /// <param name="str">字符串。</param>
        /// <returns>可写入的字符串输入表达式。</returns>
        public static string ToCConstStringInput(string str)
        {
            // Only double quotes and backslashes are escaped; newlines and other control
            // characters pass through unchanged. Example: a"b\c becomes a\"b\\c.
            var ret = new StringBuilder();
            foreach (var iter in str)
            {
                if (iter == '"')
                    ret.Append("\\\"");
                else if (iter == '\\')
                    ret.Append("\\\\");
                else
                    ret.Append(iter);
            }
            return ret.ToString();
        }
        #endregion
        #endregion
        #endregion
    }
}
