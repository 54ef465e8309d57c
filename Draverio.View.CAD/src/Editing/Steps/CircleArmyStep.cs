/*
 * Drives a three-stage circular array edit, with the step index choosing the stage: first a base
 * point, then either an item count or an angle between neighbouring items, then a total angle.
 * Each stage is a new instance made by Next or Previous. That instance copies forward the base
 * point, count, span, total and the flag that says whether the span was fixed. It does not copy
 * the input toggle or the mouse point. In the final stage InputModify works out whichever of count
 * or span was not given, resizes the target to the count, and rotates each item about the base
 * point. Next then stacks the transforms on the CAD and returns null.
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

namespace Draverio.View.CAD.Editing.Steps
{
    /// <summary>
    /// 圆阵列对象的CAD编辑的步骤
    /// </summary>
    public class CircleArmyStep : CADEditingFromBasePointStep, ITransformStep
    {
        //当前用户要求输入的方式
        private int inputselectindex = 0;
        //当前的基点
        private PointF basepoint = new PointF();
        //当前的鼠标点
        private PointF mousepoint = new PointF();
        //用于展示的基线
        private ICADLine baseline = new CADLine();
        //阵列的子项目数量
        private int itemsnumber = 0;
        //两个子项目的角度跨度
        private float anglespan = 0;
        //整个阵列的总角度
        private float angletotal = 0;
        //记录角度跨度是不是已经固定了
        private bool isanglespandecided = false;

        /// <summary>
        /// 构造CAD编辑的步骤对象
        /// </summary>
        public CircleArmyStep(IMCommand _command, ICAD _cad, ICADObject _target, int _step) :
            base(_command, _cad, _target, _step)
        {
        }

        /// <summary>
        /// 当前步骤的模式
        /// </summary>
        public Enum_CircleArmyStepMode Mode
        {
            get
            {
                // Step 0 maps to BasePoint and 1 to ItemsNumber. Any other index, 2 or otherwise,
                // falls to TotalAngle.
                switch (this.step)
                {
                    case 0:
                        return Enum_CircleArmyStepMode.BasePoint;
                    case 1:
                        return Enum_CircleArmyStepMode.ItemsNumber;
                    default:
                        return Enum_CircleArmyStepMode.TotalAngle;
                }
            }
        }

        /// <summary>
        /// 当前步骤的输入类型
        /// </summary>
        public override Enum_EditingStepInputType InputType
        {
            get
            {
                switch (Mode)
                {
                    case Enum_CircleArmyStepMode.BasePoint:
                        return Enum_EditingStepInputType.Point;
                    case Enum_CircleArmyStepMode.ItemsNumber:
                        // In the count stage the toggle decides what is asked for: 0 wants an
                        // integer count and 1 wants an angle span. InputModify branches on this
                        // same result, so the two must stay in step.
                        if (inputselectindex == 0)
                            return Enum_EditingStepInputType.Number;
                        else
                            return Enum_EditingStepInputType.Angle;
                    default:
                        return Enum_EditingStepInputType.Angle;
                }
            }
        }

        /// <summary>
        /// 当前步骤是否返回计算中的目标对象
        /// </summary>
        public override bool ShowTarget
        {
            get
            {
                // Only the final stage writes rotations into the target, so it is the only stage
                // that shows it.
                if (Mode == Enum_CircleArmyStepMode.TotalAngle)
                    return true;
                return false;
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
                // tail is never filled, so the description is just the stage's resource text.
                string tail = string.Empty;
                switch (Mode)
                {
                    case Enum_CircleArmyStepMode.BasePoint:
                        ret = Resources.MC_CAD_Msg59;
                        break;
                    case Enum_CircleArmyStepMode.ItemsNumber:
                        if (inputselectindex == 0)
                            ret = Resources.MC_CAD_Msg75;
                        else ret = Resources.MC_CAD_Msg76;
                        break;
                    case Enum_CircleArmyStepMode.TotalAngle:
                        ret = Resources.MC_CAD_Msg77;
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
                // Only the count stage offers a choice. Its list has a single entry whose text
                // depends on the toggle, and picking it calls InputSelect.
                if (Mode == Enum_CircleArmyStepMode.ItemsNumber)
                {
                    if (inputselectindex == 0)
                    {
                        return new string[] { Resources.MC_CAD_Msg74 };
                    }
                    else
                    {
                        return new string[] { Resources.MC_CAD_Msg73 };
                    }
                }
                else
                    return new string[] { };
            }
        }

        /// <summary>
        /// 获取当前步骤会返回的辅助对象列表，辅助对象不会被放入实际的对象中。
        /// </summary>
        public override IList<ICADObject> Auxiliaries
        {
            get
            {
                switch (Mode)
                {
                    case Enum_CircleArmyStepMode.ItemsNumber:
                        // The base line is shown while an angle is being entered: the span in the
                        // count stage, or the total in the final stage.
                        if (inputselectindex == 1)
                            return new ICADObject[] { baseline };
                        else
                            return new ICADObject[] { };
                    case Enum_CircleArmyStepMode.TotalAngle:
                        return new ICADObject[] { baseline };
                    default:
                        return new ICADObject[] { };
                }
            }
        }

        /// <summary>
        /// 当前步骤的辅助对象用于描绘的画笔列表
        /// </summary>
        public override IList<PenF> AuxiliaryPens
        {
            get
            {
                // One pen covers the single auxiliary line.
                return new PenF[] { CADEditor.AuxPen0 };
            }
        }

        /// <summary>
        /// 设置应用本步骤的目标对象
        /// </summary>
        public void SetTarget(ICADObject obj)
        {
            // Replaces the object that later InputModify and Next calls act on.
            this.target = obj;
        }

        /// <summary>
        /// 获取输入时作为基准的点坐标
        /// </summary>
        public override PointF GetBasePoint()
        {
            // No base point exists yet in the first stage, so a default point is returned. Later
            // stages return the point stored in the first stage.
            if (Mode == Enum_CircleArmyStepMode.BasePoint)
            {
                return new PointF();
            }
            else
            {
                return this.basepoint;
            }
        }

        /// <summary>
        /// 使用输入参数修改编辑目标对象
        /// </summary>
        public override void InputModify(object[] ps)
        {
            // Each cast gives null when the target is not of that kind. Either, both or neither
            // may apply, and a null one is skipped below.
            ICADTransformGroupCollection g = this.target as ICADTransformGroupCollection;
            ICADTransformFromOne o = this.target as ICADTransformFromOne;
            float li = 0;
            float ai = 0;
            PointF p = new PointF();
            int count = 0;
            // InputAnalyze supplies the point and angle. The count is read only when the first
            // element is a boxed int; otherwise it stays 0.
            this.InputAnalyze(ps, out p, out ai, out li);
            if (ps.Length != 0 && ps[0] is int)
            {
                count = (int)ps[0];
            }
            switch (Mode)
            {
                case Enum_CircleArmyStepMode.BasePoint:
                    //此时输入的只会是点
                    this.basepoint = p;
                    break;
                case Enum_CircleArmyStepMode.ItemsNumber:
                    switch (InputType)
                    {
                        case Enum_EditingStepInputType.Number:
                            // Choosing a count clears the span flag, so the final stage derives
                            // the span from the total. The range of the count is checked later, in
                            // Next.
                            this.itemsnumber = count;
                            isanglespandecided = false;
                            break;
                        case Enum_EditingStepInputType.Angle:
                            this.anglespan = ai;
                            isanglespandecided = true;
                            // The base line is a snapshot from the base point to the mouse point
                            // that MouseModify last stored.
                            this.baseline.StartPoint = new Draverio.Common.Maths.Geometries.PointF(basepoint.X, basepoint.Y);
                            this.baseline.EndPoint = new Draverio.Common.Maths.Geometries.PointF(mousepoint.X, mousepoint.Y);
                            break;
                    }
                    break;
                case Enum_CircleArmyStepMode.TotalAngle:
                    this.angletotal = ai;
                    this.baseline.StartPoint = new Draverio.Common.Maths.Geometries.PointF(basepoint.X, basepoint.Y);
                    this.baseline.EndPoint = new Draverio.Common.Maths.Geometries.PointF(mousepoint.X, mousepoint.Y);
                    if (isanglespandecided)
                    {
                        // With a fixed span the count is the truncated quotient. A total of 360
                        // with a span of 45 gives 8 items, and a span of 50 gives 7.2, truncated
                        // to 7. A zero span gives 1 item.
                        itemsnumber = anglespan != 0 ? (int)(this.angletotal / anglespan) : 1;
                    }
                    else
                    {
                        // With a fixed count the span is total divided by count. A total of 360
                        // with 6 items gives a span of 60, so the items sit at 0, 60 and so on up
                        // to 300, and none lands on 360.
                        anglespan = this.angletotal / this.itemsnumber;
                    }

                    // The collection grows by cloning its first element, so it must already hold
                    // at least one. It shrinks from the end until its size equals the count.
                    if (g != null)
                    {
                        //对输入对象进行最低限度的准备
                        while (g.Count < this.itemsnumber)
                        {
                            //数量不够则添加新对象
                            ICADTransformGroup nx = g[0].Clone() as ICADTransformGroup;
                            g.Add(nx);
                        }
                        while (g.Count > itemsnumber)
                        {
                            g.RemoveLast();
                        }
                    }
                    if (o != null)
                    {
                        // The single object is padded with identity transforms or trimmed from the
                        // end. Every slot is overwritten in the loop below.
                        while (o.GetTransCount() < this.itemsnumber)
                        {
                            o.AddTransform(MatrixF.Identity);
                        }
                        while (o.GetTransCount() > this.itemsnumber)
                        {
                            o.RemoveLastTransform();
                        }
                    }
                    //然后循环输入变换矩阵
                    for (int i = 0; i < itemsnumber; i++)
                    {
                        // Item i rotates by i times the span about the base point, so item 0 is
                        // left unrotated. With a span of 60, item 3 turns by 180.
                        MatrixF m = MatrixF.Identity;
                        m.RotateAt(i * this.anglespan, basepoint.X, basepoint.Y);
                        if (g != null)
                        {
                            g[i].Transform = m;
                        }
                        if (o != null)
                        {
                            o.SetTransform(i, m);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// 通过鼠标点直接修改编辑目标对象
        /// </summary>
        public override void MouseModify(PointF p)
        {
            // The stored mouse point becomes the far end of the base line the next time
            // InputModify runs.
            base.MouseModify(p);
            mousepoint = p;
        }

        /// <summary>
        /// 获取当前步骤的修改结果，通过输入参数的方式
        /// </summary>
        public override object[] InputBack()
        {
            // Returns the same value that the matching InputModify branch stored, so the editor
            // can show the current input.
            switch (Mode)
            {
                case Enum_CircleArmyStepMode.BasePoint:
                    return new object[] { basepoint };
                case Enum_CircleArmyStepMode.ItemsNumber:
                    if (inputselectindex == 0)
                    {
                        return new object[] { itemsnumber };
                    }
                    else
                    {
                        return new object[] { anglespan };
                    }
                case Enum_CircleArmyStepMode.TotalAngle:
                    return new object[] { angletotal };
                default:
                    return new object[] { };
            }
        }

        /// <summary>
        /// 切换输入方式，此方法仅当前步骤的输入类型为多选时调用
        /// </summary>
        public override void InputSelect(int index)
        {
            // The index is ignored and the toggle just flips, which suits the one-entry list.
            if (inputselectindex == 0)
                inputselectindex = 1;
            else
                inputselectindex = 0;
        }

        /// <summary>
        /// 提交当前的步骤，并返回下一个步骤，返回null时说明步骤以及结束
        /// </summary>
        public override CADEditingStep Next()
        {
            int ni = step + 1;
            ICADTransformGroupCollection gi = target as ICADTransformGroupCollection;
            ICADTransformFromOne oi = target as ICADTransformFromOne;
            switch (Mode)
            {
                case Enum_CircleArmyStepMode.ItemsNumber:
                    if (inputselectindex == 0)
                    {
                        // Only a typed count is range-checked, to 1 through 1024. In span mode the
                        // count is derived in the final stage and is not checked here.
                        if (itemsnumber < 1 || itemsnumber > 1024)
                        {
                            throw new Exception("阵列的行数非法。");
                        }
                    }
                    break;
                case Enum_CircleArmyStepMode.TotalAngle:
                    if (gi != null)
                    {
                        // Finishing stacks the transforms of whichever interfaces the target has,
                        // and the null return ends the edit.
                        cad.StackTransform(gi);
                    }
                    if (oi != null)
                    {
                        cad.StackTransform(oi);
                    }
                    return null;
            }
            // The first and count stages both move on by one step. The collected values are
            // copied, but the toggle resets to 0.
            return new CircleArmyStep(this.command, cad, this.target, ni) { basepoint = this.basepoint, itemsnumber = this.itemsnumber, anglespan = this.anglespan, angletotal = this.angletotal, isanglespandecided = this.isanglespandecided };
        }

        /// <summary>
        /// 退回上一个步骤，返回null时说明不需要退回步骤。
        /// </summary>
        public override CADEditingStep Previous()
        {
            int ni = step - 1;
            // The first stage has nothing before it.
            if (step == 0)
            {
                return null;
            }
            // Going back keeps the collected values, including the span flag, but resets the
            // toggle. A return to the count stage therefore asks for a number again.
            return new CircleArmyStep(this.command, cad, this.target, ni) { basepoint = this.basepoint, itemsnumber = this.itemsnumber, anglespan = this.anglespan, angletotal = this.angletotal, isanglespandecided = this.isanglespandecided };
        }

        /// <summary>
        /// 取消以及完成的编辑步骤，不提交到CAD容器中。
        /// </summary>
        public override void Cancel()
        {
        }
    }
}
