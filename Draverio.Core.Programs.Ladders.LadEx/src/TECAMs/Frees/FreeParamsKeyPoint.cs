/*
 * Holds one key point of a free-form cam curve and reports its changes to bound UI through
 * PropertyChanged. Neighbours are looked up by ID in the parent's KeyPoints list, so ID must equal
 * the point's list position. The Calc properties give effective values: depending on the line
 * type, they derive Y, K or Resolution from the previous point, recursively back to the first
 * point. Each setter raises notifications for its own and derived properties, then for CalcY/CalcK
 * of every later point, and finally asks the parent to update the curve.
 */
using System;
using System.Linq;

using System.ComponentModel;

using Draverio.Core.Programs.Ladders.LadExs.TECAMs.Curves;

namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs.Frees
{
    /// <summary>
    /// The point with ID 0 starts the curve. Its LineType does not shape any segment, so its Y and
    /// K are always editable.
    /// </summary>
    public class FreeParamsKeyPoint : INotifyPropertyChanged
    {
        private FreeParams parent;

        private int id;

        private double x;
        private double y;
        private double k;
        private int resolution;
        private LineType linetype;

        private bool isfreeedit;

        public FreeParamsKeyPoint(FreeParams _parent)
        {
            this.parent = _parent;
            this.linetype = FreeParams._G_LineType.FirstOrDefault();
            // Set directly, so the 4 to 1024 clamp in _SetResolution is not applied here.
            this.resolution = 512;

            this.isfreeedit = false;
        }

        //public ref
        public FreeParams Parent { get { return this.parent; } }

        /// <summary>
        /// Returns null for the first point, or when the point is detached from a parent.
        /// </summary>
        public FreeParamsKeyPoint Prev { get {
                if (this.parent == null)
                    return null;
                if (this.ID == 0)
                    return null;
                return this.parent.KeyPoints[this.ID - 1];
            } }
        public FreeParamsKeyPoint Next
        {
            get
            {
                if (this.parent == null)
                    return null;
                // Returns null for the last point in the list.
                if (this.ID + 1 >= this.parent.KeyPoints.Count)
                    return null;
                return this.parent.KeyPoints[this.ID + 1];
            }
        }

        //property
        public int ID { get { return this.id; } set { this._SetID(value); } }

        public double X { get { return this.x; } set { this._SetX(value); } }
        public double Y { get { return this.y; } set { this._SetY(value); } }
        public double K { get { return this.k; } set { this._SetK(value); } }
        public int Resolution { get { return this.resolution; } set { this._SetResolution(value); } }
        public LineType LineType { get { return this.linetype; } set { this._SetLineType(value); } }
        public bool IsFreeEdit { get { return this.isfreeedit; } set { this.isfreeedit = value; } }

        //extend property
        public bool CanEditY
        {
            get
            {
                // A Line segment takes its end Y from the previous point's slope, so its Y is not
                // edited by hand.
                if (this.ID == 0)
                    return true;
                if (this.LineType?.E == Enum_LineType.Line)
                    return false;
                return true;
            }
        }
        public bool CanEditK
        {
            get
            {
                if (this.ID == 0)
                    return true;
                // Polygen2 and Line derive K (see CalcK), so only these three types take a typed
                // slope.
                if (this.LineType?.E == Enum_LineType.Polygen3
                    || this.LineType?.E == Enum_LineType.Sin
                    || this.LineType?.E == Enum_LineType.Exp)
                    return true;
                return false;
            }
        }
        public bool CanEditResolution
        {
            get
            {
                if (this.ID == 0)
                    return false;
                if (this.LineType?.E == Enum_LineType.Line)
                    return false;
                return true;
            }
        }

        public double CalcY
        {
            get
            {
                if (this.Prev == null)
                    return this.Y;
                // Extends the previous slope. For example, with Prev.CalcY 10, Prev.X 0,
                // Prev.CalcK 2 and X 5, this gives 10 + 5 * 2 = 20.
                if (this.LineType?.E == Enum_LineType.Line)
                    return this.Prev.CalcY + (this.X - this.Prev.X) * this.Prev.CalcK;

                return this.Y;
            }
            set { this.Y = value; }
        }
        public double CalcK
        {
            get
            {
                if (this.Prev == null)
                    return this.K;
                if (this.LineType?.E == Enum_LineType.Line)
                    return this.Prev.CalcK;
                // End slope of a quadratic segment is twice the average slope minus the start
                // slope. For example, with Prev.CalcK 1, a rise of 10 and a run of 5, the result
                // is 1 + (2 - 1) * 2 = 3. In non-free edits, _SetX keeps the run at 1 or more.
                if (this.LineType?.E == Enum_LineType.Polygen2)
                    return this.Prev.CalcK + (((this.Y - this.Prev.CalcY) / (this.X - this.Prev.X) - this.Prev.CalcK) * 2);

                return this.K;
            }
            set { this.K = value; }
        }

        public int CalcResolution
        {
            get
            {
                // The first point has no segment, so it has no points to generate.
                if (this.ID == 0)
                    return 0;
                // A straight segment needs only its two end points.
                if (this.LineType?.E == Enum_LineType.Line)
                    return 2;

                return this.Resolution;
            }
            set { this.Resolution = value; }
        }

        //method
        protected void _SetID(int value)
        {
            this.id = value;
            this.IvProp("ID");
        }

        protected void _SetX(double value)
        {
            // Keeps X strictly between its neighbours. For example, with Prev.X 10 and Next.X 20,
            // a value of 25 becomes 19. IsFreeEdit skips this clamp.
            if (!this.isfreeedit)
            {
                if (this.Prev != null)
                    value = Math.Max(value, this.Prev.X + 1);
                if (this.Next != null)
                    value = Math.Min(value, this.Next.X - 1);
            }

            this.x = value;
            this.IvProp("X");
            this.IvProp("CalcY");
            this.IvProp("CalcK");
            this.IvNexts();
            this.parent?.CurveUpdate();
        }

        protected void _SetY(double value)
        {
            this.y = value;
            this.IvProp("Y");
            this.IvProp("CalcY");
            this.IvProp("CalcK");
            this.IvNexts();
            this.parent?.CurveUpdate();
        }

        protected void _SetK(double value)
        {
            this.k = value;
            this.IvProp("K");
            this.IvProp("CalcK");
            this.IvNexts();
            this.parent?.CurveUpdate();
        }

        protected void _SetResolution(int value)
        {
            // Clamped to 4..1024. For example, 2000 becomes 1024 and 1 becomes 4.
            value = Math.Max(value, 4);
            value = Math.Min(value, 1024);
            this.resolution = value;
            this.IvProp("Resolution");
            this.IvProp("CalcResolution");
            this.parent?.CurveUpdate();
        }

        protected void _SetLineType(LineType value)
        {
            this.linetype = value;
            this.IvProp("LineType");
            // The CanEdit flags depend on the line type, so bound editors must re-check them.
            this.IvProp("CanEditY");
            this.IvProp("CanEditK");
            this.IvProp("CanEditResolution");
            this.IvProp("CalcY");
            this.IvProp("CalcK");
            this.IvProp("CalcResolution");
            this.IvNexts();
            this.parent?.CurveUpdate();
        }

        //event
        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string propname)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propname));
        }
        /// <summary>
        /// Later points read CalcY/CalcK back through Prev. A change here therefore shifts every
        /// point after this one, not just Next.
        /// </summary>
        protected void IvNexts()
        {
            for (int i = this.ID + 1; i < this.parent.KeyPoints.Count(); i++)
            {
                var keypoint = this.parent.KeyPoints[i];
                keypoint.IvProp("CalcY");
                keypoint.IvProp("CalcK");
            }
        }
    }
}
