/*
 * Lays out copies of a target in a grid of rows and columns, one step per input: base point, row
 * count, row spacing, column count, column spacing. Each step object lives for one input; Next and
 * Previous build a fresh one and copy the base point, counts and spacings into it, while the
 * target itself is passed along and resized in place. The target is handled through two possible
 * views, a collection of transform groups and an object with an indexed list of matrices, and
 * every resize or offset is applied to whichever of the two it supports. Count steps resize the
 * set of copies, spacing steps set their offsets, and the last step commits them through
 * StackTransform.
 */
namespace Draverio.View.CAD.Editing.Steps
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Draverio.GL;
    using Draverio.Common.CAD;
    using Draverio.Common.CAD.Shapes;
    using Draverio.Core.CAD;
    using Draverio.Core.CAD.Shapes;
    using Draverio.Common.Maths.Geometries;
    using Draverio.Common.UI;
    using PointF = Draverio.Common.Maths.Geometries.PointF;

    /// <summary>
    /// 矩阵阵列操作步骤。
    /// </summary>
    public class MatrixArmyStep : CADEditingFromBasePointStep, ITransformStep
    {
        /// <summary>
        /// 矩阵阵列的基准点。
        /// </summary>
        PointF basepoint;
        /// <summary>
        /// 辅助用的线段。
        /// </summary>
        ICADLine baseline;
        /// <summary>
        /// 矩阵阵列的行数量。
        /// </summary>
        int rownumber;
        /// <summary>
        /// 矩阵阵列的列数量。
        /// </summary>
        int columnnumber;
        /// <summary>
        /// 行间距。
        /// </summary>
        float rowspan;
        /// <summary>
        /// 列间距。
        /// </summary>
        float columnspan;

        /// <summary>
        /// 生成矩阵阵列操作步骤的构造函数。
        /// </summary>
        /// <param name="_command"></param>
        /// <param name="_cad"></param>
        /// <param name="_target"></param>
        /// <param name="_step"></param>
        public MatrixArmyStep(IMCommand _command, ICAD _cad, ICADObject _target, int _step)
            : base(_command, _cad, _target, _step)
        {
            // Counts start at 1 so an array that is never sized still holds just the original.
            baseline = new CADLine();
            // The object initializers in Next and Previous run after this constructor, so the
            // copied counts replace these defaults; the guide line is not copied, so each step
            // starts with a fresh one that InputModify fills in.
            rownumber = 1;
            columnnumber = 1;
        }

        /// <summary>
        /// 获取步骤的操作模式。
        /// </summary>
        public Enum_MatrixArmyStepMode Mode
        {
            // Mode comes only from the step number, so skipping a step in Next or Previous is done
            // by changing that number rather than by setting a mode.
            get
            {
                // Steps run base point, row count, row spacing, column count, column spacing; any
                // step past 3 is column spacing.
                switch (step)
                {
                    case 0:
                        {
                            return Enum_MatrixArmyStepMode.BasePoint;
                        }
                    case 1:
                        {
                            return Enum_MatrixArmyStepMode.RowNumber;
                        }
                    case 2:
                        {
                            return Enum_MatrixArmyStepMode.RowSpan;
                        }
                    case 3:
                        {
                            return Enum_MatrixArmyStepMode.ColumnNumber;
                        }
                    default:
                        {
                            // Step 4 and any higher number land here; Next ends the command at
                            // this mode, so no step beyond 4 is ever built.
                            return Enum_MatrixArmyStepMode.ColumnSpan;
                        }
                }
            }
        }

        /// <summary>
        /// 获取步骤所需的输入类型。
        /// </summary>
        public override Enum_EditingStepInputType InputType
        {
            get
            {
                // Only the row and column counts fall through to the default branch, so they ask
                // for a whole number while both spacings ask for a length.
                switch (Mode)
                {
                    case Enum_MatrixArmyStepMode.BasePoint:
                        {
                            return Enum_EditingStepInputType.Point;
                        }
                    case Enum_MatrixArmyStepMode.RowSpan:
                    case Enum_MatrixArmyStepMode.ColumnSpan:
                        {
                            return Enum_EditingStepInputType.Length;
                        }
                    default:
                        {
                            return Enum_EditingStepInputType.Number;
                        }
                }
            }
        }

        /// <summary>
        /// 获取一个值，表示步骤中是否显示目标。
        /// </summary>
        public override bool ShowTarget
        {
            get
            {
                Enum_MatrixArmyStepMode mode = Mode;
                // The copies are not laid out until the row spacing step, so nothing is shown
                // before then.
                if (mode == Enum_MatrixArmyStepMode.BasePoint ||
                    mode == Enum_MatrixArmyStepMode.RowNumber)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// 获取步骤说明文本。
        /// </summary>
        public override string InputDescription
        {
            get
            {
                String text = String.Empty;
                // Nothing ever assigns this, so the description is just the mode's message.
                String inputtypetext = String.Empty;

                // 获取本体文本。
                switch (Mode)
                {
                    // Each mode has its own message resource, and the switch covers every value
                    // Mode can return.
                    case Enum_MatrixArmyStepMode.BasePoint:
                        text = Common.Properties.Resources.MC_CAD_Msg59;
                        break;
                    case Enum_MatrixArmyStepMode.RowNumber:
                        text = Common.Properties.Resources.MC_CAD_Msg68;
                        break;
                    case Enum_MatrixArmyStepMode.ColumnNumber:
                        text = Common.Properties.Resources.MC_CAD_Msg69;
                        break;
                    case Enum_MatrixArmyStepMode.RowSpan:
                        text = Common.Properties.Resources.MC_CAD_Msg70;
                        break;
                    case Enum_MatrixArmyStepMode.ColumnSpan:
                        text = Common.Properties.Resources.MC_CAD_Msg71;
                        break;
                }

                // 返回。
                return text + inputtypetext;
            }
        }

        /// <summary>
        /// 获取步骤输入选择菜单列表。
        /// </summary>
        public override IList<string> InputSelectList
        {
            get
            {
                // Every mode has a single input type, so no alternative is offered and InputSelect
                // has nothing to switch.
                return new String[0];
            }
        }

        /// <summary>
        /// 获取辅助对象集合。
        /// </summary>
        public override IList<ICADObject> Auxiliaries
        {
            get
            {
                var mode = Mode;
                // During spacing steps a guide line from the base point shows the spacing being
                // entered.
                if (mode == Enum_MatrixArmyStepMode.RowSpan ||
                    mode == Enum_MatrixArmyStepMode.ColumnSpan)
                {
                    // The same line object is returned each time and InputModify moves its ends,
                    // so the preview follows the spacing as it is typed.
                    return new ICADObject[] { baseline };
                }

                return new ICADObject[0];
            }
        }

        /// <summary>
        /// 获取辅助对象集合的画笔集合。
        /// </summary>
        public override IList<PenF> AuxiliaryPens
        {
            get
            {
                // One pen is listed even in modes that return no auxiliaries.
                return new PenF[] { CADEditor.AuxPen0 };
            }
        }

        /// <summary>
        /// 设置对象。
        /// </summary>
        /// <param name="obj"></param>
        public void SetTarget(ICADObject obj)
        {
            // Replaces the object that later InputModify and Next calls work on; the counts and
            // spacings held in this step are not reapplied to the new object here.
            target = obj;
        }

        /// <summary>
        /// 获取阵列的基准点。
        /// </summary>
        /// <returns></returns>
        public override PointF GetBasePoint()
        {
            // Holds the default point until InputModify runs at the base point step, and is then
            // carried into every later step by Next and Previous.
            return basepoint;
        }

        /// <summary>
        /// 输入修改。
        /// </summary>
        /// <param name="ps"></param>
        public override void InputModify(params Object[] ps)
        {
            // Either cast may fail; each view that applies gets the same offsets, and a target
            // matching neither only updates the stored numbers and the guide line.
            var group = target as ICADTransformGroupCollection;
            var transformobj = target as ICADTransformFromOne;
            float input1;
            float input2;
            PointF point;
            int intinput = 0;

            // 格式化输入格式。
            InputAnalyze(ps, out point, out input2, out input1);
            // Counts arrive as an Int32 in the first slot; any other input leaves the count at 0.
            if (ps.Length > 0)
            {
                // The is check only accepts an exact boxed Int32; a boxed long or float fails it
                // rather than being converted.
                if (ps[0] is Int32)
                {
                    intinput = (int)ps[0];
                }
            }

            // 修改目标。
            switch (Mode)
            {
                case Enum_MatrixArmyStepMode.BasePoint:
                    {
                        // Only stored: the copies are offset from their own positions, so this
                        // point serves as the start of the guide line and as the value
                        // GetBasePoint returns.
                        basepoint = point;
                        break;
                    }
                case Enum_MatrixArmyStepMode.RowNumber:
                    {
                        // A count is stored without checking; Next rejects values outside 1 to
                        // 1024.
                        rownumber = intinput;
                        break;
                    }
                case Enum_MatrixArmyStepMode.ColumnNumber:
                    {
                        columnnumber = intinput;
                        break;
                    }
                case Enum_MatrixArmyStepMode.RowSpan:
                    {
                        // The spacing is the last out value of InputAnalyze; it is kept so
                        // InputBack can show it and so the column spacing step can combine it with
                        // the column offsets.
                        rowspan = input1;
                        baseline.StartPoint = new Common.Maths.Geometries.PointF(basepoint.X, basepoint.Y);
                        // Rows go along the Y axis, so the guide runs upward by the entered
                        // spacing.
                        baseline.EndPoint = new Common.Maths.Geometries.PointF(basepoint.X, basepoint.Y + input1);
                        if (group != null)
                        {
                            // Only the first rownumber items are touched; row 0 gets a zero offset
                            // and stays on the original position.
                            for (int i = 0; i < rownumber; i++)
                            {
                                // Relies on Next having grown the collection to at least rownumber
                                // items.
                                ICADTransformGroup tran = group[i];
                                MatrixF matrix = MatrixF.Identity;
                                // Row i is moved i times the spacing; with spacing 5, row 3 sits
                                // at Y offset 15.
                                matrix.Translate(0, rowspan * i);
                                tran.Transform = matrix;
                            }
                        }
                        if (transformobj != null)
                        {
                            // Matrix i of the object's list is overwritten the same way; Next has
                            // already sized that list to rownumber.
                            for (int i = 0; i < rownumber; i++)
                            {
                                MatrixF matrix = MatrixF.Identity;
                                matrix.Translate(0, rowspan * i);
                                transformobj.SetTransform(i, matrix);
                            }
                        }
                        break;
                    }
                case Enum_MatrixArmyStepMode.ColumnSpan:
                    {
                        columnspan = input1;
                        baseline.StartPoint = new Common.Maths.Geometries.PointF(basepoint.X, basepoint.Y);
                        // Columns go along the X axis, so the guide runs right by the entered
                        // spacing.
                        baseline.EndPoint = new Common.Maths.Geometries.PointF(basepoint.X + input1, basepoint.Y);
                        if (group != null)
                        {
                            // Every item of the grid is rewritten, including the first column, so
                            // these offsets replace the row-only offsets set at the row spacing
                            // step.
                            for (int i = 0; i < columnnumber; i++)
                            {
                                for (int j = 0; j < rownumber; j++)
                                {
                                    // Items are stored column by column: with 3 rows, column 1 row
                                    // 2 is item 1*3+2 = 5.
                                    ICADTransformGroup tran = group[i * rownumber + j];
                                    // With column spacing 10 and row spacing 5, the copy at column
                                    // 2, row 1 ends up translated by (20, 5).
                                    MatrixF matrix = MatrixF.Identity;
                                    // Each copy is offset by its column times the column spacing
                                    // and its row times the row spacing.
                                    matrix.Translate(columnspan * i, rowspan * j);
                                    tran.Transform = matrix;
                                }
                            }
                        }
                        if (transformobj != null)
                        {
                            // Uses the same column-major index as the group loop, so matrix k and
                            // group item k describe the same copy.
                            for (int i = 0; i < columnnumber; i++)
                            {
                                for (int j = 0; j < rownumber; j++)
                                {
                                    MatrixF matrix = MatrixF.Identity;
                                    matrix.Translate(columnspan * i, rowspan * j);
                                    transformobj.SetTransform(i * rownumber + j, matrix);
                                }
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// 输入回退值。
        /// </summary>
        /// <returns></returns>
        public override object[] InputBack()
        {
            // Returns the value stored for the current mode so the input boxes reopen with it;
            // only the base point goes through Mouse2Input, while counts and spacings are boxed as
            // they are.
            switch (Mode)
            {
                case Enum_MatrixArmyStepMode.BasePoint:
                    {
                        return Mouse2Input(basepoint);
                    }
                case Enum_MatrixArmyStepMode.RowNumber:
                    {
                        return new Object[] { rownumber };
                    }
                case Enum_MatrixArmyStepMode.ColumnNumber:
                    {
                        return new Object[] { columnnumber };
                    }
                case Enum_MatrixArmyStepMode.RowSpan:
                    {
                        return new Object[] { rowspan };
                    }
                case Enum_MatrixArmyStepMode.ColumnSpan:
                    {
                        return new Object[] { columnspan };
                    }
            }

            // Reached only if Mode yields a value not listed above.
            return new Object[0];
        }

        /// <summary>
        /// 输入选择。
        /// </summary>
        /// <param name="index"></param>
        public override void InputSelect(int index)
        {

        }

        /// <summary>
        /// 获取下一个步骤。
        /// </summary>
        /// <returns></returns>
        public override CADEditingStep Next()
        {
            // Normally the next step number; the row count step may raise it by one more to skip
            // the row spacing step.
            int nextstep = step + 1;
            switch (Mode)
            {
                case Enum_MatrixArmyStepMode.BasePoint:
                    {
                        // Nothing is checked or resized for the base point; it only has to be
                        // carried into the next step.
                        break;
                    }
                case Enum_MatrixArmyStepMode.RowNumber:
                    {
                        // Counts are limited to 1 through 1024 to cap how many copies are made.
                        if (rownumber < 1 || rownumber > 0x400)
                        {
                            // The check runs before any copies are added or removed, so a rejected
                            // count leaves the target at its current size.
                            throw new Exception("阵列的行数非法。");
                        }
                        else if (rownumber == 1)
                        {
                            // With one row there is no row spacing to ask for, so that step is
                            // skipped.
                            nextstep = step + 2;
                        }
                        // 每个阵列对象。
                        var group = target as ICADTransformGroupCollection;
                        if (group != null)
                        {
                            // Cloning reads group[0], so the collection needs at least one item;
                            // growing and shrinking both work at the end, so existing rows keep
                            // their places.
                            while (group.Count < rownumber)
                            {
                                // New rows are clones of the first item and keep the identity
                                // transform until a spacing is entered.
                                ICADTransformGroup gr = group[0].Clone() as ICADTransformGroup;
                                group.Add(gr); 
                            }
                            // A smaller count drops rows from the end, which also drops any column
                            // copies left from an earlier pass.
                            while (group.Count > rownumber)
                            {
                                group.RemoveLast();
                            }
                        }
                        var transformobj = target as ICADTransformFromOne;
                        if (transformobj != null)
                        {
                            while (transformobj.GetTransCount() < rownumber)
                            {
                                // New matrices are identity, so added rows overlap the original
                                // until the row spacing step runs.
                                transformobj.AddTransform(MatrixF.Identity);
                            }
                            while (transformobj.GetTransCount() > rownumber)
                            {
                                transformobj.RemoveLastTransform();
                            }
                        }
                        break;
                    }
                case Enum_MatrixArmyStepMode.ColumnNumber:
                    {
                        // Same 1 to 1024 range as the row count, checked before anything is
                        // resized.
                        if (columnnumber < 1 || columnnumber > 0x400)
                        {
                            throw new Exception("阵列的列数非法。");
                        }
                        else if (columnnumber == 1)
                        {
                            // 每个阵列对象。
                            var group = target as ICADTransformGroupCollection;
                            // With one column the row layout is already final, so the transforms
                            // are committed here and the column spacing step is never reached.
                            if (group != null)
                            {
                                cad.StackTransform(group);
                            }
                            var transformobj = target as ICADTransformFromOne;
                            if (transformobj != null)
                            {
                                cad.StackTransform(transformobj);
                            }
                            // Returning null ends the run of steps here, as the column spacing
                            // step does.
                            return null;
                        }
                        // 每个阵列对象。
                        var group2 = target as ICADTransformGroupCollection;
                        if (group2 != null)
                        {
                            // Grows to rows times columns; with 3 rows and 4 columns that is 12
                            // items.
                            while (group2.Count < rownumber * columnnumber)
                            {
                                // New copies are clones of item 0 and keep whatever it carries
                                // until the column spacing step gives every item its own offset.
                                ICADTransformGroup gr = group2[0].Clone() as ICADTransformGroup;
                                group2.Add(gr);
                            }
                            // Shrinking keeps the lowest indices, which in column-major order are
                            // whole leading columns.
                            while (group2.Count > rownumber * columnnumber)
                            {
                                group2.RemoveLast();
                            }
                        }
                        var transformobj2 = target as ICADTransformFromOne;
                        if (transformobj2 != null)
                        {
                            while (transformobj2.GetTransCount() < rownumber * columnnumber)
                            {
                                // Identity matrices for the added columns, mirroring the group
                                // clones above.
                                transformobj2.AddTransform(MatrixF.Identity);
                            }
                            while (transformobj2.GetTransCount() > rownumber * columnnumber)
                            {
                                transformobj2.RemoveLastTransform();
                            }
                        }
                        break;
                    }
                case Enum_MatrixArmyStepMode.ColumnSpan:
                    {
                        // 每个阵列对象。
                        var group = target as ICADTransformGroupCollection;
                        if (group != null)
                        {
                            // Committing the transforms as one undo entry ends the command, so
                            // null is returned.
                            cad.StackTransform(group);
                        }
                        // A target supporting both views goes through StackTransform once for
                        // each.
                        var transformobj = target as ICADTransformFromOne;
                        if (transformobj != null)
                        {
                            cad.StackTransform(transformobj);
                        }
                        return null;
                    }
            }

            // 赋值备用对象。
            return new MatrixArmyStep(command, cad, target, nextstep)
            {
                basepoint = this.basepoint,
                rowspan = this.rowspan,
                rownumber = this.rownumber,
                columnspan = this.columnspan,
                columnnumber = this.columnnumber,
            };
        }

        /// <summary>
        /// 获取上一个步骤。
        /// </summary>
        /// <returns></returns>
        public override CADEditingStep Previous()
        {
            // Normally the previous step number; the spacing modes have no case below, so going
            // back from them keeps the copies and their offsets.
            int laststep = step - 1;
            // 重置前一个对象。
            switch (Mode)
            {
                // Going back from the row count trims the copies to the original alone.
                case Enum_MatrixArmyStepMode.RowNumber:
                    {
                        // 每个阵列对象。
                        var group = target as ICADTransformGroupCollection;
                        if (group != null)
                        {
                            // Trims to a single item, matching a row count of 1; the transform
                            // already set on the kept item is left as it is.
                            while (group.Count > 1)
                            {
                                group.RemoveLast();
                            }
                        }
                        var transformobj = target as ICADTransformFromOne;
                        if (transformobj != null)
                        {
                            while (transformobj.GetTransCount() > 1)
                            {
                                transformobj.RemoveLastTransform();
                            }
                        }
                        break;
                    }
                case Enum_MatrixArmyStepMode.ColumnNumber:
                    {
                        // Matches the skipped row spacing step in Next, so going back lands on the
                        // row count.
                        if (rownumber == 1)
                        {
                            // With rownumber 1 the step goes from 3 straight to 1, back to the row
                            // count step.
                            laststep = step - 2;
                        }
                        // 每个阵列对象。
                        var group = target as ICADTransformGroupCollection;
                        if (group != null)
                        {
                            // Removes the column copies and keeps one full column of rows.
                            while (group.Count > rownumber)
                            {
                                group.RemoveLast();
                            }
                        }
                        var transformobj = target as ICADTransformFromOne;
                        if (transformobj != null)
                        {
                            // Only matrices past the first rownumber are removed; the row offsets
                            // set earlier stay on the kept ones.
                            while (transformobj.GetTransCount() > rownumber)
                            {
                                transformobj.RemoveLastTransform();
                            }
                        }
                        break;
                    }
            }

            // Trimming happens first, and only then does the first step return null.
            if (step == 0)
            {
                // The base point step has no case in the switch, so nothing is trimmed before null
                // is returned.
                return null;
            }

            // 赋值备用对象。
            return new MatrixArmyStep(command, cad, target, laststep)
            {
                basepoint = this.basepoint,
                rowspan = this.rowspan,
                rownumber = this.rownumber,
                columnspan = this.columnspan,
                columnnumber = this.columnnumber,
            };
        }

        /// <summary>
        /// 取消操作的处理。
        /// </summary>
        public override void Cancel()
        {

        }
    }
}
