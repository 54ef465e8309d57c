/*PATH:Draverio.Core/CodeSys/STs/Expressions/StName.cs*/
using System;
using System.Collections.Generic;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.CodeSys.Values;

namespace Draverio.Core.CodeSys.STs.Expressions
{
    /// <summary>
    /// An identifier in an ST expression. Syntax checking resolves its text to a variable, a POU or
    /// a library operator, either alone or as the member after a dot using the expression before
    /// it, and then sets the expression type from what was found.
    /// </summary>
    public class StName : StExpr, IStName
    {
        protected string text;
        protected ICsVar variable;
        protected IPou callpou;
        protected ICsOperatorType opertype;
        protected string _namespace;

        //----------------------------------------------------------------

        public string Text
        {
            get
            {
                return this.text;
            }

            set
            {
                this.text = value;
            }
        }

        public ICsVar Variable
        {
            get
            {
                return this.variable;
            }

            set
            {
                this.variable = value;
            }
        }

        public IPou CallPou
        {
            get
            {
                return this.callpou;
            }

            set
            {
                this.callpou = value;
            }
        }

        public ICsOperatorType OperType
        {
            get
            {
                return this.opertype;
            }

            set
            {
                this.opertype = value;
            }
        }

        public string Namespace
        {
            get
            {
                return this._namespace;
            }

            set
            {
                this._namespace = value;
            }
        }

        public override string ToString()
        {
            return this.text;
        }

        //----------------------------------------------------------------

        public bool CanBeVariable()
        {
            // Rejects null, empty, whitespace and any listed punctuation. For example, "x1" passes
            // but "a.b" fails on '.', and "a b" fails on the space. Letters, digits and '_' pass.
            if (string.IsNullOrEmpty(this.text)) { return false; }
            foreach(char ch in this.text)
            {
                switch (ch)
                {
                    case ' ':
                    case '\t':
                    case '\n':
                    case '\r':
                    case '@':
                    case '#':
                    case '$':
                    case '%':
                    case '^':
                    case '&':
                    case '*':
                    case '-':
                    case '+':
                    case '=':
                    case '(':
                    case ')':
                    case '[':
                    case ']':
                    case '{':
                    case '}':
                    case '/':
                    case ';':
                    case ':':
                    case '\'':
                    case '\"':
                    case '<':
                    case '>':
                    case '.':
                    case '?':
                    case ',':
                    case '!':
                        return false;
                }
            }
            return true;
        }
        public override bool IsEmpty()
        {
            return string.IsNullOrEmpty(this.text);
        }
        /// <summary>
        /// A resolved variable is writable unless its kind is InputConst. Unresolved names defer to
        /// the base rule.
        /// </summary>
        public override bool IsWritable()
        {
            if (this.Variable != null)
            {
                if (Variable.E == Enum_CsVar.InputConst) { return false; };
                return true;
            }
            return base.IsWritable();
        }

        //----------------------------------------------------------------

        public override void SyntaxCheck(IList<IStError> errors, IPou localpou)
        {
            // All three lookups run on the full text. VariableOrCallOrOperator then gives a
            // variable precedence over a POU, and a POU precedence over an operator. Namespace is
            // set to the text so that a following dotted name can build on it.
            base.SyntaxCheck(errors, localpou);
            // With no local POU only the base checks run, and the earlier lookup results are kept.
            if (localpou == null) { return; }
            this.Variable = localpou.FindVar(this.Text);
            this.CallPou = localpou.FindPou(this.Text);
            this.OperType = CsOperatorType.Parse(this.Text);
            this.Namespace = this.Text;
            VariableOrCallOrOperator(errors);
        }

