/*
 * Describes built-in ST functions and checks calls to them. The constructor fixes the argument
 * slots from the enum value: ABS gets one slot, POW gets two, and any other value gets none.
 * SyntaxCheck compares the call expression's child count against those slots. It then checks the
 * argument data types and sets the expression's result type. Each argument records its owning
 * function, its position and its name.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs.STs;
using System.Collections.Generic;

namespace Draverio.Core.STs.Expressions
{
    /// <summary>
    /// Built-in function such as ABS or POW. Its declared argument slots are filled in the
    /// constructor.
    /// </summary>
    public class StInlineMethod : IStInlineMethod, IQList<IStInlineMethodArgument>
    {
        /// <summary>
        /// Fixed at construction; it selects both the slots created and the type rules applied in
        /// SyntaxCheck.
        /// </summary>
        private Enum_StInlineMethod e;
        public Enum_StInlineMethod E => e;
        private List<StInlineMethodArgument> args = new List<StInlineMethodArgument>();
        /// <summary>
        /// Returns the live list rather than a copy, so adding to it changes Count and therefore
        /// the child count SyntaxCheck expects.
        /// </summary>
        public List<StInlineMethodArgument> Args => args;

        #region IQList

        public int Count => args.Count;
        /// <summary>
        /// Out-of-range ids return null instead of throwing. For example, this[2] on POW gives
        /// null.
        /// </summary>
        public IStInlineMethodArgument this[int id] => id < 0 || id >= Count ? null : (IStInlineMethodArgument)args[id];

        #endregion

        /// <summary>
        /// Each slot's id equals its index in args, so this[id].Id == id holds for the slots
        /// created here.
        /// </summary>
        public StInlineMethod(Enum_StInlineMethod _e)
        {
            e = _e;
            switch (e)
            {
                case Enum_StInlineMethod.Abs:
                    args.Add(new StInlineMethodArgument(this, 0, "in"));
                    break;
                case Enum_StInlineMethod.Pow:
                    args.Add(new StInlineMethodArgument(this, 0, "base"));
                    args.Add(new StInlineMethodArgument(this, 1, "n"));
                    break;
            }
        }

        /// <summary>
        /// Stops at the first problem, adding exactly one error and returning false. Missing
        /// argument types are tolerated, and in that case expr.Type is left unchanged.
        /// </summary>
        public bool SyntaxCheck(IList<IStError> errors, IStExpr expr, IStTools tools)
        {
            // expr child 0 is the function name, so the expected child count is the argument count
            // plus 1. For example, POW needs 3 children.
            if (expr.Count < Count + 1)
            {
                errors.Add(tools.ErrorBuilder.CreateError(expr, Enum_StError.LessInlineMethodArgument, Common.Properties.Resources.Message_LessArguments));
                return false;
            }

            if (expr.Count > Count + 1)
            {
                // For example, ABS called with two arguments has 3 children against an expected 2,
                // so this error is raised.
                errors.Add(tools.ErrorBuilder.CreateError(expr, Enum_StError.MoreInlineMethodArgument, Common.Properties.Resources.Message_MoreArguments));
                return false;
            }

            switch (e)
            {
                case Enum_StInlineMethod.Abs:
                    // The result type follows the argument type. A missing type is skipped rather
                    // than reported.
                    if (expr[1]?.Type?.DataType != null)
                    {
                        // An integer or real argument passes its own data type through to the
                        // result. For example, ABS of an integer-typed argument yields an
                        // integer-typed result.
                        if (expr[1].Type.DataType.IsInteger() || expr[1].Type.DataType.IsReal())
                            expr.Type = tools.TypeBuilder.CreateType(Enum_StType.Sigle, expr[1].Type.DataType);
                        else
                        {
                            errors.Add(tools.ErrorBuilder.CreateError(expr[1], Enum_StError.CannotAsInlineFunctionArgument, Common.Properties.Resources.Message_CannotAsArgument));
                            return false;
                        }
                    }
                    break;
                case Enum_StInlineMethod.Pow:
                    // If either argument type is unknown, no type check runs and expr.Type stays
                    // as it was.
                    if (expr[1]?.Type?.DataType != null)
                    {
                        if (expr[2]?.Type?.DataType != null)
                        {
                            // The base is checked before the exponent, so when both are invalid
                            // only the base is reported.
                            if (!expr[1].Type.DataType.IsInteger() &&
                                !expr[1].Type.DataType.IsReal()
                                )
                            {
                                errors.Add(tools.ErrorBuilder.CreateError(expr[1], Enum_StError.CannotAsInlineFunctionArgument, Common.Properties.Resources.Message_CannotAsArgument));
                                return false;
                            }
                            if (!expr[2].Type.DataType.IsInteger() &&
                                !expr[2].Type.DataType.IsReal()
                                )
                            {
                                errors.Add(tools.ErrorBuilder.CreateError(expr[2], Enum_StError.CannotAsInlineFunctionArgument, Common.Properties.Resources.Message_CannotAsArgument));
                                return false;
                            }

                            // If either operand takes 8 bytes, the result is LREAL. Otherwise it
                            // is REAL.
                            if (expr[1].Type.DataType.MemoryOccupied == 8 || expr[2].Type.DataType.MemoryOccupied == 8)
                                expr.Type = tools.TypeBuilder.CreateType(Enum_StType.Sigle, tools.TypeBuilder.CreateDataType("LREAL"));
                            else
                                expr.Type = tools.TypeBuilder.CreateType(Enum_StType.Sigle, tools.TypeBuilder.CreateDataType("REAL"));
                        }
                    }
                    break;
            }

            // Also reached for enum values without a case here, which only have their child count
            // checked.
            return true;
        }
    }

    /// <summary>
    /// One named parameter slot of an StInlineMethod, such as "base" or "n" for POW.
    /// </summary>
    public class StInlineMethodArgument : IStInlineMethodArgument
    {
        private StInlineMethod parent;
        private string name;
        private int id;

        public StInlineMethodArgument(StInlineMethod _parent, int _id, string _name)
        {
            parent = _parent;
            id = _id;
            name = _name;
        }

        /// <summary>
        /// Explicit interface member that returns the same parent, typed as the interface.
        /// </summary>
        IStInlineMethod IStInlineMethodArgument.Parent => parent;
        public StInlineMethod Parent => parent;
        public string Name => name;
        public int Id => id;
    }
}
