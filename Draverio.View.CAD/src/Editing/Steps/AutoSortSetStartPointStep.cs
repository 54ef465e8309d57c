/*
 * Asks for one point and uses it as the start for an automatic route sort. The point comes either
 * from the mouse through MouseModify or from typed input through InputModify, and MouseBack and
 * InputBack return it. Next runs the sorter, replaces the editor's route with the result and puts
 * the editor back in normal mode. The step has no command, no target and no helper objects.
 */
using Draverio.Common.Maths.Geometries;
using System;
using System.Collections.Generic;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.Properties;
using Draverio.Common.UI;
using Draverio.Core.CAD;
using Draverio.Core.CAD.Routes;
using Draverio.Core.CAD.Shapes;
using Draverio.GL;

namespace Draverio.View.CAD.Editing.Steps
{
    using Common = Draverio.Common.Properties.Resources;

    public class AutoSortSetStartPointStep : CADEditingStep
    {
        private CADEditor editor;
        public AutoSortSetStartPointStep(ICAD _cad, CADEditor _editor) : base(null, _cad, null, 0)
        {
            editor = _editor;
        }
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
                return Common.MC_CAD_Msg2;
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
        /// Holds the default point until MouseModify or a valid InputModify sets it, so Next can
        /// run with it.
        /// </summary>
        private PointF startpoint;

        public override void MouseModify(PointF p)
        {
            startpoint = p;
        }
        /// <summary>
        /// Input that is empty, or whose first item is not a point, is ignored and the previous
        /// start point is kept.
        /// </summary>
        public override void InputModify(object[] ps)
        {
            if (ps.Length < 1) return;
            if (!(ps[0] is PointF)) return;
            startpoint = (PointF)ps[0];
        }

        public override object[] Mouse2Input(PointF p)
        {
            return new object[] { p };
        }
        public override object[] InputBack()
        {
            return new object[] { startpoint };
        }

        public override PointF MouseBack()
        {
            return startpoint;
        }
        public override void InputSelect(int index)
        {
        }
        /// <summary>
        /// The editor's current route goes in as HistorialRoute alongside the chosen start.
        /// CADRouteAutoSorter builds the new route from editor.Core and is disposed by the using
        /// block. The mode is reset before null is returned to end the step chain.
        /// </summary>
        public override CADEditingStep Next()
        {
            var ctx = new CADRouteSortCtxAuto()
            { StartPoint = new Draverio.Common.Maths.Geometries.PointF(startpoint.X, startpoint.Y) };
            ctx.HistorialRoute = editor.Route;
            using (var sorter = new CADRouteAutoSorter(ctx))
            {
                editor.Route = sorter.Create(editor.Core);
            }
            editor.GlobalMode = CADGlobalMode.Normal;
            return null;
        }
        /// <summary>
        /// There is no earlier step; Previous and Cancel leave the route as it was.
        /// </summary>
        public override CADEditingStep Previous()
        {
            return null;
        }
        public override void Cancel()
        {
        }
    }
}
