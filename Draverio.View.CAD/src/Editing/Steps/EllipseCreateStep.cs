/*
 * Drives the interactive creation of an ellipse or elliptical arc one input step at a time,
 * writing each input into the target ICADArc. Mode turns the command and step number into an input
 * stage. For the arc command it also uses arcway, which picks the centre-based or the axis-based
 * sequence. Each stage then sets the prompt text, the input type, the guide line and how raw input
 * is applied to the arc or read back from it. Next and Previous build fresh step objects and carry
 * forward only axisstart and arcway. The shape is handed to the CAD stack after Radius1, or after
 * EndAngle for arcs.
 */
using Draverio.Common.Maths.Geometries;
using Draverio.Common.UI;
using Draverio.GL;
using System;
using System.Collections.Generic;
using Draverio.Common.CAD.Shapes;
using Draverio.Core.CAD.Shapes;
using Draverio.Common.Properties;
using Draverio.Common.CAD;
using PointF = Draverio.Common.Maths.Geometries.PointF;

namespace Draverio.View.CAD.Editing.Steps
{
    /// <summary>
    /// 椭圆CAD编辑步骤。
    /// </summary>
    public class EllipseCreateStep : CADEditingFromBasePointStep
    {
        /// <summary>
        /// 初始化步骤。
        /// </summary>
        public EllipseCreateStep(IMCommand _command, ICAD _cad, ICADObject _target, int _step)
            : base(_command, _cad, _target, _step)
        {
            // Mode is evaluated here before Next or Previous copy arcway in, so it reads arcway as
            // 0. The listed modes still cover every step above 0 in every branch, so axisaux
            // exists from step 1 onward and stays null at step 0.
            switch (this.Mode)
            {
                case Enum_EllipseStepMode.AxisEnd:
                case Enum_EllipseStepMode.Radius0:
                case Enum_EllipseStepMode.Radius1:
                case Enum_EllipseStepMode.StartAngle:
                case Enum_EllipseStepMode.EndAngle:
                    this.axisaux = new CADLine();
                    break;
            }
        }

        /// <summary>
        /// Selects the active sub-input form within the current step. It starts at 0 on every new
        /// step object because Next and Previous do not copy it. InputSelect changes it.
        /// </summary>
        private int inputselectindex;
        /// <summary>
        /// Guide line drawn while the axes and angles are being set. UpdateAuxiliaries repositions
        /// it after every input.
        /// </summary>
        private ICADLine axisaux;
        /// <summary>
        /// First axis end picked in AxisStart mode. It is copied into each following and preceding
        /// step because the AxisEnd stage measures from it.
        /// </summary>
        private PointF axisstart;
        /// <summary>
        /// For the arc command, 0 selects the centre-based sequence and any other value the
        /// axis-based one. InputSelect sets it only at step 0.
        /// </summary>
        private int arcway;

