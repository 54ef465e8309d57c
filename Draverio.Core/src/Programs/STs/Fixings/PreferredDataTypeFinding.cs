/*
 * Infers a data type for the error's variable from the code around it and stores it in the error's
 * DataType. Find first descends from the parent core's top-level objects to the innermost object
 * overlapping the error span, recording each ancestor on the way. It then walks those ancestors
 * from the nearest outward and takes the first usable hint. A hint is the value type of a sibling
 * operand, the type of another FOR header part, or BOOL for an IF, CASE, WHILE or REPEAT
 * statement. When no hint is found, DataType is left untouched.
 */
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Programs;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Programs.STs.Fixings
{
    /// <summary>
    /// reference the type of an expression and put in variable error
    /// </summary>
    public class PreferredDataTypeFinding : IDisposable
    {
        private IStVariableError error;

        public PreferredDataTypeFinding(IStVariableError _error)
        {
            error = _error;
        }

        /// <summary>
        /// Drops the error reference. A later Find then returns at once, because error?.Parent is
        /// null.
        /// </summary>
        public void Dispose()
        {
            error = null;
        }

        public IStVariableError Error { get { return error; } }



        public void Find()
        {
            var core = error?.Parent;
            if (core == null)
                return;

            //object list is empty
            if (core.Objects.Count == 0)
                return;


            //find the first object that covers the error area
            int ei0 = error.Index;
            // The error span is inclusive at both ends: Index 10 and Length 3 give ei0 = 10 and
            // ei1 = 12.
            int ei1 = error.Index + error.Length - 1;

            IStObject obj_st = null;

            //find the most insider object from top.
            var objstack = new List<IStObject>();

            // Each pass moves one level deeper. The first pass only picks the top-level object,
            // and the cap of 100 bounds the descent.
            for (int ix = 0; ix < 100; ix++)
            {
                //if object not be select...
                if (obj_st == null)
                {
                    for (int jx = 0; jx < core.Objects.Count; jx++)
                    {
                        var obj = core.Objects[jx];

                        // Two spans overlap when neither ends before the other starts. An object
                        // at 12 with length 5 covers 12 to 16 and overlaps the span 10 to 12,
                        // while one starting at 13 does not.
                        int si0 = obj.TextIndex;
                        int si1 = obj.TextIndex + obj.TextLength - 1;

                        //if obj cross character, select it.
                        if (ei1 >= si0 && ei0 <= si1)
                        {
                            obj_st = obj;
                            break;
                        }
                    }

                    if (obj_st == null)
                        break;

                    continue;
                }

                //if object be select, child cross on character-> child. not -> break.
                if (obj_st is IStExpr)
                {
                    var expr0 = (IStExpr)obj_st;

                    IStObject child = null;

                    for (int jx = 0; jx < expr0.Count; jx++)
                    {
                        var obj = expr0[jx];

                        int si0 = obj.TextIndex;
                        int si1 = obj.TextIndex + obj.TextLength - 1;

                        //if obj cross character, select it.
                        if (ei1 >= si0 && ei0 <= si1)
                        {
                            child = obj;
                            break;
                        }
                    }

                    if (child == null)
                        break;



                    objstack.Add(obj_st);
                    obj_st = child;
                }
                else
                {
                    IStObject next = null;

                    // Objects that are not expressions are searched through ForEach, keeping the
                    // first overlapping object it supplies.
                    obj_st.ForEach(obj =>
                    {
                        if (next != null)
                            return;

                        int si0 = obj.TextIndex;
                        int si1 = obj.TextIndex + obj.TextLength - 1;

                        //if obj cross character, select it.
                        if (ei1 < si0)
                            return;

                        if (ei0 > si1)
                            return;

                        next = obj;
                    });

                    if (next == null)
                        break;



                    objstack.Add(obj_st);
                    obj_st = next;
                }
            }

            if (obj_st == null)
                return;

            // An empty stack means the innermost object is itself top level, so there is no
            // enclosing context to take a type from.
            if (objstack.Count == 0)
                return;

            // Reversed so the nearest ancestor is examined first.
            objstack.Reverse();

            //find from parent expr
            foreach (var obj in objstack)
            {
                //expr
                if (obj is IStExpr)
                {
                    var expr0 = (IStExpr)obj;

                    for (int ix = 0; ix < expr0.Count; ix++)
                    {
                        var operand = expr0[ix];
                        // Skips the branch the search came from. The first other operand that is a
                        // Value with a known data type supplies the result.
                        if (operand == obj_st)
                            continue;

                        if (operand.Type == null)
                            continue;

                        if (operand.Type.E != Enum_StType.Value)
                            continue;

                        if (operand.Type.DataType != null)
                        {
                            error.DataType = operand.Type.DataType;
                            return;
                        }
                    }
                }

                if (obj is IStFor)
                {
                    var for0 = (IStFor)obj;

                    // Applies only when the found object is one of the loop's header parts. The
                    // other parts that are expressions are then tried in the order iterator,
                    // start, end, step.
                    if (obj_st == for0.Iterator || obj_st == for0.Start ||
                        obj_st == for0.End || obj_st == for0.Step)
                    {
                        var exprs = new List<IStExpr>();

                        if (for0.Iterator is IStExpr)
                            exprs.Add((IStExpr)for0.Iterator);

                        if (for0.Start is IStExpr)
                            exprs.Add((IStExpr)for0.Start);

                        if (for0.End is IStExpr)
                            exprs.Add((IStExpr)for0.End);

                        if (for0.Step is IStExpr)
                            exprs.Add((IStExpr)for0.Step);

                        for (int ix = 0; ix < exprs.Count; ix++)
                        {
                            var operand = exprs[ix];

                            if (operand == obj_st)
                                continue;

                            if (operand.Type == null)
                                continue;

                            if (operand.Type.E != Enum_StType.Value)
                                continue;

                            if (operand.Type.DataType != null)
                            {
                                error.DataType = operand.Type.DataType;
                                return;
                            }
                        }
                    }
                }

                // Any of these ancestors sets BOOL immediately, wherever the found object lies
                // within the statement.
                if (obj is IStIf || obj is IStIfCase || obj is IStWhile || obj is IStRepeat)
                {
                    var booltype = new Draverio.Core.STs.Variables.StDataType(core);
                    booltype.Text = "BOOL";

                    error.DataType = booltype;
                    return;
                }

                // Makes the current ancestor the object to skip at the next level outward.
                obj_st = obj;
            }
        }
    }
}
