/*
 * Single editing step that drags out a selection rectangle. Point input, from the mouse or typed,
 * moves the end point of the editor's selectingrect, and Next turns that rectangle into a
 * selection on editor.select. Next and Previous both return null, so no further step follows and
 * there is no going back. The step shows no target and supplies no auxiliaries.
 */
using Draverio.Common.Maths.Geometries;
using System;
using System.Collections.Generic;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.UI;
using Draverio.Common.Properties;
using Draverio.View.CAD;
using Draverio.Core.CAD.Shapes;
using Draverio.GL;

namespace Draverio.View.CAD.Editing.Steps
{
    /// <summary>
    /// 编辑-选择矩形阶段
    /// </summary>
    public class SelectingStep : CADEditingStep
    {
        private CADEditor editor;
        private CADSelectingRect rectview;

        public SelectingStep(IMCommand _command, ICAD _cad, ICADObject _target, int _step, CADEditor _editor) :
            base(_command, _cad, _target, _step)
        {
            editor = _editor;
            // The step only ever writes EndPoint on rectview and never sets its start point.
            rectview = editor.selectingrect;
        }

        public override Enum_EditingStepInputType InputType
        {
            get { return Enum_EditingStepInputType.Point; }
        }

        public override bool ShowTarget
        {
            get { return false; }
        }

        public override string InputDescription
        {
            get { return Resources.MC_CAD_Msg1; }
        }

        public override IList<string> InputSelectList
        {
            get { return new string[0]; }
        }
        /// <summary>
        /// A single PointF input with an empty name, matching the one value that Mouse2Input and
        /// InputBack produce.
        /// </summary>
        public override IList<Type> InputTypeList
        {
            get { return new Type[] { typeof(PointF) }; }
        }
        public override IList<string> InputNameList
        {
            get { return new string[] { string.Empty }; }
        }

        public override IList<ICADObject> Auxiliaries
        {
            get { return new ICADObject[0]; }
        }
        public override IList<PenF> AuxiliaryPens
        {
            get { return new PenF[0]; }
        }

        public override void MouseModify(PointF p)
        {
            rectview.EndPoint = p;
        }
        /// <summary>
        /// Empty arrays and non-PointF values are ignored, which leaves the rectangle as it was.
        /// </summary>
        public override void InputModify(object[] ps)
        {
            if (ps.Length < 1) return;
            if (ps[0] is PointF)
                rectview.EndPoint = (PointF)ps[0];
        }
        public override object[] Mouse2Input(PointF p)
        {
            return new object[1] { p };
        }
        public override object[] InputBack()
        {
            return new object[1] { rectview.EndPoint };
        }
        public override PointF MouseBack()
        {
            return rectview.EndPoint;
        }

        public override void InputSelect(int index)
        {

        }

        /// <summary>
        /// IsHitFull on the rectangle picks the mode: AddHitFull when it is true, otherwise
        /// AddHitTest, and both receive GetRect. Returning null ends the step sequence.
        /// </summary>
        public override CADEditingStep Next()
        {
            if (rectview.IsHitFull())
                editor.select.AddHitFull(rectview.GetRect());
            else
                editor.select.AddHitTest(rectview.GetRect());
            return null;
        }
        public override CADEditingStep Previous()
        {
            return null;
        }
        public override void Cancel()
        {

        }
    }
}
