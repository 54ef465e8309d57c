/*
 * Places an image in two steps. First a corner point is picked as origin, then a width and height
 * are taken from the mouse's distance to that origin. Each input rewrites the image's Boundary and
 * moves the corners of a four-line closed border drawn as a guide. The origin lives only in this
 * class, so Next and Previous pass it to the new step object in an object initializer. Step 1
 * pushes the image onto the CAD stack.
 */
using System.Collections.Generic;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.UI;
using Draverio.GL;
using Draverio.Common.Maths.Geometries;
using Draverio.Core.CAD.Shapes;
using Draverio.Common.CAD;
using PointF = Draverio.Common.Maths.Geometries.PointF;

namespace Draverio.View.CAD.Editing.Steps
{
    /// <summary>
    /// 图片输入CAD编辑步骤。
    /// </summary>
    public class ImageCreateStep : CADEditingStep
    {
        /// <summary>
        /// 初始化步骤。
        /// </summary>
        public ImageCreateStep(IMCommand _command, ICAD _cad, ICADObject _target, int _step)
            : base(_command, _cad, _target, _step)
        {
            // A closed sequence of four lines. InputModify sets each line's start point to one
            // corner of the boundary.
            this.border = new CADSequence();
            this.border.IsClosed = true;
            this.border.AddItem(new CADLine());
            this.border.AddItem(new CADLine());
            this.border.AddItem(new CADLine());
            this.border.AddItem(new CADLine());
        }

        /// <summary>
        /// Corner picked at step 0. It stays fixed while the size is being entered.
        /// </summary>
        private PointF origin;
        private ICADSequence border;

        /// <summary>
        /// 获取数据输入类型。
        /// </summary>
        public override Enum_EditingStepInputType InputType
        {
            get
            {
                switch (step)
                {
                    case 0: return Enum_EditingStepInputType.Point;
                    default: return Enum_EditingStepInputType.WidthAndHeight;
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
                switch (step)
                {
                    case 0: return Draverio.Common.Properties.Resources.MC_CAD_Msg2;
                    default: return Draverio.Common.Properties.Resources.MC_CAD_Msg202;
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
        /// 获取绘图辅助对象。
        /// </summary>
        public override IList<ICADObject> Auxiliaries
        {
            get
            {
                return new ICADObject[] { border };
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
        /// 使用数据修改对象。
        /// </summary>
        public override void InputModify(object[] ps)
        {
            ICADImage img = this.target as ICADImage;
            if (img == null)
                return;
            switch (this.step)
            {
                // Moving the origin keeps the current width and height.
                case 0:
                    if (ps.Length < 1)
                        return;
                    if (!(ps[0] is PointF))
                        return;
                    origin = (PointF)ps[0];
                    img.Boundary = new RectF(origin.X, origin.Y, img.Boundary.Width, img.Boundary.Height);
                    break;
                case 1:
                    // Input of the wrong count or type is ignored and leaves the image and border
                    // unchanged.
                    if (ps.Length < 2)
                        return;
                    if (!(ps[0] is float))
                        return;
                    if (!(ps[1] is float))
                        return;
                    img.Boundary = new RectF(origin.X, origin.Y, (float)ps[0], (float)ps[1]);
                    break;
            }
            // The border is refreshed after either step, using the corners of the updated
            // boundary.
            border.GetItem(0).StartPoint = img.Boundary.TopLeft;
            border.GetItem(1).StartPoint = img.Boundary.TopRight;
            border.GetItem(2).StartPoint = img.Boundary.BottomRight;
            border.GetItem(3).StartPoint = img.Boundary.BottomLeft;
        }

        /// <summary>
        /// 通过鼠标坐标获取输入。
        /// </summary>
        public override object[] Mouse2Input(PointF p)
        {
            if (!(target is ICADImage))
                return new object[] { };
            switch (step)
            {
                case 0: return new object[] { new PointF(p.X, p.Y) };
                // Size is the absolute distance from the origin on each axis, with at least 1 on
                // each. For example, origin (10,10) and mouse (4,30) give 6 by 20. Because the
                // literal 1 widens to float, both values are boxed as floats, which passes the
                // type checks in InputModify.
                default: return new object[] { System.Math.Max(1, System.Math.Abs(p.X - origin.X)), System.Math.Max(1, System.Math.Abs(p.Y - origin.Y)) };
            }
        }
        /// <summary>
        /// 获取与当前输入类型对应的输入对象。
        /// </summary>
        public override object[] InputBack()
        {
            ICADImage img = this.target as ICADImage;
            if (img == null)
                return new object[] { };
            switch (step)
            {
                case 0:
                    return new object[]
                    {
                        origin
                    };
                // Returns the current size in the same width-then-height order that InputModify
                // reads.
                default: return new object[]
                    {
                        img.Boundary.Width,
                        img.Boundary.Height
                    };
            }
        }
        /// <summary>
        /// 通过步骤数据获取鼠标坐标。
        /// </summary>
        public override PointF MouseBack()
        {
            ICADImage img = this.target as ICADImage;
            if (img == null)
                return new PointF();
            switch (step)
            {
                case 0:
                    return origin;
                default:
                    // During the size step the mouse is placed at the boundary's bottom-right
                    // corner.
                    return img.Boundary.BottomRight;
            }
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
            // Step 1 is the last step, so entering the size completes the image and pushes it onto
            // the CAD stack.
            if (step >= 1)
            {
                cad.StackAddObject(target);
                return null;
            }
            return new ImageCreateStep(command, cad, target, step + 1)
            {
                origin = origin
            };
        }
        /// <summary>
        /// 回退到上步骤并使用下一步骤输入数据。
        /// </summary>
        public override CADEditingStep Previous()
        {
            // Step 0 has no earlier step. Going back keeps the origin picked earlier.
            if (step <= 0)
                return null;
            return new ImageCreateStep(command, cad, target, step - 1)
            {
                origin = origin
            };
        }
        /// <summary>
        /// 取消当前编辑。
        /// </summary>
        public override void Cancel()
        {
        }
    }
}
