/*
 * Builds a circle over a chain of editing steps, one instance per step, with the command kind and
 * the step index choosing the current mode. The mode then drives the input type, prompt, option
 * list, base point and how typed or clicked input is written into the target, which is used as an
 * ICADArc whose two radii are always set equal. Points entered in the point-based modes are kept
 * in p0, p1 and p2 and copied into each new instance by Next and Previous. Next pushes the target
 * onto the CAD stack and returns null once the command's last step is committed.
 */
using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.Maths.Geometries;
using Draverio.Common.Properties;
using Draverio.Common.UI;
using Draverio.Core.CAD.Shapes;
using Draverio.GL;
using System;
using System.Collections.Generic;
using PointF = Draverio.Common.Maths.Geometries.PointF;
using VectorF = Draverio.Common.Maths.Geometries.VectorF;

namespace Draverio.View.CAD.Editing.Steps
{
    /// <summary>
    /// 绘制圆对象的步骤
    /// </summary>
    public class CircleCreateStep : CADEditingFromBasePointStep
    {
        //当前用户要求输入的模式（只有某些步骤有）
        private int inputselectindex = 0;
        //第一个点的坐标
        private PointF p0 = new PointF();
        //第二个点的坐标
        private PointF p1 = new PointF();
        //第三个点的坐标
        private PointF p2 = new PointF();
        //绘制中的基线
        private ICADLine baseline;

        /// <summary>
        /// 构造CAD编辑的步骤对象
        /// </summary>
        public CircleCreateStep(IMCommand _command, ICAD _cad, ICADObject _target, int _step) :
            base(_command, _cad, _target, _step)
        {
        }

        /// <summary>
        /// 当前步骤的模式
        /// </summary>
        public Enum_CircleStepInputMode Mode
        {
            get
            {
                // A null command or any command not listed matches no case and falls through to
                // FirstPoint. The plain create command and the radius command share the same two
                // steps: centre, then radius.
                switch (this.command?.E)
                {
                    case Enum_MUICommand.CAD_CreateCircle:
                    case Enum_MUICommand.CAD_CreateCircleFromRadius:
                        // Any step other than 0 maps to the second mode, so the step index is not
                        // range-checked here.
                        if (this.step == 0)
                        {
                            return Enum_CircleStepInputMode.Center;
                        }
                        else
                        {
                            return Enum_CircleStepInputMode.Radius;
                        }
                    // The diameter command differs from the radius command only in its second
                    // mode, which makes InputModify halve the typed value.
                    case Enum_MUICommand.CAD_CreateCircleFromDiameter:
                        if (this.step == 0)
                        {
                            return Enum_CircleStepInputMode.Center;
                        }
                        else
                        {
                            return Enum_CircleStepInputMode.Diameter;
                        }
                    // In two-point mode the two points are the ends of a diameter, entered as
                    // FirstPoint and then AxisPoint.
                    case Enum_MUICommand.CAD_CreateCircleFrom2Points:
                        if (this.step == 0)
                        {
                            return Enum_CircleStepInputMode.FirstPoint;
                        }
                        else
                        {
                            return Enum_CircleStepInputMode.AxisPoint;
                        }
                    // Three-point mode walks through FirstPoint, AccessPoint0 and AccessPoint1 at
                    // steps 0, 1 and 2 or later.
                    case Enum_MUICommand.CAD_CreateCircleFrom3Points:
                        if (this.step == 0)
                        {
                            return Enum_CircleStepInputMode.FirstPoint;
                        }
                        if (this.step == 1)
                        {
                            return Enum_CircleStepInputMode.AccessPoint0;
                        }
                        else
                        {
                            return Enum_CircleStepInputMode.AccessPoint1;
                        }
                }
                return Enum_CircleStepInputMode.FirstPoint;
            }
        }

