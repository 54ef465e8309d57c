/*
 * Drives interactive creation of a Bézier curve. Step 0 asks for the degree as a number, then
 * steps 1 through degree + 1 each place one control point of the shared target curve. Step 1 takes
 * a position; later steps take either length and angle from the previous control point or a
 * position, toggled by InputSelect. Next and Previous copy the degree into the step they return.
 * Next on the last point adds the curve to the drawing and returns null to end the sequence, while
 * Cancel adds nothing.
 */
namespace Draverio.View.CAD.Editing.Steps
{
    using Draverio.Common;
    using Draverio.Common.CAD;
    using Draverio.Common.CAD.Shapes;
    using Draverio.Common.Maths.Geometries;
    using Draverio.Common.Properties;
    using Draverio.Common.UI;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    ///  命令作成処理段階
    /// </summary>
    public class BezierCreateStep : CADEditingStep
    {
        public BezierCreateStep(IMCommand _command, ICAD _cad, ICADObject _target, int _step) : base(_command, _cad, _target, _step)
        {
            // The degree defaults to 2, which means three control points; Next and Previous
            // overwrite it on the step they build with the value entered earlier.
            powernumber = 2;
        }

        /// <summary>
        /// Input-mode toggle for this step only (0 length and angle, 1 point); it is not copied to
        /// new steps, so each starts in length-and-angle mode.
        /// </summary>
        private int inputselectindex = 0;
        /// <summary>
        /// The curve needs powernumber + 1 control points; Next checks this to decide when creation
        /// is finished.
        /// </summary>
        private int powernumber;

        /// <summary>
        /// ステップ入力方式
        /// </summary>
        public Enum_BezierStepMode Mode
        {
            get
            {
                // Only step 0 enters the degree; every other step edits control point step - 1.
                if (step == 0)
                {
                    return Enum_BezierStepMode.Power;
                }
                else
                {
                    return Enum_BezierStepMode.ControlPoint;
                }
            }
        }

        /// <summary>
        /// 現在ステップの入力方式を取得する
        /// </summary>
        public override Enum_EditingStepInputType InputType
        {
            get
            {
                if (step == 0)
                {
                    return Enum_EditingStepInputType.Number;
                }
                if (step == 1)
                {
                    // Step 1 places the first control point, which has nothing to measure from, so
                    // only a position is accepted.
                    return Enum_EditingStepInputType.Point;
                }
                if (inputselectindex == 0)
                {
                    return Enum_EditingStepInputType.LengthAndAngle;
                }
                else
                {
                    return Enum_EditingStepInputType.Point;
                }
            }
        }

