/*
 * Runs an interactive line tool as a chain of editing steps. Each step edits one point of its
 * target line, and Next or Previous builds the neighbouring step with the step number moved by one
 * and all buffered objects copied across. For plain and sequence lines, the first finished segment
 * goes onto the CAD undo stack by itself. Once a second segment finishes, that entry is swapped
 * for a CADSequence, and later segments are appended to it. For parallel lines, two extra leading
 * steps pick an axis, and a mirror matrix built from that axis keeps a reflected twin of every
 * segment up to date. The buffered segments and sequences are shared references, so changes made
 * in one step are seen by the steps built from it.
 */
namespace Draverio.View.CAD.Editing.Steps
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Draverio.Common.CAD;
    using Draverio.Common.CAD.Shapes;
    using Draverio.GL;
    using Draverio.Common.UI;
    using Draverio.Common.Maths.Geometries;
    using Draverio.Core.CAD;
    using Draverio.Core.CAD.Shapes;
    using PointF = Draverio.Common.Maths.Geometries.PointF;

    /// <summary>
    /// 线段创建步骤的类。
    /// </summary>
    public class LineCreateStep : CADEditingFromBasePointStep
    {
        /// <summary>
        /// 输入类型选择的指针。
        /// </summary>
        int inputselectindex;
        /// <summary>
        /// 用于多段线的线段。
        /// </summary>
        ICADObject willbepolyline;
        /// <summary>
        /// 用于多段线的多段线。
        /// </summary>
        ICADSequence polyline;

        // 用于辅助轴线。
        ICADLine parallelaxis;
        // 用于辅助线。
        ICADLine parallelline;
        // 用于辅助多段线线段。
        ICADLine parallelwillbepolyline;
        // 用于辅助多段线。
        ICADSequence parallelpolyline;
        // 用于生成辅助线的矩阵。
        MatrixF paralleltransform;

        /// <summary>
        /// 获取输入类型菜单文本。
        /// </summary>
        /// <param name="inputtype"></param>
        /// <returns></returns>
        public static String GetMenuText(Enum_EditingStepInputType inputtype)
        {
            // Only LengthAndAngle gets its own text; every other input type, Point included, falls
            // through to the second resource.
            if (inputtype == Enum_EditingStepInputType.LengthAndAngle)
            {
                return Common.Properties.Resources.MC_CAD_Msg5;
            }

            return Common.Properties.Resources.MC_CAD_Msg6;
        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="_command"></param>
        /// <param name="_cad"></param>
        /// <param name="_target"></param>
        /// <param name="_step"></param>
        public LineCreateStep(IMCommand _command, ICAD _cad, ICADObject _target, int _step)
            : base(_command, _cad, _target, _step)
        {
            
        }

        /// <summary>
        /// 获取步骤的操作模式。
        /// </summary>
        public Enum_LineStepMode Mode
        {
            get
            {
                // The parallel-line command spends steps 0 and 1 on the mirror axis, so its
                // segment modes start two steps later. For example, step 2 is StartPoint and steps
                // 3, 4, 5 and later are all EndPoint.
                if (command?.E == Common.UI.Enum_MUICommand.CAD_CreateParallelLines)
                {
                    if (step == 0)
                    {
                        return Enum_LineStepMode.ParallelAxisStartPoint;
                    }
                    if (step == 1)
                    {
                        return Enum_LineStepMode.ParallelAxisEndPoint;
                    }
                    if (step == 2)
                    {
                        return Enum_LineStepMode.StartPoint;
                    }
                    return Enum_LineStepMode.EndPoint;
                }
                // Other commands have one start-point step, then EndPoint for every later step,
                // because each new segment begins at the previous end point.
                if (step == 0)
                {
                    return Enum_LineStepMode.StartPoint;
                }
                return Enum_LineStepMode.EndPoint;
            }
        }

        /// <summary>
        /// 获取步骤所需的输入类型。
        /// </summary>
        public override Enum_EditingStepInputType InputType
        {
            get
            {
                // Start points are always taken as a plain point. Only end points can switch,
                // through inputselectindex, between length-and-angle (0, the default) and point
                // (1) entry.
                Enum_LineStepMode mode = Mode;
                if (mode == Enum_LineStepMode.StartPoint ||
                    mode == Enum_LineStepMode.ParallelAxisStartPoint)
                {
                    return Enum_EditingStepInputType.Point;
                }
                if (inputselectindex == 0)
                {
                    return Enum_EditingStepInputType.LengthAndAngle;
                }
                return Enum_EditingStepInputType.Point;
            }
        }

        /// <summary>
        /// 获取一个值，表示步骤中是否显示目标。
        /// </summary>
        public override bool ShowTarget
        {
            get
            {
                // While a start point is being picked there is no segment yet, so the target is
                // hidden.
                Enum_LineStepMode mode = Mode;
                if (mode == Enum_LineStepMode.StartPoint ||
                    mode == Enum_LineStepMode.ParallelAxisStartPoint)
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
                String inputtypetext = String.Empty;

                // 获取本体文本。
                switch (Mode)
                {
                    case Enum_LineStepMode.StartPoint:
                        text = Common.Properties.Resources.MC_CAD_Msg2;
                        break;
                    case Enum_LineStepMode.EndPoint:
                        text = Common.Properties.Resources.MC_CAD_Msg3;
                        break;
                    case Enum_LineStepMode.ParallelAxisStartPoint:
                        text = Common.Properties.Resources.MC_CAD_Msg7;
                        break;
                    case Enum_LineStepMode.ParallelAxisEndPoint:
                        text = Common.Properties.Resources.MC_CAD_Msg8;
                        break;
                }

                // 获取输入类型文本。
                if (Mode == Enum_LineStepMode.EndPoint ||
                    Mode == Enum_LineStepMode.ParallelAxisEndPoint)
                {
                    // In end-point modes InputType yields only LengthAndAngle or Point, so a
                    // bracketed suffix is always appended. Start-point modes get the bare text.
                    switch (InputType)
                    {
                        case Enum_EditingStepInputType.LengthAndAngle:
                            inputtypetext = $" ({Common.Properties.Resources.MC_CAD_Msg10})";
                            break;
                        case Enum_EditingStepInputType.Point:
                            inputtypetext = $" ({Common.Properties.Resources.MC_CAD_Msg9})";
                            break;
                    }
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
                // The menu lists only the entry type not currently in use, so picking it toggles
                // the mode through InputSelect. Start-point steps offer no choice.
                Enum_LineStepMode mode = Mode;
                if (mode == Enum_LineStepMode.StartPoint ||
                    mode == Enum_LineStepMode.ParallelAxisStartPoint)
                {
                    return new String[0];
                }

                if (InputType == Enum_EditingStepInputType.LengthAndAngle)
                {
                    return new String[] { GetMenuText(Enum_EditingStepInputType.Point) };
                }

                return new String[] { GetMenuText(Enum_EditingStepInputType.LengthAndAngle) };
            }
        }

        /// <summary>
        /// 获取辅助对象集合。
        /// </summary>
        public override IList<ICADObject> Auxiliaries
        {
            get
            {
                // The mirrored copy is previewed while segment end points are being picked.
                if (Mode == Enum_LineStepMode.EndPoint && parallelline != null)
                {
                    return new ICADObject[] { parallelline };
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
                // A single pen is returned, matching the at most one auxiliary object, the
                // mirrored segment.
                return new PenF[] { CADEditor.AuxPen0 };
            }
        }

        /// <summary>
        /// 获取基准点。
        /// </summary>
        /// <returns></returns>
        public override PointF GetBasePoint()
        {
            // The base point is the start of the target line, so length-and-angle input is
            // measured from where the current segment begins. A non-line target falls back to a
            // default point.
            ICADLine linetarget = target as ICADLine;
            if (linetarget == null)
            {
                return new PointF();
            }

            return new PointF(linetarget.StartPoint.X, linetarget.StartPoint.Y);
        }

        /// <summary>
        /// 更新辅助对象。
        /// </summary>
        public void ParallelAuxiliaryUpdate()
        {
            // parallelline exists only once the parallel command has set its axis in Next at step
            // 1. Before that, and for the other commands, nothing is mirrored.
            if (parallelline == null)
            {
                return;
            }
            // Both ends of the target are reflected through the axis mirror matrix. For example,
            // with a horizontal axis through the origin, a point at (2, 3) maps to (2, -3).
            parallelline.StartPoint = target.StartPoint * paralleltransform;
            parallelline.EndPoint = target.EndPoint * paralleltransform;
        }

        /// <summary>
        /// 输入修改。
        /// </summary>
        /// <param name="ps"></param>
        public override void InputModify(params Object[] ps)
        {
            // Only line targets can be edited; any other target ignores the input.
            ICADLine linetarget = target as ICADLine;
            if (linetarget == null)
            {
                return;
            }

            float input1 = 0;
            float input2 = 0;
            PointF point = new PointF();
            // 格式化输入格式。
            InputAnalyze(ps, out point, out input2, out input1);

            // 修改目标。
            switch (Mode)
            {
                // Axis start points and segment start points are written the same way. The mode
                // only decides which end of the target line receives the parsed point.
                case Enum_LineStepMode.StartPoint:
                case Enum_LineStepMode.ParallelAxisStartPoint:
                    // 修改起点坐标。
                    linetarget.StartPoint = new Common.Maths.Geometries.PointF(point.X, point.Y);
                    break;
                case Enum_LineStepMode.EndPoint:
                case Enum_LineStepMode.ParallelAxisEndPoint:
                    // 修改终点坐标。
                    linetarget.EndPoint = new Common.Maths.Geometries.PointF(point.X, point.Y);
                    break;
            }
            // The mirror is refreshed after every edit, so the preview twin follows the cursor or
            // typed value live.
            ParallelAuxiliaryUpdate();
        }

        /// <summary>
        /// 输入回退值。
        /// </summary>
        /// <returns></returns>
        public override object[] InputBack()
        {
            ICADLine linetarget = target as ICADLine;
            if (linetarget == null)
            {
                return new Object[0];
            }

            // 制作输入值。
            if (Mode == Enum_LineStepMode.StartPoint ||
                Mode == Enum_LineStepMode.ParallelAxisStartPoint)
            {
                // The point handed back is the one this mode edits, converted with Mouse2Input so
                // it can be shown in the same form the step accepts as input.
                return Mouse2Input(new PointF(linetarget.StartPoint.X, linetarget.StartPoint.Y));
            }
            return Mouse2Input(new PointF(linetarget.EndPoint.X, linetarget.EndPoint.Y));
        }

        /// <summary>
        /// 输入选择。
        /// </summary>
        /// <param name="index"></param>
        public override void InputSelect(int index)
        {
            // The index argument is ignored. Any selection flips between the two entry types,
            // since the menu only ever lists the other one.
            switch (inputselectindex)
            {
                case 0:
                    inputselectindex = 1;
                    break;
                case 1:
                    inputselectindex = 0;
                    break;
            }
        }

        /// <summary>
        /// 获取下一个步骤。
        /// </summary>
        /// <returns></returns>
        public override CADEditingStep Next()
        {
            // Unless a branch below replaces it, the next step keeps editing the same line. Step 0
            // to 1 simply moves from its start point to its end point.
            ICADObject nexttarget = target;

            if (Command?.E == Common.UI.Enum_MUICommand.CAD_CreateLine ||
                Command?.E == Common.UI.Enum_MUICommand.CAD_CreateSequenceLine)
            {
                if (step == 0)
                {
                    // 保持当前线段。
                    nexttarget = target;
                }
                else if (step == 1)
                {
                    // 加入对象。
                    cad.StackAddObject(target);
                    // 加入线段到缓冲对象集合。
                    willbepolyline = target;
                    // The first finished segment is pushed alone and buffered in willbepolyline.
                    // The next segment starts at its end so the segments join.
                    nexttarget = new CADLine()
                    {
                        StartPoint = target.EndPoint
                    };
                }
                else if (step == 2)
                {
                    // 生成折线。
                    polyline = new CADSequence();
                    // When the second segment finishes, both segments are gathered into one
                    // sequence. The single-line stack entry pushed at step 1 is undone first, so
                    // the undo stack ends up holding just the sequence.
                    polyline.AddItem(willbepolyline);
                    polyline.AddItem(target);

                    // 生成折线的备用线段。
                    // 回退一步。
                    cad.StackUndo(1);
                    cad.StackAddObject(polyline);
                    nexttarget = new CADLine()
                    {
                        StartPoint = target.EndPoint
                    };
                }
                else
                {
                    // From the third segment on, the sequence is already on the stack, so each
                    // finished segment is only appended to it.
                    polyline.AddItem(target);
                    nexttarget = new CADLine()
                    {
                        StartPoint = target.EndPoint
                    };
                }
            }
            else if (Command?.E == Common.UI.Enum_MUICommand.CAD_CreateParallelLines)
            {
                // Steps 0 and 2 pick a start point, either of the axis or of the first segment.
                // The same line carries on to have its end point picked.
                if (step == 0)
                {
                    // 与下面步骤相同。
                    nexttarget = target;
                }
                else if (step == 1)
                {
                    // 加入轴线对象。
                    cad.StackAddObject(target);
                    // 加入轴线对象到一般变量。
                    parallelaxis = target as ICADLine;
                    // 创建辅助线段。
                    parallelline = new CADLine();
                    // 启动镜像矩阵。
                    paralleltransform = GeometryHelper.CreateMirrorMatrix(target.EndPoint - target.StartPoint, target.StartPoint);
                    // 创建备用线段。
                    nexttarget = new CADLine();
                }
                else if (step == 2)
                {
                    // 与下面步骤相同。
                    nexttarget = target;
                }
                else if (step == 3)
                {
                    // 加入辅助和本体对象。
                    cad.StackBegin();
                    // The segment and its mirrored twin are pushed between StackBegin and
                    // StackEnd. Step 4 removes this pair with a single StackUndo(1).
                    cad.StackAddObject(target);
                    cad.StackAddObject(parallelline);
                    cad.StackEnd();
                    // 加入线段到缓冲对象集合。
                    willbepolyline = target;
                    parallelwillbepolyline = parallelline;
                    nexttarget = new CADLine()
                    {
                        StartPoint = target.EndPoint
                    };
                    // The next mirrored segment starts where the previous mirror ended, so the
                    // twin path stays joined just like the main one.
                    parallelline = new CADLine()
                    {
                        StartPoint = parallelline.EndPoint
                    };
                }
                else if (step == 4)
                {
                    // 生成折线和辅助折线。
                    polyline = new CADSequence();
                    // The main and mirrored sequences are built in parallel from the buffered
                    // first pair plus the current pair. The pair entry is then undone and both
                    // sequences are pushed as one group.
                    polyline.AddItem(willbepolyline);
                    polyline.AddItem(target);
                    parallelpolyline = new CADSequence();
                    parallelpolyline.AddItem(parallelwillbepolyline);
                    parallelpolyline.AddItem(parallelline);

                    // 生成折线的备用线段。
                    // 回退一步。
                    cad.StackUndo(1);
                    cad.StackBegin();
                    cad.StackAddObject(polyline);
                    cad.StackAddObject(parallelpolyline);
                    cad.StackEnd();
                    nexttarget = new CADLine()
                    {
                        StartPoint = target.EndPoint
                    };
                    parallelline = new CADLine()
                    {
                        StartPoint = parallelline.EndPoint
                    };
                }
                else
                {
                    // 生成折线和辅助折线。
                    polyline.AddItem(target);
                    // Later pairs are appended to the two sequences already on the stack.
                    parallelpolyline.AddItem(parallelline);
                    nexttarget = new CADLine()
                    {
                        StartPoint = target.EndPoint
                    };
                    parallelline = new CADLine()
                    {
                        StartPoint = parallelline.EndPoint
                    };
                }
            }

            // 赋值备用对象。
            return new LineCreateStep(command, cad, nexttarget, step + 1)
            {
                // 赋值输入类型选择的指针。
                inputselectindex = this.inputselectindex,
                // 赋值多段线线段。
                willbepolyline = this.willbepolyline,
                // 赋值多段线。
                polyline = this.polyline,
                // 辅助轴线。
                parallelaxis = this.parallelaxis,
                // 辅助线。
                parallelline = this.parallelline,
                // 用于辅助多段线线段。
                parallelwillbepolyline = this.parallelwillbepolyline,
                // 用于辅助多段线。
                parallelpolyline = this.parallelpolyline,
                // 用于生成辅助线的矩阵。
                paralleltransform = this.paralleltransform,
            };
        }

        /// <summary>
        /// 获取上一个步骤。
        /// </summary>
        /// <returns></returns>
        public override CADEditingStep Previous()
        {
            // Previous undoes whatever Next did when it left the step before. Step 0 has nothing
            // before it, so it returns null.
            ICADObject nexttarget = target;

            if (step == 0)
            {
                return null;
            }

            if (command?.E == Common.UI.Enum_MUICommand.CAD_CreateLine ||
                command?.E == Common.UI.Enum_MUICommand.CAD_CreateSequenceLine)
            {
                // Going back from step 2 reopens the first segment's end point and removes that
                // segment's stack entry. Going back from step 1 keeps the same target, since
                // nothing was pushed yet.
                if (step == 2)
                {
                    nexttarget = willbepolyline;
                    // 回退一步。
                    cad.StackUndo(1);
                }
                else if (step == 3)
                {
                    // Going back from step 3 reopens the second segment. The stack goes back to
                    // holding only the first segment, and the sequence is rebuilt when step 2
                    // advances again.
                    nexttarget = polyline.Items.LastOrDefault();
                    cad.StackUndo(1);
                    cad.StackAddObject(willbepolyline);
                }
                else if (step > 3)
                {
                    // Going back from later steps pops the last segment off the shared sequence
                    // and edits it again. For example, at step 4 the sequence [s1, s2, s3] becomes
                    // [s1, s2] with s3 as the target.
                    nexttarget = polyline.Items.LastOrDefault();
                    polyline.RemoveLast();
                }
            }
            else if (command?.E == Common.UI.Enum_MUICommand.CAD_CreateParallelLines)
            {
                if (step == 2)
                {
                    // Going back to step 1 reopens the axis end point and removes the axis from
                    // the stack.
                    nexttarget = parallelaxis;
                    // 回退一步。
                    cad.StackUndo(1);
                }
                else if (step == 4)
                {
                    // Going back to step 3 reopens the first segment, restores its twin as the
                    // live mirror, and undoes the grouped pair.
                    nexttarget = willbepolyline;
                    parallelline = parallelwillbepolyline;
                    cad.StackUndo(1);
                }
                else if (step == 5)
                {
                    // Going back to step 4 swaps the two sequences on the stack for the first
                    // buffered pair again. The second segment and its twin, the last items of the
                    // sequences, become live.
                    nexttarget = polyline.Items.LastOrDefault();
                    parallelline = parallelpolyline.Items.LastOrDefault() as ICADLine;
                    // 回退一步。
                    cad.StackUndo(1);
                    cad.StackBegin();
                    cad.StackAddObject(willbepolyline);
                    cad.StackAddObject(parallelwillbepolyline);
                    cad.StackEnd();
                }
                else if (step > 5)
                {
                    // The mirror is read before RemoveLast so that it is the twin of the segment
                    // being reopened. The two sequences are then trimmed together to keep them the
                    // same length.
                    nexttarget = polyline.Items.LastOrDefault();
                    // 回退一步开始。
                    parallelline = parallelpolyline.Items.LastOrDefault() as ICADLine;
                    polyline.RemoveLast();
                    parallelpolyline.RemoveLast();
                }
            }

            // 赋值备用对象。
            return new LineCreateStep(command, cad, nexttarget, step - 1)
            {
                // 赋值输入类型选择的指针。
                inputselectindex = this.inputselectindex,
                // 赋值多段线线段。
                willbepolyline = this.willbepolyline,
                // 赋值多段线。
                polyline = this.polyline,
                // 辅助轴线。
                parallelaxis = this.parallelaxis,
                // 辅助线。
                parallelline = this.parallelline,
                // 用于辅助多段线线段。
                parallelwillbepolyline = this.parallelwillbepolyline,
                // 用于辅助多段线。
                parallelpolyline = this.parallelpolyline,
                // 用于生成辅助线的矩阵。
                paralleltransform = this.paralleltransform,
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