        /// <summary>
        /// 当前步骤的输入类型
        /// </summary>
        public override Enum_EditingStepInputType InputType
        {
            get
            {
                // The first point or centre is always taken as a plain point, because no earlier
                // point exists to measure from.
                switch (Mode)
                {
                    case Enum_CircleStepInputMode.FirstPoint:
                    case Enum_CircleStepInputMode.Center:
                        return Enum_EditingStepInputType.Point;
                    case Enum_CircleStepInputMode.AxisPoint:
                    case Enum_CircleStepInputMode.AccessPoint0:
                    case Enum_CircleStepInputMode.AccessPoint1:
                        // Point-like steps after the first can be entered either as length and
                        // angle from the base point or as a plain point, toggled by
                        // inputselectindex.
                        if (this.inputselectindex == 0)
                            return Enum_EditingStepInputType.LengthAndAngle;
                        else
                            return Enum_EditingStepInputType.Point;
                    // Radius and diameter are single lengths measured from the centre returned by
                    // GetBasePoint.
                    case Enum_CircleStepInputMode.Radius:
                    case Enum_CircleStepInputMode.Diameter:
                        return Enum_EditingStepInputType.Length;
                }
                // A mode not listed above reports no input.
                return Enum_EditingStepInputType.None;
            }
        }