        /// <summary>
        /// 編集結果を表示するかどうか
        /// </summary>
        public override bool ShowTarget
        {
            get
            {
                // The curve is shown from step 3 on, once the first two control points have been
                // confirmed.
                if (step < 3)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// 現在ステップの入力説明を取得する
        /// </summary>
        public override string InputDescription
        {
            get
            {
                string head = string.Empty;
                string tail = string.Empty;
                // The degree prompt gets no mode suffix; control-point prompts add one naming the
                // current input mode.
                if (Mode == Enum_BezierStepMode.Power)
                {
                    head = string.Format(Resources.MC_CAD_Msg48, 10);
                }
                else
                {
                    if (step == 1)
                    {
                        head = Resources.MC_CAD_Msg2;
                    }
                    else
                    {
                        head = Resources.MC_CAD_Msg3;
                    }
                }
                if (Mode == Enum_BezierStepMode.ControlPoint)
                {
                    switch (InputType)
                    {
                        case Enum_EditingStepInputType.LengthAndAngle:
                            tail = string.Format(" ({0})", Resources.MC_CAD_Msg10);
                            break;

                        case Enum_EditingStepInputType.Point:
                            tail = string.Format(" ({0})", Resources.MC_CAD_Msg9);
                            break;
                    }
                }

                return head + tail;
            }
        }

        /// <summary>
        /// 入力選択メニュー
        /// </summary>
        public override IList<string> InputSelectList
        {
            get
            {
                // The mode toggle is offered only from step 2, where a previous control point
                // exists to measure from.
                if (step < 2)
                {
                    return new string[] { };
                }

                if (InputType == Enum_EditingStepInputType.LengthAndAngle)
                {
                    return new string[] { LineCreateStep.GetMenuText(Enum_EditingStepInputType.Point) };
                }
                else
                {
                    return new string[] { LineCreateStep.GetMenuText(Enum_EditingStepInputType.LengthAndAngle) };
                }
            }
        }

        /// <summary>
        /// 補助線一覧
        /// </summary>
        public override IList<ICADObject> Auxiliaries
        {
            get
            {
                // The auxiliary line comes from the curve and is only shown while control points
                // are being placed.
                if (Mode == Enum_BezierStepMode.ControlPoint)
                {
                    if (!(target is ICADBezier))
                    {
                        return new ICADObject[] { };
                    }

                    return new ICADObject[] { ((ICADBezier)target).AuxiliaryLine };
                }
                else
                {
                    return new ICADObject[] { };
                }
            }
        }

        /// <summary>
        /// 補助線のペンリスト
        /// </summary>
        public override IList<PenF> AuxiliaryPens { get { return new PenF[] { CADEditor.AuxPen0 }; } }

        /// <summary>
        /// マウスによる編集値補正
        /// </summary>
        /// <param name="p"></param>
        public override void MouseModify(PointF p)
        {
            // Cursor movement has no effect while the degree is being entered; otherwise the base
            // handling applies.
            if (InputType == Enum_EditingStepInputType.Number)
            {
                return;
            }
            base.MouseModify(p);
        }

        /// <summary>
        /// 入力による編集値補正
        /// </summary>
        /// <param name="ps"></param>
        public override void InputModify(object[] ps)
        {
            ICADBezier bezier = target as ICADBezier;
            if (bezier == null)
            {
                return;
            }

            switch (Mode)
            {
                // In degree mode the entered int is stored and nothing on the curve changes; any
                // other type is ignored.
                case Enum_BezierStepMode.Power:
                    if (ps.Length < 1)
                    {
                        return;
                    }
                    if (!(ps[0] is int))
                    {
                        return;
                    }
                    powernumber = (int)ps[0];
                    return;

                case Enum_BezierStepMode.ControlPoint:
                    break;

                default:
                    return;
            }

            PointF po;
            switch (InputType)
            {
                case Enum_EditingStepInputType.Point:
                    if (ps.Length < 1)
                    {
                        return;
                    }
                    if (!(ps[0] is PointF))
                    {
                        return;
                    }
                    po = new PointF(((PointF)ps[0]).X, ((PointF)ps[0]).Y);
                    // Step n writes control point n - 1, because step 0 was spent on the degree.
                    bezier.SetControlPoint(step - 1, po);
                    return;

                case Enum_EditingStepInputType.LengthAndAngle:
                    if (ps.Length < 2)
                    {
                        return;
                    }
                    if (!(ps[0] is float))
                    {
                        return;
                    }
                    if (!(ps[1] is float))
                    {
                        return;
                    }
                    // Index Count - 2, the previous point, only exists when at least two control
                    // points are present.
                    if (bezier.ControlPoints.Count < 2)
                    {
                        return;
                    }
                    PointF pp = bezier.ControlPoints[bezier.ControlPoints.Count() - 2];
                    PointF ppcenter = pp;
                    float r = (float)ps[0];
                    float q = (float)ps[1];
                    // Angle in degrees from the +X axis: r = 5 and q = 0 from (1, 1) give (6, 1).
                    po = new PointF((float)(ppcenter.X + r * System.Math.Cos(q * System.Math.PI / 180)), (float)(ppcenter.Y + r * System.Math.Sin(q * System.Math.PI / 180)));
                    bezier.SetControlPoint(step - 1, po);
                    return;
            }
        }

        /// <summary>
        /// マウス位置を入力値に変換する
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public override object[] Mouse2Input(PointF p)
        {
            ICADBezier bezier = target as ICADBezier;
            if (bezier == null)
            {
                return new object[] { p };
            }
            if (Mode == Enum_BezierStepMode.Power)
            {
                // In degree mode the cursor is ignored and the current degree is reported as the
                // input.
                return new object[] { powernumber };
            }
            if (InputType == Enum_EditingStepInputType.LengthAndAngle)
            {
                // Inverse of the LengthAndAngle branch of InputModify: a cursor at (4, 5) with the
                // previous point at (1, 1) gives r = 5 and q ≈ 53.13.
                PointF pp = bezier.ControlPoints[bezier.ControlPoints.Count() - 2];
                PointF ppcenter = new PointF(pp.X, pp.Y);
                VectorF v = p - ppcenter;
                float r = v.Length;
                float q = (float)(System.Math.Atan2(v.Y, v.X) * 180 / System.Math.PI);
                return new object[] { r, q };
            }
            else
            {
                return new object[] { p };
            }
        }

        /// <summary>
        /// 前回入力値を取得する
        /// </summary>
        /// <returns></returns>
        public override object[] InputBack()
        {
            ICADBezier bezier = target as ICADBezier;
            if (bezier == null)
            {
                return new object[] { };
            }
            if (Mode == Enum_BezierStepMode.Power)
            {
                return new object[] { powernumber };
            }

            // For a control-point step, the previous input is the point being edited (index step -
            // 1), expressed in the current mode, whereas MouseBack uses the last point.
            PointF pp = bezier.ControlPoints[step - 1];
            PointF ppcenter = new PointF(pp.X, pp.Y);
            return Mouse2Input(ppcenter);
        }

        /// <summary>
        /// 前回のマウス位置を取得する
        /// </summary>
        /// <returns></returns>
        public override PointF MouseBack()
        {
            ICADBezier bezier = target as ICADBezier;
            if (bezier == null)
            {
                return new PointF();
            }
            if (Mode == Enum_BezierStepMode.Power)
            {
                // The degree step has no meaningful position.
                return new PointF();
            }

            PointF pp = bezier.ControlPoints.LastOrDefault();
            return new PointF(pp.X, pp.Y);
        }

        /// <summary>
        /// 入力モードを変更する
        /// </summary>
        /// <param name="index"></param>
        public override void InputSelect(int index)
        {
            // The index argument is ignored; each call flips between the two modes.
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
        /// 次の処理に進む
        /// </summary>
        /// <returns></returns>
        public override CADEditingStep Next()
        {
            ICADBezier bezier = target as ICADBezier;
            if (bezier == null)
            {
                return null;
            }
            // With degree 2, Next on step 3, after control point 2 was written, adds the curve to
            // the drawing and returns null, ending creation.
            if (step - 1 == powernumber)
            {
                cad.StackAddObject(target);
                return null;
            }

            BezierCreateStep res = new BezierCreateStep(command, cad, target, step + 1);
            // Makes sure index step, which the new step edits, exists: from step 0 with an empty
            // list, a point at (0, 0) is added for step 1. At most one point is added per call.
            if (step >= bezier.ControlPoints.Count)
            {
                bezier.AddControlPoint(new PointF(0, 0));
            }
            // The constructor resets the degree to 2, so the entered value is carried forward
            // explicitly.
            res.powernumber = powernumber;
            return res;
        }

        /// <summary>
        /// 前の処理に戻る
        /// </summary>
        /// <returns></returns>
        public override CADEditingStep Previous()
        {
            ICADBezier bezier = target as ICADBezier;
            if (bezier == null)
            {
                return null;
            }
            if (step <= 0)
            {
                return null;
            }
            BezierCreateStep res = new BezierCreateStep(command, cad, target, step - 1);
            // Going back removes the last control point; stepping from step 1 to step 0 removes
            // the first point as well.
            bezier.RemoveControlPoint(bezier.ControlPoints.Count() - 1);
            res.powernumber = powernumber;
            return res;
        }

        /// <summary>
        /// 描画処理を中止する
        /// </summary>
        public override void Cancel()
        {
        }
    }
}
