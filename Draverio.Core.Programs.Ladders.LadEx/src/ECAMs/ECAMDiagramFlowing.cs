/*
 * Shows a floating readout of a chart point: when the chart calls Invoke with a point, X and Y are
 * written into two text blocks with names, units and decimal counts taken from the enclosing
 * ECAMDiagram. The diagram is looked up on Loaded and dropped on Unloaded. Outside a loaded
 * diagram, or while its Core is null, the readout uses the defaults of mm with two decimals.
 * Layout turns the corner flags into the alignment of three borders.
 */
using Draverio.Common;
using Draverio.Common.UI.Tendencies;
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Core.Programs.Ladders.LadExs.ECAMs
{
    /// <summary>
    /// ECAM図に置かれる、フローティング座標を表現するUserControl。
    /// </summary>
    public partial class ECAMDiagramFlowing : UserControl, IMTendencyFlowing
    {
        public ECAMDiagramFlowing()
        {
            InitializeComponent();
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        /// <summary>
        /// The enclosing diagram, set only between Loaded and Unloaded.
        /// </summary>
        private ECAMDiagram root;

        #region IMTendencyFlowing

        void IMTendencyFlowing.Invoke(Point p)
        {
            // These defaults remain when there is no ECAM.
            string name_x = Draverio.Common.Properties.Resources.ECAM_X;
            string name_y = Draverio.Common.Properties.Resources.ECAM_Y;
            string unit_x = "mm";
            string unit_y = "mm";

            int tail_x = 2;
            int tail_y = 2;

            var ecam = this.root?.Core;

            var sb = new StringBuilder();

            if(ecam != null)
            {
                // The unit text is the enum name in lower case. Pls gets no decimals.
                unit_x = ecam.CAMUnit.E.ToString().ToLower();
                if (ecam.CAMUnit.E == Enum_ECAMUnit.Pls)
                    tail_x = 0;

                // In Move mode Y shares X's unit. In the rate modes Y has no unit and a rate name
                // instead; acceleration shows 5 decimals and velocity keeps 2.
                switch (this.root.EnumSelect)
                {
                    case Enum_XYPenningSelect.Move:
                        unit_y = ecam.CAMUnit.E.ToString().ToLower();
                        if (ecam.CAMUnit.E == Enum_ECAMUnit.Pls)
                            tail_y = 0;
                        break;
                    case Enum_XYPenningSelect.Velocity:
                        unit_y = string.Empty;
                        name_y = Draverio.Common.Properties.Resources.ECAM_VelocityRate;
                        break;
                    case Enum_XYPenningSelect.Accelerate:
                        unit_y = string.Empty;
                        name_y = Draverio.Common.Properties.Resources.ECAM_AccelerateRate;
                        tail_y = 5;
                        break;
                }
            }

            // Builds a format string of the form name={0:f2}unit, so with tail 2, an X of 7.1 and
            // the unit mm, the text reads name=7.10mm.
            sb.Clear();
            sb.Append(name_x);
            sb.Append("={0:f");
            sb.Append(tail_x);
            sb.Append("}");
            sb.Append(unit_x);

            TL_X.Text = string.Format(sb.ToString(), p.X);

            sb.Clear();
            sb.Append(name_y);
            sb.Append("={0:f");
            sb.Append(tail_y);
            sb.Append("}");
            sb.Append(unit_y);

            TL_Y.Text = string.Format(sb.ToString(), p.Y);
        }
        void IMTendencyFlowing.Layout(bool isleft, bool istop)
        {
            // Left or top when true, otherwise right or bottom, applied alike to all three
            // borders.
            var l = isleft ? HorizontalAlignment.Left : HorizontalAlignment.Right;
            var t = istop ? VerticalAlignment.Top : VerticalAlignment.Bottom;
            BD_1.HorizontalAlignment = BD_2.HorizontalAlignment = BD_3.HorizontalAlignment = l;
            BD_1.VerticalAlignment = BD_2.VerticalAlignment = BD_3.VerticalAlignment = t;
        }

        #endregion

        /// <summary>ロードされたとき。</summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The lookup runs on each load, so moving the control under another diagram takes
            // effect on its next load.
            this.root = WPFExtends.FindAncestor<ECAMDiagram>(this);
        }
        /// <summary>アンロードされたとき。</summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            this.root = null;
        }
    }
}
