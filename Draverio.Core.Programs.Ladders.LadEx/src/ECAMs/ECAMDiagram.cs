/*
 * Plots an ECAM's items in the UI_Tendency chart as position, velocity or acceleration against X,
 * chosen by EnumSelect. Setting Core moves the subscriptions to PropertyChanged,
 * ItemPropertyChanged and Redrawed from the old ECAM to the new one. Those events, a change of
 * EnumSelect from the radio buttons, and the Core change itself all lead to UpdateCurve.
 * UpdateCurve builds a new MTendencyBoxCore from Core.Items, with a key point at each item and
 * sampled points along segments that are not lines. It fixes the chart's dimension, hands the new
 * core to UI_Tendency and disposes the one it replaced.
 */
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.UI.Tendencies;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace Draverio.Core.Programs.Ladders.LadExs.ECAMs
{
    /// <summary>
    /// XYペンニング図形を表現するUserControl。
    /// </summary>
    public partial class ECAMDiagram : UserControl
    {
        public ECAMDiagram()
        {
            InitializeComponent();
        }

        #region Core

        /// <summary>コア。</summary>
        public ECAM Core
        {
            get { return (ECAM)GetValue(CoreProperty); }
            set
            {
                SetValue(CoreProperty, value);
            }
        }
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(ECAM), typeof(ECAMDiagram), new PropertyMetadata(null, OnPropertyChanged_Core));
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ECAMDiagram)
                ((ECAMDiagram)d).OnCoreChanged(e);
        }
        /// <summary>コアが変更されたときに実行される。</summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Unhooking the old ECAM first stops a replaced ECAM from calling UpdateCurve on this
            // diagram after it is gone.
            if (e.OldValue is ECAM)
            {
                var ecam = (ECAM)e.OldValue;
                ecam.PropertyChanged -= OnCorePropertyChanged;
                ecam.ItemPropertyChanged -= OnCoreItemPropertyChanged;
                ecam.Redrawed -= OnCoreRedrawed;
            }

            if (e.NewValue is ECAM)
            {
                var ecam = (ECAM)e.NewValue;
                ecam.PropertyChanged += OnCorePropertyChanged;
                ecam.ItemPropertyChanged += OnCoreItemPropertyChanged;
                ecam.Redrawed += OnCoreRedrawed;
            }

            // When the new value is null, UpdateCurve returns at once and the chart keeps the old
            // curve.
            UpdateCurve();
        }

        #endregion

        #region EnumSelect

        /// <summary>線形を取得する、または設定する。</summary>
        public Enum_XYPenningSelect EnumSelect
        {
            get { return (Enum_XYPenningSelect)GetValue(EnumSelectProperty); }
            set { SetValue(EnumSelectProperty, value); }
        }
        /// <summary>
        /// The default is Move. The callback runs only when the value actually changes, so the
        /// default alone never runs OnEnumSelectChanged.
        /// </summary>
        public static readonly DependencyProperty EnumSelectProperty = DependencyProperty.Register("EnumSelect", typeof(Enum_XYPenningSelect), typeof(ECAMDiagram), new PropertyMetadata(Enum_XYPenningSelect.Move, OnPropertyChanged_EnumSelect));
        private static void OnPropertyChanged_EnumSelect(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ECAMDiagram)
                ((ECAMDiagram)d).OnEnumSelectChanged(e);
        }
        /// <summary>線形が変更されたときに実行される。</summary>
        protected virtual void OnEnumSelectChanged(DependencyPropertyChangedEventArgs e)
        {
            // Checks the matching radio button so that a value set from code shows up in the UI.
            // The button's Checked handler then assigns the same value, which raises no second
            // change. VerticalFloatTail is set to 0 for Move and to 3 for the two rate modes.
            switch (this.EnumSelect)
            {
                case Enum_XYPenningSelect.Move:
                    RB_Move.IsChecked = true;
                    UI_Tendency.VerticalFloatTail = 0;
                    break;
                case Enum_XYPenningSelect.Velocity:
                    RB_Velocity.IsChecked = true;
                    UI_Tendency.VerticalFloatTail = 3;
                    break;
                case Enum_XYPenningSelect.Accelerate:
                    RB_Accelerate.IsChecked = true;
                    UI_Tendency.VerticalFloatTail = 3;
                    break;
            }
            this.UpdateCurve();
        }
        /// <summary>
        /// XYペンニング図形を更新する。
        /// </summary>
        public void UpdateCurve()
        {
            // With no Core the chart is left as it is.
            if (this.Core == null)
                return;

            var tbcore = new MTendencyBoxCore();

            double minX, maxX;

            double minY = Core?.YMin ?? -500;
            double maxY = Core?.YMax ?? 500;
            // The horizontal span runs from the first item's X to the last item's X, for example 0
            // to 500 for items at 0, 200 and 500. The fallbacks 0 and 1000 apply when there are no
            // items.
            minX = Core?.Items?.FirstOrDefault()?.X ?? 0;
            maxX = Core?.Items?.LastOrDefault()?.X ?? 1000;

            switch (EnumSelect)
            {
                case Enum_XYPenningSelect.Move:
                    // 範囲設定。
                    tbcore.IsDimensionLocked = true;
                    // Move mode locks the view to Core's YMin..YMax. The rectangle is given as
                    // origin and size: minX, minY, maxX−minX, maxY−minY.
                    tbcore.Dimension = new MTendencyRectangle(minX, minY, maxX - minX, maxY - minY);

                    // 描写する点を求める。
                    if(Core.Items.Count() > 0)
                    {
                        // The first item has no previous point, so it gets only a point and a key
                        // point, with no samples.
                        var fi = Core.Items[0];
                        MTendencyPoint pn = new MTendencyPoint { X = fi.X, Y = fi.Y };
                        MTendencyKeyPoint kp = new MTendencyKeyPoint { Point = pn };
                        tbcore.Add(pn);
                        tbcore.KeyPoints.Add(kp);
                    }
                    for(int i=1; i<Core.Items.Count(); i++)
                    {
                        var pm = Core.Items[i];
                        var pn = new MTendencyPoint { X = pm.X, Y = pm.Y };
                        MTendencyKeyPoint kp = new MTendencyKeyPoint { Point = pn };
                        var xI = pm.Prev.X;
                        var xL = pm.X;
                        // A Line segment adds only its end point, with no samples in between.
                        if (pm.Type?.E == Enum_ECAMEntityType.Line)
                        {
                            tbcore.Add(pn);
                            tbcore.KeyPoints.Add(kp);
                        }
                        else
                        {
                            // The step is 2% of the segment width, capped at 0.1% of the whole X
                            // span. For a span of 0..1000 and a segment 200..500, the step is
                            // min(6, 1) = 1, which gives about 300 samples. The loop runs only
                            // while x < xL, so the exact end point is added after it.
                            double step = (xL - xI) * 0.02;
                            step = Math.Min(step, (Core.Items.LastOrDefault().X - Core.Items.FirstOrDefault().X) * 0.001);
                            for (double x=xI; x<xL; x+=step)
                            {
                                var y = pm.GetMove(x);
                                tbcore.Add(new MTendencyPoint { X = x, Y = y });
                            }
                            tbcore.Add(pn);
                            tbcore.KeyPoints.Add(kp);
                        }
                    }
                    break;
                case Enum_XYPenningSelect.Velocity:
                    // The extremes start at 0, so the vertical axis always includes zero.
                    double _minY = 0, _maxY = 0;
                    
                    tbcore.IsDimensionLocked = true;
                    if (Core.Items.Count() > 0)
                    {
                        var fi = Core.Items[0];
                        // The key points plot each item's K, while the samples between them come
                        // from GetVelocity.
                        MTendencyPoint pn = new MTendencyPoint { X = fi.X, Y = fi.K };
                        MTendencyKeyPoint kp = new MTendencyKeyPoint { Point = pn };
                        tbcore.Add(pn);
                        tbcore.KeyPoints.Add(kp);
                        _minY = Math.Min(_minY, pn.Y);
                        _maxY = Math.Max(_maxY, pn.Y);
                    }
                    for (int i = 1; i < Core.Items.Count(); i++)
                    {

                        var pm = Core.Items[i];
                        var xI = pm.Prev.X;
                        var xL = pm.X;
                        if (pm.Type?.E == Enum_ECAMEntityType.Line)
                        {
                            var pn = new MTendencyPoint { X = pm.X, Y = pm.K };
                            MTendencyKeyPoint kp = new MTendencyKeyPoint { Point = pn };
                            tbcore.Add(pn);
                            tbcore.KeyPoints.Add(kp);
                            _minY = Math.Min(_minY, pn.Y);
                            _maxY = Math.Max(_maxY, pn.Y);
                        }
                        else
                        {
                            double step = (xL - xI) * 0.02;
                            // The cap here is 0.5% of the span, coarser than in Move mode. For a
                            // span of 0..1000 and a segment 200..500, the step is min(6, 5) = 5,
                            // which gives about 60 samples.
                            step = Math.Min(step, (Core.Items.LastOrDefault().X - Core.Items.FirstOrDefault().X)* 0.005);
                            for (double x = xI; x < xL; x += step)
                            {
                                double v = pm.GetVelocity(x);
                                tbcore.Add(new MTendencyPoint { X = x, Y = v });

                                _minY = Math.Min(_minY, v);
                                _maxY = Math.Max(_maxY, v);
                            }
                            var pn = new MTendencyPoint { X = pm.X, Y = pm.K };
                            MTendencyKeyPoint kp = new MTendencyKeyPoint { Point = pn };
                            tbcore.Add(pn);
                            tbcore.KeyPoints.Add(kp);
                            _minY = Math.Min(_minY, pn.Y);
                            _maxY = Math.Max(_maxY, pn.Y);
                        }
                    }

                    // Makes the range symmetric about zero with a 10% margin. A zero extreme
                    // becomes ±1, and the smaller magnitude takes the larger one. For example,
                    // values −0.2..1.5 become −1.5..1.5 and then −1.65..1.65. All-zero values give
                    // −1.1..1.1.
                    if (_minY == 0)
                        _minY = -1;
                    if (_maxY == 0)
                        _maxY = 1;
                    if (_minY > -_maxY)
                        _minY = -_maxY;
                    if (_maxY < -_minY)
                        _maxY = -_minY;

                    minY = _minY * 1.1;
                    maxY = _maxY * 1.1;
                    tbcore.Dimension = new MTendencyRectangle(minX, minY, maxX - minX, maxY - minY);
                    break;
                case Enum_XYPenningSelect.Accelerate:
                    double __minY = 0, __maxY = 0;
                    tbcore.IsDimensionLocked = true;
                    if (Core.Items.Count() > 0)
                    {
                        var fi = Core.Items[0];
                        // The first item's acceleration is plotted as 0 rather than taken from
                        // GetAccelerate.
                        MTendencyPoint pn = new MTendencyPoint { X = fi.X, Y = 0 };
                        MTendencyKeyPoint kp = new MTendencyKeyPoint { Point = pn };
                        tbcore.Add(pn);
                        tbcore.KeyPoints.Add(kp);
                        __minY = Math.Min(__minY, pn.Y);
                        __maxY = Math.Max(__maxY, pn.Y);
                    }
                    for (int i = 1; i < Core.Items.Count(); i++)
                    {
                        var pm = Core.Items[i];
                        var xI = pm.Prev.X;
                        var xL = pm.X;
                        
                        if (pm.Type?.E == Enum_ECAMEntityType.Line)
                        {
                            var pn = new MTendencyPoint { X = pm.X, Y = pm.GetAccelerate(pm.X) };
                            MTendencyKeyPoint kp = new MTendencyKeyPoint { Point = pn };
                            tbcore.Add(pn);
                            tbcore.KeyPoints.Add(kp);
                        }
                        else
                        {
                            double step = (xL - xI) * 0.02;
                            step = Math.Min(step, (Core.Items.LastOrDefault().X - Core.Items.FirstOrDefault().X)* 0.005);
                            for (double x = xI; x < xL; x += step)
                            {
                                double a = pm.GetAccelerate(x);
                                tbcore.Add(new MTendencyPoint { X = x, Y = a });

                                __minY = Math.Min(__minY, a);
                                __maxY = Math.Max(__maxY, a);
                            }
                            var pn = new MTendencyPoint { X = pm.X, Y = pm.GetAccelerate(pm.X) };
                            MTendencyKeyPoint kp = new MTendencyKeyPoint { Point = pn };
                            tbcore.Add(pn);
                            tbcore.KeyPoints.Add(kp);
                            __minY = Math.Min(__minY, pn.Y);
                            __maxY = Math.Max(__maxY, pn.Y);
                        }
                    }

                    // This applies the same symmetric range and 10% margin as velocity mode.
                    if (__minY == 0)
                        __minY = -1;
                    if (__maxY == 0)
                        __maxY = 1;
                    if (__minY > -__maxY)
                        __minY = -__maxY;
                    if (__maxY < -__minY)
                        __maxY = -__minY;

                    minY = __minY * 1.1;
                    maxY = __maxY * 1.1;
                    tbcore.Dimension = new MTendencyRectangle(minX, minY, maxX - minX, maxY - minY);
                    break;
            }
            // The new core is assigned before the old one is disposed, so UI_Tendency never holds
            // a disposed core.
            var lbc = UI_Tendency.Core;
            UI_Tendency.Core = tbcore;
            lbc?.Dispose();
        }

        #endregion

        /// <summary>移動モードが選ばれたとき。</summary>
        private void RB_Move_Checked(object sender, RoutedEventArgs e)
        {
            // Setting EnumSelect runs OnEnumSelectChanged, which redraws the curve.
            EnumSelect = Enum_XYPenningSelect.Move;
        }
        /// <summary>速度モードが選ばれたとき。</summary>
        private void RB_Velocity_Checked(object sender, RoutedEventArgs e)
        {
            EnumSelect = Enum_XYPenningSelect.Velocity;
        }
        /// <summary>加速度モードが選ばれたとき。</summary>
        private void RB_Accelerate_Checked(object sender, RoutedEventArgs e)
        {
            EnumSelect = Enum_XYPenningSelect.Accelerate;
        }

        private void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Of Core's own property changes, only CAMUnit and CAMType cause a redraw.
            switch(e.PropertyName)
            {
                case nameof(Core.CAMUnit):
                case nameof(Core.CAMType):
                    UpdateCurve();
                break;
            }
        }
        private void OnCoreItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any change on any item rebuilds the whole curve.
            this.UpdateCurve();
        }
        private void OnCoreRedrawed(object sender, EventArgs e)
        {
            this.UpdateCurve();
        }
    }
}
