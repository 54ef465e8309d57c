/*
 * Holds the parameters of a cam curve in three parts: a rise, a straight synchronous span at slope
 * XYRate, and a run to the end. It turns them into key points in pulse units. Every public setter
 * goes through a private _Set method that stores the field, passes the property name to IvProp and
 * then calls IvCurveUpdated, so any edit signals a curve change. GetKeyPoints picks one of three
 * layouts by CurveType; the Polygen2 layout builds two-piece quadratic curves with GaussLinear and
 * bisection searches. The same values travel through binary, CSV, tree and raw byte buffers, and
 * each reader must consume fields in its writer's order.
 */
namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs.Flys
{
    using Draverio.Common;
    using Draverio.Common.Collection;
    using Draverio.Common.IO;
    using Draverio.Common.Programs.Ladders;
    using Draverio.Core.Programs.Ladders.LadExs.TECAMs.Curves;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    public class FlyParams : TECAMDataSet
    {
        /// <summary>
        /// YDiameter goes through its property, so the overridden _SetYRMov runs; the other
        /// defaults are written straight to the fields and raise no notices. KnifeNumber must stay
        /// nonzero because GetKeyPoints divides by it.
        /// </summary>
        public FlyParams( )
        {
            this.YDiameter = 50;
            this.CurveType = Enum_LineType.Polygen2;
            this.xtotallen = 1000;
            this.syncdegree = 30;
            this.knifenumber = 1;
        }
        public override Enum_TECAMDataSet E
        {
            get
            {
                return Enum_TECAMDataSet.Fly;
            }
        }
        /// <summary>
        /// Stored in the base field yrmov as diameter × π, so 50 stores about 157.08 and reading
        /// divides by π again.
        /// </summary>
        public double YDiameter
        {
            get
            {
                return yrmov / System.Math.PI;
            }
            set
            {
                this._SetYRMov( value * System.Math.PI );
            }
        }
        public double XTotalLen
        {
            get
            {
                return this.xtotallen;
            }
            set
            {
                this._SetXTotalLen( value );
            }
        }
        public double SyncDegree
        {
            get
            {
                return this.syncdegree;
            }
            set
            {
                this._SetSyncDegree( value );
            }
        }
        public int KnifeNumber
        {
            get
            {
                return this.knifenumber;
            }
            set
            {
                this._SetKnifeNumber( value );
            }
        }
        public double SyncStartDegree
        {
            get
            {
                return this.syncstartdegree;
            }
            set
            {
                this._SetSyncStartDegree( value );
            }
        }
        public double SyncStartX
        {
            get
            {
                return this.syncstartx;
            }
            set
            {
                this._SetSyncStartX( value );
            }
        }
        public double StartVelocity
        {
            get
            {
                return this.startvelocity;
            }
            set
            {
                this._SetStartVelocity( value );
            }
        }
        /// <summary>
        /// Any assignment, true or false, selects Polygen2 because the setter ignores the value.
        /// IsPolygen3 and IsSin behave the same way.
        /// </summary>
        public bool IsPolygen2
        {
            get
            {
                return this.CurveType == Enum_LineType.Polygen2;
            }
            set
            {
                this.CurveType = Enum_LineType.Polygen2;
            }
        }
        public bool IsPolygen3
        {
            get
            {
                return this.CurveType == Enum_LineType.Polygen3;
            }
            set
            {
                this.CurveType = Enum_LineType.Polygen3;
            }
        }
        public bool IsSin
        {
            get
            {
                return this.CurveType == Enum_LineType.Sin;
            }
            set
            {
                this.CurveType = Enum_LineType.Sin;
            }
        }
        /// <summary>
        /// These are the two curve types whose GetKeyPoints layout uses SyncStartX, SyncStartDegree
        /// and StartVelocity.
        /// </summary>
        public bool IsPolygen3OrSin
        {
            get
            {
                return this.IsPolygen3 || this.IsSin;
            }
        }

        /// <summary>
        /// A change of yrmov also notifies YDiameter, the property derived from it.
        /// </summary>
        protected override void _SetYRMov( double value )
        {
            base._SetYRMov( value );
            this.IvProp( "YDiameter" );
        }
        /// <summary>
        /// Every private setter keeps this order: store, IvProp, then IvCurveUpdated. None of them
        /// validates the value or skips an unchanged one.
        /// </summary>
        private void _SetXTotalLen( double value )
        {
            this.xtotallen = value;
            this.IvProp( "XTotalLen" );
            this.IvCurveUpdated( );
        }
        private void _SetSyncDegree( double value )
        {
            this.syncdegree = value;
            this.IvProp( "SyncDegree" );
            this.IvCurveUpdated( );
        }
        private void _SetKnifeNumber( int value )
        {
            this.knifenumber = value;
            this.IvProp( "KnifeNumber" );
            this.IvCurveUpdated( );
        }
        private void _SetSyncStartDegree( double value )
        {
            this.syncstartdegree = value;
            this.IvProp( "SyncStartDegree" );
            this.IvCurveUpdated( );
        }
        private void _SetSyncStartX( double value )
        {
            this.syncstartx = value;
            this.IvProp( "SyncStartX" );
            this.IvCurveUpdated( );
        }
        private void _SetStartVelocity( double value )
        {
            this.startvelocity = value;
            this.IvProp( "StartVelocity" );
            this.IvCurveUpdated( );
        }

        /// <summary>
        /// LoadCsvContent writes these fields directly, so a CSV load raises no notices.
        /// </summary>
        double xtotallen;
        double syncdegree;
        int knifenumber;
        double syncstartdegree;
        double syncstartx;
        double startvelocity;

        /// <summary>
        /// After the base data the layout is YDiameter, XTotalLen and SyncDegree as doubles,
        /// KnifeNumber and CurveType as Int32, then SyncStartDegree, SyncStartX and StartVelocity
        /// as doubles. Load(BinaryReader) must read in exactly this order.
        /// </summary>
        public override void Save( BinaryWriter bw )
        {
            base.Save( bw );
            bw.Write(this.YDiameter);
            bw.Write( this.XTotalLen );
            bw.Write( this.SyncDegree );
            bw.Write( this.KnifeNumber );
            bw.Write( (int)this.CurveType );
            bw.Write( this.SyncStartDegree );
            bw.Write( this.SyncStartX );
            bw.Write( this.StartVelocity );
        }
        /// <summary>
        /// Assigns through the public setters, so each value raises the same notices as an edit;
        /// CurveType is cast from the stored Int32 as is.
        /// </summary>
        public override void Load( BinaryReader br ){
            base.Load(br);
            this.YDiameter = br.ReadDouble( );
            this.XTotalLen = br.ReadDouble( );
            this.SyncDegree = br.ReadDouble( );
            this.KnifeNumber = br.ReadInt32( );
            this.CurveType = (Enum_LineType)br.ReadInt32( );
            this.SyncStartDegree = br.ReadDouble( );
            this.SyncStartX = br.ReadDouble( );
            this.StartVelocity = br.ReadDouble( );
        }
        /// <summary>
        /// Six rows, one per WriteLine in Save(CsvWriter) and per ReadLine in LoadCsvContent; all
        /// three must change together.
        /// </summary>
        public override int GetCsvTableLength()
        {
            return base.GetCsvTableLength( ) + 6;
        }
        /// <summary>
        /// Unlike the binary form, YDiameter and CurveType are not among these rows.
        /// </summary>
        public override void Save( CsvWriter cw )
        {
            base.Save( cw );
            cw.WriteLine( Common.Properties.Resources.TECAM_XTotalLength, this.xtotallen );
            cw.WriteLine( Common.Properties.Resources.TECAM_SyncDegree, this.syncdegree );
            cw.WriteLine( Common.Properties.Resources.TECAM_KnifeNumber, this.knifenumber );
            cw.WriteLine( Common.Properties.Resources.TECAM_SyncStartDegree, this.SyncStartDegree );
            cw.WriteLine( Common.Properties.Resources.TECAM_SyncStartX, this.SyncStartX );
            cw.WriteLine( Common.Properties.Resources.TECAM_StartVelocity, this.StartVelocity );
        }
        /// <summary>
        /// Reads the six rows in Save's order, lowering totalline once per row whether or not it
        /// parsed. A row with fewer than two cells leaves its field unchanged. A value that fails
        /// to parse sets the field to 0, because TryParse assigns its out argument either way, and
        /// a KnifeNumber of 0 then makes GetKeyPoints divide by zero.
        /// </summary>
        protected override void LoadCsvContent( CsvReader cr, ref int totalline )
        {
            base.LoadCsvContent( cr, ref totalline );
            string[] ss = null;
            ss = cr.ReadLine( );
            if ( ss.Length >= 2 ) { double.TryParse(ss[1], out this.xtotallen ); }
            totalline -= 1;
            ss = cr.ReadLine();
            if ( ss.Length >= 2 ) { double.TryParse( ss[1], out this.syncdegree ); }
            totalline -= 1;
            ss = cr.ReadLine();
            if ( ss.Length >= 2 ) { int.TryParse(ss[1], out this.knifenumber );}
            totalline -= 1;
            ss = cr.ReadLine();
            if ( ss.Length >= 2 ) { double.TryParse( ss[1], out this.syncstartdegree ); }
            totalline -= 1;
            ss = cr.ReadLine( );
            if ( ss.Length >= 2 ) { double.TryParse( ss[1], out this.syncstartx ); }
            totalline -= 1;
            ss = cr.ReadLine( );
            if ( ss.Length >= 2 ) { double.TryParse( ss[1], out this.startvelocity ); }
            totalline -= 1;
        }

        /// <summary>
        /// 两点二次曲线方程情况，o为原点，已知P0(x0,y0), P2(x2,y2), P1(x1,y1)的x1
        /// </summary>
        protected void GetPolygon22_X1Pin( double x0 , double y0 , double v0 , double x2 , double y2 , double v2 , double x1 , out double y1 , out double v1 )
        {
            // The rows balance position and slope at x2 for a curve with one constant curvature on
            // [x0,x1] and another on [x1,x2], with the constant term kept beside the coefficients.
            // Example: P0=(0,0) slope 0, P2=(2,2) slope 2 and x1=1 give rows [1.5, 0.5, -2] and
            // [1, 1, -2], and curvatures 1 and 1 satisfy both (1.5+0.5−2 = 0, 1+1−2 = 0). If x1
            // equals x0 or x2, one column is all zero.
            double a0 = (x1-x0)*(x2-x1)+System.Math.Pow( x1-x0 , 2 )/2 , b0 = System.Math.Pow( x2-x1 , 2 )/2 , c0 = y0-y2+v0*(x2-x0);
            double a1 = x1-x0 , b1 = x2-x1 , c1 = v0 - v2;
            GaussLinear gaLinear = new GaussLinear( new double[][] {
                new double[]{ a0 , b0 , c0 } ,
                new double[]{ a1 , b1 , c1 }
            } );
            // Only the curvature of the first piece is used, integrated once for v1 and twice for
            // y1. The example gives y1 = 0.5 and v1 = 1, which is the single parabola y = x²/2.
            double result = gaLinear.Caculate( )[0];
            y1 = y0+v0*(x1-x0)+System.Math.Pow(x1-x0,2)*result / 2;
            v1 = v0 + result * (x1 - x0);
        }
        /// <summary>
        /// 在两点二次曲线时，取中点
        /// </summary>
        protected void GetPolygon22_X1Mid( double x0 , double y0 , double v0 , double x2 , double y2 , double v2 , out double x1 , out double y1 , out double v1  )
        {
            x1 = ( x0 + x2 ) / 2;
            this.GetPolygon22_X1Pin( x0 , y0 , v0 , x2 , y2 , v2 , x1 , out y1 , out v1 );
        }
        /// <summary>
        /// 在两点二次曲线时，使y0和y1接近程度最小
        /// </summary>
        protected void GetPolygon22_A0( double x0 , double y0 , double v0 , double x2 , double y2 , double v2 , out double x1 , out double y1 , out double v1 )
        {
            // Searches [x0,x2] for the join x1 at which the first piece ends back at height y0.
            // Each pass tests the quarter points ll2 and mr2. If y1 − y0 changes sign or reaches
            // zero between them, it keeps the middle half; otherwise it keeps the half whose
            // quarter point lies closer to y0. It stops once the interval is below 0.0001, so a
            // span of 1000 takes 24 passes. If x2 ≤ x0, no pass runs and x1 is their average.
            double ll = x0 , mr = x2;
            while ( mr - ll >= 0.0001 )
            {
                double mm = ( ll + mr ) / 2;
                double ll2 = ( ll + mm ) / 2 , mr2 = ( mr + mm ) / 2;
                double l2y1 , l2v1;
                this.GetPolygon22_X1Pin( x0 , y0 , v0 , x2 , y2 , v2 , ll2 , out l2y1 , out l2v1 );
                double r2y1 , r2v1;
                this.GetPolygon22_X1Pin( x0 , y0 , v0 , x2 , y2 , v2 , mr2 , out r2y1 , out r2v1 );
                if ( (l2y1-y0)*(r2y1-y0)<=0 ) // 零点在中间
                {
                    ll = ll2;
                    mr = mr2;
                }
                else if ( System.Math.Abs( l2y1 - y0 ) < System.Math.Abs( r2y1 - y0 ) ) // 零点在左区域
                {
                    mr = mm;
                }
                else // 零点在右区域
                {
                    ll = mm;
                }
            }
            x1 = ( ll + mr ) / 2;
            this.GetPolygon22_X1Pin( x0 , y0 , v0 , x2 , y2 , v2 , x1 , out y1 , out v1 );
        }
        protected void GetPolygon22_A1( double x0 , double y0 , double v0 , double x2 , double y2 , double v2 , out double x1 , out double y1 , out double v1 )
        {
            // Same search as GetPolygon22_A0, except that y1 is matched against the end height y2
            // instead of y0.
            double ll = x0 , mr = x2;
            while ( mr - ll >= 0.0001 )
            {
                double mm = ( ll + mr ) / 2;
                double ll2 = ( ll + mm ) / 2 , mr2 = ( mr + mm ) / 2;
                double l2y1 , l2v1;
                this.GetPolygon22_X1Pin( x0 , y0 , v0 , x2 , y2 , v2 , ll2 , out l2y1 , out l2v1 );
                double r2y1 , r2v1;
                this.GetPolygon22_X1Pin( x0 , y0 , v0 , x2 , y2 , v2 , mr2 , out r2y1 , out r2v1 );
                if ( (l2y1-y2)*(r2y1-y2)<=0 ) // 零点在中间
                {
                    ll = ll2;
                    mr = mr2;
                }
                else if ( System.Math.Abs( l2y1 - y2 ) < System.Math.Abs( r2y1 - y2 ) ) // 零点在左区域
                {
                    mr = mm;
                }
                else // 零点在右区域
                {
                    ll = mm;
                }
            }
            x1 = ( ll + mr ) / 2;
            this.GetPolygon22_X1Pin( x0 , y0 , v0 , x2 , y2 , v2 , x1 , out y1 , out v1 );
        }
        public override IList<KeyPoint> GetKeyPoints()
        {
            List<KeyPoint> kps = new List<KeyPoint>( );
            // Everything here is in pulses. yR is yrpls per knife by integer division, so
            // KnifeNumber 0 throws DivideByZeroException. pulset is the Y span of the sync angle
            // and pulsex its X span at XYRate. Example: yrpls 3600 with 2 knives gives yR 1800;
            // SyncDegree 30 gives pulset 1800·60/360 = 300; XYRate 2 gives pulsex 150.
            int x = 0 , y = 0 , totalpulse = this.Xmm2pls(this.XTotalLen) , yR = this.yrpls / this.knifenumber;
            int pulset = (int)( yR * ( this.SyncDegree * knifenumber ) / 360 ) , pulsex = (int)( pulset / this.XYRate );
            if ( this.CurveType == Enum_LineType.Polygen2 )
            {
                // Centres the sync span, with half the leftover X and Y before it: totalpulse
                // 1000, pulsex 150, yR 1800 and pulset 300 give x = 425 and y = 750.
                int pulsexPre = ( totalpulse - pulsex ) / 2 , yRPre = ( yR - pulset ) / 2;
                x = pulsexPre;
                y = yRPre;
                double kx , ky , kv;
                // A join that rounds to a positive X at Y 0 means the rise from rest can start
                // with a straight dwell at Y 0 up to that X.
                this.GetPolygon22_A0( 0 , 0 , 0 , x , y , this.XYRate , out kx , out ky , out kv );
                if ( (int)System.Math.Round( kx ) > 0 && (int)System.Math.Round( ky ) == 0 )
                {
                    kps.Add( new KeyPoint( Enum_KeyPoint.Start , 0 , 0 ,  0 , Enum_LineType.Line , 1 ) );
                    kps.Add( new KeyPoint( Enum_KeyPoint.Fly_AccelerateWaiting , (int)System.Math.Round(kx) , (int)System.Math.Round(ky) , kv , Enum_LineType.Line , 1 ) );
                    kps.Add( new KeyPoint( Enum_KeyPoint.Fly_Accelerate , x , y , this.XYRate , this.curvetype , this.curveresolution ) );
                }
                else
                {
                    // With no such join, the start is sampled at X 0 from a curve running from
                    // (−x,−y) to (x,y) with slope XYRate at both ends. Start then sits at that
                    // height and slope rather than at the origin.
                    this.GetPolygon22_X1Pin( - x , - y , XYRate , x , y , XYRate , 0 , out ky , out kv );
                    kps.Add( new KeyPoint( Enum_KeyPoint.Start , 0 , (int)System.Math.Round( ky ) , kv , Enum_LineType.Line , 1 ) );
                    kps.Add( new KeyPoint( Enum_KeyPoint.Fly_Accelerate , x , y , this.XYRate , this.curvetype , this.curveresolution ) );
                }
                x += pulsex;
                y += pulset;
                kps.Add( new KeyPoint( Enum_KeyPoint.Fly_Synchorous , x , y , this.XYRate , Enum_LineType.Line , 1 ) );
                // Finds where the curve from the sync end reaches yR, so that a point at yR with
                // slope 0 can close the profile at totalpulse.
                this.GetPolygon22_A1( x , y , this.XYRate , totalpulse , yR , 0 , out kx , out ky , out kv );
                if ( (int)System.Math.Round( kx ) < totalpulse && (int)System.Math.Round( ky ) == yR )
                {
                    x = totalpulse;
                    y = yR;
                    kps.Add( new KeyPoint( Enum_KeyPoint.Fly_Decelerate , (int)System.Math.Round(kx) , (int)System.Math.Round(ky) , kv , this.curvetype , this.curveresolution ) );
                    kps.Add( new KeyPoint( Enum_KeyPoint.Fly_DecelerateWaiting , x , y , 0 , this.curvetype , this.curveresolution ) );
                }
                else
                {
                    double ey , ev;
                    // With no such join, the end is sampled at X = totalpulse from a curve that
                    // runs to the sync end mirrored about (totalpulse, yR), with slope XYRate at
                    // both ends.
                    this.GetPolygon22_X1Pin( x , y , this.XYRate , x + ( totalpulse - x ) * 2 , y + ( yR - y ) * 2 , this.XYRate , totalpulse , out ey , out ev );
                    kps.Add( new KeyPoint( Enum_KeyPoint.Fly_Decelerate , totalpulse , (int)System.Math.Round(ey) , ev , this.curvetype , this.curveresolution ) );
                }
                // With an end dwell, the dwell is moved to the front. The last point is reinserted
                // first at (0,0) as a Line, the old Start copies its K and LineType, and every
                // later point shifts right by the dwell length. KeyPoint is a reference type, so
                // first and last are the list's own points. Example: totalpulse 1000 and kx 900
                // give xoffset 100, so Start moves to X 100 and the Decelerate point ends at 1000.
                if ( (int)System.Math.Round( kx ) < totalpulse && (int)System.Math.Round( ky ) == yR )
                {
                    KeyPoint first = kps.FirstOrDefault( );
                    KeyPoint last = kps.LastOrDefault( );
                    KeyPoint lastkeyp = kps[kps.Count( ) - 2];
                    double xoffset = last.X - lastkeyp.X;
                    kps.RemoveAt( kps.Count( ) - 1 );
                    kps.Insert( 0 , last );
                    first.K = last.K;
                    first.LineType = last.LineType;
                    last.X = last.Y = 0;
                    last.LineType = Enum_LineType.Line;
                    for ( int i = 1 ; i < kps.Count( ) ; i++ )
                    {
                        kps[i].X += xoffset;
                    }
                }
            }
            else if ( this.CurveType == Enum_LineType.Polygen3 )
            {
                // SyncStartX is in mm, and SyncStartDegree is taken as a fraction of one knife's
                // angle: yR 1800 with 2 knives and 45° gives 1800·45/180 = 450 pulses.
                int pulsetSynstart = Xmm2pls( this.syncstartx );
                int pulseySynstart = (int)( yR * ( this.syncstartdegree / ( 360d / knifenumber ) ) );
                // Start and the final point both take StartVelocity, while the sync span keeps
                // XYRate.
                KeyPoint kp0 = new KeyPoint( Enum_KeyPoint.Start , 0 , 0 , this.startvelocity , Enum_LineType.Line , 1 );
                x += pulsetSynstart;
                y += pulseySynstart;
                KeyPoint kp1 = new KeyPoint( Enum_KeyPoint.Fly_Accelerate , x , y , this.XYRate , this.curvetype , this.curveresolution );
                x += pulsex;
                y += pulset;
                KeyPoint kp2 = new KeyPoint( Enum_KeyPoint.Fly_Synchorous , x , y , this.XYRate , Enum_LineType.Line , 1 );
                x = totalpulse;
                y = yR;
                KeyPoint kp3 = new KeyPoint( Enum_KeyPoint.Fly_Decelerate , x , y , this.startvelocity , this.curvetype , this.curveresolution );
                // Each curved segment gets parameters built from its own two end points; the
                // straight sync span gets none.
                kp1.Poly3 = new Polygon3Params( kp0 , kp1 );
                kp3.Poly3 = new Polygon3Params( kp2 , kp3 );
                kps.Add( kp0 );
                kps.Add( kp1 );
                kps.Add( kp2 );
                kps.Add( kp3 );
            }
            else if ( this.CurveType == Enum_LineType.Sin )
            {
                int pulsetSynstart = Xmm2pls( this.syncstartx );
                int pulseySynstart = (int)( yR * ( this.syncstartdegree / ( 360d / knifenumber ) ) );
                KeyPoint kp0 = new KeyPoint( Enum_KeyPoint.Start , 0 , 0 , this.startvelocity , Enum_LineType.Line , 1 );
                x += pulsetSynstart;
                y += pulseySynstart;
                KeyPoint kp1 = new KeyPoint( Enum_KeyPoint.Fly_Accelerate , x , y , this.XYRate , this.curvetype , this.curveresolution );
                x += pulsex;
                y += pulset;
                KeyPoint kp2 = new KeyPoint( Enum_KeyPoint.Fly_Synchorous , x , y , this.XYRate , Enum_LineType.Line , 1 );
                x = totalpulse;
                y = yR;
                KeyPoint kp3 = new KeyPoint( Enum_KeyPoint.Fly_Decelerate , x , y , this.startvelocity , this.curvetype , this.curveresolution );
                // Same four points as Polygen3, with SinParams on the two curved segments.
                kp1.Sin = new SinParams( kp0 , kp1 );
                kp3.Sin = new SinParams( kp2 , kp3 );
                kps.Add( kp0 );
                kps.Add( kp1 );
                kps.Add( kp2 );
                kps.Add( kp3 );
            }
            // Any other CurveType yields an empty list.
            return kps;
        }
        /// <summary>
        /// Y spans the full yrpls, while GetKeyPoints ends at yR = yrpls / KnifeNumber, so with
        /// several knives the curve fills only part of this height.
        /// </summary>
        public override void GetDimension( out double x0 , out double x1 , out double y0 , out double y1 )
        {
            x0 = 0;
            x1 = this.Xmm2pls( this.xtotallen );
            y0 = 0;
            y1 = this.yrpls;
        }
        public override TECAMDataSet Create()
        {
            return new FlyParams( );
        }
        /// <summary>
        /// A source that is not FlyParams gets only the base copy. CurveType is not assigned here.
        /// </summary>
        public override void Load( TECAMDataSet _that )
        {
            base.Load( _that );
            if ( !(_that is FlyParams) ) { return; }
            FlyParams that = (FlyParams)_that;
            this.YDiameter = that.YDiameter;
            this.XTotalLen = that.XTotalLen;
            this.SyncDegree = that.SyncDegree;
            this.KnifeNumber = that.KnifeNumber;
            this.SyncStartDegree = that.SyncStartDegree;
            this.SyncStartX = that.SyncStartX;
            this.StartVelocity = that.StartVelocity;
        }
        /// <summary>
        /// Doubles are stored as float, so a round trip can lose precision. The TypeName node has
        /// no case in Load(ILadExTree).
        /// </summary>
        public override ILadExTree GetTree()
        {
            LadExTree tree = base.GetTree( ) as LadExTree;
            tree.Children.Add( new LadExTree( "TypeName" , "FlyParams" ) );
            tree.Children.Add( new LadExTree( "YDiameter" , (float)this.YDiameter ) );
            tree.Children.Add( new LadExTree( "XTotalLen" , (float)this.xtotallen ) );
            tree.Children.Add( new LadExTree( "SyncDegree" , (float)this.syncdegree ) );
            tree.Children.Add( new LadExTree( "KnifeNumber" , this.knifenumber ) );
            tree.Children.Add( new LadExTree( "SyncStartDegree" , (float)this.syncstartdegree ) );
            tree.Children.Add( new LadExTree( "SyncStartX" , (float)this.syncstartx ) );
            tree.Children.Add( new LadExTree( "StartVelocity" , (float)this.startvelocity ) );
            return tree;
        }
        public override void Load( Common.Programs.Ladders.ILadExTree tree )
        {
            base.Load( tree );
            // Children are matched by name, so order does not matter; null and unknown entries are
            // skipped, and a repeated name lets the later value win.
            for ( int i = 0 ; i < tree.Count ; i++ )
            {
                var item = tree[i];
                if ( item != null )
                {
                    switch ( item.Name )
                    {
                        case "YDiameter":
                            {
                                // GetTree stores floats; an .sr3 file gives them back as doubles.
                                this.YDiameter = System.Convert.ToSingle( item.Data );
                            }
                            break;
                        case "XTotalLen":
                            {
                                this.XTotalLen = System.Convert.ToSingle( item.Data );
                            }
                            break;
                        case "SyncDegree":
                            {
                                this.SyncDegree = System.Convert.ToSingle( item.Data );
                            }
                            break;
                        case "KnifeNumber":
                            {
                                // Unboxes directly, so Data must hold a boxed int; a boxed long or
                                // double throws InvalidCastException, unlike the Convert.ToSingle
                                // cases.
                                this.KnifeNumber = (int)item.Data;
                            }
                            break;
                        case "SyncStartDegree":
                            {
                                this.SyncStartDegree = System.Convert.ToSingle( item.Data );
                            }
                            break;
                        case "SyncStartX":
                            {
                                this.SyncStartX = System.Convert.ToSingle( item.Data );
                            }
                            break;
                        case "StartVelocity":
                            {
                                this.StartVelocity = System.Convert.ToSingle( item.Data );
                            }
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Writes YDiameter as a float at byte 28 before calling the base, so data needs at least
        /// 32 bytes. ReadPara_KeyPoint_AfterDataProcessed reads the same offset.
        /// </summary>
        public unsafe override int WritePara_KeyPoint( byte[] data , IList<KeyPoint> kps )
        {
            fixed ( byte* pd = &data[0] )
            {
                *( (float*)( pd + 28 ) ) = (float)this.YDiameter;
            }
            return base.WritePara_KeyPoint( data , kps );
        }
        public override int GetReadParaSize_KeyPoint()
        {
            return base.GetReadParaSize_KeyPoint( );
        }
        public override int GetReadDataSize_KeyPoint()
        {
            // This is the block ReadData_KeyPoint_AfterDataProcessed decodes: seven 4-byte slots
            // from offset 0 to 24.
            return 28;
        }
        public unsafe override TECAMDataSet ReadPara_KeyPoint_AfterDataProcessed( byte[] data , int bytecount )
        {
            base.ReadPara_KeyPoint_AfterDataProcessed( data , bytecount );
            // YDiameter changes only when the callback handed to DispatcherInvoke runs.
            Common.App.MW.DispatcherInvoke( ( ) =>
            {
                fixed ( byte* pd = &data[0] )
                {
                    this.YDiameter = *(float*)( pd + 28 );
                }
            } );
            return this;
        }
        public unsafe override TECAMDataSet ReadData_KeyPoint_AfterDataProcessed( byte[] data , int bytecount )
        {
            base.ReadData_KeyPoint_AfterDataProcessed( data , bytecount );
            // Layout: XTotalLen float at 0, SyncDegree float at 4, KnifeNumber int at 8, a curve
            // code as short at 12 (bytes 14–15 not read), then SyncStartDegree, SyncStartX and
            // StartVelocity floats at 16, 20 and 24. The code maps raw 2 to enum value 3, 1 to 2
            // and anything else to 1. Assigning through the properties raises every notice.
            Common.App.MW.DispatcherInvoke( ( ) =>
            {
                fixed ( byte* pd = &data[0] )
                {
                    this.XTotalLen = *(float*)( pd  );
                    this.SyncDegree = *(float*)( pd  + 4);
                    this.KnifeNumber = *(int*)( pd + 8 );
                    this.CurveType = (Enum_LineType)( *(short*)( pd + 12 ) == 2 ?3 : *(short*)( pd + 12 ) == 1 ? 2 : 1 );
                    this.SyncStartDegree = *(float*)( pd + 16 );
                    this.SyncStartX = *(float*)( pd + 20 );
                    this.StartVelocity = *(float*)( pd + 24 );
                }
            } );
            return this;
        }
    }
}
