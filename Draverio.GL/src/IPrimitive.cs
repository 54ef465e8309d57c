/*
 * Describes a disposable drawable shape: its pen, optional fill color and fill flag, type, outline
 * and fill mesh models, point sequences selected by outline flag, and bounds and hit tests that
 * take a scale.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL
{
	// # public types
	public interface IPrimitive : IDisposable
	{
		// # public variables
		PenF Pen { get; }

		Color? FillColor { get; }

		Boolean Filled { get; }

		PrimitiveType Type { get; }

		MeshModel Model { get; set; }

		MeshModel FillModel { get; set; }


		// # public methods
		RectF GetBounds(Single scale);

		RectF GetGeometryBounds(Single scale);

		Boolean HitTest(PointF p, Single sensitive, Single scale);

		Boolean HitTest(RectF rect, Single scale);

		IEnumerable<PointF> this[bool isOutline] { get; }

	}
}
