/*
 * Collects the start and end values of a formula curve over two steps, along X or along Y
 * depending on the curve's IsY2X flag. Mouse input supplies only the matching coordinate.
 * InputModify stores it as StartValue or EndValue and moves a long straight guide line to that
 * coordinate. Step 1 hands the curve to the CAD stack, and Previous steps back by building a new
 * step object.
 */
using Draverio.Core.CAD.Shapes;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.UI;
using System;
using System.Collections.Generic;
using Draverio.GL;
using Draverio.Common.Maths.Geometries;
using Draverio.Common.Properties;
using Draverio.Common.CAD;
using PointF = Draverio.Common.Maths.Geometries.PointF;

namespace Draverio.View.CAD.Editing.Steps
{
    /// <summary>
    /// 公式曲线CAD编辑步骤。
    /// </summary>
    public class FormulaCurveStep : CADEditingFromBasePointStep
    {
        /// <summary>
        /// 初始化步骤。
        /// </summary>
        public FormulaCurveStep(IMCommand _command, ICAD _cad, ICADObject _target, int _step)
            : base(_command, _cad, _target, _step)
        {
            // The guide line is created once per step object and is not passed between steps. It
            // stays at its default position until InputModify runs.
            this.baseline = new CADLine();
        }

        private ICADLine baseline;

        /// <summary>
        /// 获取当前步骤模式
        /// </summary>
        public Enum_FormulaCurveStepInputMode Mode
        {
            get
            {
                // Mode reads the Target property, while the other methods use the target field. A
                // target that is not a CADFormulaCurve gives None.
                if (this.Target is CADFormulaCurve crv)
                {
                    if (crv.IsY2X)
                    {
                        switch (this.step)
                        {
                            case 0: return Enum_FormulaCurveStepInputMode.StartY;
                            default: return Enum_FormulaCurveStepInputMode.EndY;
                        }
                    }
                    else
                    {
                        switch (this.step)
                        {
                            case 0: return Enum_FormulaCurveStepInputMode.StartX;
                            default: return Enum_FormulaCurveStepInputMode.EndX;
                        }
                    }
                }
                return Enum_FormulaCurveStepInputMode.None;
            }
        }
        /// <summary>
        /// 获取数据输入类型。
        /// </summary>
        public override Enum_EditingStepInputType InputType
        {
            get
            {
                return Enum_EditingStepInputType.Length;
            }
        }
        /// <summary>
        /// 获取是否显示目标图形。
        /// </summary>
        public override bool ShowTarget
        {
            get
            {
                // The curve is hidden until the start value has been entered, that is, only at
                // step 0.
                if (this.step <= 0)
                    return false;
                return true;
            }
        }
        /// <summary>
        /// 获取用于交互的输入项目说明。
        /// </summary>
        public override string InputDescription
        {
            get
            {
                switch (this.Mode)
                {
                    case Enum_FormulaCurveStepInputMode.StartX: return "X起始坐标";
                    case Enum_FormulaCurveStepInputMode.EndX: return "X终点坐标";
                    case Enum_FormulaCurveStepInputMode.StartY: return "Y起始坐标";
                    case Enum_FormulaCurveStepInputMode.EndY: return "Y终点坐标";
                    default: return string.Empty;
                }
            }
        }
        /// <summary>
        /// 获取输入切换选项说明。
        /// </summary>
        public override IList<string> InputSelectList
        {
            get
            {
                return new string[] { };
            }
        }
        /// <summary>
        /// 获取输入类型。
        /// </summary>
        public override IList<Type> InputTypeList
        {
            get
            {
                return new Type[] { typeof(float) };
            }
        }
        /// <summary>
        /// 获取输入项目说明。
        /// </summary>
        public override IList<string> InputNameList
        {
            get
            {
                return new string[] { string.Empty };
            }
        }
        /// <summary>
        /// 获取绘图辅助对象。
        /// </summary>
        public override IList<ICADObject> Auxiliaries
        {
            get
            {
                return new ICADObject[] { this.baseline};
            }
        }
        /// <summary>
        /// 获取辅助对象笔。
        /// </summary>
        public override IList<PenF> AuxiliaryPens
        {
            get
            {
                return new PenF[]
                {
                    CADEditor.AuxPen0
                };
            }
        }

        /// <summary>
        /// 获取中心点。
        /// </summary>
        public override PointF GetBasePoint()
        {
            return new PointF();
        }

