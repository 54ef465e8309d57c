/*
 * A Bezier shape held as an ordered list of control points, with a companion sequence of line
 * segments joining each pair of neighbouring points that serves as the editing auxiliary. Points
 * come from DXF attributes, SPD shape info, XML or direct edits, and each edit path keeps the
 * segments in step, calls IvProp0 before and IvProp1 after changing StartPoint or EndPoint, and
 * raises ControlPointsChanged with a Reset action. Geometry queries such as Length, Bounds,
 * point-at-distance and points-at-x/y call MakeDistCounterNotNull, which lazily builds a sampled
 * GLBezierPoints plus distance and fragment lists. Every point change calls InvalidateDistCounter,
 * which discards those caches so the next query rebuilds them.
 */
namespace Draverio.Core.CAD.Shapes {
	using System.Xml.Linq;
	using System.Collections.Generic;
	using Draverio.Common.CAD.Shapes;
	using Draverio.Common.Maths.Geometries;
	using Draverio.GL.Shapes;
	using System.Runtime.CompilerServices;
	using System;
	using System.Linq;
	using System.Collections.Specialized;
	using Draverio.Core.CAD.IO.Dxfs;
	using System.Collections;
	using Draverio.Common.CAD;
	using Draverio.Core.CAD.Shapes.Commands;
	using Draverio.Common.CAD.Shapes.Commands;
	using Draverio.Common;
	using Draverio.Core.CAD.IO.Spds;

	public class CADBezier: CADObject, ICADBezier {
		/// <summary>
		/// Gathers code-10 values as x and code-20 values as y in the order they appear, then pairs
		/// them by index.
		/// </summary>
		public static CADBezier CreateFromDxf( DxfEntities entities ) {
			CADBezier ret = new CADBezier();
			var cxs = new List<float>();
			var cys = new List<float>();
			entities.ForEachAttributes <double>( (_code, _value)=> {
				switch ( _code) {
					case 10:
						cxs.Add( (float)_value);
						break;
					case 20:
						cys.Add( (float)_value);
						break;
				}
				return false;
			});
			// Pairing stops at the shorter list, so 3 x values and 2 y values give 2 points.
			for ( int i = 0; i < cxs.Count(); ++ i) {
				if ( i >= cys.Count())
					break;
				// A new instance already holds two default points, so indices 0 and 1 overwrite
				// them and later indices append; a single pair leaves the default (1,1) as the
				// second point.
				if ( i >= ret.ControlPoints.Count)
					ret.AddControlPoint( new PointF( cxs[i], cys[i]));
				else
					ret.SetControlPoint( i, new PointF( cxs[i], cys[i]));

			}
			return ret;
		}

		public static CADBezier CreateFromSpd( ISpdShapeInfo info) {
			var ret = new CADBezier();
			// Info of any other type yields the default two-point curve.
			if ( info is SpdBezier) {
				var spdinfo = (SpdBezier)info;
				for ( int i = 0; i < spdinfo.ControlPoints.Count(); ++ i) {
					var p = spdinfo.ControlPoints[i];
					if ( i >= ret.ControlPoints.Count) {
						ret.AddControlPoint( p);
					} else {
						ret.SetControlPoint( i, p);
					}
				}
			}
			return ret;
		}

		public override string ToString() {
			return string.Format( "CAD Bezier[{0}]", controlpoints.Count());
		}

		public override string Name {
			get {
				return Draverio.Common.Properties.Resources.MC_Bezier;
			}
		}

		public override string XName {
			get {
				return "Bezier";
			}
		}

		public IList<PointF> ControlPoints { get { return this.controlpoints; } }
		public CADSequence AuxiliaryLine { get { return this.auxiliaryline; } }
		ICADObject ICADBezier.AuxiliaryLine { get { return this.AuxiliaryLine; } }

