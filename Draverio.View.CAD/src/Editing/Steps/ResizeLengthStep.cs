/*
 * Changes a line endpoint or a float property of the target by a distance taken from the mouse or
 * from a typed length. Both paths end in DistModify, which works on the action's command: for a
 * point-property command on a line it moves the chosen endpoint along the line away from the other
 * endpoint, and for a float-property command it sets the value to the distance. MouseModify also
 * drags the end of the base line supplied by the base class.
 */
using System;

using System.Collections.Generic;
using System.Linq;

using Draverio.Common;
using Draverio.Common.Maths.Geometries;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.UI;
using Draverio.Core.CAD.Shapes;

using Mp=Draverio.Common.Properties.Resources;

using GL=Draverio.GL;

namespace Draverio.View.CAD.Editing.Steps
{
	public class ResizeLengthStep : CADMouseActionStep
	{ 

		public ResizeLengthStep(ICADMouseAction _action, ICAD _cad, ICADObject _target, int _step)
			: base(_action, _cad, _target, _step)
		{

		}

		public ResizeLengthStep(ICADMouseAction _action, ICAD _cad, ICADObject _target, int _step, ICADObject _previous, ICADObject _next)
			: base(_action, _cad, _target, _step, _previous, _next)
		{

		}

		public override IList<Type> InputTypeList
		{
			get
			{
				return new Type[] { typeof(float) };
			}
		}

		public override IList<string> InputNameList
		{
			get
			{
				return new string[] { Mp.MC_Length };
			}
		}

		public override void MouseModify(PointF p)
		{
			float r = 0;
			// Without a base line the distance stays 0; with one, the mouse offset from the base
			// line's start is applied to oldpoint, and r is the distance from that start to the
			// shifted point, so start (0,0), oldpoint (10,0) and mouse (3,0) give r = 13.
			if (this.baseline != null)
			{
				PointF o = new PointF(this.baseline.StartPoint.X, this.baseline.StartPoint.Y);
				this.baseline.EndPoint = new PointF(p.X, p.Y);
				p = this.oldpoint + (p - o);
				r = (p - o).Length;
			}
			this.DistModify(r);
		}

		public override void InputModify(object[] ps)
		{
			if (ps.Length < 1)
			{
				return;
			}
			// A first value that is not a boxed float is ignored.
			if(!(ps[0] is float))
			{
				return;
			}
			float r = (float)ps[0];

			this.DistModify(r);
		}

		public void DistModify(float dist)
		{
			if (this.action.Command is ICADChangeProperty<PointF>)
			{
				ICADChangeProperty<PointF> cgp = (ICADChangeProperty<PointF>)this.action.Command;
				// For EndPoint the start stays fixed and the end moves; the StartPoint branch
				// below is the mirror case with the roles of the endpoints swapped.
				if (cgp.E == Enum_CADChangeProperty.EndPoint)
				{
					if (this.target is ICADLine)
					{
						ICADLine line = (ICADLine)this.target;

						VectorF ov = this.oldpoint - new PointF(line.StartPoint.X, line.StartPoint.Y);
						// Stretches the vector from the fixed endpoint (the start) to the old point
						// by dist, e.g. length 10 and dist 5 scale it by 1.5; a zero-length vector
						// divides by zero.
						ov = ov * (ov.Length + dist) / ov.Length;

						// The new end is the start plus the stretched vector, so start (0,0),
						// oldpoint (10,0) and dist 5 give (15,0), and a negative dist shortens the
						// line.
						cgp.NewValue = new PointF(line.StartPoint.X + ov.X, line.StartPoint.Y + ov.Y);
						cgp.SetValue(this.target, cgp.NewValue);
						return;
					}
				}
				else if (cgp.E == Enum_CADChangeProperty.StartPoint)
				{
					if (this.target is ICADLine)
					{
						ICADLine line = (ICADLine)this.target;
						VectorF ov = this.oldpoint - new PointF(line.EndPoint.X, line.EndPoint.Y);
						ov = ov * (ov.Length + dist) / ov.Length;

						cgp.NewValue = new PointF(line.EndPoint.X + ov.X, line.EndPoint.Y + ov.Y);
						cgp.SetValue(this.target, cgp.NewValue);
						return;
					}
				}
			}
			else if (this.action.Command is ICADChangeProperty<float>)
			{
				ICADChangeProperty<float> sgp = (ICADChangeProperty<float>)this.action.Command;
				
				// For a float property the distance itself becomes the new value, with no scaling.
				sgp.NewValue = dist;
				sgp.SetValue(this.target, sgp.NewValue);
			}
		}

		public override object[] InputBack()
		{
			// Only the first value from the base class is kept, matching the single length input.
			return base.InputBack().ToList().GetRange(0, 1).ToArray();
		}
	}
}
