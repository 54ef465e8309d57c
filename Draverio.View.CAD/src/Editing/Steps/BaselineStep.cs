/*
 * Asks for one point and writes it as the StartPoint of the baseline object obtained from a
 * CADMouseActionStep, then hands control back to that mouse step. GetBaseline supplies the
 * baseline in the constructor, and it becomes this step's target. The entered point is held in
 * basepoint and applied to the target only in Next, so Previous returns to the mouse step without
 * changing anything.
 */
using Draverio.Common.Maths.Geometries;
using System;
using System.Collections.Generic;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.Properties;
using Draverio.Common.UI;
using Draverio.Core.CAD.Shapes;
using Draverio.GL;

namespace Draverio.View.CAD.Editing.Steps
{
    using Common = Draverio.Common.Properties.Resources;

    public class BaselineStep : CADEditingStep
    {
        public BaselineStep(CADMouseActionStep _mousestep) : base(null, _mousestep.CAD, _mousestep.GetBaseline(), 0)
        {
            mousestep = _mousestep;
        }

        private CADMouseActionStep mousestep;
        /// <summary>
        /// Stays at its default value until a point is entered. InputBack and MouseBack convert it
        /// back to a PointF for display.
        /// </summary>
        private Draverio.Common.Maths.Geometries.PointF basepoint;
        public override Enum_EditingStepInputType InputType
        {
            get
            {
                return Enum_EditingStepInputType.Point;
            }
        }
        public override bool ShowTarget
        {
            get
            {
                return false;
            }
        }
        public override string InputDescription
        {
            get
            {
                return Common.MC_CAD_Msg59;
            }
        }
        public override IList<string> InputSelectList
        {
            get
            {
                return new string[] { };
            }
        }
        public override IList<Type> InputTypeList
        {
            get
            {
                return new Type[] { typeof(PointF) };
            }
        }
        public override IList<string> InputNameList
        {
            get
            {
                return new string[] { string.Empty };
            }
        }
        public override IList<ICADObject> Auxiliaries
        {
            get
            {
                return new ICADObject[] { };
            }
        }
        public override IList<PenF> AuxiliaryPens
        {
            get
            {
                return new PenF[] { };
            }
        }

        /// <summary>
        /// Only the first item is read, and only if it is a point; anything else leaves basepoint
        /// unchanged.
        /// </summary>
        public override void InputModify(object[] ps)
        {
            if (ps.Length < 1) return;
            if (!(ps[0] is PointF)) return;
            basepoint = new Draverio.Common.Maths.Geometries.PointF(((PointF)ps[0]).X, ((PointF)ps[0]).Y);
        }

        public override object[] Mouse2Input(PointF p)
        {
            return new object[] { p };
        }
        public override object[] InputBack()
        {
            return new object[] { new PointF(basepoint.X, basepoint.Y) };
        }

        public override PointF MouseBack()
        {
            return new PointF(basepoint.X, basepoint.Y);
        }
        public override void InputSelect(int index)
        {
        }
        /// <summary>
        /// Commits the point to the baseline and returns the mouse step so that its action resumes.
        /// </summary>
        public override CADEditingStep Next()
        {
            target.StartPoint = basepoint;
            return mousestep;
        }
        public override CADEditingStep Previous()
        {
            return mousestep;
        }
        public override void Cancel()
        {
        }

    }
}