        /// <summary>
        /// 获取当前编辑状态。
        /// </summary>
        public Enum_EllipseStepMode Mode
        {
            get
            {
                // A null command or any other command falls through to the plain ellipse sequence:
                // Center, Radius0, then Radius1 for every later step.
                if (this.command?.E != null)
                {
                    switch (this.command.E)
                    {
                        case Enum_MUICommand.CAD_CreateEllipseFromAxis:
                            {
                                switch (this.step)
                                {
                                    case 0:
                                        return Enum_EllipseStepMode.AxisStart;
                                    case 1:
                                        return Enum_EllipseStepMode.AxisEnd;
                                    default:
                                        return Enum_EllipseStepMode.Radius1;
                                }
                            }
                        // Both arc sequences end with StartAngle at step 3 and EndAngle at step 4
                        // or later; they differ only in the first three stages.
                        case Enum_MUICommand.CAD_CreateEllipseArc:
                            if (this.arcway == 0)
                            {
                                switch (this.step)
                                {
                                    case 0:
                                        return Enum_EllipseStepMode.Center;
                                    case 1:
                                        return Enum_EllipseStepMode.Radius0;
                                    case 2:
                                        return Enum_EllipseStepMode.Radius1;
                                    case 3:
                                        return Enum_EllipseStepMode.StartAngle;
                                    default:
                                        return Enum_EllipseStepMode.EndAngle;
                                }
                            }
                            else
                            {
                                switch (this.step)
                                {
                                    case 0:
                                        return Enum_EllipseStepMode.AxisStart;
                                    case 1:
                                        return Enum_EllipseStepMode.AxisEnd;
                                    case 2:
                                        return Enum_EllipseStepMode.Radius1;
                                    case 3:
                                        return Enum_EllipseStepMode.StartAngle;
                                    default:
                                        return Enum_EllipseStepMode.EndAngle;
                                }
                            }
                    }
                }

                switch (this.step)
                {
                    case 0:
                        return Enum_EllipseStepMode.Center;
                    case 1:
                        return Enum_EllipseStepMode.Radius0;
                    default:
                        return Enum_EllipseStepMode.Radius1;
                }
            }
        }



        /// <summary>
        /// 获取数据输入类型。
        /// </summary>
        public override Enum_EditingStepInputType InputType
        {
            get
            {
                // Radius0 and AxisEnd fall to the default branch. There, inputselectindex 0 means
                // length plus angle, and 1 means a picked point.
                switch (this.Mode)
                {
                    case Enum_EllipseStepMode.Center: return Enum_EditingStepInputType.Point;
                    case Enum_EllipseStepMode.AxisStart: return Enum_EditingStepInputType.Point;
                    case Enum_EllipseStepMode.Radius1: return Enum_EditingStepInputType.Length;
                    case Enum_EllipseStepMode.StartAngle: return Enum_EditingStepInputType.Angle;
                    case Enum_EllipseStepMode.EndAngle: return Enum_EditingStepInputType.Angle;
                    default:
                        return this.inputselectindex == 0 ? Enum_EditingStepInputType.LengthAndAngle : Enum_EditingStepInputType.Point;
                }
            }
        }
        /// <summary>
        /// 获取是否显示目标图形。
        /// </summary>
        public override bool ShowTarget
        {
            get
            {
                // The arc is shown only once its major axis exists, that is from the minor-radius
                // stage onward.
                switch (this.Mode)
                {
                    case Enum_EllipseStepMode.StartAngle: return true;
                    case Enum_EllipseStepMode.EndAngle: return true;
                    case Enum_EllipseStepMode.Radius1: return true;
                    default:
                        return false;
                }
            }
        }


