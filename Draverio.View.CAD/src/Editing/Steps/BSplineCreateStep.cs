/*
 * Drives interactive creation of a B-spline as a chain of editing steps, each step object placing
 * one control point of the shared target spline. Step 0 takes the first point as a position. Every
 * later step takes a point either as length and angle measured from the previous control point or
 * as a plain position, and InputSelect toggles between the two. Next appends a copy of the last
 * control point and returns a step for the following index, Previous removes the last point and
 * steps back, and Cancel adds the spline to the drawing. Mouse2Input and InputModify are inverse
 * conversions between the cursor and the values written to the spline.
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
    public class BSplineCreateStep : CADEditingStep
    {
        public BSplineCreateStep(IMCommand _command, ICAD _cad, ICADObject _target, int _step) : base(_command, _cad, _target, _step) { }

        /// <summary>
        /// Input-mode toggle for this step only: 0 means length and angle, 1 means point. Next and
        /// Previous build fresh steps without copying it, so each new step starts in
        /// length-and-angle mode.
        /// </summary>
        private int inputselectindex = 0;

        /// <summary>
        /// 現在ステップの入力方式を取得する
        /// </summary>
        public override Enum_EditingStepInputType InputType
        {
            get
            {
                // The first point has no predecessor to measure from, so it can only be given as a
                // position.
                if (step == 0)
                {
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
                // The spline is drawn only from step 1 on, once its first point has been
                // confirmed.
                return step > 0;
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
                if (step == 0)
                {
                    head = Resources.MC_CAD_Msg2;
                    tail = string.Empty;
                }
                else
                {
                    head = Resources.MC_CAD_Msg45;
                    if (InputType == Enum_EditingStepInputType.LengthAndAngle)
                    {
                        tail = string.Format(" ({0})", Resources.MC_CAD_Msg10);
                    }
                    else
                    {
                        tail = string.Format(" ({0})", Resources.MC_CAD_Msg9);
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
                // The menu holds one entry naming the mode the toggle would switch to, so it is
                // empty on step 0, where there is no alternative mode.
                if (step < 1)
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
                if (step < 1)
                {
                    return new ICADObject[] { };
                }
                // The auxiliary line is taken from the spline itself; any other target yields no
                // auxiliaries.
                if (!(target is ICADBSpline))
                {
                    return new ICADObject[] { };
                }

                return new ICADObject[] { ((ICADBSpline)target).AuxiliaryLine };
            }
        }

        /// <summary>
        /// 補助線のペンリスト
        /// </summary>
        public override IList<PenF> AuxiliaryPens { get { return new PenF[] { CADEditor.AuxPen0 }; } }

        /// <summary>
        /// 入力による編集値補正
        /// </summary>
        /// <param name="ps"></param>
        public override void InputModify(object[] ps)
        {
            // Converts the entered values into a position and writes it to control point number
            // step; a missing spline, too few values or wrongly typed values return without
            // changing anything.
            ICADBSpline spline = target as ICADBSpline;
            PointF po = default(PointF);
            if (spline == null)
            {
                return;
            }

            if (InputType == Enum_EditingStepInputType.Point)
            {
                if (ps.Length < 1)
                {
                    return;
                }
                if (!(ps[0] is PointF))
                {
                    return;
                }
                po = new PointF(((PointF)ps[0]).X, ((PointF)ps[0]).Y);
            }
            if (InputType == Enum_EditingStepInputType.LengthAndAngle)
            {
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
                float r = (float)ps[0];
                float q = (float)ps[1];
                // Length and angle are measured from the second-to-last control point, which is
                // the previously confirmed point when the point being edited is the last one
                // (count equal to step + 1). The angle is in degrees from the +X axis: r = 10 and
                // q = 90 from (0, 0) give about (0, 10).
                PointF pp = spline.ControlPoints[spline.ControlPoints.Count() - 2];
                PointF ppcenter = pp;
                po = new PointF((float)(ppcenter.X + r * System.Math.Cos(q * System.Math.PI / 180)), (float)(ppcenter.Y + r * System.Math.Sin(q * System.Math.PI / 180)));
            }
            // InputType is only ever Point or LengthAndAngle here, so one of the two branches has
            // set po whenever this line is reached.
            spline.SetControlPoint(step, po);
        }

        /// <summary>
        /// マウス位置を入力値に変換する
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public override object[] Mouse2Input(PointF p)
        {
            ICADBSpline spline = target as ICADBSpline;
            if (spline == null)
            {
                // Without a spline, or on step 0, the raw cursor position is the input.
                return new object[] { p };
            }
            if (step < 1)
            {
                return new object[] { p };
            }
            if (InputType == Enum_EditingStepInputType.Point)
            {
                return new object[] { p };
            }
            else
            {
                // Inverse of InputModify: a cursor at (3, 4) with the previous point at (0, 0)
                // gives r = 5 and q ≈ 53.13. Atan2 yields degrees between -180 and 180.
                PointF pp = spline.ControlPoints[spline.ControlPoints.Count() - 2];
                PointF ppcenter = new PointF(pp.X, pp.Y);
                VectorF v = p - ppcenter;
                float r = v.Length;
                float q = (float)(System.Math.Atan2(v.Y, v.X) * 180 / System.Math.PI);
                return new object[] { r, q };
            }
        }

        /// <summary>
        /// 前回入力値を取得する
        /// </summary>
        /// <returns></returns>
        public override object[] InputBack()
        {
            // The previous input is the current last control point, re-expressed in whichever mode
            // this step is in.
            return Mouse2Input(MouseBack());
        }

        /// <summary>
        /// 前回のマウス位置を取得する
        /// </summary>
        /// <returns></returns>
        public override PointF MouseBack()
        {
            ICADBSpline spline = target as ICADBSpline;
            if (spline == null)
            {
                return new PointF();
            }
            PointF pp = spline.ControlPoints.LastOrDefault();
            return new PointF(pp.X, pp.Y);
        }

        /// <summary>
        /// 入力モードを変更する
        /// </summary>
        /// <param name="index"></param>
        public override void InputSelect(int index)
        {
            // The index argument is ignored; each call flips between the two modes, matching the
            // single alternative that InputSelectList offers.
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
            ICADBSpline spline = target as ICADBSpline;
            if (spline == null)
            {
                return null;
            }

            // The new step edits index step + 1, so a point is appended first as a copy of the
            // current last one; it sits at the previous point's position until input moves it.
            BSplineCreateStep res = new BSplineCreateStep(command, cad, target, step + 1);
            spline.AddControlPoint(spline.ControlPoints.LastOrDefault());
            return res;
        }

        /// <summary>
        /// 前の処理に戻る
        /// </summary>
        /// <returns></returns>
        public override CADEditingStep Previous()
        {
            ICADBSpline spline = target as ICADBSpline;
            if (spline == null)
            {
                return null;
            }
            if (step <= 0)
            {
                return null;
            }
            // Undoes the point appended by the Next that led here. Step 0 returns null above, so
            // the first point cannot be stepped back from.
            BSplineCreateStep res = new BSplineCreateStep(command, cad, target, step - 1);
            spline.RemoveControlPoint(spline.ControlPoints.Count() - 1);
            return res;
        }

        /// <summary>
        /// 描画処理を中止する
        /// </summary>
        public override void Cancel()
        {
            // Cancelling ends the open-ended sequence by adding the spline to the drawing once a
            // point has been confirmed.
            if (step > 0)
            {
                cad.StackAddObject(target);
            }
        }
    }
}