		public override PointF StartPoint {
			get { return this.controlpoints.FirstOrDefault(); }
			// With no points this is a no-op; otherwise point 0 and the start of segment 0 move
			// together.
			set {
				if ( this.controlpoints.Count() <= 0)
					return;
				this.IvProp0( "StartPoint");
				this.controlpoints[0] = value;
				if ( 0 < this.auxiliaryline.GetItemsCount())
					this.auxiliaryline.GetItem( 0).StartPoint = value;
				this.InvalidateDistCounter();
				this.IvProp1( "StartPoint");
			}
		}
		public override PointF EndPoint {
			get { return this.controlpoints.LastOrDefault(); }
			set {
				if ( this.controlpoints.Count() <= 0)
					return;
				this.IvProp0( "EndPoint");
				this.controlpoints[this.controlpoints.Count() - 1] = value;
				// Segment Count-2 joins the last two points; with one point li is -1 and no
				// segment is touched.
				var li = this.controlpoints.Count() - 2;
				if ( li >= 0 && li < this.auxiliaryline.GetItemsCount())
					this.auxiliaryline.GetItem( li).EndPoint = value;
				this.InvalidateDistCounter();
				this.IvProp1( "EndPoint");
			}
		}

		public override VectorF StartDirection {
			get { return this._GetStartDirection(); }
			set { this._SetStartDirection( value); }
		}
		public override VectorF EndDirection {
			get { return this._GetEndDirection(); }
			set { this._SetEndDirection( value); }
		}
		public override double Length {
			get {
				this.MakeDistCounterNotNull();
				return this.distctrs.LastOrDefault().Dist;
			}
		}
		public override RectF Bounds {
			get {
				this.MakeDistCounterNotNull();
				return CADPointMap.GetBounds( this.distctrs);
			}
		}

		public override ICADObject Clone() {
			var ret = new CADBezier();
			ret.Load( this);
			return ret;
		}

		/// <summary>
		/// Non-Bezier sources copy only base state; Bezier sources get a new point list and a
		/// cloned auxiliary sequence, so later edits do not reach the source.
		/// </summary>
		public override void Load( ICADObject that) {
			base.Load( that);
			if ( !( that is CADBezier))
				return;
			var thisthat = (CADBezier)that;
			this.controlpoints = thisthat.controlpoints.ToList();
			this.auxiliaryline = thisthat.auxiliaryline.Clone() as CADSequence;
			this.InvalidateDistCounter();
		}
		/// <summary>
		/// Writes one Point child per control point, in order, under a ControlPoints element.
		/// </summary>
		public override void Save( XElement xe) {
			base.Save( xe);
			var xppts = new XElement( "ControlPoints");
			xe.Add( xppts);
			foreach ( var p in this.controlpoints) {
				xppts.Add( PointF.GetData( p, "Point"));
			}
		}
		/// <summary>
		/// A missing ControlPoints element leaves the current points as they are.
		/// </summary>
		public override void Load( XElement xe) {
			base.Load( xe);
			var xppts = xe.Element( "ControlPoints");
			if ( xppts == null)
				return;
			var xps = xppts.Elements( "Point").ToArray();
			for ( int i = 0; i < xps.Length; ++ i) {
				var xp = xps[i];
				var p = PointF.LoadData( xp);
				// Existing indices are overwritten and extra ones appended; loading 2 points onto
				// a 4-point curve keeps the old points 2 and 3.
				if ( i < this.controlpoints.Count()) {
					this.SetControlPoint( i, p);
				} else {
					this.AddControlPoint( p);
				}
			}
		}

