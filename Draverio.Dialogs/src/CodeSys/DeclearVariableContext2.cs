/*
 * Describes one step in resolving an ST expression so that variables can be declared for it.
 * IsAlreadySolved walks the whole expression tree and checks that every name that can be a
 * variable resolves in the local POU or, without one, in the project. SolveNext iterates over the
 * operands of the expression. Each call takes the previously returned context and produces a
 * context for the following operand, with a suggested data type and scope flags. GetVariableName
 * and GetSolvedDataType answer only for a bare constant or name.
 */
using System.Linq;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.CodeSys.Values;

namespace Draverio.Dialogs.CodeSys
{
    public class DeclearVariableContext2
    {
        private ICodeSysProject project;

        private IPou localpou;

        private IStExpr expr;

        private string datatype;

        /// <summary>
        /// Both flags start true, and SolveNext clears them for CallOutput operands.
        /// </summary>
        private bool cantemp;

        private bool canglobal;

        public DeclearVariableContext2(ICodeSysProject _project, IPou _localpou, IStExpr _expr, string _datatype)
        {
            this.project = _project;
            this.localpou = _localpou;
            this.expr = _expr;
            this.datatype = _datatype;
            this.cantemp = true;
            this.canglobal = true;
        }

        public ICodeSysProject Project
        { get { return this.project; } }

        public IPou LocalPou
        {
            get { return this.localpou; }
            set { this.localpou = value; }
        }

        public IStExpr Expr
        { get { return this.expr; } }
        
        public string DataType
        {
            get { return this.datatype; }
            set { this.datatype = value; }
        }

        public bool CanTemp
        {
            get { return this.cantemp; }
            set { this.cantemp = value; }
        }

        public bool CanGlobal
        {
            get { return this.canglobal; }
            set { this.canglobal = value; }
        }

        public bool IsAlreadySolved()
        { return _IsAlreadySolved(this.expr); }

        /// <summary>
        /// Null and constant nodes count as solved, and so do names that cannot be variables. A
        /// name is looked up in the local POU when one is set, otherwise in the project. With
        /// neither set, the name is unsolved. Any other node is solved only when every operand is,
        /// so a node with zero operands counts as solved.
        /// </summary>
        protected bool _IsAlreadySolved(IStExpr expr)
        {
            if (expr == null)
                return true;
            if (expr is IStConst)
                return true;
            if (expr is IStName)
            {
                IStName name = (IStName)expr;
                if (!name.CanBeVariable())
                    return true;
                if (this.localpou != null)
                {
                    if (this.localpou.FindVar(name.Text) != null)
                        return true;
                }
                else if (this.project != null)
                {
                    if (this.project.FindVar(name.Text) != null)
                        return true;
                }
                return false;
            }
            for (int i = 0; i < expr.Count; i++)
            {
                IStExpr item = expr[i];
                if (!_IsAlreadySolved(item))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// True only for a single constant or name. Any composite expression needs SolveNext.
        /// </summary>
        public bool CanSolveDirectly()
        {
            if (this.expr is IStConst)
                return true;
            if (this.expr is IStName)
                return true;
            return false;
        }

        public string GetVariableName()
        {
            if (this.expr is IStName)
                return ((IStName)this.expr).Text;
            return string.Empty;
        }

        /// <summary>
        /// When a local POU is set but the name is not found there, the project is not consulted
        /// and the result is empty.
        /// </summary>
        public string GetSolvedDataType()
        {
            if (this.expr is IStConst)
                return ((IStConst)this.expr).DataType.ToString();
            if (this.expr is IStName)
            {
                IStName name = (IStName)this.expr;
                ICsVar var = null;
                if (this.localpou != null)
                    var = this.localpou?.FindVar(name.Text);
                else if (this.project != null)
                    var = this.project?.FindVar(name.Text);
                if (var != null)
                    return var.DataType.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Passing null yields the context for operand 0, and passing the previously returned
        /// context yields the next operand. The new context's POU is the one named by the previous
        /// operand's data type, when such a POU is found. Expr must not be null, because Count is
        /// read without a check.
        /// </summary>
        public DeclearVariableContext2 SolveNext(DeclearVariableContext2 last)
        {
            int index = -1;
            IPou pou = null;
            if (last != null)
            {
                if (this.localpou != null)
                    pou = localpou.FindPou(last.DataType);
                else if (this.project != null)
                    pou = project.FindPou(last.DataType);
                for (int i = 0; i < this.expr.Count; i++)
                {
                    // Operands are matched by reference. If last.Expr is not an operand here,
                    // index stays -1 and operand 0 is returned again.
                    if (this.expr[i] == last.Expr)
                        index = i;
                    if (index >= 0)
                        break;
                }
            }
            // With three operands, last at index 2 gives 2 + 1 = 3, so null ends the iteration. A
            // null last gives -1 + 1 = 0, the first operand.
            if ((index + 1) >= this.expr.Count)
                return null;
            IStExpr item = (this.expr[index + 1]);
            if (item == null)
                return null;
            // Falls back to this context's POU when the previous type names no POU or there is no
            // previous operand.
            if (pou == null)
                pou = this.localpou;
            DeclearVariableContext2 context;
            context = new DeclearVariableContext2(this.project, pou, item, string.Empty);
            // Only operands after the first one of a CallOutput lose the temp and global options.
            if (index >= 0)
            {
                if (this.expr.Oper?.E == Enum_StOper.CallOutput)
                {
                    context.CanTemp = false;
                    context.CanGlobal = false;
                }
            }
            switch (this.expr.Oper?.E)
            {
            // Under MemberOfArray, operand 0 is suggested as "ARRAY OF" and every later operand as "INT".
            case Enum_StOper.MemberOfArray:
                if ((index + 1) == 0)
                    context.DataType = "ARRAY OF";
                else
                    context.DataType = "INT";
                break;

            case Enum_StOper.CallOutput:
                // Only the last CallOutput operand inherits this context's type. The others keep an
                // empty type.
                if ((index + 1) == (this.expr.Count - 1))
                    context.DataType = this.datatype;
                break;
            default:
                // Takes the type of the first operand whose Type is set, searching every operand
                // including the one being returned. If no operand has one, or it converts to an
                // empty string, this context's type is used instead.
                for (int i = 0; i < this.expr.Count; i++)
                {
                    IStExpr item2 = this.expr[i];
                    if (item2.Type != null)
                    {
                        context.DataType = item2.Type.DataType.ToString();
                        break;
                    }
                }
                if (string.IsNullOrEmpty(context.DataType))
                    context.DataType = this.datatype;
                break;
            }
            return context;
        }
    }
}
