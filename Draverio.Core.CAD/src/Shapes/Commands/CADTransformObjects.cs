using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.Maths.Geometries;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.CAD.Shapes.Commands
{
	/// <summary>
	/// 变换图形：moves, turns, scales or mirrors the drawing's objects by a matrix (the one an
	/// editing step previewed on its transform group); undo applies the inverse matrix.
	/// </summary>
	public class CADTransformObjects :
		CADCommand
	{
		public CADTransformObjects(ICAD _cad, IEnumerable<ICADObject> _items, MatrixF _transform) :
			base(_cad)
		{
			items = _items.ToList();
			transform = _transform;
		}

		public IList<ICADObject> Items => items;

		public MatrixF Transform => transform;

		private List<ICADObject> items;

		private MatrixF transform;

		public override void Undo()
		{
			var m = transform;
			m.Invert();
			Apply(items, m);
		}

		public override void Redo()
		{
			Apply(items, transform);
		}

		/// <summary>
		/// The items hold IsTransforming while they move, so a sequence does not drag a moved
		/// item's neighbour along when that neighbour moves by itself.
		/// </summary>
		private static void Apply(IList<ICADObject> list, MatrixF m)
		{
			foreach (var item in list) item.IsTransforming = true;
			foreach (var item in list) Apply(item, m);
			foreach (var item in list) item.IsTransforming = false;
		}

		/// <summary>
		/// Moves one object by the matrix, through the members that hold its geometry.
		/// </summary>
		public static void Apply(ICADObject obj, MatrixF m)
		{
			switch (obj) {
				case ICADLine line: {
					var p0 = m.Transform(line.StartPoint);
					var p1 = m.Transform(line.EndPoint);
					line.StartPoint = p0;
					line.EndPoint = p1;
					break;
				}
				case ICADArc arc:
					ApplyArc(arc, m);
					break;
				case ICADBezier bezier:
					for (int i = 0; i < bezier.ControlPoints.Count; i++)
						bezier.SetControlPoint(i, m.Transform(bezier.ControlPoints[i]));
					break;
				case ICADBSpline spline:
					for (int i = 0; i < spline.ControlPoints.Count; i++)
						spline.SetControlPoint(i, m.Transform(spline.ControlPoints[i]));
					break;
				case ICADRegularPolygon polygon:
					// The edges are rebuilt from the centre and the radius vector.
					polygon.Center = m.Transform(polygon.Center);
					polygon.Radius = polygon.Radius * m;
					break;
				case ICADSequence sequence:
					Apply(sequence.Items.ToList(), m);
					break;
				case CADPointMap map:
					map.TransformData(m);
					break;
			}
		}

		/// <summary>
		/// The editing steps' matrices are similarities (move, turn, uniform scale, mirror), which
		/// keep an arc an arc: the centre moves, the radii scale, the turn adds to the angles of a
		/// circle and to the axis of an ellipse. A mirror reverses the sweep: a circle's angles a
		/// become turn - a, an ellipse's axis turn - axis and its angles -a.
		/// </summary>
		private static void ApplyArc(ICADArc arc, MatrixF m)
		{
			var ux = new VectorF(1, 0) * m;
			float scale = ux.Length;
			float turn = (float)(Math.Atan2(ux.Y, ux.X) * 180 / Math.PI);
			bool mirror = m.M11 * m.M22 - m.M12 * m.M21 < 0;
			float lr = arc.LargeRadius * scale, sr = arc.ShortRadius * scale;
			float a0 = arc.StartAngle, a1 = arc.EndAngle;
			arc.Center = m.Transform(arc.Center);
			arc.LargeRadius = lr;
			arc.ShortRadius = sr;
			if (arc.KeptSquare) {
				if (mirror) (a0, a1) = (turn - a1, turn - a0);
				else (a0, a1) = (a0 + turn, a1 + turn);
			} else {
				arc.RotateAngle = mirror ? turn - arc.RotateAngle : arc.RotateAngle + turn;
				if (mirror) (a0, a1) = (-a1, -a0);
			}
			// The start is kept within 0 to 360, the sweep unchanged.
			float shift = (float)Math.Floor(a0 / 360) * 360;
			arc.StartAngle = a0 - shift;
			arc.EndAngle = a1 - shift;
		}
	}
}