		/// <summary>
		/// StartPoint is notified only when the first point is added, and a segment from the
		/// previous last point to the new one is added only once there are at least two points.
		/// </summary>
		public void AddControlPoint( PointF p) {
			if ( this.controlpoints.Count() == 0)
				this.IvProp0( "StartPoint");
			this.IvProp0( "EndPoint");

			this.controlpoints.Add( p);
			if ( this.controlpoints.Count() >= 2) {
				var line = new CADLine();
				line.StartPoint = this.controlpoints[this.controlpoints.Count() - 2];
				line.EndPoint = this.controlpoints[this.controlpoints.Count() - 1];
				this.auxiliaryline.AddItem( line);
			}
			this.InvalidateDistCounter();

			if ( this.controlpoints.Count() == 1)
				this.IvProp1( "StartPoint");
			this.IvProp1( "EndPoint");

			if ( this.ControlPointsChanged != null)
				this.ControlPointsChanged( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Reset));
		}
		public void RemoveControlPoint( int i) {
			// Removal is refused at 3 or fewer points.
			if ( this.controlpoints.Count() <= 3)
				return;

			this.IvProp0( "EndPoint");

			this.controlpoints.RemoveAt( i);
			// Rebuilds every segment, since removing a point changes which points are neighbours.
			this.UpdateAuxiliaryLine();

			this.InvalidateDistCounter();

			this.IvProp1( "EndPoint");

			if ( this.ControlPointsChanged != null)
				this.ControlPointsChanged( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Reset));
		}
		/// <summary>
		/// For i = 0 the start of segment 0 follows the point; for i &gt; 0 the end of segment i-1
		/// follows it.
		/// </summary>
		public void SetControlPoint( int i, PointF p) {
			if ( i == 0) {
				this.IvProp0( "StartPoint");
			}
			if ( i == this.controlpoints.Count() - 1) {
				this.IvProp0( "EndPoint");
			}

			this.controlpoints[i] = p;
			if ( i == 0) {
				if ( i < this.auxiliaryline.GetItemsCount())
					this.auxiliaryline.GetItem( 0).StartPoint = p;
			} else {
				if ( i - 1 < this.auxiliaryline.GetItemsCount())
					this.auxiliaryline.GetItem( i - 1).EndPoint = p;
			}
			this.InvalidateDistCounter();

			if ( i == 0)
				this.IvProp1( "StartPoint");
			if ( i == this.controlpoints.Count() - 1)
				this.IvProp1( "EndPoint");

			if ( this.ControlPointsChanged != null)
				this.ControlPointsChanged( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Reset));
		}
		/// <summary>
		/// Raises the same Reset event as the editing methods without changing points or caches.
		/// </summary>
		public void InvokeControlPointChanged() {
			if ( this.ControlPointsChanged != null)
				this.ControlPointsChanged( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Reset));
		}
		/// <summary>
		/// Replaces the sequence with a new one of n-1 segments for n points.
		/// </summary>
		protected void UpdateAuxiliaryLine() {
			this.auxiliaryline = new CADSequence();
			for ( int i = 1; i < this.controlpoints.Count(); ++ i) {
				var line = new CADLine();
				line.StartPoint = this.controlpoints[i-1];
				line.EndPoint = this.controlpoints[i];
				this.auxiliaryline.AddItem( line);
			}
		}

		/// <summary>
		/// Vector from point 0 to point 1, or a zero vector when there are fewer than two points.
		/// </summary>
		protected VectorF _GetStartDirection() {
			if ( this.controlpoints.Count() < 2)
				return new VectorF();
			return this.controlpoints[1] - this.controlpoints[0];
		}
		protected void _SetStartDirection( VectorF value) {
			if ( this.controlpoints.Count() < 2)
				return;
			// Moves point 1 so it sits at point 0 plus the vector; p0 (2,3) with value (1,0) puts
			// p1 at (3,3).
			this.controlpoints[1] = this.controlpoints[0] + value;
			this.InvalidateDistCounter();
			if ( this.ControlPointsChanged != null)
				this.ControlPointsChanged( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Reset));
		}
		protected VectorF _GetEndDirection() {
			if ( this.controlpoints.Count() < 2)
				return new VectorF();
			return this.controlpoints[this.controlpoints.Count() - 1] - this.controlpoints[this.controlpoints.Count() - 2];
		}
		protected void _SetEndDirection( VectorF value) {
			if ( this.controlpoints.Count() < 2)
				return;
			// Moves the second-to-last point so that last minus it equals the vector; last (5,5)
			// with value (2,0) gives (3,5).
			this.controlpoints[this.controlpoints.Count() - 2] = this.controlpoints[this.controlpoints.Count() - 1] - value;
			this.InvalidateDistCounter();
			if ( this.ControlPointsChanged != null)
				this.ControlPointsChanged( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Reset));
		}
		/// <summary>
		/// Each cache is built only if null; pts comes first because the distance and fragment
		/// lists are derived from it.
		/// </summary>
		protected void MakeDistCounterNotNull() {
			if ( this.pts == null) {
				this.pts = new GLBezierPoints();
				// Freezing while the points are refilled, then unfreezing and calling UpdateData,
				// computes the sampled curve once from the full set; z is always 0.
				this.pts.IsFrozen = true;
				this.pts.GL_DrawCode = 1u;
				this.pts.ControlPoints.Clear();
				foreach ( var p in this.ControlPoints) {
					this.pts.ControlPoints.Add( new Point3F( p.X, p.Y, 0.0f));
				}
				this.pts.IsFrozen = false;
				this.pts.UpdateData();
			}
			if ( this.distctrs == null) {
				this.distctrs = new List<CADPointDistCounter>();
				CADPointMap.CreateDistCtrs( this.pts, this.distctrs);
			}
			if ( this.fragxs == null) {
				this.fragxs = new List<CADPointFragment>();
				CADPointMap.CreateFragXs ( this.pts, this.fragxs);
			}
			if ( this.fragys == null) {
				this.fragys = new List<CADPointFragment>();
				CADPointMap.CreateFragYs ( this.pts, this.fragys);
			}
		}
		/// <summary>
		/// Clears and nulls every cache and disposes the sampled points, so the next query rebuilds
		/// all of them from the current control points.
		/// </summary>
		protected void InvalidateDistCounter() {
			if ( this.distctrs != null)
				this.distctrs.Clear();
			if ( this.fragxs != null)
				this.fragxs.Clear();
			if ( this.fragys != null)
				this.fragys.Clear();
			if ( this.pts != null)
				this.pts.Dispose();
			this.distctrs = null;
			this.fragxs = null;
			this.fragys = null;
			this.pts = null;
		}

		/// <summary>
		/// Searches the distance counters for the point that lies the given distance along the
		/// sampled curve.
		/// </summary>
		public override PointF GetPointOfDist( double dist) {
			this.MakeDistCounterNotNull();
			return CADPointMap.BinarySearchPointOfDist( this.distctrs, dist);
		}
		/// <summary>
		/// Uses the x fragments to find every sampled point at the given x; GetPointsOfY does the
		/// same with the y fragments.
		/// </summary>
		public override IEnumerable<PointF> GetPointsOfX( float x) {
			this.MakeDistCounterNotNull();
			return CADPointMap.BinarySearchPointsOfX( this.pts, this.fragxs, x);
		}
		public override IEnumerable<PointF> GetPointsOfY( float y) {
			this.MakeDistCounterNotNull();
			return CADPointMap.BinarySearchPointsOfY( this.pts, this.fragys, y);
		}
		/// <summary>
		/// Yields one control-point-editing mouse action per control point index.
		/// </summary>
		public override IEnumerable<ICADMouseAction> GetMouseEnabledActions( ICAD cad) {
			for ( int i = 0; i < this.controlpoints.Count(); ++ i) {
				yield return new CADMouseAction( new CADChangeControlPointProperty( cad, this, i));
			}
		}
		public override IEnumerable<ICADObject> GetEditingAuxiliaries() {
			return this.AuxiliaryLine.Items;
		}

		public event NotifyCollectionChangedEventHandler ControlPointsChanged;

		/// <summary>
		/// The default two points and the single segment below match, keeping the invariant of one
		/// segment per neighbouring pair.
		/// </summary>
		private List<PointF> controlpoints = new List<PointF> { new PointF( 0.0f, 0.0f), new PointF( 1.0f, 1.0f) };
		private CADSequence auxiliaryline = new CADSequence( new ICADObject[] {
			new CADLine() {
				StartPoint = new PointF( 0.0f, 0.0f),
				EndPoint = new PointF( 1.0f, 1.0f),
			},
		});

		/// <summary>
		/// Cached sampling and lookup lists, null until a geometry query builds them.
		/// </summary>
		protected GLBezierPoints pts;
		protected List<CADPointDistCounter> distctrs;
		protected List<CADPointFragment> fragxs;
		protected List<CADPointFragment> fragys;
	}
}
