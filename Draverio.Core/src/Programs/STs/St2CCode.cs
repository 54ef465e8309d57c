/*
 * Translates a parsed Structured Text program into C source text and streams every piece through
 * the injected ICCodeBuilder. Build on a core writes the function header, unpacks arguments when
 * needed, declares block variables, and passes each statement to the statement overload. That
 * overload recurses into nested bodies and into the expression overload. The expression overload
 * reports through iscall whether an assignment target was written as an opening write call, so the
 * caller can append the value and a closing parenthesis instead of " = ". The simulating flag,
 * fixed at construction, picks simulator or final access forms throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Compile;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Values;

namespace Draverio.Core.Programs.STs
{
    public class St2CCode : ISt2CCode, IDisposable
    {
        /// <summary>
        /// Every Build overload appends to this builder in call order, so the generated C is
        /// exactly the concatenation of the calls made. Dispose sets it to null.
        /// </summary>
        private ICCodeBuilder writer = null;

        /// <summary>
        /// When true, variables and ladder units use their ToCSimu* forms and the function header
        /// always comes from the ladder. When false, they use the ToCFinal* forms.
        /// </summary>
        private bool simulating = false;

        public St2CCode(ICCodeBuilder _writer, bool _simulating)
        {
            writer = _writer;

            simulating = _simulating;
        }
        /// <summary>
        /// Only drops the builder reference and does not dispose the builder itself. A later Build
        /// call then fails with a NullReferenceException when it writes through the null field.
        /// </summary>
        public void Dispose()
        {
            writer = null;
        }

        /// <summary>
        /// Writes one complete C function for a core. Only an ISt gets a header line; any other
        /// core gets just the braced body. Block variables are declared at the top of the body so
        /// that every statement written after them can use their names.
        /// </summary>
        public void Build(IStCore st)
        {
            if (st is ISt)
            {
                ISt st2 = (ISt)st;
                bool blockargctx = false;

                // The packed (enable, arg_ptr, obj_ptr) signature is used only for a non-simulated
                // build on a CPU whose Tranditional flag is false. Otherwise the ladder writes its
                // own header text and no arguments are unpacked.
                if (!simulating && !App.MC.Pro.Device.Cpu.Tranditional)
                {
                    writer.WriteLine("void {0}(uint8_t enable, void* arg_ptr, void* obj_ptr)", st2.Lad.CName);
                    blockargctx = true;
                }
                else
                {
                    writer.WriteLine(st2.Lad.ToCFunctionHeader());
                    blockargctx = false;
                }

                // Each ladder argument is read out of the arg_ptr buffer at the byte offset its
                // argument context gives it. An argument of C type T at offset 4 yields "T name =
                // *((T*)(arg_ptr + 4));".
                if (blockargctx)
                {
                    foreach (KeyValuePair<ILadArgVal, int> ofst in App.DAS.GetArgContext(st2.Lad).Offsets)
                    {
                        ILadArgVal av = ofst.Key;
                        int offset = ofst.Value;
                        writer.WriteLine("{0} {1} = *(({0}*)(arg_ptr + {2}));", av.ToCType(), av.ToCFuncNameRaw(), offset);
                    }
                }
            }

            writer.WriteLine("{");
            // BuildDeclear writes nothing for variables bound to a ladder argument, because those
            // names come from the argument unpacking above.
            if (st is IStCoreWithBlockVariables)
            {
                foreach (IStBlockVariable bv in ((IStCoreWithBlockVariables)st).BlockVariables)
                {
                    BuildDeclear(bv);
                }
            }

            foreach (IStObject obj in st.Objects)
            {
                Build(obj);
            }

            writer.WriteLine("}");
        }

        /// <summary>
        /// Writes one statement. An expression becomes an expression statement ending in a
        /// semicolon. IF, REPEAT, WHILE, FOR and CASE become their C counterparts, and each body is
        /// passed back to this method, so nesting has no fixed depth limit. An object of any other
        /// kind writes nothing.
        /// </summary>
        public void Build(IStObject obj)
        {
            if (obj is IStExpr)
            {
                IStExpr expr = (IStExpr)obj;
                bool iscall = false;
                // The statement is built in read mode. An Assign node switches its own target into
                // write mode, so the iscall returned here is not needed.
                Build(expr, false, out iscall);
                writer.WriteLine(";");
            }
            else if (obj is IStIf)
            {
                IStIf ifl = (IStIf)obj;
                // The cases form an if / else if chain. A case whose condition is not an IStExpr
                // gets no "if": as a later case it becomes a plain "else" block, and as the first
                // case it becomes a bare, unconditional block.
                for (int i = 0; i < ifl.Count; i++)
                {
                    IStIfCase ifc = ifl[i];

                    if (i > 0)
                    {
                        writer.Write("else ");
                    }


                    if (ifc.Condition is IStExpr)
                    {
                        bool iscall = false;
                        IStExpr expr = (IStExpr)ifc.Condition;
                        writer.Write("if (");
                        Build(expr, false, out iscall);
                        writer.Write(") ");
                    }

                    writer.WriteLine("{");
                    for (int j = 0; j < ifc.Count; j++)
                    {
                        IStObject sob = ifc[j];
                        Build(sob);
                    }
                    writer.WriteLine("}");
                }
            }
            else if (obj is IStRepeat)
            {
                IStRepeat rp = (IStRepeat)obj;
                // REPEAT ... UNTIL runs its body at least once and stops once the condition is
                // true, so it maps to do/while on the negated condition. A missing condition gives
                // !(1), and the body runs exactly once.
                writer.WriteLine("do {");
                for (int i = 0; i < rp.Count; i++)
                {
                    IStObject sob = rp[i];
                    Build(sob);
                }
                writer.Write("} while (!(");
                if (rp.Condition is IStExpr)
                {
                    bool iscall = false;
                    IStExpr expr = (IStExpr)rp.Condition;
                    Build(expr, false, out iscall);
                }
                else
                {
                    writer.Write("1");
                }
                writer.WriteLine("));");
            }
            else if (obj is IStWhile)
            {
                IStWhile wh = (IStWhile)obj;
                // A missing condition is written as while (0), so the body never runs.
                writer.Write("while (");
                if (wh.Condition is IStExpr)
                {
                    bool iscall = false;
                    IStExpr expr = (IStExpr)wh.Condition;
                    Build(expr, false, out iscall);
                }
                else
                {
                    writer.Write("0");
                }
                writer.WriteLine(") {");
                for (int i = 0; i < wh.Count; i++)
                {
                    IStObject sob = wh[i];
                    Build(sob);
                }
                writer.WriteLine("}");
            }
            else if (obj is IStFor)
            {
                IStFor fl = (IStFor)obj;
                // FOR maps to a C header "init; test; step". With a plain iterator, "FOR i := 1 TO
                // 10 BY 2" becomes "for (i = 1;i <= 10;i += 2) {". If the iterator is written
                // through a call, the init and step assign through that call instead of using = or
                // +=.
                writer.Write("for (");
                // The init clause is written only when both the iterator and the start exist;
                // otherwise it is left empty.
                if (fl.Iterator is IStExpr && fl.Start is IStExpr)
                {
                    bool iscall = false;
                    bool iscall2 = false;
                    IStExpr iter = (IStExpr)fl.Iterator;
                    IStExpr start = (IStExpr)fl.Start;
                    // In write mode the iterator text is either a plain lvalue, which is followed
                    // by " = ", or the opener of a write call. In the second case the start value
                    // becomes the call's last argument and the call is closed here.
                    Build(iter, true, out iscall);
                    if (!iscall)
                    {
                        writer.Write(" = ");
                    }
                    Build(start, false, out iscall2);
                    if (iscall)
                    {
                        writer.Write(")");
                    }
                }
                writer.Write(";");

                // Both bounds are inclusive, as ST bounds are: <= when counting up and >= for
                // DOWNTO. If the end is missing the test is empty, and C treats an empty for test
                // as true.
                if (fl.Iterator is IStExpr && fl.End is IStExpr)
                {
                    bool iscall = false;
                    IStExpr iter = (IStExpr)fl.Iterator;
                    IStExpr end = (IStExpr)fl.End;

                    Build(iter, false, out iscall);
                    if (fl.IsDownTo)
                    {
                        writer.Write(" >= ");
                    }
                    else
                    {
                        writer.Write(" <= ");
                    }
                    Build(end, false, out iscall);
                }
                writer.Write(";");

                // For a write-call iterator counting down by 2, the step is the write opener, then
                // the read form of the iterator, then " - 2)". For a plain iterator it is "i -=
                // 2". A missing step uses 1.
                if (fl.Iterator is IStExpr)
                {
                    bool iscall = false;
                    bool iscall2 = false;
                    IStExpr iter = (IStExpr)fl.Iterator;
                    Build(iter, true, out iscall);
                    if (iscall)
                    {
                        Build(iter, false, out iscall2);
                        if (fl.IsDownTo)
                        {
                            writer.Write(" - ");
                        }
                        else
                        {
                            writer.Write(" + ");
                        }
                        if (fl.Step is IStExpr)
                        {
                            Build((IStExpr)fl.Step, false, out iscall2);
                        }
                        else
                        {
                            writer.Write(" 1");
                        }
                        writer.Write(")");
                    }
                    else
                    {
                        if (fl.IsDownTo)
                        {
                            writer.Write(" -= ");
                        }
                        else
                        {
                            writer.Write(" += ");
                        }
                        if (fl.Step is IStExpr)
                        {
                            Build((IStExpr)fl.Step, false, out iscall2);
                        }
                        else
                        {
                            writer.Write(" 1");
                        }
                    }
                }
                writer.WriteLine(") {");

                for (int i = 0; i < fl.Count; i++)
                {
                    IStObject sob = fl[i];
                    Build(sob);
                }
                writer.WriteLine("}");
            }
            else if (obj is IStCase)
            {
                // CASE becomes a switch on the selector. Branches whose labels are all single
                // values get case labels. A branch with any range label is deferred to an if /
                // else if chain under default, because standard C case labels take single
                // constants. A branch with no labels is the ELSE branch.
                IStCase cs = (IStCase)obj;
                IStExpr initial = null;
                writer.Write("switch (");
                if (cs.EnterValue is IStExpr)
                {
                    initial = (IStExpr)cs.EnterValue;
                    bool iscall = false;
                    Build(initial, false, out iscall);
                }
                writer.WriteLine(") {");

                List<IStCaseOf> ranges = new List<IStCaseOf>();
                IStCaseOf defaultof = null;

                for (int i = 0; i < cs.Count; i++)
                {
                    IStCaseOf cof = cs[i];
                    // A branch with no conditions is treated as ELSE. If several exist, the last
                    // one wins because defaultof is overwritten each time.
                    if (cof.Conditions.Count() > 0)
                    {
                        bool isrange = false;
                        for (int j = 0; j < cof.Conditions.Count(); j++)
                        {
                            // A single Range label with at least two operands is enough to defer
                            // the whole branch. That branch's single-value labels are then also
                            // tested inside the deferred chain rather than as case labels.
                            IStExpr range = cof.Conditions[j] as IStExpr;
                            if (range != null && range.Oper?.E == Enum_StOper.Range && range.Count >= 2)
                            {
                                isrange = true;
                                break;
                            }
                        }

                        if (isrange)
                        {
                            ranges.Add(cof);
                            continue;
                        }
                        else
                        {
                            // Each label gets its own case line, so several labels share one body
                            // through C fall-through. A label that is not an IStExpr is written as
                            // "case 0".
                            for (int j = 0; j < cof.Conditions.Count(); j++)
                            {
                                bool iscall = false;
                                IStExpr expr = cof.Conditions[j] as IStExpr;
                                writer.Write("case ");
                                if (expr != null)
                                {
                                    Build(expr, false, out iscall);
                                }
                                else
                                {
                                    writer.Write("0");
                                }
                                writer.WriteLine(":");
                            }
                        }
                    }
                    else
                    {
                        defaultof = cof;
                        continue;
                    }

                    for (int j = 0; j < cof.Count; j++)
                    {
                        IStObject sob = cof[j];
                        Build(sob);
                    }

                    // Each case group ends with break, because one matched ST branch must not run
                    // into the next.
                    writer.WriteLine("break;");
                }

                // The default arm handles every value that no case label matched: first the range
                // branches in their source order, then the ELSE body.
                writer.WriteLine("default: ");

                bool elseanded = false;

                // The range chain is written only when the selector exists. Each label becomes an
                // OR term. For labels "1..5, 9" on selector x, the output is "if
                // ((((x)>=(1))&&((x)<=(5)))||(((x)==(9)))) {". The selector text is repeated in
                // every comparison.
                if (initial != null)
                {
                    foreach (IStCaseOf cof in ranges)
                    {
                        // hascondi stays true until the first label is written. It suppresses the
                        // leading "||", and if no label was an IStExpr it causes a "1" to be
                        // written so the if still has a condition.
                        bool hascondi = true;
                        if (elseanded)
                        {
                            writer.Write("else ");
                        }
                        writer.Write("if (");

                        for (int j = 0; j < cof.Conditions.Count; j++)
                        {
                            IStExpr expr = cof.Conditions[j] as IStExpr;
                            if (expr != null)
                            {
                                bool iscall = false;

                                if (!hascondi)
                                {
                                    writer.Write("||");
                                }

                                writer.Write("(");

                                if (expr.Oper != null && expr.Oper.E == Enum_StOper.Range && expr.Count >= 2 && expr[0] != null && expr[1] != null)
                                {
                                    writer.Write("((");
                                    Build(initial, false, out iscall);
                                    writer.Write(")>=(");
                                    Build(expr[0], false, out iscall);
                                    writer.Write("))&&((");
                                    Build(initial, false, out iscall);
                                    writer.Write(")<=(");
                                    Build(expr[1], false, out iscall);
                                    writer.Write("))");
                                }
                                else
                                {
                                    writer.Write("((");
                                    Build(initial, false, out iscall);
                                    writer.Write(")==(");
                                    Build(expr, false, out iscall);
                                    writer.Write("))");
                                }
                                writer.Write(")");

                                hascondi = false;
                            }
                        }

                        if (hascondi)
                        {
                            writer.Write("1");
                            hascondi = false;
                        }

                        writer.Write(") {\n");

                        for (int j = 0; j < cof.Count; j++)
                        {
                            IStObject sob = cof[j];
                            Build(sob);
                        }

                        writer.Write("}\n");

                        elseanded = true;
                    }
                }

                // The ELSE body comes last. After a range chain it becomes the final else block;
                // with no range branches it is written directly under default. With neither,
                // default holds only the break.
                if (defaultof != null)
                {
                    if (elseanded)
                    {
                        writer.Write("else {\n");
                    }
                    for (int j = 0; j < defaultof.Count; j++)
                    {
                        IStObject sob = defaultof[j];
                        Build(sob);
                    }
                    if (elseanded)
                    {
                        writer.Write("}\n");
                    }
                }

                writer.WriteLine("break;");

                writer.WriteLine("}");
            }



        }

        /// <summary>
        /// Writes one expression. assignto asks for the write form of a variable. iscall comes back
        /// true for a ladder unit call, and, in write mode, when the variable's write form opened a
        /// call. Assign and FOR use that flag to finish the call with the value and ")". Nodes are
        /// dispatched first on node type (constant, array literal, name, control word) and then on
        /// operator.
        /// </summary>
        public void Build(IStExpr expr, bool assignto, out bool iscall)
        {
            if (expr is IStConst)
            {
                IStConst cst = (IStConst)expr;
                iscall = false;
                // A boolean constant is normalized from its integer value: any positive value
                // becomes 1, and zero or a negative value becomes 0. Any other constant is written
                // as its source text.
                if (cst.Type?.DataType?.IsBoolean() == true)
                {
                    writer.Write(cst.GetInt() > 0 ? "1" : "0");
                }
                else
                {
                    writer.Write(cst.Text);
                }
            }
            else if (expr is IStConstArray)
            {
                // An array literal becomes a C brace initializer. Elements that are not
                // expressions are skipped without adding a comma.
                IStConstArray cstarr = (IStConstArray)expr;
                bool isfirst = true;
                iscall = false;
                writer.Write("{");
                foreach (IStObject sk in cstarr.Elements)
                {
                    if (sk is IStExpr)
                    {
                        if (!isfirst)
                        {
                            writer.Write(",");
                        }
                        Build((IStExpr)sk, false, out iscall);
                        isfirst = false;
                    }
                }
                writer.Write("}");
                iscall = false;
            }
            else if (expr is IStName)
            {
                IStName nm = (IStName)expr;
                // A variable bound to a ladder value uses that value's own C access text, chosen
                // by read or write mode and by simulating. Only the write forms can report a call.
                if (nm.DataContext is ILadVal)
                {
                    ILadVal val = (ILadVal)nm.DataContext;
                    if (assignto)
                    {
                        if (simulating)
                        {
                            writer.Write(val.ToCSimuWrite(out iscall));
                            return;
                        }
                        else
                        {
                            writer.Write(val.ToCFinalWrite(out iscall));
                            return;
                        }
                    }
                    else
                    {
                        iscall = false;
                        if (simulating)
                        {
                            writer.Write(val.ToCSimuRead());
                            return;
                        }
                        else
                        {
                            writer.Write(val.ToCFinalRead());
                            return;
                        }
                    }
                }
                else if (nm.DataContext is IStBlockVariable)
                {
                    IStBlockVariable bv = (IStBlockVariable)nm.DataContext;
                    iscall = false;
                    if (bv.LadderArg != null)
                    {
                        writer.Write(bv.LadderArg.ToCFuncName());
                        return;
                    }
                    else
                    {
                        writer.Write(nm.Text);
                        return;
                    }
                }
                else
                {
                    iscall = false;
                    writer.Write(nm.Text);
                }
            }
            else if (expr is IStControl)
            {
                IStControl ctrl = (IStControl)expr;
                iscall = false;

                // A control word writes a complete statement including its semicolon.
                // Build(IStObject) then adds another ";", which C accepts as an empty statement.
                // Any other control value writes nothing.
                switch (ctrl.E)
                {
                    case Enum_StControl.Return:
                        writer.WriteLine("return;");
                        return;
                    case Enum_StControl.Continue:
                        writer.WriteLine("continue;");
                        return;
                    case Enum_StControl.Break:
                        writer.WriteLine("break;");
                        return;
                }

            }
            else switch (expr.Oper?.E)
            {
                case Enum_StOper.Assign:
                    iscall = false;
                    // C "=" cannot assign strings or arrays, so both cases are redirected: strings
                    // to sprintf, arrays to memset or memcpy.
                    if (expr.Count >= 2 && expr[0]?.Type?.DataType?.IsString() == true && expr[1]?.Type?.DataType?.IsString() == true)
                    {
                        BuildStringAssignString(expr);
                        return;
                    }
                    if (expr.Count >= 2 && expr[0]?.Type?.DataType is IStDataTypeArray && expr[1]?.Type?.DataType is IStDataTypeArray)
                    {
                        BuildArrayAssignArray(expr);
                        return;
                    }
                    // In a plain assignment, the first operand is written as the target in write
                    // mode and every later operand follows it directly. "a := b" becomes "a = b"
                    // for an lvalue target, or the write opener, then b, then ")" for a write-call
                    // target.
                    for (int i = 0; i < expr.Count; i++)
                    {
                        IStExpr ch = expr[i];
                        if (i == 0)
                        {
                            Build(ch, true, out iscall);
                            if (!iscall)
                            {
                                writer.Write(" = ");
                            }
                        }
                        else
                        {
                            bool _ = false;
                            Build(ch, false, out _);
                        }
                    }
                    if (iscall)
                    {
                        writer.Write(")");
                    }
                    return;
                // For a ladder unit call, the enable operand, if there is a second operand, is
                // written between BeginWriteEnableExpr and EndWriteEnableExpr. The unit then
                // writes its own simulator or final call, and ClearEnableExpr runs afterwards. A
                // call whose context is not an ILadUnit writes nothing.
                case Enum_StOper.Call:
                    iscall = true;
                    if (expr.DataContext is ILadUnit)
                    {
                        ILadUnit udt = (ILadUnit)expr.DataContext;
                        bool _ = false;
                        writer.BeginWriteEnableExpr();
                        if (expr.Count > 1)
                        {
                            Build(expr[1], false, out _);
                        }
                        writer.EndWriteEnableExpr();
                        if (simulating)
                        {
                            udt.ToCSimu(writer);
                        }
                        else
                        {
                            udt.ToCFinal(writer);
                        }
                        writer.ClearEnableExpr();
                    }
                    return;
                // Element access writes the array base in parentheses followed by one flattened
                // subscript from BuildArrayVisit, such as "(a)[(i-1)*5+(j)]". An access with fewer
                // than two operands writes nothing.
                case Enum_StOper.MemberOfArray:
                    iscall = false;
                    if (expr.Count > 1)
                    {
                        writer.Write("(");
                        BuildArrayBase(expr[0]);
                        writer.Write(")");
                        BuildArrayVisit(expr);
                    }
                    return;
                // Each unary operator wraps its one operand in parentheses. Not maps to C's
                // logical "!", so a nonzero operand gives 0 and zero gives 1.
                case Enum_StOper.Neg:
                case Enum_StOper.Not:
                    iscall = false;

                    switch (expr.Oper.E)
                    {
                        case Enum_StOper.Neg:
                            writer.Write("-("); break;
                        case Enum_StOper.Not:
                            writer.Write("!("); break;
                    }
                    if (expr.Count > 0)
                    {
                        Build(expr[0], false, out iscall);
                    }
                    writer.Write(")");
                    return;
                // Every operand is parenthesized and joined by the mapped C operator, so three
                // operands of Add give "(a)+(b)+(c)" whatever C's precedence rules. And, Or and
                // Xor map to bitwise operators; And_Then and Or_Else map to short-circuit ones. An
                // operator not listed falls back to "+".
                default:
                    {
                        string opers = "+";
                        iscall = false;
                        switch (expr.Oper?.E)
                        {
                            case Enum_StOper.Add:
                                opers = "+";
                                break;
                            case Enum_StOper.Sub:
                                opers = "-";
                                break;
                            case Enum_StOper.Mul:
                                opers = "*";
                                break;
                            case Enum_StOper.Div:
                                opers = "/";
                                break;
                            case Enum_StOper.And:
                                opers = "&";
                                break;
                            case Enum_StOper.And_Then:
                                opers = "&&";
                                break;
                            case Enum_StOper.Or:
                                opers = "|";
                                break;
                            case Enum_StOper.Or_Else:
                                opers = "||";
                                break;
                            case Enum_StOper.Xor:
                                opers = "^";
                                break;
                            case Enum_StOper.Shl:
                                opers = "<<";
                                break;
                            case Enum_StOper.Shr:
                                opers = ">>";
                                break;
                            case Enum_StOper.Eq:
                                opers = "==";
                                break;
                            case Enum_StOper.Ne:
                                opers = "!=";
                                break;
                            case Enum_StOper.Le:
                                opers = "<=";
                                break;
                            case Enum_StOper.Ge:
                                opers = ">=";
                                break;
                            case Enum_StOper.Lt:
                                opers = "<";
                                break;
                            case Enum_StOper.Gt:
                                opers = ">";
                                break;
                        }
                        for (int i = 0; i < expr.Count; i++)
                        {
                            if (i > 0)
                            {
                                writer.Write(opers);
                            }
                            writer.Write("(");
                            Build(expr[i], false, out iscall);
                            writer.Write(")");
                        }
                    }
                    return;
            }
        }

        /// <summary>
        /// Turns a string assignment into a sprintf into the target buffer. For a concatenation
        /// (Add), constant string pieces are escaped into one format string. Each other piece with
        /// a supported type adds its conversion and becomes the next argument. Pieces with no type
        /// or an unsupported type are dropped. For "s := a + b", with a a DINT and b a STRING, the
        /// format is "%d%s" and the arguments are a and b.
        /// </summary>
        protected void BuildStringAssignString(IStExpr expr)
        {
            IStExpr left = expr[0];
            IStExpr right = expr[1];



            if (right.Oper?.E == Enum_StOper.Add)
            {
                StringBuilder fmt = new StringBuilder();
                List<IStExpr> args = new List<IStExpr>();
                for (int i = 0; i < right.Count; i++)
                {
                    IStExpr csr = right[i];
                    IStDataType dtype = csr?.Type?.DataType;

                    if (dtype != null)
                    {
                        if (dtype.IsString() && csr is IStConst)
                        {
                            IStConst cnst = (IStConst)(object)csr;
                            string format = GetSprintfFormat(cnst.ToString());
                            fmt.Append(format);
                        }
                        else
                        {
                            string csrfmt = null;
                            IStExpr csrarg = null;
                            if (GetSprintfFormatArg(csr, out csrfmt, out csrarg))
                            {
                                fmt.Append(csrfmt);
                                args.Add(csrarg);
                            }
                        }
                    }
                }

                writer.Write("sprintf(");
                BuildStringBase(left);
                writer.Write(",\"");
                writer.Write(fmt.ToString());
                writer.Write("\"");
                foreach (IStExpr arg in args)
                {
                    writer.Write(",");
                    bool _ = false;
                    Build(arg, false, out _);
                }
                writer.WriteLine(");");
            }
            else
            {
                string fmt = null;
                IStExpr arg = null;
                if (GetSprintfFormatArg(right, out fmt, out arg))
                {
                    writer.Write("sprintf(");
                    BuildStringBase(left);
                    writer.Write(",\"");
                    writer.Write(fmt);
                    writer.Write("\",");
                    bool _ = false;
                    Build(arg, false, out _);
                    writer.WriteLine(");");
                }
            }
        }
        /// <summary>
        /// Writes the target as a char pointer. A name with no fixed address is written as itself;
        /// any other target is written through BuildAddress.
        /// </summary>
        protected void BuildStringBase(IStExpr expr)
        {
            bool ctrl = false;
            writer.Write("(char*)(");
            if (expr is IStName && ((IStName)expr).Variable?.Core?.Address == null)
            {
                Build(expr, false, out ctrl);
            }
            else
            {
                BuildAddress(expr);
            }
            writer.Write(")");
        }
        /// <summary>
        /// Makes literal text usable inside a quoted C format string. A double quote gets a
        /// backslash, and "%" is doubled so sprintf prints it instead of starting a conversion;
        /// "50%" becomes "50%%". Other characters, backslashes included, pass through unchanged.
        /// </summary>
        protected string GetSprintfFormat(string text)
        {
            StringBuilder sb = new StringBuilder();

            foreach (char cx in text)
            {
                switch (cx)
                {
                    case '"':
                        sb.Append("\\\""); break;
                    case '%':
                        sb.Append("%%"); break;

                    default:
                        sb.Append(cx); break;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Chooses the sprintf conversion for an expression from its ST type name, compared after
        /// ToUpper. A call shaped like NAME_TO_STRING(x), with exactly two operands, is unwrapped
        /// so that x itself is formatted. Returns false, with both outputs null, when the type is
        /// missing or not in the table.
        /// </summary>
        protected bool GetSprintfFormatArg(IStExpr expr, out string fmt, out IStExpr va)
        {
            fmt = null;
            va = null;
            if (expr != null)
            {
                if (expr.Oper?.E == Enum_StOper.Call && expr.Count == 2 && expr[0] is IStName && ((IStName)expr[0]).Text.EndsWith("_TO_STRING", StringComparison.CurrentCultureIgnoreCase))
                {
                    return GetSprintfFormatArg(expr[1], out fmt, out va);
                }
            }

            IStDataType dtype = expr?.Type?.DataType;

            if (dtype == null) return false;

            // The length modifiers follow the IEC widths. The 8-bit SBYTE and BYTE use hh, the
            // 16-bit INT, UINT and WORD use h, and the 64-bit LINT, ULINT and LWORD use ll. A
            // float argument is promoted to double in a variadic call, so %f fits REAL.
            switch (dtype.Text.ToUpper())
            {
                case "CHAR":
                    fmt = "%c";
                    break;
                case "SBYTE":
                    fmt = "%hhd";
                    break;
                case "BYTE":
                    fmt = "%hhu";
                    break;
                case "INT":
                    fmt = "%hd";
                    break;
                case "UINT":
                case "WORD":
                    fmt = "%hu";
                    break;
                case "DINT":
                    fmt = "%d";
                    break;
                case "UDINT":
                case "DWORD":
                    fmt = "%u";
                    break;
                case "LINT":
                    fmt = "%lld";
                    break;
                case "ULINT":
                case "LWORD":
                    fmt = "%llu";
                    break;
                case "REAL":
                    fmt = "%f";
                    break;
                case "LREAL":
                    fmt = "%lf";
                    break;
                case "STRING":
                    fmt = "%s";
                    break;
            }

            if (string.IsNullOrEmpty(fmt)) return false;

            va = expr;

            return true;
        }


        /// <summary>
        /// Array assignment becomes a raw memory operation. The literal "[0]", one constant zero
        /// element, clears the target with memset over TotalElements times the element size. Any
        /// other source is copied with memcpy over the shorter element count times the target's
        /// element size. A 6-element source into a 10-element target with 4-byte elements copies
        /// "6*4" bytes. The element size defaults to 1 when the element type is null.
        /// </summary>
        protected void BuildArrayAssignArray(IStExpr expr)
        {
            IStDataTypeArray adty = (IStDataTypeArray)expr[0].Type.DataType;
            IStDataTypeArray bdty = (IStDataTypeArray)expr[1].Type.DataType;

            if (expr[1] is IStConstArray && ((IStConstArray)expr[1]).Elements.Count == 1 && ((IStConstArray)expr[1]).Elements[0] is IStConst && ((IStConst)((IStConstArray)expr[1]).Elements[0]).GetInt() == 0)
            {
                int length = adty.TotalElements;
                int offset = 1;
                if (adty.Of != null)
                {
                    offset = adty.Of.MemoryOccupied;
                }
                writer.Write("memset((void*)(");
                BuildArrayBase(expr[0]);
                writer.Write("),0");
                writer.WriteLine(",{0}*{1});", length, offset);
            }
            else
            {
                int alen = adty.TotalElements;
                int blen = bdty.TotalElements;
                int length = Math.Min(alen, blen);
                int offset = 1;
                if (adty.Of != null)
                {
                    offset = adty.Of.MemoryOccupied;
                }

                writer.Write("memcpy((void*)(");
                BuildArrayBase(expr[0]);
                writer.Write("),(void*)(");
                BuildArrayBase(expr[1]);
                writer.WriteLine("),{0}*{1});", length, offset);
            }
        }

        /// <summary>
        /// Writes an expression that locates an array's storage. In an ISt, a block variable bound
        /// to a ladder argument uses the argument's raw name. In an ISTB, a ladder argument has its
        /// address taken. A name with no fixed address is written as itself, and anything else has
        /// its address taken.
        /// </summary>
        protected void BuildArrayBase(IStExpr expr)
        {
            bool iscall = false;

            if (expr.Core is ISt && expr.DataContext is IStBlockVariable && ((IStBlockVariable)expr.DataContext).LadderArg != null)
            {
                writer.Write(((IStBlockVariable)expr.DataContext).LadderArg.ToCFuncNameRaw());
            }
            else if (expr.Core is ISTB && expr.DataContext is ILadVal && ((ILadVal)expr.DataContext).IsArgument)
            {
                BuildAddress(expr);
            }
            else if (expr is IStName && ((IStName)expr).Variable?.Core?.Address == null)
            {
                Build(expr, false, out iscall);
            }
            else
            {
                BuildAddress(expr);
            }
        }

        /// <summary>
        /// Flattens a multi-dimensional ST index into one row-major C subscript. Each index has its
        /// dimension's lower bound subtracted and is multiplied by the product of the sizes of the
        /// dimensions to its right. For "ARRAY[1..3, 0..4]" accessed as "a[i, j]", the
        /// right-to-left scan gives j offset 0 and multiplier 1, then i offset 1 and multiplier 5.
        /// The result is "[(i-1)*5+(j)]".
        /// </summary>
        public void BuildArrayVisit(IStExpr expr)
        {
            bool iscall = false;

            IStDataTypeArray arrty = null;

            if (expr.Count > 0)
            {
                arrty = expr[0]?.Type?.DataType as IStDataTypeArray;
            }
            if (arrty == null && expr.Count > 0 && expr[0] is IStName)
            {
                arrty = ((IStName)expr[0]).Variable?.Core?.DataType as IStDataTypeArray;
            }
            // Without a known array type, the subscript is "[0]" whatever the index operands are.
            if (arrty == null)
            {
                writer.Write("[0]");
                return;
            }

            int mul = 1;
            int ofst = 0;

            List<int> muls = new List<int>();
            List<int> ofsts = new List<int>();

            for (int i = arrty.Count - 1; i >= 0; i--)
            {
                IStDataTypeArrayRange arr = arrty[i];
                ofst = 0;
                // Non-constant bounds give offset 0 and leave the running multiplier unchanged, so
                // such a dimension counts as size 1 for the dimensions to its left.
                if (arr != null && arr.Min is IStConst)
                {
                    ofst = ((IStConst)arr.Min).GetInt();
                }
                ofsts.Add(ofst);
                muls.Add(mul);
                if (arr != null && arr.Min is IStConst && arr.Max is IStConst)
                {
                    IStConst cmin = (IStConst)arr.Min;
                    IStConst cmax = (IStConst)arr.Max;
                    mul = mul * (cmax.GetInt() - cmin.GetInt() + 1);
                }
            }

            ofsts.Reverse();
            muls.Reverse();

            writer.Write("[");
            for (int i = 1; i < expr.Count; i++)
            {
                ofst = 0;
                // Index operands beyond the declared dimensions use offset 0 and multiplier 1.
                if ((i - 1) < ofsts.Count)
                {
                    ofst = ofsts[i - 1];
                }

                mul = 1;
                if ((i - 1) < muls.Count)
                {
                    mul = muls[i - 1];
                }

                writer.Write("(");
                Build(expr[i], false, out iscall);
                if (ofst != 0)
                {
                    writer.Write("-{0}", ofst);
                }
                writer.Write(")");
                if (mul != 1)
                {
                    writer.Write("*{0}", mul);
                }
                if (i + 1 < expr.Count)
                {
                    writer.Write("+");
                }
            }
            writer.Write("]");
        }

        /// <summary>
        /// Wraps the read form of an expression in "&amp;( )", so x becomes "&amp;(x)".
        /// </summary>
        public void BuildAddress(IStExpr expr)
        {
            bool iscall = false;
            writer.Write("&(");
            Build(expr, false, out iscall);
            writer.Write(")");
        }

        /// <summary>
        /// Writes the declaration or initialization of one block variable. A variable with no core
        /// or type, or one bound to a ladder argument, produces nothing. A variable at a fixed
        /// address gets no declaration; only its initial value, if any, is stored at that address.
        /// An array becomes a sized C array, and any other variable becomes a scalar.
        /// </summary>
        public void BuildDeclear(IStBlockVariable bv)
        {
            if (bv.Core == null) return;
            if (bv.Core.DataType == null) return;
            if (bv.LadderArg != null) return;

            if (bv.Core.Address != null)
            {
                if (bv.Core.InitialValue?.Expr != null)
                {
                    // The store is found from the address base, the address offset and the data
                    // type. The write has the form "*((T*)(&base[index])) = value;", and if any
                    // lookup returns null, nothing is written.
                    IValSystem vs = App.VS;
                    IValBaseType vbt = vs.GetBase(bv.Core.Address.Base);
                    IValDataType vdt = vs.GetDataType(bv.Core.DataType);
                    IValInfo vi = null;
                    IValStore store = null;
                    if (vbt != null)
                    {
                        vi = vs.GetInfo(vbt, bv.Core.Address.Offset);
                    }
                    if (vi != null && vdt != null)
                    {
                        store = vi.GetStore(vi.Address, vdt);
                    }

                    if (store != null)
                    {
                        bool _ = false;

                        writer.Write("*(({0}*)(&{1}[{2}])) = ", bv.Core.DataType.ToCDataType(), store.ToCBase(), store.ToCIndex());
                        Build(bv.Core.InitialValue.Expr, false, out _);
                        writer.WriteLine(";");
                    }
                }
            }
            else if (bv.Core.DataType is IStDataTypeArray)
            {
                IStDataTypeArray dt = (IStDataTypeArray)bv.Core.DataType;
                int len = dt.TotalElements;
                if (dt.Of != null)
                {
                    // The length is the total element count across all dimensions, so
                    // "ARRAY[1..3,0..4]" gives 15. An initializer is written only if one is given.
                    // An array with no element type writes nothing.
                    writer.Write("{0} {1}[{2}]", dt.Of.ToCDataType(), bv.Name, len);
                    bool _ = false;
                    if (bv.Core.InitialValue?.Expr != null)
                    {
                        writer.Write(" = ");
                        Build(bv.Core.InitialValue.Expr, false, out _);
                    }
                    writer.WriteLine(";");
                }
            }
            else
            {
                // A scalar always gets an initializer, which is 0 when no initial value is given.
                writer.Write("{0} {1} = ", bv.Core.DataType.ToCDataType(), bv.Name);
                bool _ = false;
                if (bv.Core.InitialValue?.Expr != null)
                {
                    Build(bv.Core.InitialValue.Expr, false, out _);
                }
                else
                {
                    writer.Write("0");
                }
                writer.WriteLine(";");
            }
        }


    }
}