        /// <summary>
        /// 获取用于交互的输入项目说明。
        /// </summary>
        public override string InputDescription
        {
            get
            {
                // The prompt is built in two parts: a base message chosen by stage, then a
                // bracketed suffix naming the active input form.
                string result = string.Empty;
                string ins = string.Empty;
                switch (this.Mode)
                {
                    case Enum_EllipseStepMode.Center:
                        if (this.command.E == Enum_MUICommand.CAD_CreateEllipseArc)
                            result = Resources.MC_CAD_Msg22;
                        else
                            result = Resources.MC_CAD_Msg18;
                        break;
                    case Enum_EllipseStepMode.Radius0:
                        result = Resources.MC_CAD_Msg19;
                        break;
                    case Enum_EllipseStepMode.Radius1:
                        result = Resources.MC_CAD_Msg20;
                        break;
                    case Enum_EllipseStepMode.AxisStart:
                        if (this.command.E == Enum_MUICommand.CAD_CreateEllipseArc)
                            result = Resources.MC_CAD_Msg23;
                        else
                            result = Resources.MC_CAD_Msg19;
                        break;
                    case Enum_EllipseStepMode.AxisEnd:
                        result = Resources.MC_CAD_Msg21;
                        break;
                    // For the angle stages the message follows inputselectindex. For StartAngle an
                    // index of 2 matches no case and leaves the prompt empty.
                    case Enum_EllipseStepMode.StartAngle:
                        switch (this.inputselectindex)
                        {
                            case 0: result = Resources.MC_CAD_Msg24; break;
                            case 1: result = Resources.MC_CAD_Msg25; break;
                        }
                        break;
                    case Enum_EllipseStepMode.EndAngle:
                        switch (this.inputselectindex)
                        {
                            case 0: result = Resources.MC_CAD_Msg26; break;
                            case 1: result = Resources.MC_CAD_Msg27; break;
                            case 2: result = Resources.MC_CAD_Msg28; break;
                        }
                        break;
                }

                // Only the two stages that accept either a point or a length and angle get the
                // suffix. The suffix is read from InputType, so it always matches the form
                // currently in use.
                switch (this.Mode)
                {
                    case Enum_EllipseStepMode.Radius0:
                    case Enum_EllipseStepMode.AxisEnd:
                        {
                            switch (this.InputType)
                            {
                                case Enum_EditingStepInputType.LengthAndAngle:
                                    ins = " ("
                                        + Resources.MC_CAD_Msg10
                                        + ")";
                                    break;
                                case Enum_EditingStepInputType.Point:
                                    ins = " ("
                                        + Resources.MC_CAD_Msg9
                                        + ")";
                                    break;
                            }
                        }
                        break;
                }
                return result + ins;
            }
        }