        /// <summary>
        /// 当前步骤是否返回计算中的目标对象
        /// </summary>
        public override bool ShowTarget
        {
            get
            {
                // The target is shown only in modes where a committed input fully defines the
                // circle; after only a centre or the first point there is no radius yet.
                switch (Mode)
                {
                    case Enum_CircleStepInputMode.AxisPoint:
                    case Enum_CircleStepInputMode.AccessPoint1:
                    case Enum_CircleStepInputMode.Radius:
                    case Enum_CircleStepInputMode.Diameter:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// 当前步骤的输入的描述信息
        /// </summary>
        public override string InputDescription
        {
            get
            {
                //先获取第一文本信息
                string ret = string.Empty;
                string tail = string.Empty;
                // The first switch picks the main prompt text for the mode.
                switch (Mode)
                {
                    case Enum_CircleStepInputMode.Center:
                        ret = Resources.MC_CAD_Msg4;
                        break;
                    case Enum_CircleStepInputMode.Radius:
                        ret = Resources.MC_CAD_Msg11;
                        break;
                    case Enum_CircleStepInputMode.Diameter:
                        ret = Resources.MC_CAD_Msg12;
                        break;
                    case Enum_CircleStepInputMode.FirstPoint:
                        // FirstPoint is shared by the two-point and three-point commands, so the
                        // prompt tells them apart; any other command gets the three-point text.
                        if (this.command?.E == Enum_MUICommand.CAD_CreateCircleFrom2Points)
                        {
                            ret = Resources.MC_CAD_Msg13;
                        }
                        else
                        {
                            ret = Resources.MC_CAD_Msg15;
                        }
                        break;
                    case Enum_CircleStepInputMode.AxisPoint:
                        ret = Resources.MC_CAD_Msg14;
                        break;
                    case Enum_CircleStepInputMode.AccessPoint0:
                        ret = Resources.MC_CAD_Msg16;
                        break;
                    case Enum_CircleStepInputMode.AccessPoint1:
                        ret = Resources.MC_CAD_Msg17;
                        break;
                }
                // The second switch adds a bracketed tail only for modes that offer the two input
                // forms.
                switch (Mode)
                {
                    case Enum_CircleStepInputMode.AxisPoint:
                    case Enum_CircleStepInputMode.AccessPoint0:
                    case Enum_CircleStepInputMode.AccessPoint1:
                        // The tail names the input form now in use; the select list offers the
                        // other one.
                        if (InputType == Enum_EditingStepInputType.LengthAndAngle)
                        {
                            tail = string.Format(" ({0})", Resources.MC_CAD_Msg10);
                        }
                        else
                        {
                            tail = string.Format(" ({0})", Resources.MC_CAD_Msg9);
                        }
                        break;
                }
                return ret + tail;
            }
        }

        /// <summary>
        /// 当前步骤需要用户选择的项目的列表，如果这个表返回了非空值，则CAD编辑管理器会创建多重选项组件供用户选择
        /// </summary>
        public override IList<string> InputSelectList
        {
            get
            {
                // Only the three modes with two input forms get an option, and it is the menu text
                // of the form not in use, so picking it calls InputSelect to switch.
                switch (Mode)
                {
                    case Enum_CircleStepInputMode.AxisPoint:
                    case Enum_CircleStepInputMode.AccessPoint0:
                    case Enum_CircleStepInputMode.AccessPoint1:
                        if (InputType == Enum_EditingStepInputType.LengthAndAngle)
                        {
                            return new string[] { LineCreateStep.GetMenuText(Enum_EditingStepInputType.Point) };
                        }
                        else
                        {
                            return new string[] { LineCreateStep.GetMenuText(Enum_EditingStepInputType.LengthAndAngle) };
                        }
                }
                // An empty array is returned for every other mode.
                return new string[] { };
            }
        }

        /// <summary>
        /// 获取当前步骤的输入参数类型列表
        /// </summary>
        public override IList<Type> InputTypeList
        {
            get
            {
                // For length and angle input, two floats are given: a length and an angle in
                // degrees.
                switch (InputType)
                {
                    case Enum_EditingStepInputType.LengthAndAngle:
                        return new Type[] { typeof(float), typeof(float) };
                    // A point is a single PointF value.
                    case Enum_EditingStepInputType.Point:
                        return new Type[] { typeof(PointF) };
                    default:
                        // Radius and diameter fall here as one float; any other type does too.
                        return new Type[] { typeof(float) };
                }
            }
        }

        /// <summary>
        /// 获取当前步骤用于描述参数的名称列表
        /// </summary>
        public override IList<string> InputNameList
        {
            get
            {
                // The names follow the same order as InputTypeList, so the length field comes
                // before the degree field.
                switch (InputType)
                {
                    case Enum_EditingStepInputType.LengthAndAngle:
                        return new string[] { Resources.MC_Length, "°" };
                    case Enum_EditingStepInputType.Point:
                        // A point input has a single unnamed field.
                        return new string[] { string.Empty };
                    case Enum_EditingStepInputType.Length:
                        return new string[] { Resources.MC_Length };
                    case Enum_EditingStepInputType.Angle:
                        return new string[] { "°" };
                    default:
                        return new string[] { string.Empty };
                }
            }
        }

        /// <summary>
        /// 获取当前步骤会返回的辅助对象列表，辅助对象不会被放入实际的对象中。
        /// </summary>
        public override IList<ICADObject> Auxiliaries
        {
            get
            {
                List<ICADObject> ret = new List<ICADObject>();
                // The list is empty while baseline is null.
                if (baseline != null)
                {
                    ret.Add(baseline);
                }
                return ret;
            }
        }

        /// <summary>
        /// 当前步骤的辅助对象用于描绘的画笔列表
        /// </summary>
        public override IList<PenF> AuxiliaryPens
        {
            get
            {
                List<PenF> ret = new List<PenF>();
                // The pen list is built under the same check as Auxiliaries, so each auxiliary
                // object has a matching pen at the same index.
                if (baseline != null)
                {
                    ret.Add(CADEditor.AuxPen0);
                }
                return ret;
            }
        }

        /// <summary>
        /// 设置椭圆的轴点坐标
        /// </summary>
        public void SetAxis(PointF p0, PointF p1)
        {
            // A target that is not an ICADArc is left untouched and nothing is reported.
            ICADArc circle = target as ICADArc;
            if (circle == null)
            {
                return;
            }

            // v is half the vector from p0 to p1, so p0 + v is the midpoint and the length of v is
            // the radius; for p0 (0,0) and p1 (4,0), v is (2,0), the centre (2,0) and the radius
            // 2.
            VectorF v = (p1 - p0) / 2;
            PointF m = p0 + v;
            circle.Center = new Draverio.Common.Maths.Geometries.PointF(m.X, m.Y);
            circle.LargeRadius = v.Length;
            // Setting both radii to the same value keeps the arc a circle.
            circle.ShortRadius = circle.LargeRadius;
        }

        /// <summary>
        /// 使用椭圆上三个点设置椭圆的参数
        /// </summary>
        public void SetPPP(PointF p0, PointF p1, PointF p2)
        {
            // A non-arc target is skipped, as in SetAxis.
            ICADArc circle = target as ICADArc;
            if (circle == null)
            {
                return;
            }

            //通过线段中点和垂直向量来计算
            PointF midp1p2 = new PointF((p0.X + p1.X) / 2, (p0.Y + p1.Y) / 2);
            PointF midp1p3 = new PointF((p0.X + p2.X) / 2, (p0.Y + p2.Y) / 2);

            // v1 and v2 are the chords from p0 to p1 and from p0 to p2, each turned a quarter
            // turn; the centre lies on both chords' perpendicular bisectors, which this code
            // solves as two linear equations.
            VectorF v1 = new VectorF(p0.Y - p1.Y, p1.X - p0.X);
            VectorF v2 = new VectorF(p0.Y - p2.Y, p2.X - p0.X);
            // d is the determinant of that pair of equations; it is zero when the two chords are
            // parallel, which happens when the three points lie on one line.
            float d = v2.X * v1.Y - v1.X * v2.Y;

            //除以数学极小数零失败
            if (Math.Abs(d) <= 2.220446049250313e-15)
            {
                // With a near-zero determinant the circle keeps its previous centre and radius.
                return;
            }

            // b and c are the right-hand sides of the bisector equations, each taken at its
            // chord's midpoint.
            float b = v1.Y * midp1p2.X - v1.X * midp1p2.Y;
            float c = v2.Y * midp1p3.X - v2.X * midp1p3.Y;

            // Cramer's rule gives the centre. For p0 (0,0), p1 (2,0), p2 (0,2): v1 is (0,2), v2 is
            // (-2,0), d is -4, b and c are 2, so the centre is (1,1).
            float cx = (v2.X * b - v1.X * c) / d;
            float cy = (v2.Y * b - v1.Y * c) / d;
            PointF centerp = new PointF(cx, cy);
            // The radius is the distance from the centre to p0; in the example above it is the
            // square root of 2, about 1.414.
            VectorF v = new VectorF(p0.X - centerp.X, p0.Y - centerp.Y);
            circle.Center = new Draverio.Common.Maths.Geometries.PointF(centerp.X, centerp.Y);
            circle.LargeRadius = v.Length;
            circle.ShortRadius = circle.LargeRadius;
            return;
        }

        /// <summary>
        /// 获取输入时作为基准的点坐标
        /// </summary>
        public override PointF GetBasePoint()
        {
            ICADArc circle = target as ICADArc;
            if (circle == null)
            {
                return new PointF();
            }
            // Lengths and angles are measured from this point, so each mode returns the point its
            // input is relative to.
            switch (Mode)
            {
                // Radius and diameter are measured from the circle's current centre.
                case Enum_CircleStepInputMode.Radius:
                case Enum_CircleStepInputMode.Diameter:
                    return new PointF(circle.Center.X, circle.Center.Y);
                // The second point in two-point and three-point modes is measured from the first
                // point.
                case Enum_CircleStepInputMode.AxisPoint:
                case Enum_CircleStepInputMode.AccessPoint0:
                    return p0;
                // The third point is measured from the second point, not from the first.
                case Enum_CircleStepInputMode.AccessPoint1:
                    return p1;
            }
            // Centre and first-point modes use the origin.
            return new PointF();
        }

        /// <summary>
        /// 使用输入参数修改编辑目标对象
        /// </summary>
        public override void InputModify(object[] ps)
        {
            ICADArc circle = target as ICADArc;
            if (circle == null)
            {
                return;
            }
            float li = 0;
            float ai = 0;
            PointF pi = new PointF();
            // InputAnalyze is given ps and supplies a point, an angle and a length; below, only
            // the point or the length is read, as the mode needs.
            this.InputAnalyze(ps, out pi, out ai, out li);

            switch (Mode)
            {
                case Enum_CircleStepInputMode.Center:
                    circle.Center = new Draverio.Common.Maths.Geometries.PointF(pi.X, pi.Y);
                    break;
                case Enum_CircleStepInputMode.Radius:
                    // The same value goes into both radii so the shape stays a circle.
                    circle.LargeRadius = li;
                    circle.ShortRadius = circle.LargeRadius;
                    break;
                case Enum_CircleStepInputMode.Diameter:
                    // Only the radius is stored, so a typed diameter is halved here and doubled
                    // again in InputBack.
                    circle.LargeRadius = li / 2;
                    circle.ShortRadius = circle.LargeRadius;
                    break;
                case Enum_CircleStepInputMode.FirstPoint:
                    // The first point only records p0; the circle does not change until a later
                    // point completes it.
                    this.p0 = pi;
                    break;
                case Enum_CircleStepInputMode.AccessPoint0:
                    // The second of three points is stored and the circle still waits for the
                    // third.
                    this.p1 = pi;
                    break;
                case Enum_CircleStepInputMode.AccessPoint1:
                    // In three-point mode the circle is only computed at the third point. The
                    // first two points are just stored.
                    p2 = pi;
                    SetPPP(p0, p1, p2);
                    break;
                case Enum_CircleStepInputMode.AxisPoint:
                    // The second point closes the diameter, so the centre and radius are set at
                    // once from p0 and p1.
                    p1 = pi;
                    SetAxis(p0, p1);
                    break;
            }
        }

        /// <summary>
        /// 获取当前步骤的修改结果，通过输入参数的方式
        /// </summary>
        public override object[] InputBack()
        {
            ICADArc circle = target as ICADArc;
            if (circle == null)
            {
                return new object[] { };
            }
            // Each mode returns the value it last wrote, so the input fields can show the current
            // state.
            switch (Mode)
            {
                case Enum_CircleStepInputMode.Center:
                    return new object[] { new PointF(circle.Center.X, circle.Center.Y) };
                case Enum_CircleStepInputMode.Radius:
                    return new object[] { circle.LargeRadius };
                case Enum_CircleStepInputMode.Diameter:
                    // The stored radius is doubled back to a diameter, so typing 10 in diameter
                    // mode reads back as 10.
                    return new object[] { circle.LargeRadius * 2 };
                case Enum_CircleStepInputMode.FirstPoint:
                    // Point modes return the stored point passed through Mouse2Input, not the
                    // circle's values.
                    return Mouse2Input(p0);
                case Enum_CircleStepInputMode.AccessPoint0:
                    return Mouse2Input(p1);
                case Enum_CircleStepInputMode.AccessPoint1:
                    return Mouse2Input(p2);
                case Enum_CircleStepInputMode.AxisPoint:
                    return Mouse2Input(p1);
            }
            return new object[] { };
        }

        /// <summary>
        /// 切换输入方式，此方法仅当前步骤的输入类型为多选时调用
        /// </summary>
        public override void InputSelect(int index)
        {
            // The index argument is ignored; each call flips the input form between 0 and 1.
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
        /// 提交当前的步骤，并返回下一个步骤，返回null时说明步骤以及结束
        /// </summary>
        public override CADEditingStep Next()
        {
            // Which step is the last depends on the command, and the same command value also
            // drives Mode.
            switch (this.command?.E)
            {
                case Enum_MUICommand.CAD_CreateCircle:
                case Enum_MUICommand.CAD_CreateCircleFromRadius:
                case Enum_MUICommand.CAD_CreateCircleFromDiameter:
                case Enum_MUICommand.CAD_CreateCircleFrom2Points:
                    // The three-point command has one more step than the others, so it ends at
                    // step 2 rather than 1. The finished circle is pushed onto the CAD stack and
                    // null ends the command.
                    if (step >= 1)
                    {
                        // The target is added to the CAD stack as a new object, and null tells the
                        // caller the command is finished.
                        cad.StackAddObject(target);
                        return null;
                    }
                    break;
                case Enum_MUICommand.CAD_CreateCircleFrom3Points:
                    if (step >= 2)
                    {
                        cad.StackAddObject(target);
                        return null;
                    }
                    break;
            }

            // The points are carried forward because every step is a new instance.
            return new CircleCreateStep(command, cad, target, step + 1) { p0 = p0, p1 = p1, p2 = p2 };
        }

        /// <summary>
        /// 退回上一个步骤，返回null时说明不需要退回步骤。
        /// </summary>
        public override CADEditingStep Previous()
        {
            // Step 0 has no step before it; other steps go back one with the same stored points,
            // so earlier points are kept when the user returns.
            if (step == 0)
            {
                return null;
            }
            return new CircleCreateStep(command, cad, target, step - 1) { p0 = p0, p1 = p1, p2 = p2 };
        }

        /// <summary>
        /// 取消以及完成的编辑步骤，不提交到CAD容器中。
        /// </summary>
        public override void Cancel()
        {
        }
    }
}
