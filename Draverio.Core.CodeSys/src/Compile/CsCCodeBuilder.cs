/*
 * Generates C source text into a StreamWriter while compiling a program unit, and tracks how
 * deeply blocks are nested and what a virtual value stack holds. Enter records a level context and
 * writes the opening of an if, while, else, call or conversion block. Leave removes that context
 * and writes the matching closer. WriteLine follows each newline with one tab per open level. The
 * stack methods hand slot bookkeeping to the local context in Ltx and write assignments to
 * generated _stack_N, _mstack_N and _stmsg_N variables. Ltx and Gtx are used without null checks,
 * so they must be assigned before any stack, signal or global method runs.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using Draverio.Common;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Compile;
using Draverio.Common.Compile.CodeSys;

namespace Draverio.Core.CodeSys.Compile
{
    /// <summary>
    /// Dispose only closes the writer, so a using block over the builder also closes the stream it
    /// was given.
    /// </summary>
    public class CsCCodeBuilder : ICsCCodeBuilder, IDisposable
    {
        /// <summary>
        /// Starts with no open levels and simulation off. Gtx and Ltx stay null until the caller
        /// sets them.
        /// </summary>
        public CsCCodeBuilder(IPou _pou, StreamWriter _sw)
        {
            sw = _sw;
            pou = _pou;
            issimu = false;
            lvctxs = new List<CsCLevelContext>();
        }

        public void Dispose()
        {
            Close();
        }

        private StreamWriter sw;

        /// <summary>
        /// Holds one entry per block opened by Enter and not yet closed by Leave. Its count is the
        /// indentation depth.
        /// </summary>
        private List<CsCLevelContext> lvctxs;

        private IPou pou;

        public IPou Pou
        {
            get { return pou; }
        }

        private bool issimu;

        public bool IsSimu
        {
            get { return issimu; }
            set { issimu = value; }
        }

        CsCGlobalContext gtx;

        public CsCGlobalContext Gtx
        {
            get { return gtx; }
            set { gtx = value; }
        }
        ICsCGlobalContext ICsCCodeBuilder.Gtx
        {
            get { return Gtx; }
            // The cast throws InvalidCastException when a different ICsGlobalContext
            // implementation is assigned through the interface. The same applies to Ltx below.
            set { Gtx = (CsCGlobalContext)value; }
        }

        CsCLocalContext ltx;

        public CsCLocalContext Ltx
        {
            get { return ltx; }
            set { ltx = value; }
        }
        ICsCLocalContext ICsCCodeBuilder.Ltx
        {
            get { return Ltx; }
            set { Ltx = (CsCLocalContext)value; }
        }

        public int Level
        {
            get { return lvctxs.Count(); }
        }

        /// <summary>
        /// After Close, Write and WriteLine do nothing because of the null-conditional calls.
        /// </summary>
        public void Close()
        {
            sw?.Close();
            sw = null;
        }

        public void Write(string format, params object[] args)
        {
            sw?.Write(format, args);
        }

        /// <summary>
        /// The tabs are written after the newline, so they indent the line that comes next. The
        /// closing brace written by Leave therefore sits on a line that was indented at the inner
        /// depth.
        /// </summary>
        public void WriteLine(string format, params object[] args)
        {
            sw?.WriteLine(format, args);
            sw?.Write(new string('\t', Level));
        }

        public void WriteLine()
        {
            sw?.WriteLine();
            sw?.Write(new string('\t', Level));
        }

        public void If(string _cond, string _stmt)
        {
            WriteLine("if ({0}) {1};", _cond, _stmt);
        }

        /// <summary>
        /// The context is added before the opening text is written, so the line after it is
        /// indented one level deeper. ICMain writes only "{" and does not place _text. ICBeforeMain
        /// opens a level without writing anything, yet Leave still writes "}" for it. For
        /// ICConversionParam, _text passes through the format overload with no arguments, so any
        /// brace in it must be doubled.
        /// </summary>
        public void Enter(Enum_ICLevelContext _e, string _text)
        {
            var c = new CsCLevelContext(_e);

            lvctxs.Add(c);

            switch (_e)
            {
                case Enum_ICLevelContext.ICBlock:
                    {
                        WriteLine("if ({0}) {{", _text);
                        break;
                    }
                case Enum_ICLevelContext.ICLoop:
                    {
                        WriteLine("while ({0}) {{", _text);
                        break;
                    }
                case Enum_ICLevelContext.ICMain:
                    {
                        WriteLine("{{", _text);
                        break;
                    }
                case Enum_ICLevelContext.ICBeforeMain:
                    {
                        break;
                    }
                case Enum_ICLevelContext.ICCallParam:
                    {
                        WriteLine("{0} {{", _text);
                        break;
                    }
                case Enum_ICLevelContext.ICElseBlock:
                    {
                        WriteLine("else {{");
                        break;
                    }
                case Enum_ICLevelContext.ICElseIfBlock:
                    {
                        WriteLine("else if ({0}) {{", _text);
                        break;
                    }
                case Enum_ICLevelContext.ICConversionParam:
                    {
                        WriteLine(_text);
                        break;
                    }
            }
        }

        /// <summary>
        /// The condition and the block opener share one line, for example "if (a) while (b) {".
        /// </summary>
        public void EnterIf(string _cond, Enum_ICLevelContext _e, string _text)
        {
            Write("if ({0}) ", _cond);
            Enter(_e, _text);
        }

        /// <summary>
        /// Calling it with no open level is a no-op. A conversion level is closed with ");" and
        /// every other kind with "}".
        /// </summary>
        public void Leave()
        {
            var c = lvctxs.LastOrDefault();

            if (c == null)
                return;

            lvctxs.RemoveAt(lvctxs.Count() - 1);

            if(c.E == Enum_ICLevelContext.ICConversionParam)
            {
                WriteLine(");");
            }
            else
            {
                WriteLine("}}");
            }
        }

        /// <summary>
        /// Writes the call without a terminator. For example, CallPart("f", 1, "x") writes
        /// "f(1,x)". Each piece goes through the format overload, so braces inside names or
        /// arguments must be doubled.
        /// </summary>
        public void CallPart(string name, params object[] args)
        {
            bool first = true;

            Write(name);
            Write("(");

            foreach (object i in args)
            {
                if (!first)
                    Write(",");

                Write(i.ToString());

                first = false;
            }

            Write(")");
        }

        public void Call(string name, params object[] args)
        {
            CallPart(name, args);
            WriteLine(";");
        }

        public void CallIf(string cond, string name, params object[] args)
        {
            Write("if ({0}) ", cond);
            Call(name, args);
        }

        public void Set(string name, string expr)
        {
            WriteLine("{0} = {1};", name, expr);
        }

        public void SetIf(string cond, string name, string expr)
        {
            // No space follows the closing parenthesis, so the output reads "if (c)x = y;".
            Write("if ({0})", cond);
            Set(name, expr);
        }

        /// <summary>
        /// Targets that are not IPouArg produce no output.
        /// </summary>
        public void Action(object target, ICValueAction action)
        {
            if(target is IPouArg)
            {
                _Action((IPouArg)target, action);
            }
        }

        public void ActionIf(string cond, object target, ICValueAction action)
        {
            Write("if ({0}) {{ ", cond);
            Action(target, action);
            WriteLine(" }}");
        }

        protected void _Action(IPouArg val, ICValueAction action)
        {
        }

        /// <summary>
        /// A type wider than 4 bytes advances the index by two, and with HasRoute each new slot's
        /// flag is cleared. For example, pushing an 8-byte type at index 3 writes "_stmsg_3 = 0;"
        /// and "_stmsg_4 = 0;".
        /// </summary>
        public string StackPush(ICsDataType datatype)
        {
            int oid = ltx.StackIndex;
            string str = ltx.StackPush(datatype);
            int nid = ltx.StackIndex;

            if(ltx.HasRoute)
            {
                for (int i = oid; i < nid; i++)
                    WriteLine("_stmsg_{0} = 0;", i);
            }

            return str;
        }

        public string StackPush(ICsDataType datatype, Enum_StlLogicType backaction)
        {
            int oid = ltx.StackIndex;
            string str = ltx.StackPush(datatype, backaction);
            int nid = ltx.StackIndex;

            if (ltx.HasRoute)
            {
                for (int i = oid; i < nid; i++)
                    WriteLine("_stmsg_{0} = 0;", i);
            }

            return str;
        }

        public void StackWrite(string writevalue)
        {
            WriteLine("{0} = ({1});", ltx.GetStackTop(), writevalue);
        }

        public void StackRead(string readvalue)
        {
            WriteLine("{0} = ({1});", readvalue, ltx.GetStackTop());
        }

        /// <summary>
        /// The old top expression is captured before the pop so it can be copied into the new slot,
        /// and the C assignment performs the conversion. When the type already compares equal,
        /// nothing is written and the current top is returned.
        /// </summary>
        public string StackConversion(ICsDataType newdatatype)
        {
            string str = GetStackTop();

            if ((ltx.GetStackTopDataType()).CompareTo(newdatatype) == 0)
                return str;

            StackPop();
            StackPush(newdatatype, Enum_StlLogicType.STLAN);
            StackWrite(str);

            return GetStackTop();
        }

        /// <summary>
        /// Rewrites the top in place as the operator applied to its own value. A null operator
        /// writes nothing.
        /// </summary>
        public void StackOperator(IStOper stoper)
        {
            if (stoper == null)
                return;

            string str = ltx.GetStackTop();
            string oper = stoper.ToCOper();

            StackWrite($"{oper}{str}");
        }

        /// <summary>
        /// A null operator, a null type or an empty operand makes this a no-op. An integer top is
        /// widened to a real operand or a larger integer operand, and a real top is widened to a
        /// larger real. For a pointer, the operand is scaled by the size of the pointee type, found
        /// by dropping the last converter. With operator O on a pointer whose pointee is 4 bytes,
        /// the top p becomes "p O (v)*4".
        /// </summary>
        public void StackOperator(IStOper stoper, ICsDataType operdatatype, string opervalue)
        {
            if (stoper == null)
                return;

            if (operdatatype == null)
                return;

            if (string.IsNullOrEmpty(opervalue))
                return;

            string str = ltx.GetStackTop();
            string msg = ltx.GetStackTopMsg();
            var type = ltx.GetStackTopDataType();
            string oper = stoper.ToCOper();

            // The route flag is updated from the values before the AND, so it must be written
            // before StackWrite changes the top.
            if (type.IsBoolean() && stoper.E == Enum_StOper.STAnd && ltx.HasRoute)
            {
                WriteLine("{0} = ({0}&&!(!{1}&&{2}));", msg, str, opervalue);
            }

            if (type.IsInteger())
            {
                if (operdatatype.IsReal())
                {
                    str = StackConversion(operdatatype);
                }
                else if (operdatatype.IsInteger() && operdatatype.MemoryOccupied > type.MemoryOccupied)
                {
                    str = StackConversion(operdatatype);
                }
            }

            if (type.IsReal() && operdatatype.IsReal() && operdatatype.MemoryOccupied > type.MemoryOccupied)
            {
                str = StackConversion(operdatatype);
            }

            if (type.IsPointer())
            {
                var newype = type.Clone();

                newype.Converters.RemoveAt(newype.Converters.Count() - 1);

                StackWrite($"{str}{oper}({opervalue})*{newype.MemoryOccupied}");
            }
            else
            {
                StackWrite($"{str}{oper}({opervalue})");
            }
        }

        public string StackPop()
        {
            return ltx.StackPop();
        }

        public string GetStackTop()
        {
            return ltx.GetStackTop();
        }

        public string MStackPush(ICsDataType datatype)
        {
            return ltx.MStackPush(datatype);
        }

        public string MStackPop()
        {
            return ltx.MStackPop();
        }

        public string GetMStackTop()
        {
            return ltx.GetMStackTop();
        }

        /// <summary>
        /// For example, with BitIndex 10 and delta 2 this returns "_global[12]". GetGlobalWord
        /// forms "_global16[...]" from WordIndex in the same way.
        /// </summary>
        public string GetGlobalBit(int delta)
        {
            return $"_global[{gtx.BitIndex + delta}]";
        }

        public string GetGlobalWord(int delta)
        {
            return $"_global16[{gtx.WordIndex + delta}]";
        }

        /// <summary>
        /// Pops the top and folds it into the new top. With HasRoute, a set flag on the popped slot
        /// makes its value win, and the flags are ORed together. Integers are combined with a
        /// bitwise AND. For mixed types nothing is written, but the pop has already happened. The
        /// lines are written to sw directly, so they get no indentation.
        /// </summary>
        public void StackAndBack()
        {
            string s0 = ltx.GetStackTop();
            string m0 = ltx.GetStackTopMsg();
            var d0 = ltx.GetStackTopDataType();

            ltx.StackPop();

            string s1 = ltx.GetStackTop();
            string m1 = ltx.GetStackTopMsg();
            var d1 = ltx.GetStackTopDataType();

            if(d1.IsBoolean() && d0.IsBoolean())
            {
                if(ltx.HasRoute)
                {
                    sw.WriteLine($"{s1} = ({m0} ? {s0} : ({s1}&&{s0}));");
                    sw.WriteLine($"{m1} = ({m1}||{m0});");
                }
                else
                {
                    sw.WriteLine($"{s1} = ({s1}&&{s0});");
                }
            }
            else if(d1.IsInteger() && d0.IsInteger())
            {
                sw.WriteLine($"{s1} = ({s1}&{s0});");
            }
        }

        /// <summary>
        /// The OR counterpart of StackAndBack. With HasRoute, _signal carries the popped slot's
        /// flag into the three updates of the remaining slot's flag, which is ORed from three
        /// cases. The result is written first, so those flag lines already read the ORed value of
        /// s1.
        /// </summary>
        public void StackOrBack()
        {
            string s0 = ltx.GetStackTop();
            string m0 = ltx.GetStackTopMsg();
            var d0 = ltx.GetStackTopDataType();

            ltx.StackPop();

            string s1 = ltx.GetStackTop();
            string m1 = ltx.GetStackTopMsg();
            var d1 = ltx.GetStackTopDataType();

            if (d1.IsBoolean() && d0.IsBoolean())
            {
                sw.WriteLine($"{s1} = ({s1}||{s0});");

                if (ltx.HasRoute)
                {
                    sw.WriteLine($"_signal = {m0};");
                    sw.WriteLine($"{m1} = ({m1}||({s1}&&_signal));");
                    sw.WriteLine($"{m1} = ({m1}||({s0}&&{m0}));");
                    sw.WriteLine($"{m1} = ({m1}||(!{s1}&&_signal&&!{s0}&&{m0}));");
                }
            }
            else if (d1.IsInteger() && d0.IsInteger())
            {
                sw.WriteLine($"{s1} = ({s1}|{s0});");
            }
        }

        public void StackBack(IStOper oper)
        {
        }

        /// <summary>
        /// Copies the main-stack top onto the memory stack with the same type. The main stack is
        /// left unchanged.
        /// </summary>
        public void MStackPush()
        {
            var t = ltx.GetStackTopDataType();
            string v = ltx.GetStackTop();
            string x = ltx.MStackPush(t);

            sw.WriteLine($"{x} = {v};");
        }

        /// <summary>
        /// Replaces the main-stack top with the memory-stack top and its type. The memory stack is
        /// not popped.
        /// </summary>
        public void MStackRepair()
        {
            var t = ltx.GetMStackTopDataType();
            string v = ltx.GetMStackTop();

            ltx.StackPop();

            string x = ltx.StackPush(t);

            sw.WriteLine($"{x} = {v};");
        }

        /// <summary>
        /// Every call writes into the same _signal variable, so a value returned earlier is
        /// overwritten by the next call.
        /// </summary>
        public string GetSignal()
        {
            WriteLine("_signal = ({0});", ltx.GetSignal());

            return "_signal";
        }

        /// <summary>
        /// Declares every slot as uint32_t, and values of other types are reached through pointer
        /// casts. The counts come from the local context's StackCount and MStackCount, not from the
        /// current indexes.
        /// </summary>
        public void WriteLocal(IPou pou)
        {
            for (int i = 0; i < ltx.StackCount; i++)
                WriteLine("uint32_t _stack_{0};", i);

            for (int i = 0; i < ltx.MStackCount; i++)
                WriteLine("uint32_t _mstack_{0};", i);

            if (ltx.HasRoute)
            {
                for (int i = 0; i < ltx.StackCount; i++)
                    WriteLine("uint8_t _stmsg_{0};", i);
            }

            WriteLine("uint8_t _signal;");
        }
    }
}