        /// <summary>
        /// 获取输入切换选项说明。
        /// </summary>
        public override IList<string> InputSelectList
        {
            get
            {
                // Each list holds the alternatives to the active form, and InputSelect maps the
                // chosen position back to inputselectindex.
                switch (this.Mode)
                {
                    // At step 0 of the arc command the Center and AxisStart lists each offer the
                    // other sequence. Picking the single entry toggles arcway through InputSelect.
                    case Enum_EllipseStepMode.Center: 
                        return this.command.E == Enum_MUICommand.CAD_CreateEllipseArc ? new string[] { Resources.MC_Endpoint_Axis } : new string[] { };
                    case Enum_EllipseStepMode.AxisStart: 
                        return this.command.E == Enum_MUICommand.CAD_CreateEllipseArc ? new string[] { Resources.MC_POLY_Circle } : new string[] { };

                    // This list offers only the form not in use, so choosing its single entry
                    // flips between point and length-and-angle input.
                    case Enum_EllipseStepMode.Radius0:
                        {
                            if (this.InputType == Enum_EditingStepInputType.LengthAndAngle)
                                return new string[]
                                {
                                    LineCreateStep.GetMenuText(Enum_EditingStepInputType.Point)
                                };
                            else
                                return new string[]
                                {
                                    LineCreateStep.GetMenuText(Enum_EditingStepInputType.LengthAndAngle)
                                };
                        }
                    case Enum_EllipseStepMode.AxisEnd:
                        {
                            if (this.InputType == Enum_EditingStepInputType.LengthAndAngle)
                                return new string[]
                                {
                            LineCreateStep.GetMenuText(Enum_EditingStepInputType.Point)
                                };
                            else
                                return new string[]
                                {
                            LineCreateStep.GetMenuText(Enum_EditingStepInputType.LengthAndAngle)
                                };
                        }
                    // The angle lists use inputselectindex 0 for a plain angle, 1 for a parameter
                    // angle and, in EndAngle, 2 for an included angle measured from the start
                    // angle.
                    case Enum_EllipseStepMode.StartAngle:
                        if (this.inputselectindex == 0)
                            return new string[]
                            {
                            Resources.MC_Parameter_Angle
                            };
                        else
                            return new string[]
                            {
                            Resources.MC_Angle
                            };
                    case Enum_EllipseStepMode.EndAngle:
                        if (this.inputselectindex == 0)
                            return new string[]
                            {
                            Resources.MC_Parameter_Angle,
                            Resources.MC_Angle_Inclusion
                            };
                        else if (this.inputselectindex == 1)
                            return new string[]
                            {
                            Resources.MC_Angle,
                            Resources.MC_Angle_Inclusion
                            };
                        else
                            return new string[]
                            {
                            Resources.MC_Angle,
                            Resources.MC_Parameter_Angle
                            };
                }
                // Step 0 of a non-arc command ends here, so it offers no choices.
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
                // The entries here line up one to one with InputNameList, and both are derived
                // from the same InputType.
                switch (this.InputType)
                {
                    case Enum_EditingStepInputType.Point: return new Type[] { typeof(PointF) };
                    case Enum_EditingStepInputType.Length: return new Type[] { typeof(float) };
                    case Enum_EditingStepInputType.LengthAndAngle: return new Type[] { typeof(float), typeof(float) };
                    case Enum_EditingStepInputType.Angle: return new Type[] { typeof(float) };
                }
                return new Type[] { };
            }
        }
        /// <summary>
        /// 获取输入项目说明。
        /// </summary>
        public override IList<string> InputNameList
        {
            get
            {
                switch (this.InputType)
                {
                    case Enum_EditingStepInputType.Point: return new string[] { string.Empty };
                    case Enum_EditingStepInputType.Length: return new string[] { string.Empty };
                    // Length-and-angle input takes two floats, a length and then an angle in
                    // degrees.
                    case Enum_EditingStepInputType.LengthAndAngle: return new string[] { Resources.MC_Length, "°" };
                    case Enum_EditingStepInputType.Angle: return new string[] { "°" };
                }
                return new string[] { };
            }
        }
        /// <summary>
        /// 获取绘图辅助对象。
        /// </summary>
        public override IList<ICADObject> Auxiliaries
        {
            get
            {
                // The modes listed are exactly those for which the constructor creates axisaux, so
                // a null guide line is never returned. The list stays parallel with AuxiliaryPens.
                switch (this.Mode)
                {
                    case Enum_EllipseStepMode.StartAngle:
                        return new ICADObject[]
                        {
                            this.axisaux
                        };
                    case Enum_EllipseStepMode.EndAngle:
                        return new ICADObject[]
                        {
                            this.axisaux
                        };
                    case Enum_EllipseStepMode.Radius0:
                        return new ICADObject[]
                        {
                            this.axisaux
                        };
                    case Enum_EllipseStepMode.Radius1:
                        return new ICADObject[]
                        {
                            this.axisaux
                        };
                    case Enum_EllipseStepMode.AxisEnd:
                        return new ICADObject[]
                        {
                            this.axisaux
                        };
                }
                return new ICADObject[] { };
            }
        }
        /// <summary>
        /// 获取辅助对象笔。
        /// </summary>
        public override IList<PenF> AuxiliaryPens
        {
            get
            {
                // One pen for each object returned by Auxiliaries, in the same modes.
                switch (this.Mode)
                {
                    case Enum_EllipseStepMode.StartAngle:
                        return new PenF[]
                            {
                                CADEditor.AuxPen0
                            };
                    case Enum_EllipseStepMode.EndAngle:
                        return new PenF[]
                            {
                                CADEditor.AuxPen0
                            };
                    case Enum_EllipseStepMode.Radius0:
                        return new PenF[]
                            {
                                CADEditor.AuxPen0
                            };
                    case Enum_EllipseStepMode.Radius1:
                        return new PenF[]
                            {
                                CADEditor.AuxPen0
                            };
                    case Enum_EllipseStepMode.AxisEnd:
                        return new PenF[]
                            {
                                CADEditor.AuxPen0
                            };
                }
                return new PenF[] { };
            }
        }

