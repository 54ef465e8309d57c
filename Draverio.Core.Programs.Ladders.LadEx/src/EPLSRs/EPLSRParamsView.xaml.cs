/*
 * Plots the frequency curve of the bound EPLSRParams in a tendency box. When Core is set, the view
 * moves its TendenciesChanged handler from the old value to the new one, replaces the plotted path
 * with the new Data_Freq (none if it is null), and refits the viewport; each later
 * TendenciesChanged event refits it again.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UI;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Core.Programs.Ladders.LadExs.EPLSRs
{
    /// <summary>
    /// Edits the phases of an EPLSRParams and shows its frequency curve.
    /// </summary>
    public partial class EPLSRParamsView : UserControl, ILadExView
    {
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            "Core", typeof(EPLSRParams), typeof(EPLSRParamsView), new PropertyMetadata(null, OnPropertyChanged_Core));

        public EPLSRParamsView()
        {
            InitializeComponent();
            // The box core must exist before Core is first set, because OnPropertyChanged_Core
            // clears and fills its Paths.
            UI_Tend.Core = new MQuickTendencyBoxCore();
        }

        public EPLSRParams Core
        {
            get { return (EPLSRParams)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        ILadEx ILadExView.Core { get { return Core; } set { Core = (EPLSRParams)value; } }

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = (EPLSRParamsView)d;
            if (e.OldValue is EPLSRParams old) old.TendenciesChanged -= view.Core_TendenciesChanged;
            if (e.NewValue is EPLSRParams now) now.TendenciesChanged += view.Core_TendenciesChanged;
            view.UI_Tend.Core.Paths.Clear();
            if (view.Core?.Data_Freq != null) view.UI_Tend.Core.Paths.Add(view.Core.Data_Freq);
            view.UpdateViewport();
        }

        private void Core_TendenciesChanged(object sender, EventArgs e) { UpdateViewport(); }

        /// <summary>Fits the view to the whole frequency curve, with a tenth of room above and below.</summary>
        private void UpdateViewport()
        {
            var path = Core?.Data_Freq;
            if (path == null || path.Count == 0) return;
            double left = path.First().X, right = path.Last().X;
            path.GetMinAndMax(left, right, out double min, out double max);
            double p = max - min;
            // Curve X from 0 to 10 with min 100 and max 600 gives p 500 and a rect from Y 50, 600
            // high, so 50 to 650; a flat curve or a single point still gets height or width 1.
            var vp = new Rect(left, min - 0.1 * p, Math.Max(right - left, 1), Math.Max(1.2 * p, 1));
            UI_Tend.MaxinumViewport = vp;
            UI_Tend.LogicalViewport = vp;
        }
    }
}