        public override void SyntaxCheckRelatePrevious(IList<IStError> errors, IPou localpou, IStExpr previous)
        {
            // Cleared first so results from an earlier check of this node cannot leak into this
            // one.
            this.Variable = null;
            this.CallPou = null;
            this.OperType = null;
            this.Namespace = null;

            // Text that cannot be an identifier is passed to the base handling, with all lookups
            // left null.
            if (!CanBeVariable()) { base.SyntaxCheckRelatePrevious(errors, localpou, previous); return; }
            if (previous == null)
            {
                SyntaxCheck(errors, localpou); return;
            }
            // When the previous name resolved to a POU, this name is looked up in that POU's
            // variables and actions. The keys are uppercased, so the match ignores case. Only a
            // static-stored variable is accepted through this path.
            if (previous is IStName)
            {
                IStName previousname = (IStName)previous;
                if (previousname.CallPou != null)
                {
                    ICsVar var2;
                    IPou pou2;
                    if (this.Variable == null && previousname.CallPou.VarsDict.TryGetValue(this.Text.ToUpper(), out var2))
                    {
                        if (var2.IsStaticStored())
                        { this.Variable = var2; }
                    }
                    if (this.CallPou == null && previousname.CallPou.ActionsDict.TryGetValue(this.Text.ToUpper(), out pou2))
                    {
                        this.CallPou = pou2;
                    }
                }
                if (!string.IsNullOrEmpty(previousname.Namespace))
                {
                    // Example: previous Namespace "Lib" and Text "Fn" give "Lib.Fn", which is
                    // looked up as a variable and as a POU in localpou. Namespace becomes "Lib.Fn"
                    // so a third name can extend it. Results found earlier are not overwritten.
                    string namespace2 = string.Format("{0}.{1}", previousname.Namespace, this.Text);
                    if (this.Variable == null) { this.Variable = localpou.FindVar(namespace2); }
                    if (this.CallPou == null) { this.CallPou = localpou.FindPou(namespace2); }
                    this.Namespace = namespace2;
                }
            }
            if (previous.Type != null)
            {
                // The left side of a dot must name a POU or have a struct or function-block data
                // type. Otherwise the error is reported on the previous expression, and this name
                // still falls through to VariableOrCallOrOperator.
                if (previous.Type.E != Enum_StType.PouName && !previous.Type.DataType.IsStruct() && !previous.Type.DataType.IsFunctionBlock())
                {
                    previous.ReportError(errors, Enum_StError.DotOperandShouldBeStructOrFB);
                }
                else
                {
                    IPou pou3 = previous.Type.DataType.Block;
                    ICsVar var3; IPou pou4;
                    // The member is looked up in the block of the left side's data type. After a
                    // POU name a static-stored variable is taken. In either case a local-stored
                    // variable is taken. Actions are resolved only after a POU name.
                    if (this.Variable == null && pou3.VarsDict.TryGetValue(this.Text.ToUpper(), out var3))
                    {
                        if (previous.Type.E == Enum_StType.PouName && var3.IsStaticStored())
                        {
                            this.Variable = var3;
                        }
                        else if (var3.IsLocalStored())
                        {
                            this.Variable = var3;
                        }
                    }
                    if (this.CallPou == null && previous.Type.E == Enum_StType.PouName && pou3.ActionsDict.TryGetValue(this.Text.ToUpper(), out pou4))
                    {
                        this.CallPou = pou4;
                    }
                }
            }
            // Sets the type from the first result found, or reports UndefinedVariable if nothing
            // was found.
            VariableOrCallOrOperator(errors);
        }

        public override void GenCNameAndOffset(IPou localpou)
        {
            // The default location is the current block-stack frame at offset 0, and a resolved
            // variable adjusts it through TransformCNameAndOffset. For a POU-name type the
            // location becomes a dereferenced typed pointer. For example, a C type T with name
            // base and offset 8 gives "*((T*)(base+8))", and the offset is reset to 0.
            this.cname = "blockstack[blockstacktop - 1]";
            this.coffset = 0;
            if (Variable != null) { StExpr.TransformCNameAndOffset(Variable, ref cname, ref coffset, localpou, false); }
            if (Type != null && Type.E == Enum_StType.PouName)
            {
                cname = string.Format("*(({0}*)({1}+{2}))", type.DataType.ToCType(), this.CName, COffset);
                coffset = 0;
            }
        }

        //----------------------------------------------------------------

        protected void VariableOrCallOrOperator(IList<IStError> errors)
        {
            // If nothing resolved, UndefinedVariable is reported and the type is left untouched.
            if (this.Variable == null && this.CallPou == null && this.OperType == null)
            {
                this.ReportError(errors, Enum_StError.UndefinedVariable);
                return;
            }
            //-- variable ok
            if (Variable != null)
            {
                // The variable's data type is cloned so later changes to this expression's type do
                // not reach the variable. StType picks Struct for struct, function-block and array
                // types, and Value for the rest.
                ICsDataType datatype = Variable.DataType.Clone();
                this.type = new StType(datatype);
                return;
            }
            if (CallPou != null)
            {
                // Builds the data type from the POU itself. The cast requires the resolved IPou to
                // be a Pou.
                Core.CodeSys.Values.CsDataType datatype = new Values.CsDataType((Pou)this.CallPou);
                this.type = new StType(Enum_StType.PouName, datatype);
                return;
            }
            if (OperType != null)
            {
                // A library operator gets the FromLibStd data type and the CallOfLib kind.
                Core.CodeSys.Values.CsDataType datatype = new Values.CsDataType(Enum_CsDataType.FromLibStd);
                this.type = new StType(Enum_StType.CallOfLib, datatype);
                return;
            }
        }

        //--------------------------------
    }
}