        /// <summary>
        /// 获取中心点。
        /// </summary>
        public override PointF GetBasePoint()
        {
            // Without an arc target, and at the Center and AxisStart stages, the base point is the
            // default PointF.
            if (!(this.target is ICADArc arc))
                return new PointF();
            switch (this.Mode)
            {
                case Enum_EllipseStepMode.EndAngle:
                case Enum_EllipseStepMode.StartAngle: 
                case Enum_EllipseStepMode.Radius0:
                case Enum_EllipseStepMode.Radius1:
                    return new PointF(arc.Center.X, arc.Center.Y);
                // While the second axis end is being picked, measurement starts from the first
                // axis end, not from the centre.
                case Enum_EllipseStepMode.AxisEnd: 
                    return this.axisstart;
            }
            return new PointF();
        }
        /// <summary>
        /// 更新辅助图形。
        /// </summary>
        public void UpdateAuxiliaries()
        {
            // Returns early when axisaux is null, which is the case at step 0.
            if (!(this.target is ICADArc arc))
                return;
            if (this.axisaux == null)
                return;
            switch (this.Mode)
            {
                case Enum_EllipseStepMode.StartAngle:
                    this.axisaux.StartPoint = arc.Center;
                    this.axisaux.EndPoint = arc.StartPoint;
                    break;
                case Enum_EllipseStepMode.EndAngle:
                    this.axisaux.StartPoint = arc.Center;
                    this.axisaux.EndPoint = arc.EndPoint;
                    break;
                case Enum_EllipseStepMode.Radius0:
                    this.axisaux.StartPoint = arc.Center;
                    this.axisaux.EndPoint = arc.LargePoint;
                    break;
                case Enum_EllipseStepMode.Radius1:
                    this.axisaux.StartPoint = arc.Center;
                    this.axisaux.EndPoint = arc.ShortPoint;
                    break;
                // The guide runs from the first axis end to the arc's LargePoint, which spans the
                // whole major axis picked so far.
                case Enum_EllipseStepMode.AxisEnd:
                    this.axisaux.StartPoint = new Draverio.Common.Maths.Geometries.PointF(this.axisstart.X, this.axisstart.Y);
                    this.axisaux.EndPoint = arc.LargePoint;
                    break;
            }
        }

        /// <summary>
        /// 通过长度与角度设置“最长距离”模式。
        /// </summary>
        protected void _SetLengthAndAngle_Radius0(float length, float angle)
        {
            if (!(this.target is ICADArc arc))
                return;
            // Length is taken as the semi-major radius measured from the centre, and the angle in
            // degrees becomes the ellipse rotation. ShortRadius is set to 1 on each call and keeps
            // that value until the Radius1 stage assigns it.
            arc.LargeRadius = length;
            arc.ShortRadius = 1;
            arc.RotateAngle = angle;
        }
        /// <summary>
        /// 通过长度与角度设置“最长距离”模式。
        /// </summary>
        protected void _SetLengthAndAngle_AxisEnd(float length, float angle)
        {
            if (!(this.target is ICADArc arc))
                return;
            // Length is the full axis measured from axisstart, so the radius is half of it.
            arc.LargeRadius = length / 2;
            arc.ShortRadius = 1;
            arc.RotateAngle = angle;
            // The centre is the midpoint of the axis. For example, with axisstart (0,0), length 10
            // and angle 90, LargeRadius is 5 and the centre is about (0,5).
            arc.Center = new Draverio.Common.Maths.Geometries.PointF(
                (float)(this.axisstart.X + length * Math.Cos(angle * Math.PI / 180) / 2), 
                (float)(this.axisstart.Y + length * Math.Sin(angle * Math.PI / 180) / 2));
        }

