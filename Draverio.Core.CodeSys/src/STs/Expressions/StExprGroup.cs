/*
 * Builds and checks compound Structured Text expressions: an operator over child expressions, a
 * member-access chain, an indexed access, a dereference, or a call written as NAME(args) to an
 * operator, a conversion, a time query, a function or a function block. SyntaxCheck checks the
 * children, resolves the group's type and reports errors. GenCNameAndOffset then turns the group
 * into C text in CName and COffset. It relies on the type and on the list of unbound call inputs
 * that the check left behind, so SyntaxCheck must run first. Checker errors reach the list through
 * Checker_Callback, which places them on the text spans held in the index and length fields, so
 * those fields are set before each checker call.
 */
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Core.CodeSys.Values;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.Core.CodeSys.STs.Expressions
{
    public class StExprGroup : StExpr
    {
        /// <summary>
        /// Child expressions in source order. For the NAME(args) form, element 0 is the callee or
        /// operator name and the arguments start at index 1. For member access, the chain runs left
        /// to right. For indexed access, element 0 is the base and each later element is one index.
        /// </summary>
        protected List<StExpr> items;

        /// <summary>
        /// Inputs and in-outs of the called unit that no named := argument binds, in the callee's
        /// variable order. SyntaxCheck fills this list, and GenCNameAndOffset pairs positional
        /// arguments with it by position.
        /// </summary>
        private List<ICsVar> callinvars;

        /// <summary>
        /// The list passed to the latest SyntaxCheck. Checker_Callback appends to it, because the
        /// event handler has no other way to reach the caller's list.
        /// </summary>
        private IList<IStError> errors;

        /// <summary>
        /// Start of the left-hand span that an error takes when the checker marks it IsLeft. For
        /// folded operands, this span grows to cover the operands seen so far.
        /// </summary>
        private int leftindex;

        private int leftlength;

        /// <summary>
        /// Start of the span of the operand most recently passed to the checker, used for errors
        /// not marked IsLeft.
        /// </summary>
        private int rightindex;

        private int rightlength;

        public StExprGroup()
            : base()
        {
            // Both lists start empty, so Count is 0 and IsEmpty returns true until children are
            // added.
            items = new List<StExpr>();
            callinvars = new List<ICsVar>();
        }

        /// <summary>
        /// Exposes the live list itself, so adding or removing through it changes Count, the
        /// indexer and every later check.
        /// </summary>
        public IList<StExpr> Items => items;

        public override int Count => items.Count();

        /// <summary>
        /// Returns null instead of throwing for an out-of-range id. For example, this[-1] and
        /// this[Count] both give null.
        /// </summary>
        public override IStExpr this[int id]
        {
            get
            {
                if (id < 0 || id >= Count)
                {
                    return default;
                }
                return items[id];
            }
        }

        /// <summary>
        /// Renders the group as ST-like text with every operand in parentheses. Unary plus and
        /// minus, ADR and dereference print only the first child, and print nothing when there are
        /// no children.
        /// </summary>
        public override string ToString()
        {
            StringBuilder buf = new StringBuilder();
            switch (oper?.E)
            {
                case Enum_StOper.POSITIVE:
                case Enum_StOper.NEGTIVE:
                    if (Count >= 1)
                    {
                        // Appending the operator object uses its ToString, so the sign text comes
                        // before the parenthesized operand.
                        buf.Append(oper);
                        buf.Append("(");
                        buf.Append(items[0]);
                        buf.Append(")");
                    }
                    break;
                case Enum_StOper.ADDRESS_OF:
                    if (Count >= 1)
                    {
                        buf.Append("ADR(");
                        buf.Append(items[0]);
                        buf.Append(")");
                    }
                    break;
                // Dereference is written postfix, so an operand p prints as (p)^.
                case Enum_StOper.POINTER_OF:
                    if (Count >= 1)
                    {
                        buf.Append("(");
                        buf.Append(items[0]);
                        buf.Append(")^");
                    }
                    break;
                // This case also covers a null operator. For example, operator text + with
                // children a and b gives (a)+(b), while a null operator adds nothing between the
                // parts, so f and x give (f)(x).
                default:
                    for (int ind = 0; ind < Count; ind++)
                    {
                        if (ind > 0)
                        {
                            buf.Append(oper);
                        }
                        buf.Append("(");
                        buf.Append(items[ind]);
                        buf.Append(")");
                    }
                    break;
            }

            return buf.ToString();
        }

        /// <summary>
        /// Returns true when there are no children or when every child reports itself empty. A
        /// group that nests only empty groups therefore also counts as empty.
        /// </summary>
        public override bool IsEmpty()
        {
            if (Count == 0) { return true; }
            if (items.FirstOrDefault(_item => !_item.IsEmpty()) == null) { return true; }
            return false;
        }

        /// <summary>
        /// A dereference is always writable. A member chain is writable when its last member is, so
        /// a.b follows b. An indexed access follows its base, item 0. Every other operator defers
        /// to the base class.
        /// </summary>
        public override bool IsWritable()
        {
            if (Oper?.E == Enum_StOper.POINTER_OF) { return true; }
            if (Oper?.E == Enum_StOper.ACCESS_COM_STRUCT) { return items.LastOrDefault().IsWritable(); }
            if (Oper?.E == Enum_StOper.ACCESS_BY_INDEX) { return items.FirstOrDefault().IsWritable(); }
            return base.IsWritable();
        }

        /// <summary>
        /// Checks the children and sets this.type according to the operator kind. Early returns
        /// leave the type as it was. The checker reports through Checker_Callback, which reads the
        /// span fields, so each branch sets leftindex, leftlength, rightindex and rightlength just
        /// before it calls the checker.
        /// </summary>
        public override void SyntaxCheck(IList<IStError> errors, IPou localpou)
        {
            base.SyntaxCheck(errors, localpou);

            StErrorChecker checker = new StErrorChecker();
            checker.Callback += Checker_Callback;
            // Saved for Checker_Callback, which fires during checker calls below and appends to
            // this list.
            this.errors = errors;

            try
            {
                // Each member is checked against the one before it, so in a.b.c the name b is
                // resolved against a and c against b. The group's type is the last member's type,
                // or null when there are no items.
                if (Oper?.E == Enum_StOper.ACCESS_COM_STRUCT)
                {
                    IStExpr old = null;
                    foreach (StExpr item in items)
                    {
                        item.SyntaxCheckRelatePrevious(errors, localpou, old);
                        old = item;
                    }
                    type = old?.Type as StType;
                }
                else if (Oper?.E == Enum_StOper.POINTER_OF)
                {
                    // Dereference takes exactly one operand. Counts below or above one are
                    // reported.
                    foreach (StExpr item in items)
                    {
                        item.SyntaxCheck(errors, localpou);
                    }
                    if (items.Count() < 1)
                    {
                        ReportError(errors, Enum_StError.AT_LEAST_TWO_OPERAND);
                    }
                    if (items.Count() > 1)
                    {
                        ReportError(errors, Enum_StError.OverArgument);
                    }
                    // Converters are treated as a list of type modifiers with the outermost last.
                    // Dereferencing removes a trailing pointer converter, so a pointer to X
                    // becomes X. When the last converter is not a pointer, the error is reported
                    // and the type is still set to the unchanged clone.
                    CsDataType newtype = items[0].Type?.DataType?.Clone() as CsDataType;
                    if (newtype != null)
                    {
                        if (newtype.Converters.LastOrDefault() is ICsDataTypePointer)
                        {
                            newtype.Converters.RemoveAt(newtype.Converters.Count() - 1);
                        }
                        else
                        {
                            ReportError(errors, Enum_StError.NEED_INT);
                        }
                        this.type = new StType(newtype);
                    }

                }
                else if (Oper?.E == Enum_StOper.UNDEFINED)
                {
                    foreach (StExpr item in items)
                    {
                        item.SyntaxCheck(errors, localpou);
                    }

                    // items[0] is the callee. If its type is unknown, the check stops without
                    // adding errors of its own.
                    IStExpr right = items[0];
                    if (right.Type == null) { return; }
                    if (right.Type.E != Enum_StType.TYPE && right.Type.E != Enum_StType.FUNCTION)
                    {
                        right.ReportError(errors, Enum_StError.BEFORE_SHOULD_BE_TYPE);
                        return;
                    }
                    // A TYPE-kind name that carries an operator type is an operator written in
                    // function form, such as ADR, an arithmetic operator, a conversion or a time
                    // query.
                    if (right.Type.E == Enum_StType.TYPE && right is StName)
                    {
                        StName name = (StName)right;
                        if (name.OperType is ICsOperatorType oper)
                        {
                            Enum_StOper type = oper.ConvertToStOperator();
                            // ADR takes exactly one argument. Its result type is the argument's
                            // type with a pointer converter appended, the reverse of the
                            // dereference branch.
                            if (type == Enum_StOper.ADDRESS_OF)
                            {
                                if (items.Count() < 2)
                                {
                                    ReportError(errors, Enum_StError.AT_LEAST_TWO_OPERAND);
                                    return;
                                }
                                if (items.Count() > 2)
                                {
                                    ReportError(errors, Enum_StError.OverArgument);
                                }
                                CsDataType newtype = items[1].Type?.DataType?.Clone() as CsDataType;
                                if (newtype != null)
                                {
                                    newtype.Converters.Add(new CsDataTypePointer());
                                    this.type = new StType(newtype);
                                }
                            }
                            else if (type != Enum_StOper.UNDEFINED)
                            {
                                StOper Oper = new StOper(type);
                                IStType old = null;
                                // Arguments start at index 1, so the needed item count is
                                // DefaultInputCount + 1. For example, an operator with
                                // DefaultInputCount 2 called with one argument has 2 items, fewer
                                // than 3. Extra arguments are allowed only when EnableInputExtend
                                // is set.
                                if (items.Count() < oper.DefaultInputCount + 1)
                                {
                                    ReportError(errors, Enum_StError.AT_LEAST_TWO_OPERAND);
                                }
                                if (!oper.EnableInputExtend && items.Count() > oper.DefaultInputCount + 1)
                                {
                                    ReportError(errors, Enum_StError.OverArgument);
                                }
                                // Folds argument types left to right through CheckOperatorMiddle,
                                // passing the argument's position ind - 1 and the type built so
                                // far. The left span runs from the first argument to the end of
                                // the current one. For example, arguments at text index 10 with
                                // length 1 and at index 14 with length 3 give a left span of index
                                // 10 and length 7. An argument with no type ends the check.
                                for (int ind = 1; ind < items.Count(); ind++)
                                {
                                    StExpr item = items[ind];
                                    if (item.Type == null) { return; }
                                    rightindex = item.TextIndex;
                                    rightlength = item.TextLength;
                                    old = checker.CheckOperatorMiddle(Oper, ind - 1, old, item.Type);
                                    if (ind == 1)
                                    {
                                        leftindex = rightindex;
                                    }
                                    leftlength = rightindex + rightlength - leftindex;
                                }
                                this.type = old as StType;
                            }
                            else if (oper.E == Enum_CsOperatorType.OPERTYPE_CONVERSION)
                            {
                                // A conversion takes one argument. The argument's type is checked
                                // for automatic conversion to ConvertFrom, and the result type is
                                // ConvertTo whatever that check reports. With no argument, no type
                                // is set.
                                ICsDataType fromtype = oper.ConvertFrom;
                                ICsDataType totype = oper.ConvertTo;
                                if (items.Count() < 2)
                                {
                                    ReportError(errors, Enum_StError.AT_LEAST_TWO_OPERAND);
                                }
                                if (items.Count() > 2)
                                {
                                    ReportError(errors, Enum_StError.OverArgument);
                                }
                                if (items.Count() > 1)
                                {
                                    StExpr from = items[1];
                                    if (from.Type == null) { return; }
                                    leftindex = rightindex = from.TextIndex;
                                    leftlength = rightlength = from.TextLength;
                                    checker.CheckAutoConversion(from.Type, fromtype);
                                    this.type = new StType(totype.Clone());
                                }
                            }
                            else if (oper.E == Enum_CsOperatorType.OPERTYPE_GETTIME)
                            {
                                // A time query is always typed TIME. Its arguments get only their
                                // own check.
                                ICsDataType gettype = new CsDataType(Enum_CsDataType.TIME);
                                this.type = new StType(gettype);
                            }
                        }
                    }
                    else if (right.Type.E == Enum_StType.FUNCTION || (right.Type.DataType.Block != null && right.Type.DataType.Block.E == Enum_Pou.FUNC_BLOCK))
                    {
                        IPou callpou = right.Type.DataType.Block;
                        // Records the called unit in the caller's Externs, at most once.
                        if (localpou != null && !localpou.Externs.Contains(callpou))
                        {
                            localpou.Externs.Add(callpou);
                        }

                        if (callpou != null)
                        {
                            // failvars collects unbound inputs. assignvars and retainvars hold the
                            // targets of name := value and name => target, so a repeated target
                            // can be detected.
                            List<ICsVar> failvars = new List<ICsVar>();
                            List<ICsVar> assignvars = new List<ICsVar>();
                            List<ICsVar> retainvars = new List<ICsVar>();
                            for (int ind = 1; ind < items.Count(); ind++)
                            {
                                StExpr item = items[ind];
                                // Only named arguments are handled in this pass. Positional ones
                                // are matched after the unbound inputs are known.
                                if (item.Oper?.E != Enum_StOper.ASSIGN && item.Oper?.E != Enum_StOper.CONCLUSION) { continue; }
                                StExprGroup sub = (StExprGroup)item;
                                if (sub.items.Count() < 2)
                                {
                                    ReportError(errors, Enum_StError.ASSIGN_SHOULD_BE_MORE_OPERAND);
                                    continue;
                                }
                                if (!(sub.items[0] is StName))
                                {
                                    sub.items[0].ReportError(errors, Enum_StError.ASSIGN_ID_INVALID);
                                    continue;
                                }
                                StName varname = sub.items[0] as StName;
                                if (!varname.CanBeVariable())
                                {
                                    varname.ReportError(errors, Enum_StError.ASSIGN_ID_INVALID);
                                    continue;
                                }
                                // Parameter names are matched against the callee's variables
                                // without regard to case, using current-culture comparison.
                                ICsVar var = callpou.Variables.FirstOrDefault(_var => _var.Name.Equals(varname.Text, StringComparison.CurrentCultureIgnoreCase));
                                if (var == null)
                                {
                                    varname.ReportError(errors, Enum_StError.UndefinedVariable);
                                    continue;
                                }
                                // Binds the name to the callee's variable, so GenCNameAndOffset
                                // can later locate it from the callee's base address.
                                varname.Variable = var;
                                varname.Type = new StType(var.DataType);
                                // name := value may target only INPUT or INOUT variables, each at
                                // most once.
                                if (item.Oper.E == Enum_StOper.ASSIGN)
                                {
                                    if (var.E != Enum_CsVar.INPUT && var.E != Enum_CsVar.INOUT)
                                    {
                                        varname.ReportError(errors, Enum_StError.CannotArgumentInput);
                                        continue;
                                    }
                                    if (assignvars.Contains(var))
                                    {
                                        varname.ReportError(errors, Enum_StError.REPEATED_INIT);
                                        continue;
                                    }
                                    assignvars.Add(var);
                                }
                                // name => target may take only OUTPUT or INOUT variables, each at
                                // most once.
                                if (item.Oper.E == Enum_StOper.CONCLUSION)
                                {
                                    if (var.E != Enum_CsVar.OUTPUT && var.E != Enum_CsVar.INOUT)
                                    {
                                        varname.ReportError(errors, Enum_StError.CannotArgumentOutput);
                                        continue;
                                    }
                                    if (retainvars.Contains(var))
                                    {
                                        varname.ReportError(errors, Enum_StError.REPEATED_RETAIN);
                                        continue;
                                    }
                                    retainvars.Add(var);
                                }


                                // Types the named argument. For := the value items are folded
                                // through MOVE as an assignment would be, and the result is then
                                // checked against the parameter. For => each target must be
                                // writable, and the parameter's type must convert to the target's
                                // type.
                                IStType temptype = null;
                                for (int ind2 = 1; ind2 < sub.items.Count(); ind2++)
                                {
                                    StOper Oper = new StOper(Enum_StOper.MOVE);
                                    StExpr item2 = sub.items[ind2];
                                    // A value with no type stops the folding, and temptype keeps
                                    // whatever it held so far.
                                    if (item2.Type == null) { break; }
                                    if (item.Oper.E == Enum_StOper.ASSIGN)
                                    {
                                        rightindex = item2.TextIndex;
                                        rightlength = item2.TextLength;
                                        temptype = checker.CheckOperatorMiddle(Oper, ind2 - 1, temptype, item2.Type);
                                        if (ind2 == 1)
                                        {
                                            leftindex = rightindex;
                                        }
                                        leftlength = rightindex + rightlength - leftindex;
                                    }
                                    if (item.Oper.E == Enum_StOper.CONCLUSION)
                                    {
                                        if (!item2.IsWritable())
                                        {
                                            item2.ReportError(errors, Enum_StError.CannotAssign);
                                            continue;
                                        }
                                        leftindex = item2.TextIndex;
                                        leftlength = item2.TextLength;
                                        rightindex = sub.items[0].TextIndex;
                                        rightlength = sub.items[0].TextLength;
                                        temptype = checker.CheckAutoConversion(sub.items[0].Type, item2.Type.DataType);
                                    }
                                }
                                // Moves the folded value span to the right side and puts the
                                // parameter name on the left, so conversion errors point at the
                                // value and the name respectively.
                                if (item.Oper.E == Enum_StOper.ASSIGN)
                                {
                                    rightindex = leftindex;
                                    rightlength = leftlength;
                                    leftindex = sub.items[0].TextIndex;
                                    leftlength = sub.items[0].TextLength;
                                    temptype = checker.CheckAutoConversion(temptype, sub.items[0].Type.DataType);
                                }


                                // The named argument node takes the checked type, which is null
                                // when no value item had a type.
                                item.Type = temptype as StType;
                            }

                            // Every INPUT or INOUT left unbound by name stays open for positional
                            // arguments, in the callee's variable order.
                            foreach (ICsVar csvar in callpou.Variables)
                            {
                                if (csvar.E == Enum_CsVar.INPUT || csvar.E == Enum_CsVar.INOUT)
                                {
                                    if (!assignvars.Contains(csvar))
                                    {
                                        failvars.Add(csvar);
                                    }
                                }
                            }
                            // Kept on the instance because GenCNameAndOffset pairs positional
                            // arguments with these same variables.
                            callinvars.Clear();
                            callinvars.AddRange(failvars);

                            {
                                // Positional arguments are paired in order with the unbound
                                // inputs. For a callee with inputs A, B and C and the call f(B :=
                                // 1, x, y), x goes to A and y goes to C. A third positional
                                // argument would report OverArgument and stop the pairing.
                                int counter = 0;
                                for (int ind = 1; ind < items.Count(); ind++)
                                {
                                    StExpr item = items[ind];
                                    if (item.Oper?.E == Enum_StOper.ASSIGN) { continue; }
                                    if (item.Oper?.E == Enum_StOper.CONCLUSION) { continue; }
                                    item.SyntaxCheck(errors, localpou);
                                    if (counter >= failvars.Count())
                                    {
                                        ReportError(errors, Enum_StError.OverArgument);
                                        break;
                                    }
                                    ICsVar failvar = failvars[counter];
                                    leftindex = rightindex = item.TextIndex;
                                    leftlength = rightlength = item.TextLength;
                                    checker.CheckAutoConversion(item.Type, failvar.DataType);
                                    ++counter;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // For all other operators, every child is checked before the group's own type
                    // is worked out.
                    foreach (StExpr item in items)
                    {
                        item.SyntaxCheck(errors, localpou);
                    }

                    // In a[i, j], a is item 0 and each later item is one index. The base must
                    // allow that many index levels, and every index with a known type must be an
                    // integer.
                    if (Oper?.E == Enum_StOper.ACCESS_BY_INDEX)
                    {
                        IStExpr left = items[0];
                        if (left.Type == null) { return; }
                        if (!left.Type.DataType.IsArrayWithVisitLevel(items.Count() - 1))
                        {
                            left.ReportError(errors, Enum_StError.CannotArray);
                            return;
                        }
                        for (int ind = 1; ind < items.Count(); ind++)
                        {
                            StExpr index = items[ind];
                            if (index.Type != null && !index.Type.DataType.IsInteger())
                            {
                                index.ReportError(errors, Enum_StError.NEED_INT);
                            }
                        }
                        // Each index removes one trailing converter. Once none is left, a further
                        // index yields BYTE, which matches the byte-wise string indexing in
                        // GenCNameAndOffset.
                        ICsDataType newtype = left.Type?.DataType?.Clone();
                        if (newtype != null)
                        {
                            for (int ind = 1; ind < items.Count(); ind++)
                            {
                                if (newtype.Converters.Count() == 0)
                                {
                                    newtype = new CsDataType(Enum_CsDataType.BYTE);
                                }
                                else
                                {
                                    newtype.Converters.RemoveAt(newtype.Converters.Count() - 1);
                                }
                            }
                            this.type = new StType(newtype);

                        }
                    }
                    else if (Oper?.E == Enum_StOper.POINTER_OF)
                    {
                        StExpr item = items[0];
                        this.leftindex = this.rightindex = item.TextIndex;
                        this.leftlength = this.rightlength = item.TextLength;
                        this.type = checker.CheckOperatorRight(Oper, item.Type) as StType;
                    }
                    else if (Oper?.E == Enum_StOper.POSITIVE || Oper?.E == Enum_StOper.NEGTIVE)
                    {
                        StExpr item = items[0];
                        this.leftindex = this.rightindex = item.TextIndex;
                        this.leftlength = this.rightlength = item.TextLength;
                        this.type = checker.CheckOperatorLeft(Oper, item.Type) as StType;
                    }
                    else
                    {
                        // Binary and longer operator chains fold every item through
                        // CheckOperatorMiddle, starting at position 0. From the second operand on,
                        // the left span starts at that operand and extends to the end of the
                        // current one. An operand with no type ends the check.
                        IStType tempType = null;
                        for (int ind = 0; ind < items.Count(); ind++)
                        {
                            StExpr item = items[ind];
                            if (item.Type == null) { return; }
                            rightindex = item.TextIndex;
                            rightlength = item.TextLength;
                            tempType = checker.CheckOperatorMiddle(Oper, ind, tempType, item.Type);
                            if (ind == 1)
                            {
                                leftindex = rightindex;
                            }
                            leftlength = rightindex + rightlength - leftindex;
                        }
                        this.type = tempType as StType;
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // Unsubscribes on every exit path, including the early returns above.
                checker.Callback -= Checker_Callback;
            }
        }

        /// <summary>
        /// Builds the C text for the group. Addressable values are given as a base name in CName
        /// plus a byte offset in COffset. Computed values are given as a full expression with
        /// COffset 0. This method uses Type and callinvars from the last SyntaxCheck, and for named
        /// call arguments it overwrites the children's CName and Type.
        /// </summary>
        public override void GenCNameAndOffset(IPou localpou)
        {
            switch (Oper?.E)
            {
                case Enum_StOper.ACCESS_COM_STRUCT:
                    {
                        // Starts from the first item's base and offset, and lets
                        // TransformCNameAndOffset advance them through each named member. Items
                        // that are not names are skipped.
                        StExpr sub1 = items[0];
                        sub1.GenCNameAndOffset(localpou);
                        string cname = sub1.CName;
                        int coffset = sub1.COffset;
                        for (int ind = 1; ind < items.Count(); ind++)
                        {
                            StExpr sub2 = items[ind];
                            if (sub2 is StName)
                            {
                                TransformCNameAndOffset((sub2 as StName).Variable, ref cname, ref coffset, localpou, false);
                            }
                        }
                        CName = cname;
                        COffset = coffset;
                        // An EXPR-kind result is turned from a base and offset into a typed
                        // dereference. For example, base p, offset 8 and C type T give
                        // *((T*)(p+8)), and the offset is then folded in as 0.
                        if (Type?.E == Enum_StType.EXPR)
                        {
                            CName = string.Format("*(({0}*)({1}+{2}))", type.DataType.ToCType(), CName, COffset);
                            COffset = 0;
                        }
                    }
                    break;
                case Enum_StOper.POINTER_OF:
                    {
                        StExpr sub1 = items[0];
                        sub1.GenCNameAndOffset(localpou);
                        CName = sub1.CName;
                        COffset = sub1.COffset;
                        // Same conversion as for member access: the operand's base and offset
                        // become a typed dereference when the result is of EXPR kind.
                        if (Type?.E == Enum_StType.EXPR)
                        {
                            CName = string.Format("*(({0}*)({1}+{2}))", type.DataType.ToCType(), CName, COffset);
                            COffset = 0;
                        }
                    }
                    break;
                case Enum_StOper.UNDEFINED:
                    {
                        IStExpr left = items[0];
                        // Every item, the callee included, gets its C text first, because the call
                        // text is assembled from those parts.
                        foreach (StExpr sub in items)
                        {
                            sub.GenCNameAndOffset(localpou);
                        }
                        if (left?.Type?.E == Enum_StType.TYPE && left is StName)
                        {
                            StName name = (StName)left;
                            if (name.OperType is ICsOperatorType oper)
                            {
                                Enum_StOper type = oper.ConvertToStOperator();
                                // An operator in function form reuses the generic operator output
                                // over items 1 to Count-1. For example, operator text + with
                                // arguments a and b gives (a)+(b).
                                if (type != Enum_StOper.UNDEFINED)
                                {
                                    StOper Oper = new StOper(type);
                                    GenCNameAsOperator(Oper, 1, items.Count() - 1);
                                }
                                else if (oper.E == Enum_CsOperatorType.OPERTYPE_CONVERSION)
                                {
                                    ICsDataType fromtype = oper.ConvertFrom;
                                    ICsDataType totype = oper.ConvertTo;
                                    if (items.Count() > 1)
                                    {
                                        StExpr from = items[1];
                                        // A conversion becomes a C cast of the single argument,
                                        // giving ((T)(x)) for target C type T.
                                        CName = string.Format("(({0})({1}))", totype.ToCType(), from.ToCExpr());
                                        COffset = 0;
                                    }
                                }
                                else if (oper.E == Enum_CsOperatorType.OPERTYPE_GETTIME)
                                {
                                    // The time query is emitted as a fixed C name with no offset.
                                    CName = "_defined_gettime";
                                    COffset = 0;
                                }
                            }
                            // Every TYPE-kind callee ends here, whatever its operator kind, so it
                            // never reaches the call code below.
                            break;
                        }
                        // A call is emitted as one C comma expression. Its parts run in this
                        // order: named and positional input assignments, the instance push, the
                        // stack reservation, the call, the release, the pop, the output copies,
                        // and for functions the read of the return value. The value of a comma
                        // expression is its last part.
                        if (left?.Type?.E == Enum_StType.FUNCTION || left.Type.DataType.Block?.E == Enum_Pou.FUNC_BLOCK)
                        {
                            IPou callpou = left.Type.DataType.Block;
                            if (callpou != null)
                            {
                                StringBuilder argsbuf = new StringBuilder();
                                // The type starts as VOID and is replaced only when a function's
                                // return variable is found.
                                type = new StType(Enum_StType.VOID, new CsDataType(Enum_CsDataType.VOID));


                                for (int ind2 = 1; ind2 < items.Count(); ind2++)
                                {
                                    StExpr item2 = items[ind2];
                                    // Reset for each argument, so every parameter is located from
                                    // the callee's own base and not from the previous parameter's
                                    // position.
                                    String outputcname = left.CName;
                                    int outputoffset = left.COffset;
                                    if (item2.Oper?.E != Enum_StOper.ASSIGN && item2.Oper?.E != Enum_StOper.CONCLUSION)
                                    {
                                        continue;
                                    }
                                    var sub = (StExprGroup)item2;
                                    if (sub.Count < 0) { continue; }
                                    if (!(sub.items[0] is StName)) { continue; }
                                    var name = sub.items[0] as StName;
                                    if (name.Variable == null) { continue; }
                                    // The parameter's location is derived from the callee's base
                                    // and offset. The argument node then becomes an EXPR of the
                                    // parameter's type whose CName is the assignment text, built
                                    // by ToCAssign on the parameter for := and on the target for
                                    // =>.
                                    TransformCNameAndOffset(name.Variable, ref outputcname, ref outputoffset, localpou, true);
                                    name.CName = outputcname;
                                    name.COffset = outputoffset;
                                    name.Type = new StType(name.Variable.DataType.Clone());
                                    item2.Type = name.Type.Clone() as StType;
                                    item2.Type.E = Enum_StType.EXPR;
                                    if (item2.Oper.E == Enum_StOper.ASSIGN)
                                    {
                                        item2.CName = name.ToCAssign(sub.items[1]);
                                    }
                                    else
                                    {
                                        item2.CName = sub.items[1].ToCAssign(name);
                                    }
                                }

                                // Walks the arguments again in source order. It keeps :=
                                // assignments and pairs each positional argument with the next
                                // entry of callinvars. Extra positional arguments are dropped
                                // here, since SyntaxCheck has already reported them.
                                int counter = 0;
                                for (int ind2 = 1; ind2 < items.Count(); ind2++)
                                {
                                    StExpr item2 = items[ind2];
                                    String outputcname = left.CName;
                                    int outputoffset = left.COffset;
                                    if (item2.Oper?.E == Enum_StOper.CONCLUSION) { continue; }
                                    if (item2.Oper?.E == Enum_StOper.ASSIGN)
                                    {
                                        if (argsbuf.Length > 0) { argsbuf.Append(","); }
                                        argsbuf.Append(item2.ToCExpr());
                                    }
                                    else
                                    {
                                        if (counter >= callinvars.Count()) { continue; }
                                        ICsVar var = callinvars[counter++];
                                        TransformCNameAndOffset(var, ref outputcname, ref outputoffset, localpou, true);
                                        StName name = new StName();
                                        name.CName = outputcname;
                                        name.COffset = outputoffset;
                                        name.Type = new StType(var.DataType.Clone());
                                        // An EXPR-kind parameter type turns the computed base and
                                        // offset into a typed dereference, as in the member access
                                        // case.
                                        if (name.Type.E == Enum_StType.EXPR)
                                        {
                                            name.CName = string.Format("*(({0}*)({1}+{2}))", name.Type.DataType.ToCType(), name.CName, name.COffset);
                                            name.COffset = 0;
                                        }
                                        if (argsbuf.Length > 0) { argsbuf.Append(","); }
                                        argsbuf.Append(name.ToCAssign(item2));
                                    }
                                }

                                // Climbs Parent to the outermost unit. If that unit is a function
                                // block, the instance address is pushed on blockstack before the
                                // call and popped after it.
                                IPou proprietary = callpou;
                                while (proprietary.Parent != null) { proprietary = proprietary.Parent; }
                                if (proprietary.E == Enum_Pou.FUNC_BLOCK)
                                {
                                    if (argsbuf.Length > 0) { argsbuf.Append(","); }
                                    argsbuf.Append("blockstack[blockstacktop++]=((void*)(");
                                    argsbuf.Append(left.ToCExpr());
                                    argsbuf.Append("))");
                                }
                                // The caller's frame size is added to localstacktop before the
                                // call and subtracted after it. This puts the callee's stack area
                                // above the caller's for the length of the call.
                                if (localpou != null && localpou.StackOccupied > 0)
                                {
                                    if (argsbuf.Length > 0) { argsbuf.Append(","); }
                                    argsbuf.Append(string.Format("localstacktop+={0}", localpou.StackOccupied));
                                }
                                if (argsbuf.Length > 0) { argsbuf.Append(","); }
                                argsbuf.Append(left.CName);
                                argsbuf.Append("()");
                                if (localpou != null && localpou.StackOccupied > 0)
                                {
                                    if (argsbuf.Length > 0) { argsbuf.Append(","); }
                                    argsbuf.Append(string.Format("localstacktop-={0}", localpou.StackOccupied));
                                }
                                if (proprietary.E == Enum_Pou.FUNC_BLOCK)
                                {
                                    if (argsbuf.Length > 0) { argsbuf.Append(","); }
                                    argsbuf.Append("blockstacktop--");
                                }
                                // Output copies come after the call and the stack release, so they
                                // read the values the callee has just written.
                                for (int ind = 1; ind < items.Count(); ind++)
                                {
                                    StExpr item = items[ind];
                                    if (item.Oper?.E == Enum_StOper.CONCLUSION)
                                    {
                                        if (argsbuf.Length > 0) { argsbuf.Append(","); }
                                        argsbuf.Append(item.ToCExpr());
                                    }
                                }

                                // For a function, the variable with the function's name holds the
                                // result. It is read after localstacktop has been restored, so its
                                // offset is shifted by the caller's frame size. For example,
                                // StackOccupied 16 and MemoryOffset 4 give
                                // *((T*)(localstack+localstacktop+20)).
                                if (callpou.E == Enum_Pou.FUNC)
                                {
                                    ICsVar returnvar = callpou.Variables.FirstOrDefault(_var => _var.Name.Equals(callpou.Name));
                                    if (returnvar != null)
                                    {
                                        int memoryoffset = returnvar.MemoryOffset;
                                        if (localpou != null)
                                        {
                                            memoryoffset += localpou.StackOccupied;
                                        }
                                        if (argsbuf.Length > 0) { argsbuf.Append(","); }
                                        argsbuf.Append(string.Format("*(({0}*)(localstack+localstacktop+{1}))", returnvar.DataType.ToCType(), memoryoffset));
                                        this.type = new StType(returnvar.DataType);
                                    }
                                }

                                // The whole call is parenthesized as one C expression, with
                                // COffset 0 because it is a value and not a base and offset pair.
                                CName = string.Format("({0})", argsbuf);
                                COffset = 0;
                            }
                        }
                    }
                    break;
                default:
                    {
                        // Ordinary operators and indexed access. Children get their C text first,
                        // and nothing is produced without a type from SyntaxCheck.
                        foreach (StExpr sub in items) { sub.GenCNameAndOffset(localpou); }
                        if (Type == null) { return; }
                        if (Oper?.E == Enum_StOper.ACCESS_BY_INDEX)
                        {
                            StExpr left = items[0];
                            if (left.Type == null) { return; }
                            // The flat byte offset follows a Horner scheme over the dimension
                            // lengths, (max-min+1). For int a[0..2,0..3] and a[i,j] the output is
                            // a+((((i)-(0)))*4+((j)-(0)))*4. Each index has its lower bound subtracted.
                            List<ICsDataTypeArray> lens = new List<ICsDataTypeArray>();
                            // Removes one array converter per index, starting from the outermost.
                            // A STRING level is treated as a byte array with bounds 0 to
                            // StringCapacity-1, so indexing a string of capacity 80 uses bounds
                            // 0..79 and the size of BYTE.
                            ICsDataType subtype = left.Type.DataType.Clone();
                            StringBuilder log = new StringBuilder();
                            for (int ind = 1; ind < items.Count(); ind++)
                            {
                                if (subtype.Converters.LastOrDefault() is ICsDataTypeArray)
                                {
                                    lens.Add(subtype.Converters.LastOrDefault() as ICsDataTypeArray);
                                    subtype.Converters.RemoveAt(subtype.Converters.Count() - 1);
                                }
                                else if (subtype.E == Enum_CsDataType.STRING)
                                {
                                    ICsDataTypeArray tempisnull = new CsDataTypeArray()
                                    {
                                        Min = 0,
                                        Max = subtype.StringCapacity - 1
                                    };
                                    lens.Add(tempisnull);
                                    subtype = new CsDataType(Enum_CsDataType.BYTE);
                                }
                            }
                            for (int ind = 1; ind < items.Count(); ind++)
                            {
                                log.Append("(");
                            }
                            for (int ind = 1; ind < items.Count(); ind++)
                            {
                                StExpr item = items[ind];
                                ICsDataTypeArray array = lens[ind - 1];
                                if (ind > 1)
                                {

                                    log.Append(")*");
                                    log.Append(array.Max - array.Min + 1);
                                    log.Append("+");
                                }
                                log.Append(string.Format("(({0})-({1}))", item.ToCExpr(), array.Min));
                            }
                            log.Append(")*");
                            // The Horner sum counts elements, so it is scaled by the element's
                            // byte size.
                            log.Append(subtype.MemoryOccupied);
                            // CName becomes a pointer expression, the base plus the byte offset.
                            // For an EXPR-kind result, it is dereferenced as the element's C type.
                            CName = string.Format("{0}+{1}", left.ToCExpr(), log);
                            COffset = 0;
                            if (Type?.E == Enum_StType.EXPR)
                            {
                                CName = string.Format("*(({0}*)({1}))", subtype.ToCType(), CName);
                            }
                        }
                        else
                        {
                            // All items take part, starting from index 0.
                            GenCNameAsOperator(Oper, 0, Count);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Writes CName for oper applied to items start to start+count-1, always with COffset 0.
        /// Unary and dereference forms read only items[start]. Struct, function block and array
        /// moves read items[start] and items[start+1]. When oper or the group's type is null, CName
        /// is left unchanged.
        /// </summary>
        public virtual void GenCNameAsOperator(IStOper oper, int start, int count)
        {
            if (oper == null) { return; }
            if (type == null) { return; }
            // The operator's C text is looked up with the result data type, so the same operator
            // can give different text for different types.
            String opername = oper.ToCOper(type.DataType);
            if (oper != null && oper.E == Enum_StOper.ADDRESS_OF)
            {
                StExpr item = items[start];
                // ADR of an operand that is already of ADDRESS kind is emitted unchanged. Any
                // other operand is wrapped as &(x).
                if (item.Type?.E == Enum_StType.ADDRESS)
                {
                    CName = item.ToCExpr();
                    COffset = 0;
                }
                else
                {
                    CName = string.Format("&({0})", item.ToCExpr());
                    COffset = 0;
                }
            }
            else if (oper != null && oper.E == Enum_StOper.POINTER_OF)
            {
                // Casts to a pointer to the pointed-to type and dereferences it. For a pointer to
                // T with C text p, the result is *((T*)(p)). A non-pointer operand leaves CName
                // unchanged.
                StExpr item = items[start];
                if (item.Type == null) { return; }
                ICsDataType newtype = item.Type.DataType.Clone();
                if (!newtype.IsPointer()) { return; }
                newtype.Converters.RemoveAt(newtype.Converters.Count() - 1);
                CName = string.Format("*(({0}*)({1}))", newtype.ToCType(), item.ToCExpr());
                COffset = 0;
            }
            else if (oper != null && oper.E == Enum_StOper.POSITIVE || oper != null && oper.E == Enum_StOper.NEGTIVE)
            {
                StExpr item = items[start];
                CName = string.Format("{0}({1})", opername, item.ToCExpr());
                COffset = 0;
            }
            else if (oper != null && oper.E == Enum_StOper.MOVE && type.DataType.IsStruct())
            {
                IPou block = type.DataType.Block;
                StExpr arg1 = items[start];
                StExpr arg2 = items[start + 1];
                CName = string.Format("_cs_copy_struct({0},{1},{2},{3},{4},{5},{6})",
                    arg1.CName, arg1.COffset,
                    arg2.CName, arg2.COffset,
                    block.MemoryOccupied,
                    block.PersistantOccupied,
                    block.RetainOccupied);
                COffset = 0;
            }
            else if (oper != null && oper.E == Enum_StOper.MOVE && type.DataType.IsFunctionBlock())
            {
                IPou block = type.DataType.Block;
                StExpr arg1 = items[start];
                StExpr arg2 = items[start + 1];
                CName = string.Format("_cs_copy_fblock({0},{1},{2},{3},{4},{5},{6})",
                    arg1.CName, arg1.COffset,
                    arg2.CName, arg2.COffset,
                    block.MemoryOccupied,
                    block.PersistantOccupied,
                    block.RetainOccupied);
                COffset = 0;
            }
            else if (oper != null && oper.E == Enum_StOper.MOVE && type.DataType.IsArray())
            {
                StExpr arg1 = items[start];
                StExpr arg2 = items[start + 1];
                List<ICsDataTypeArray> lens = new List<ICsDataTypeArray>();
                ICsDataType subtype = type.DataType.Clone();

                // This loop runs at least up to items.Count and on until no array converter is left.
                // The extra passes change nothing once the converters run out and the element is not a string.
                for (int ind = 1; ind < items.Count() || subtype.Converters.LastOrDefault() is ICsDataTypeArray; ind++)
                {
                    if (subtype.Converters.LastOrDefault() is ICsDataTypeArray)
                    {
                        lens.Add(subtype.Converters.LastOrDefault() as ICsDataTypeArray);
                        subtype.Converters.RemoveAt(subtype.Converters.Count() - 1);
                    }
                    else if (subtype.E == Enum_CsDataType.STRING)
                    {
                        ICsDataTypeArray tempisnull = new CsDataTypeArray()
                        {
                            Min = 0,
                            Max = subtype.StringCapacity - 1
                        };
                        lens.Add(tempisnull);
                        subtype = new CsDataType(Enum_CsDataType.BYTE);
                    }
                }

                // The element count is the whole array size divided by one element's size. For
                // example, 240 bytes of 24-byte structs give 10.
                if (subtype.IsStruct())
                {
                    IPou block = subtype.Block;
                    CName = string.Format("_cs_copyarray_struct({0},{1},{2},{3},{4},{5},{6},{7})",
                        arg1.CName, arg1.COffset,
                        arg2.CName, arg2.COffset,
                        type.DataType.MemoryOccupied / block.MemoryOccupied,
                        block.MemoryOccupied,
                        block.PersistantOccupied,
                        block.RetainOccupied);
                    COffset = 0;
                }
                else if (subtype.IsFunctionBlock())
                {
                    IPou block = subtype.Block;
                    CName = string.Format("_cs_copyarray_fblock({0},{1},{2},{3},{4},{5},{6},{7})",
                        arg1.CName, arg1.COffset,
                        arg2.CName, arg2.COffset,
                        type.DataType.MemoryOccupied / block.MemoryOccupied,
                        block.MemoryOccupied,
                        block.PersistantOccupied,
                        block.RetainOccupied);
                    COffset = 0;
                }
                else
                {
                    // For other element types, only the total array size in bytes is passed along
                    // with the two base and offset pairs.
                    CName = string.Format("_cs_copyarray({0},{1},{2},{3},{4},{5})",
                        arg1.CName, arg1.COffset,
                        arg2.CName, arg2.COffset,
                        type.DataType.MemoryOccupied,
                        1);
                    COffset = 0;
                }
            }
            else
            {
                // Generic form: each operand goes in parentheses, joined by the operator text. For
                // example, operator text * with operands a, b and c gives (a)*(b)*(c). A count of
                // 0 gives an empty CName.
                StringBuilder log = new StringBuilder();
                for (int ind = start; ind < start + count; ind++)
                {
                    StExpr item = items[ind];
                    if (ind > start)
                    {
                        log.Append(opername);
                    }
                    log.Append("(");
                    log.Append(item.ToCExpr());
                    log.Append(")");
                }
                CName = log.ToString();
                COffset = 0;
            }
        }

        /// <summary>
        /// Turns a checker event into an StError. The error takes the left span when IsLeft is set
        /// and the right span otherwise, and is appended to the list saved by the current
        /// SyntaxCheck.
        /// </summary>
        private void Checker_Callback(object sender, StErrorCheckerCallbackErrorEventArgs e)
        {
            StError error = new StError(e.EnumError);
            if (e.IsLeft)
            {
                error.Index = leftindex;
                error.Length = leftlength;
            }
            else
            {
                error.Index = rightindex;
                error.Length = rightlength;
            }
            errors.Add(error);
        }
    }

}