        /// <summary>
        /// 通过鼠标坐标获取输入。
        /// </summary>
        public override object[] Mouse2Input(PointF p)
        {
            // Only the coordinate along the curve's input axis is used as the value.
            switch (this.Mode)
            {
                case Enum_FormulaCurveStepInputMode.StartX:
                case Enum_FormulaCurveStepInputMode.EndX:
                    {
                        return new object[] { p.X };
                    }
                case Enum_FormulaCurveStepInputMode.StartY:
                case Enum_FormulaCurveStepInputMode.EndY:
                    {
                        return new object[] { p.Y };
                    }
            }
            // With no valid mode, the current values are echoed back, which is empty when the
            // target is not a formula curve.
            return this.InputBack();
        }
        /// <summary>
        /// 使用数据修改对象。
        /// </summary>
        public override void InputModify(object[] ps)
        {
            var crv = this.target as CADFormulaCurve;
            if (crv == null)
                return;
            // Only the scalar value from the analysed input is used.
            this.InputAnalyze(ps, out PointF p, out float deg, out float value);
            switch (this.Mode)
            {
                case Enum_FormulaCurveStepInputMode.StartX: 
                    crv.StartValue = value;
                    // For X input the guide is vertical at x = value, spanning y from -10000 to
                    // 10000. For example, value 25 gives (25,-10000) to (25,10000). Y input gives
                    // the matching horizontal line.
                    this.baseline.StartPoint = new Draverio.Common.Maths.Geometries.PointF(value, -10000);
                    this.baseline.EndPoint = new Draverio.Common.Maths.Geometries.PointF(value, 10000);
                    break;
                case Enum_FormulaCurveStepInputMode.StartY:
                    crv.StartValue = value;
                    this.baseline.StartPoint = new Draverio.Common.Maths.Geometries.PointF(-10000, value);
                    this.baseline.EndPoint = new Draverio.Common.Maths.Geometries.PointF(10000, value);
                    break;
                case Enum_FormulaCurveStepInputMode.EndX:
                    crv.EndValue = value;
                    this.baseline.StartPoint = new Draverio.Common.Maths.Geometries.PointF(value, -10000);
                    this.baseline.EndPoint = new Draverio.Common.Maths.Geometries.PointF(value, 10000);
                    break;
                case Enum_FormulaCurveStepInputMode.EndY:
                    crv.EndValue = value;
                    this.baseline.StartPoint = new Draverio.Common.Maths.Geometries.PointF(-10000, value);
                    this.baseline.EndPoint = new Draverio.Common.Maths.Geometries.PointF(10000, value);
                    break;
            }
        }

        /// <summary>
        /// 获取与当前输入类型对应的输入对象。
        /// </summary>
        public override object[] InputBack()
        {
            var crv = this.target as CADFormulaCurve;
            if (crv == null)
                return new object[] { };
            switch (this.Mode)
            {
                case Enum_FormulaCurveStepInputMode.StartX:
                case Enum_FormulaCurveStepInputMode.StartY:
                    {
                        return new object[] { crv.StartValue };
                    }
                case Enum_FormulaCurveStepInputMode.EndX:
                case Enum_FormulaCurveStepInputMode.EndY:
                    {
                        return new object[] { crv.EndValue };
                    }
            }
            return new object[] { };
        }
        /// <summary>
        /// 对子步骤进行切换。
        /// </summary>
        public override void InputSelect(int index)
        {
        }
        /// <summary>
        /// 使用下一步骤输入数据。
        /// </summary>
        public override CADEditingStep Next()
        {
            // Step 1 is the last step, so entering the end value completes the curve and pushes it
            // onto the CAD stack.
            if (this.step >= 1)
            {
                this.cad.StackAddObject(this.target);
                return null;
            }
            return new FormulaCurveStep(this.command, this.cad, this.target, this.step + 1);
        }
        /// <summary>
        /// 回退到上步骤并使用下一步骤输入数据。
        /// </summary>
        public override CADEditingStep Previous()
        {
            // Step 0 has no earlier step.
            if (this.step <= 0)
                return null;
            return new FormulaCurveStep(this.command, this.cad, this.target, this.step - 1);
        }
        /// <summary>
        /// 取消当前编辑。
        /// </summary>
        public override void Cancel()
        {
        }
    }
}
