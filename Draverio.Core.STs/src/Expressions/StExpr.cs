/*
 * Models structured-text expressions as a tree: StExpr is a childless leaf by default, and
 * StExprGroup holds an operator plus ordered child expressions. SyntaxCheck visits the children
 * first, then derives the group's type from the operator: assignment chains take the last item's
 * type, dereference unwraps a pointer, indexing walks array, pointer or string levels, and other
 * operators fold the child types through an StErrorChecker. While a check runs, the group keeps
 * the caller's error list and the current text spans in fields so the checker's callback can place
 * each error, and it clears them afterwards. For call-like groups (oper In), the first child's
 * name is used to recognise type converters or inline methods.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STs;
using Draverio.Core.STs.Variables;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.Core.STs.Expressions
{
    /// <summary>
    /// Base expression node with Count 0 and a null indexer, so it behaves as a leaf until a
    /// subclass supplies children.
    /// </summary>
    public class StExpr : StObject, IStExpr
    {
        protected StOper oper;
        /// <summary>
        /// Result type of the expression; StExprGroup sets it while checking and leaves it null
        /// when no type can be derived.
        /// </summary>
        protected StType type;

        public StExpr(IStCore _core) : base(_core)
        {
        }

        public StOper Oper { get => oper; set => oper = value; }
        /// <summary>
        /// The setter casts to StOper, so assigning any other IStOper implementation throws
        /// InvalidCastException.
        /// </summary>
        IStOper IStExpr.Oper { get => Oper; set => Oper = (StOper)value; }

        public StType Type { get => type; set => type = value; }
        IStType IStExpr.Type { get => Type; set => Type = (StType)value; }

        public virtual int Count => 0;

        public virtual IStExpr this[int id] => null;

        /// <summary>
        /// Used by assignment chains: the first item (no previous) gets an ordinary SyntaxCheck,
        /// but in this base any later item is rejected with UnknownExprProhibitRelation unless a
        /// subclass overrides this.
        /// </summary>
        public virtual void SyntaxCheckRelatePrevious(IList<IStError> errors, IStExtraChecker extrachecker, IStExpr previous)
        {
            if (previous == null)
            {
                SyntaxCheck(errors, extrachecker);
                return;
            }
            ReportError(errors, Enum_StError.UnknownExprProhibitRelation);
        }

        public virtual bool IsEmpty()
        {
            return false;
        }

        public virtual bool IsWritable()
        {
            return false;
        }

        /// <summary>
        /// For a call whose first child is a name such as INT_TO_REAL, splits at the first "_to_"
        /// (case-insensitive) into "INT" and "REAL" and resolves both; returns true only when both
        /// resolve, and on false either out value may still be set.
        /// </summary>
        public virtual bool IsConverter(out IStDataType src, out IStDataType dst)
        {
            src = null;
            dst = null;
            if (oper?.E != Enum_StOper.In)
                return false;
            if (Count < 1)
                return false;
            if (!(this[0] is IStName name))
                return false;

            int indexto = name.Text.IndexOf("_to_", StringComparison.CurrentCultureIgnoreCase);
            if (indexto < 0)
                return false;

            src = GetConverterDataType(name.Text.Substring(0, indexto));
            // Adding 4 skips the "_to_" separator itself.
            dst = GetConverterDataType(name.Text.Substring(indexto + 4));

            if (src == null)
                return false;
            if (dst == null)
                return false;

            return true;
        }

        public virtual bool IsInlineMethod(out IStInlineMethod method)
        {
            method = null;
            if (oper?.E != Enum_StOper.In)
                return false;
            if (Count < 1)
                return false;
            if (!(this[0] is IStName name))
                return false;

            // The name is lowercased before a case-sensitive parse, so it matches only enum
            // members whose names are written in lowercase.
            if (!Enum.TryParse(name.Text.ToLower(), out Enum_StInlineMethod e))
                return false;
            method = new StInlineMethod(e);
            return true;
        }

        /// <summary>
        /// "DT" is expanded to DATE_AND_TIME and TIME is accepted directly; any other word is
        /// uppercased and kept only if it is a base type, otherwise null is returned so IsConverter
        /// fails.
        /// </summary>
        protected IStDataType GetConverterDataType(string word)
        {
            switch (word.ToUpper())
            {
                case "DT":
                    return new StDataType(core) { Text = "DATE_AND_TIME" };
                case "TIME":
                    return new StDataType(core) { Text = "TIME" };
            }

            StDataType type = new StDataType(core);
            type.Text = word.ToUpper();
            if (!type.IsBaseType())
                return null;
            return type;
        }

        /// <summary>
        /// For a call expression, reads the argument at child position KeyId + 2 (for example
        /// this[2] when KeyId is 0); if the key parameter is a conversion kind and that argument is
        /// a string constant, the unit type is resolved by that string, otherwise the input is
        /// returned unchanged.
        /// </summary>
        public ILadUnitType GetReal(ILadUnitType unittype)
        {
            if (unittype == null)
                return null;

            if (Oper?.E != Enum_StOper.In)
                return unittype;

            // Both indexes are bounds-checked so neither the unit type's entry nor this group's
            // child can go out of range.
            if (unittype.KeyId >= 0 && unittype.KeyId < unittype.Count &&
                unittype.KeyId + 2 < Count && this[unittype.KeyId + 2] is IStConst text)
                switch (unittype[unittype.KeyId]?.Ex)
                {
                    case Enum_ILadValTypeEx.ConvertBy:
                    case Enum_ILadValTypeEx.ConvertTo:
                    case Enum_ILadValTypeEx.ConvertToBy:
                        if (text.Type?.DataType?.IsString() == true)
                        {
                            string name = text.GetString();
                            var type = unittype.GetReal(name);
                            if (type != null)
                            {
                                return type;
                            }
                        }
                        break;
                }
            return unittype;
        }
    }

    /// <summary>
    /// Operator node whose meaning comes from Oper and whose operands are the ordered items.
    /// </summary>
    public class StExprGroup : StExpr
    {
        protected List<StExpr> items;

        #region --构造方法--

        public StExprGroup(IStCore _core) : base(_core)
        {
            items = new List<StExpr>();
        }

        #endregion

        public IList<StExpr> Items => items;

        #region --实现抽象方法--

        public override int Count => items.Count();

        public override IStExpr this[int id]
        {
            get
            {
                // An out-of-range index yields null instead of throwing.
                if (id < 0 || id >= Count)
                    return null;
                return items[id];
            }
        }

        #endregion

        #region --方法--

        /// <summary>
        /// Unary operators print as op(x), ADR as ADR(x), dereference as (x)^, and anything else
        /// joins each parenthesised child with the operator, so a+b prints "(a)+(b)"; a unary group
        /// without children prints an empty string.
        /// </summary>
        public override string ToString()
        {
            StringBuilder text = new StringBuilder();

            switch (oper?.E)
            {
                case Enum_StOper.Positive:
                case Enum_StOper.Negative:
                    if (Count >= 1)
                    {
                        text.Append(oper);
                        text.Append("(");
                        text.Append(items[0]);
                        text.Append(")");
                    }
                    break;
                case Enum_StOper.ADR:
                    if (Count >= 1)
                    {
                        text.Append("ADR(");
                        text.Append(items[0]);
                        text.Append(")");
                    }
                    break;
                case Enum_StOper.UpOrder:
                    if (Count >= 1)
                    {
                        text.Append("(");
                        text.Append(items[0]);
                        text.Append(")^");
                    }
                    break;
                default:
                    for (int index = 0; index < Count; index++)
                    {
                        if (index > 0)
                            text.Append(oper);
                        text.Append("(");
                        text.Append(items[index]);
                        text.Append(")");
                    }
                    break;
            }

            return text.ToString();
        }

        /// <summary>
        /// A group is empty when it has no children or when every child is empty, e.g. two names
        /// with empty text.
        /// </summary>
        public override bool IsEmpty()
        {
            if (Count == 0)
                return true;
            if (items.FirstOrDefault(_item => !_item.IsEmpty()) == null)
                return true;
            return false;
        }

        /// <summary>
        /// Dereference is always writable, an assignment chain is writable when its last item is,
        /// and an indexed access is writable when its base (first item) is.
        /// </summary>
        public override bool IsWritable()
        {
            if (Oper?.E == Enum_StOper.UpOrder)
                return true;
            if (Oper?.E == Enum_StOper.Assign)
                return items.LastOrDefault().IsWritable();
            if (Oper?.E == Enum_StOper.VisitParameter)
                return items.FirstOrDefault().IsWritable();

            return base.IsWritable();
        }

        /// <summary>
        /// Checks the children, sets this group's type and adds errors to the list; any exception
        /// thrown during the check is turned into a single error instead of reaching the caller.
        /// </summary>
        public override void SyntaxCheck(IList<IStError> errors, IStExtraChecker extrachecker)
        {
            StErrorChecker checker = new StErrorChecker(core);
            checker.Callback += Checker_Callback;
            // The callback and the stored list let StErrorChecker add errors with positions; both
            // are reset in finally.
            this.errors = errors;
            try
            {
                if (Oper?.E == Enum_StOper.Assign)
                {
                    // Each item is checked against the one before it, and the chain's type is the
                    // last item's type.
                    IStExpr previous = null;
                    foreach (StExpr item in items)
                    {
                        item.SyntaxCheckRelatePrevious(errors, extrachecker, previous);
                        previous = item;
                    }

                    type = previous?.Type as StType;
                }
                else if (Oper?.E == Enum_StOper.UpOrder)
                {
                    foreach (StExpr item in items)
                        item.SyntaxCheck(errors, extrachecker);
                    if (items.Count() < 1)
                        ReportError(errors, Enum_StError.MissingOperatorUpOrderArgument);
                    if (items.Count() > 1)
                        ReportError(errors, Enum_StError.TooManyOperatorUpOrderArgument);
                    // The type is cloned before being unwrapped; when it is not a pointer the
                    // error is reported but the type is still set to the unwrapped value's type.
                    StDataType f = ((items[0].Type?.DataType?.Clone()) as StDataType);
                    if (f != null)
                    {
                        if (f is StDataTypePointer p)
                            f = p.To;
                        else
                            ReportError(errors, Enum_StError.CannotUpOrderWithoutPointer);
                        type = new StType(f);
                    }
                }
                else if (Oper?.E == Enum_StOper.In)
                {
                    // Item 0 is the called name and is not checked; only the arguments are, and
                    // the whole call is left to the extra checker without a type being derived
                    // here.
                    for (int i = 0; i < items.Count; i++)
                    {
                        StExpr expr = items[i];
                        if (i != 0)
                        {
                            expr.SyntaxCheck(errors, extrachecker);
                        }
                    }

                    // The tools object is disposed even if the extra checker throws.
                    StTools tools = new StTools(core);
                    try
                    {
                        if (extrachecker != null)
                            extrachecker.SyntaxCheck(errors, this, tools);
                    }
                    finally
                    {
                        tools.Dispose();
                    }
                }
                else
                {
                    // Children are checked first so that their types are available below.
                    foreach (StExpr item in items)
                        item.SyntaxCheck(errors, extrachecker);

                    bool empty = false;
                    if (Oper?.E == Enum_StOper.VisitParameter)
                    {
                        // Item 0 is the indexed base and every following item is one index.
                        IStExpr first = items[0];

                        // With an untyped base nothing more can be derived, so the check returns
                        // before the empty-operand check and the extra checker run.
                        if (first.Type == null)
                            return;

                        if (!first.Type.DataType.IsArrayWithVisitLevel(items.Count() - 1) && !(first is IStName))
                        {
                            first.ReportError(errors, Enum_StError.MoreParameterForVisiter);
                            return;
                        }
                        for (int i = 1; i < items.Count(); i++)
                        {
                            StExpr idx = items[i];
                            // Every index whose type is known must be an integer, otherwise the
                            // error code shown is reported on that index.
                            if (idx.Type != null && !idx.Type.DataType.IsInteger())
                                idx.ReportError(errors, Enum_StError.CannotUpOrderWithoutPointer);
                        }

                        // Each index consumes one dimension: an array moves to its element type
                        // once all its ranges are used, a pointer is followed, and STRING gives
                        // CHAR; for ARRAY[1..3,1..4] OF INT, two indexes end on INT with count 0.
                        IStDataType d = first.Type?.DataType?.Clone();
                        int count = 0;
                        if (d != null)
                        {
                            for (int i = 1; i < items.Count(); i++)
                            {
                                if (d is StDataTypeArray a)
                                {
                                    count++;
                                    if (count >= a.Ranges.Count())
                                    {
                                        d = a.Of;
                                        count = 0;
                                    }
                                }
                                else if (d is StDataTypePointer p)
                                {
                                    d = p.To;
                                    count = 0;
                                }
                                else if (!string.IsNullOrEmpty(d.Text) && d.Text.Equals("STRING", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    d = new StDataType(core) { Text = "CHAR" };
                                    count = 0;
                                }
                                else
                                {
                                    // A base whose data context is an ILadVal may take a single
                                    // index on a non-indexable type; the type is then kept
                                    // unchanged.
                                    if (first.DataContext is ILadVal && items.Count() == 2)
                                        continue;
                                    d = null;
                                    break;
                                }
                            }

                            // When indexes stop partway through an array, the result is a cloned
                            // array holding only the remaining dimensions: with 3 ranges and 1
                            // index, removecount is 2 and the first range is dropped.
                            if (d == null)
                                first.ReportError(errors, Enum_StError.MoreParameterForVisiter);
                            else if (d is StDataTypeArray && count > 0)
                            {
                                StDataTypeArray d2 = d as StDataTypeArray;
                                StDataTypeArray t = d2.Clone() as StDataTypeArray;

                                // 还原索引
                                int removecount = d2.Ranges.Count() - count;
                                while (t.Ranges.Count() > removecount)
                                    t.Ranges.RemoveAt(0);

                                type = new StType(t);
                            }
                            else
                                type = new StType(d);
                        }
                    }
                    else if (Oper?.E == Enum_StOper.UpOrder)
                    {
                        StExpr left = items[0];
                        leftindex = rightindex = left.TextIndex;
                        leftlength = rightlength = left.TextLength;
                        type = checker.CheckOperatorRight(Oper, left.Type) as StType;
                    }
                    else if (Oper?.E == Enum_StOper.Positive || Oper?.E == Enum_StOper.Negative)
                    {
                        // For unary plus and minus, both spans are the operand's span, so any
                        // error the checker reports points at the operand.
                        StExpr right = items[0];
                        leftindex = rightindex = right.TextIndex;
                        leftlength = rightlength = right.TextLength;
                        type = checker.CheckOperatorLeft(Oper, right.Type) as StType;
                    }
                    else
                    {
                        // The operand types are folded left to right through CheckOperatorMiddle;
                        // children without a type are skipped, and the right span is moved to each
                        // typed child before the call so callback errors point at it.
                        IStType result = null;
                        for (int i = 0; i < this.items.Count; i++)
                        {
                            StExpr item = this.items[i];
                            if (item.Type != null)
                            {
                                rightindex = item.TextIndex;
                                rightlength = item.TextLength;

                                result = checker.CheckOperatorMiddle(Oper, i, result, item.Type);

                                if (i == 1)
                                    leftindex = rightindex;
                                leftlength = rightindex + rightlength - leftindex;
                            }
                        }

                        type = result as StType;
                    }

                    empty = false;
                    // The first empty operand stops the scan, so MustHaveVarInExpr is reported at
                    // most once.
                    foreach (StExpr item in items)
                    {
                        if (item.IsEmpty())
                            empty = true;
                        if (empty)
                            break;
                    }
                    if (empty)
                        ReportError(errors, Enum_StError.MustHaveVarInExpr);

                    // The extra checker runs only after this group's type has been set.
                    StTools tools = new StTools(core);
                    try
                    {
                        if (extrachecker != null)
                            extrachecker.SyntaxCheck(errors, this, tools);
                    }
                    finally
                    {
                        tools.Dispose();
                    }
                }
            }
            catch (Exception e)
            {
                // The exception's message is reported under Enum_StError.Null.
                ReportError(errors, Enum_StError.Null, e.Message);
            }
            finally
            {
                checker.Callback -= Checker_Callback;
                this.errors = null;
            }
        }

        /// <summary>
        /// Pushes this group onto ancestors while its children are checked and pops it afterwards,
        /// so each child sees its parent chain and the list ends at its original length.
        /// </summary>
        public override void GrammerCheck(IList<IStError> errors, IStExtraChecker extrachecker, IList<IStObject> ancestors)
        {
            base.GrammerCheck(errors, extrachecker, ancestors);

            ancestors.Add(this);
            for (int index = 0; index < items.Count; ++index)
                items[index].GrammerCheck(errors, extrachecker, ancestors);
            ancestors.RemoveAt(ancestors.Count - 1);
        }

        #endregion

        #region --检查错误为IL指标产生的错误和提示--

        /// <summary>
        /// Valid only during SyntaxCheck; Checker_Callback adds its errors here.
        /// </summary>
        private IList<IStError> errors;
        /// <summary>
        /// Text spans of the left and right operands for the check in progress, used to position
        /// errors raised by the callback.
        /// </summary>
        private int leftindex;
        private int leftlength;
        private int rightindex;
        private int rightlength;

        /// <summary>
        /// Builds an error from the checker event, adds a cannot-convert message when both source
        /// and target are given, and takes the left or right span depending on IsLeft.
        /// </summary>
        private void Checker_Callback(object sender, StErrorCheckerCallbackErrorEventArgs e)
        {
            StError error = new StError(core, e.EnumError);
            if (e.ConvertSource != null && e.ConvertTarget != null)
                error.Message = string.Format(Common.Properties.Resources.Format_CannotConvert_0From_1To, e.ConvertSource.ToString(), e.ConvertTarget.ToString());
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

        #endregion
    }
}