        /// <summary>
        /// 通过鼠标坐标获取输入。
        /// </summary>
        public override object[] Mouse2Input(PointF p)
        {
            var arc = this.target as ICADArc;
            // The base class does the general mouse conversion; only the angle stages are adjusted
            // afterwards.
            var inputs = base.Mouse2Input(p);
            if (arc == null) 
                return inputs;
            switch (this.Mode)
            {
                case Enum_EllipseStepMode.EndAngle:
                case Enum_EllipseStepMode.StartAngle:
                    switch (this.InputType)
                    {
                        case Enum_EditingStepInputType.LengthAndAngle:
                            if (inputs.Length < 2)
                                return inputs;
                            if (!(inputs[1] is float))
                                return inputs;
                            // Angles are made relative to the ellipse's own rotation and brought
                            // into 0 to 360. For example, 100° with RotateAngle 30 gives 70.
                            inputs[1] = (float)MathUtil.MakeIn0to360((float)inputs[1] - arc.RotateAngle);
                            return inputs;
                        case Enum_EditingStepInputType.Angle:
                            if (inputs.Length < 1)
                                return inputs;
                            if (!(inputs[0] is float))
                                return inputs;
                            inputs[0] = (float)MathUtil.MakeIn0to360((float)inputs[0] - arc.RotateAngle);
                            return inputs;
                    }
                    return inputs;
            }
            return inputs;
        }
        /// <summary>
        /// 使用数据修改对象。
        /// </summary>
        public override void InputModify(object[] ps)
        {
            if (!(this.target is ICADArc arc))
                return;
            // InputAnalyze splits the raw input into a point, an angle and a value. Each stage
            // reads only the parts it needs.
            this.InputAnalyze(ps, out PointF p, out float deg, out float value);
            switch (this.Mode)
            {
                case Enum_EllipseStepMode.Center:
                    arc.Center = new Draverio.Common.Maths.Geometries.PointF(p.X, p.Y);
                    break;
                case Enum_EllipseStepMode.Radius0:
                    this._SetLengthAndAngle_Radius0(value, deg);
                    break;
                case Enum_EllipseStepMode.Radius1:
                    arc.ShortRadius = value;
                    break;
                case Enum_EllipseStepMode.AxisStart:
                    this.axisstart = p;
                    break;
                case Enum_EllipseStepMode.AxisEnd:
                    // The analysed values serve both forms: full length and angle from axisstart.
                    this._SetLengthAndAngle_AxisEnd(value, deg);
                    break;
                case Enum_EllipseStepMode.StartAngle: 
                    arc.StartAngle = deg; 
                    break;
                case Enum_EllipseStepMode.EndAngle:
                    // Included-angle input is added to the start angle. For example, start 30 and
                    // included 90 give an end angle of 120.
                    if (this.inputselectindex == 2) // Angle_Inclusion
                        arc.EndAngle = arc.StartAngle + deg;
                    else
                        arc.EndAngle = deg;
                    break;
            }
            // Runs after every change so the guide line follows the arc as it is edited.
            this.UpdateAuxiliaries();
        }

