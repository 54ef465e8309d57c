/*
 * Base for editing steps whose input is measured from a base point that the subclass supplies.
 * Mouse2Input turns a cursor position into the values for the current InputType, and InputAnalyze
 * turns such values back into a point, a length and an angle. MouseBack chains InputBack through
 * InputAnalyze to recover a position. Angles are in degrees and are normalized to [0, 360) only
 * when parsed.
 */
namespace Draverio.View.CAD.Editing.Steps
{
    using Draverio.Common;
    using Draverio.Common.CAD;
    using Draverio.Common.CAD.Shapes;
    using Draverio.Common.Maths.Geometries;
    using Draverio.Common.UI;
    using System;

    /// <summary>
    /// 基準値設定入力ステップ
    /// </summary>
    public abstract class CADEditingFromBasePointStep : CADEditingStep
    {
        /// <summary>
        /// Origin for every length, angle and size conversion in this class; it is called again on
        /// each conversion.
        /// </summary>
        public abstract PointF GetBasePoint();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_command"></param>
        /// <param name="_cad"></param>
        /// <param name="_target"></param>
        /// <param name="_step"></param>
        public CADEditingFromBasePointStep(IMCommand _command, ICAD _cad, ICADObject _target, int _step) : base(_command, _cad, _target, _step) { }

        /// <summary>
        /// マウス位置を入力値に変換する
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public override object[] Mouse2Input(PointF p)
        {
            // Length and angle are computed up front for whichever case applies; the angle comes
            // from Atan2 in [-180, 180] and is not normalized here, unlike in InputAnalyze.
            PointF po = GetBasePoint();
            VectorF v = p - po;
            float length = v.Length;
            float angle = (float)(Math.Atan2(v.Y, v.X) * 180 / System.Math.PI);
            switch (InputType)
            {
                case Enum_EditingStepInputType.Point:
                    return new object[] { p };

                case Enum_EditingStepInputType.LengthAndAngle:
                    return new object[] { length, angle };

                case Enum_EditingStepInputType.Length:
                    return new object[] { length };

                case Enum_EditingStepInputType.Angle:
                    return new object[] { angle };

                case Enum_EditingStepInputType.WidthAndHeight:
                    // Width and height are absolute offsets: a cursor at (3, -4) from a base at
                    // (0, 0) gives 3 and 4.
                    return new object[] { Math.Abs(v.X), Math.Abs(v.Y) };
            }
            // Input types without a case fall back to the previous input.
            return InputBack();
        }

        /// <summary>
        /// 前回のマウス位置を取得する
        /// </summary>
        /// <returns></returns>
        public override PointF MouseBack()
        {
            PointF point;
            float angle;
            float length;
            object[] input = InputBack();
            // Only Point and LengthAndAngle produce a point; for Length, Angle or any other type,
            // the returned point stays default(PointF).
            InputAnalyze(input, out point, out angle, out length);
            return point;
        }

        /// <summary>
        /// 入力値を入力方式に基づき解析する
        /// </summary>
        /// <param name="point"></param>
        /// <param name="angle"></param>
        /// <param name="length"></param>
        protected virtual void InputAnalyze(object[] input, out PointF point, out float angle, out float length)
        {
            // All outputs are set first, so early returns on short or wrongly typed input leave
            // zero length, zero angle and a default point.
            PointF po = GetBasePoint();
            length = 0;
            angle = 0;
            point = default(PointF);
            switch (InputType)
            {
                case Enum_EditingStepInputType.Point:
                    if (input.Length < 1)
                    {
                        return;
                    }
                    if (!(input[0] is PointF))
                    {
                        return;
                    }
                    point = (PointF)input[0];
                    VectorF vx = point - po;
                    length = vx.Length;
                    // A given point also yields its distance and direction from the base point,
                    // with the angle in [-180, 180] and not normalized.
                    angle = (float)(Math.Atan2(vx.Y, vx.X) * 180 / System.Math.PI);
                    return;

                case Enum_EditingStepInputType.LengthAndAngle:
                    if (input.Length < 2)
                    {
                        return;
                    }
                    if (!(input[0] is float))
                    {
                        return;
                    }
                    if (!(input[1] is float))
                    {
                        return;
                    }
                    length = (float)input[0];
                    angle = (float)input[1];
                    // Wraps the angle into [0, 360): -90 becomes 270 and 450 becomes 90.
                    while (angle < 0)
                    {
                        angle += 360;
                    }
                    while (angle >= 360)
                    {
                        angle = angle - 360;
                    }
                    // With a base at (0, 0), length 10 and angle 270, the point is about (0, -10).
                    float x = (float)(po.X + length * Math.Cos(angle * Math.PI / 180));
                    float y = (float)(po.Y + length * Math.Sin(angle * Math.PI / 180));
                    point = new PointF(x, y);
                    return;

                case Enum_EditingStepInputType.Length:
                    if (input.Length < 1)
                    {
                        return;
                    }
                    if (!(input[0] is float))
                    {
                        return;
                    }
                    // A length alone carries no direction, so the point and angle stay at their
                    // defaults.
                    length = (float)input[0];
                    return;

                case Enum_EditingStepInputType.Angle:
                    if (input.Length < 1)
                    {
                        return;
                    }
                    if (!(input[0] is float))
                    {
                        return;
                    }
                    angle = (float)input[0];
                    // Same wrap into [0, 360) as for LengthAndAngle; the point stays at its
                    // default.
                    while (angle < 0)
                    {
                        angle += 360;
                    }
                    while (angle >= 360)
                    {
                        angle = angle - 360;
                    }
                    return;
            }
        }
    }
}
