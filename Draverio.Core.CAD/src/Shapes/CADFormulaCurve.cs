/*
 * Plots an explicit formula as a polyline: either y = f(x), or x = f(y) when IsY2X is set, sampled
 * evenly over [StartValue, EndValue]. Every property setter brackets its change with
 * IvProp0/IvProp1 and then calls Build, which refills the inherited data and fragments, the
 * boundary and the end points. CreateFromSpd parses the formula text from SPD data and reports
 * parse errors through a message box instead of throwing. Editing offers the formula as a mouse
 * action and four range properties, and uses the bounding rectangle as helper lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.Maths.Geometries;
using Draverio.Core.CAD.IO.Spds;
using Draverio.Core.CAD.Shapes.Commands;
using static Draverio.Common.App;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Properties;

namespace Draverio.Core.CAD.Shapes
{
    public class CADFormulaCurve : CADPointMap
    {
        public static CADFormulaCurve CreateFromSpd(ISpdShapeInfo info)
        {
            CADFormulaCurve result = new CADFormulaCurve();
            if (info is SpdFormulaCurve)
            {
                var temp = (SpdFormulaCurve)info;
                var text = temp.FormulaText;
                // Range is set before the formula, so these setters' Build calls return early
                // while the formula is still null. The last Build call, made through the Formula
                // setter, does the real sampling.
                result.StartValue = temp.StartValue;
                result.EndValue = temp.EndValue;
                try
                {
                    bool isy2x = false;
                    CADFormula formula = null;
                    if (string.IsNullOrWhiteSpace(text)) throw new Exception("请输入公式。");
                    text = text.Trim();
                    // The two-character prefix picks the axis and is skipped when parsing. For
                    // example, "Y=x*x" parses "x*x" from index 2 with length 3. Text with neither
                    // prefix throws and is reported below.
                    if (text.StartsWith("X=", StringComparison.CurrentCultureIgnoreCase))
                    {
                        isy2x = true;
                        formula = CADFormula.Parse(text, 2, text.Length - 2);
                    }
                    else if (text.StartsWith("Y=", StringComparison.CurrentCultureIgnoreCase))
                    {
                        isy2x = false;
                        formula = CADFormula.Parse(text, 2, text.Length - 2);
                    }
                    else
                        throw new Exception("公式前面必须有 'X=' 或者 'Y='。");
                    result.IsY2X = isy2x;
                    result.Formula = formula;
                }
                catch (CADFormula.CompileException ce)
                {
                    MW.ShowUnder(ce.Message, Enum_MessageBoxIcon.Error);
                }
                catch (Exception ex)
                {
                    MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Error);
                }
            }
            return result;
        }
        public override string Name { get { return Resources.MC_CAD_FormulaCurve; } }
        public override string XName { get { return "FormulaCurve"; } }

        private CADFormula formula;
        private bool isy2x;
        private float startvalue;
        private float endvalue;
        /// <summary>
        /// Number of segments. Build samples accuracy+1 points.
        /// </summary>
        private int accuracy = 64;

        public CADFormula Formula
        {
            get { return formula; }
            set { _SetFormula(value); }
        }
        public bool IsY2X
        {
            get { return isy2x; }
            set { _SetIsY2X(value); }
        }
        public float StartValue
        {
            get { return startvalue; }
            set { _SetStartValue(value); }
        }
        public float EndValue
        {
            get { return endvalue; }
            set { _SetEndValue(value); }
        }
        public int Accuracy
        {
            get { return accuracy; }
            set { _SetAccuracy(value); }
        }

        protected void _SetFormula(CADFormula value)
        {
            IvProp0("Formula");
            formula = value;
            IvProp1("Formula");

            Build();
        }
        protected void _SetIsY2X(bool value)
        {
            IvProp0("IsY2X");
            isy2x = value;
            IvProp1("IsY2X");

            Build();
        }
        protected void _SetStartValue(float value)
        {
            IvProp0("StartValue");
            startvalue = value;
            IvProp1("StartValue");

            Build();
        }
        protected void _SetEndValue(float value)
        {
            IvProp0("EndValue");
            endvalue = value;
            IvProp1("EndValue");

            Build();
        }
        protected void _SetAccuracy(int value)
        {
            IvProp0("Accuracy");
            accuracy = value;
            IvProp1("Accuracy");

            Build();
        }

        public override ICADObject Clone()
        {
            CADFormulaCurve temp = new CADFormulaCurve();
            temp.Load(this);
            return temp;
        }
        /// <summary>
        /// Overload resolution picks this method for Clone's Load(this) call. Fields are assigned
        /// directly, skipping the setters' notifications and repeated rebuilds, and Build runs once
        /// at the end.
        /// </summary>
        public void Load(CADFormulaCurve that)
        {
            formula = that.formula;
            isy2x = that.isy2x;
            startvalue = that.startvalue;
            endvalue = that.endvalue;
            accuracy = that.accuracy;
            Build();
        }

        public void Build()
        {
            fragments.Clear();
            data.Clear();
            // An empty or reversed range, zero or negative accuracy or a missing formula leaves
            // the data empty. StartPoint and EndPoint are then not updated.
            if (startvalue >= endvalue) return;
            if (accuracy <= 0) return;
            if (formula == null) return;
            double lx, ly, x, y;
            lx = ly = 0;
            double minx, maxx, miny, maxy;
            // The sampled axis takes its bounds straight from the range; the other axis is widened
            // from the computed values.
            minx = miny = double.MaxValue;
            maxx = maxy = double.MinValue;
            if (this.IsY2X)
            {
                miny = startvalue;
                maxy = endvalue;
            }
            else
            {
                minx = startvalue;
                maxx = endvalue;
            }
            // Each step after the first appends one segment as four floats (previous x,y and
            // current x,y), so accuracy segments give 4*accuracy floats. For example, range 0..4
            // with accuracy 4 samples 0,1,2,3,4 and stores 16 floats.
            for (int i = 0; i <= accuracy; i++)
            {
                if (this.IsY2X)
                {
                    y = startvalue + (endvalue - startvalue) * i / accuracy;
                    x = formula.GetX(y);
                    minx = Math.Min(minx, x);
                    maxx = Math.Max(maxx, x);
                }
                else
                {
                    x = startvalue + (endvalue - startvalue) * i / accuracy;
                    y = formula.GetY(x);
                    miny = Math.Min(miny, y);
                    maxy = Math.Max(maxy, y);
                }
                if (i > 0)
                {
                    data.Add((float)lx);
                    data.Add((float)ly);
                    data.Add((float)x);
                    data.Add((float)y);
                }
                lx = x;
                ly = y;
            }
            // All samples form a single fragment covering the whole data list.
            CADPointFragment fragment = new CADPointFragment();
            fragment.DataStart = 0;
            fragment.DataCount = data.Count();
            fragments.Add(fragment);
            boundary = new RectF((float)minx, (float)miny, (float)(maxx - minx), (float)(maxy - miny));
            // Data is non-empty here because the early returns rule out accuracy 0, so the first
            // and last two floats give the curve ends.
            StartPoint = new PointF(data[0], data[1]);
            EndPoint = new PointF(data[data.Count() - 2], data[data.Count() - 1]);
            InvalidateDistCounter();
        }

        public override IEnumerable<ICADMouseAction> GetMouseEnabledActions(ICAD cad)
        {
            // A single formula-editing action, anchored at the boundary's top-left corner.
            yield return new CADMouseAction(CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.Formula), Boundary.TopLeft);
        }
        public override IEnumerable<ICADChangeProperty> GetTableProperties(ICAD cad)
        {
            yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.Formula);
            yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.StartValue);
            yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.EndValue);
            yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty._FormulaCurveAccuracy);
        }
        public override IEnumerable<ICADObject> GetEditingAuxiliaries()
        {
            // The four lines trace the bounding rectangle built by Build.
            yield return new CADLine() { StartPoint = Boundary.TopLeft, EndPoint = Boundary.TopRight };
            yield return new CADLine() { StartPoint = Boundary.BottomLeft, EndPoint = Boundary.BottomRight };
            yield return new CADLine() { StartPoint = Boundary.TopLeft, EndPoint = Boundary.BottomLeft };
            yield return new CADLine() { StartPoint = Boundary.TopRight, EndPoint = Boundary.BottomRight };
        }
    }
}