        /// <summary>
        /// 获取与当前输入类型对应的输入对象。
        /// </summary>
        public override object[] InputBack()
        {
            if (!(this.target is ICADArc arc))
                return new object[] { };
            switch (this.Mode)
            {
                case Enum_EllipseStepMode.Center:
                    return new object[]
                    {
                    new PointF(arc.Center.X, arc.Center.Y)
                    };
                // Each branch returns values in the same form that InputModify accepts for that
                // stage, so the two can round-trip.
                case Enum_EllipseStepMode.Radius0:
                    if (this.InputType == Enum_EditingStepInputType.LengthAndAngle)
                        return new object[]
                        {
                    arc.LargeRadius, arc.RotateAngle
                        };
                    else
                        return new object[]
                        {
                    new PointF(arc.LargePoint.X, arc.LargePoint.Y)
                        };
                case Enum_EllipseStepMode.Radius1:
                    return new object[]
                       {
                    arc.ShortRadius
                       };
                case Enum_EllipseStepMode.AxisStart:
                    return new object[]
                        {
                    this.axisstart
                        };
                case Enum_EllipseStepMode.AxisEnd:
                    // The length is doubled because AxisEnd input is a full axis length, while
                    // LargeRadius holds half of it.
                    if (this.InputType == Enum_EditingStepInputType.LengthAndAngle)
                        return new object[]
                        {
                    arc.LargeRadius * 2, arc.RotateAngle
                        };
                    else
                        return new object[]
                        {
                    new PointF(arc.LargePoint.X, arc.LargePoint.Y)
                        };
                case Enum_EllipseStepMode.StartAngle:
                    return new object[]
                      {
                    arc.StartAngle
                      };
                case Enum_EllipseStepMode.EndAngle:
                    // In included-angle form the span is returned. For example, start 30 and end
                    // 120 give 90.
                    if (this.inputselectindex == 2)
                        return new object[]
                          {
                    arc.EndAngle - arc.StartAngle
                          };
                    else
                        return new object[]
                          {
                    arc.EndAngle
                          };
                default: return new object[] { };
            }
        }
        /// <summary>
        /// 对子步骤进行切换。
        /// </summary>
        public override void InputSelect(int index)
        {
            // Index is a position in InputSelectList, which omits the active form. From 0,
            // position k becomes k+1. From 1, position 0 goes back to 0 and later positions become
            // k+1.
            switch (this.inputselectindex)
            {
                case 0: this.inputselectindex = index + 1; break;
                case 1: this.inputselectindex = index < 1 ? 0 : index + 1; break;
                case 2: this.inputselectindex = index < 2 ? 0 : index + 1; break;
            }
            // Only at step 0 of the arc command does the choice switch the sequence, through
            // arcway.
            if (this.command.E == Enum_MUICommand.CAD_CreateEllipseArc)
            {
                switch (this.step)
                {
                    case 0: this.arcway = this.inputselectindex; break;
                }
            }
        }
        /// <summary>
        /// 使用下一步骤输入数据。
        /// </summary>
        public override CADEditingStep Next()
        {
            if (!(this.target is ICADArc arc))
                return null;
            // The plain ellipse is complete after its minor radius. The arc command goes on to the
            // angle stages.
            if (this.Mode == Enum_EllipseStepMode.Radius1 && this.command.E != Enum_MUICommand.CAD_CreateEllipseArc)
            {
                this.cad.StackAddObject(this.target);
                return null;
            }
            else if (this.Mode == Enum_EllipseStepMode.EndAngle)
            {
                this.cad.StackAddObject(this.target);
                return null;
            }
            else
            {
                // The following step starts with inputselectindex 0 and receives only axisstart
                // and arcway.
                var nextStep = new EllipseCreateStep(this.command, this.cad, this.target, this.step + 1);
                nextStep.axisstart = this.axisstart;
                nextStep.arcway = this.arcway;
                // Leaving StartAngle opens the arc so it is drawn as an open arc during the
                // EndAngle stage.
                if (this.command.E == Enum_MUICommand.CAD_CreateEllipseArc && this.step == 3)
                    arc.Closed = false;
                return nextStep;
            }
        }
        /// <summary>
        /// 回退到上步骤并使用下一步骤输入数据。
        /// </summary>
        public override CADEditingStep Previous()
        {
            if (!(this.target is ICADArc arc))
                return null;
            // Step 0 has no earlier step.
            if (this.step <= 0)
                return null;
            var nextStep = new EllipseCreateStep(this.command, this.cad, this.target, this.step - 1);
            nextStep.axisstart = this.axisstart;
            nextStep.arcway = this.arcway;
            // Going back from EndAngle undoes the opening that Next applied when leaving step 3.
            if (this.command.E == Enum_MUICommand.CAD_CreateEllipseArc && this.step == 4)
                arc.Closed = true;
            return nextStep;
        }
        /// <summary>
        /// 取消当前编辑。
        /// </summary>
        public override void Cancel()
        {
        }
    }
}
