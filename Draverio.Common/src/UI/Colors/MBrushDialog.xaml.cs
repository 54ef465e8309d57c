/*
 * Implements a WPF brush editor control that switches a Brush between solid, linear-gradient and
 * radial-gradient forms, adjusts a solid brush's alpha, and edits gradient stops through a
 * horizontal palette strip. Dependency properties drive the flow: a new Brush re-derives
 * BrushType, Alpha, the visible panels and a palette copy of the gradient stops, while a new
 * BrushType or Alpha builds a replacement Brush. Each palette stop is two-way bound to its stop in
 * the edited brush, so editing a palette stop's color or offset writes into that brush. Boolean
 * ignore flags break the feedback loops between paired properties. The Yes and No events pass the
 * button clicks on to whoever hosts the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Data;
using Draverio.Common.Dialogs;

namespace Draverio.Common.UI.Colors
{
//----<MBrushDialog>-------------------------------------------------------z

    public partial class MBrushDialog : UserControl, IDialog
    {
        /// <summary>
        /// Edited brush, defaulting to solid black; its change handler re-derives the type, alpha,
        /// visible panels and palette.
        /// </summary>
        public static readonly DependencyProperty BrushProperty =
            DependencyProperty.Register("Brush", typeof(Brush), typeof(MBrushDialog), 
                new PropertyMetadata(Brushes.Black, OnPropertyChanged_Brush));
        /// <summary>
        /// Brush types offered for selection. The default array is built once in the metadata, so
        /// every instance shares it unless the list is replaced; the constructor takes its first
        /// entry as the starting BrushType.
        /// </summary>
        public static readonly DependencyProperty BrushTypeListProperty =
            DependencyProperty.Register("BrushTypeList", typeof(IList<MBrushType>), typeof(MBrushDialog),
                new PropertyMetadata(new MBrushType[]{
                    new MBrushType(Enum_MBrushType.SolidColor),
                    new MBrushType(Enum_MBrushType.LinearGradient),
                    new MBrushType(Enum_MBrushType.RadialGradient),
                }, OnPropertyChanged_BrushTypeList));
        /// <summary>
        /// Selected brush type; setting it outside OnBrushChanged replaces Brush with a brush of
        /// that kind.
        /// </summary>
        public static readonly DependencyProperty BrushTypeProperty =
            DependencyProperty.Register("BrushType", typeof(MBrushType), typeof(MBrushDialog),
                new PropertyMetadata(null, OnPropertyChanged_BrushType));
        /// <summary>
        /// Opacity of a solid brush on a 0..1 scale, mapped to the color's alpha byte by
        /// multiplying by 255.
        /// </summary>
        public static readonly DependencyProperty AlphaProperty =
            DependencyProperty.Register("Alpha", typeof(double), typeof(MBrushDialog),
                new PropertyMetadata(1.0, OnPropertyChanged_Alpha));
        /// <summary>
        /// Horizontal preview copy of the Brush's gradient stops, each two-way bound to its source
        /// stop; replacing it rebuilds the stop views.
        /// </summary>
        public static readonly DependencyProperty GradientPalatteBrushProperty =
            DependencyProperty.Register("GradientPalatteBrush", typeof(LinearGradientBrush), typeof(MBrushDialog), 
                new PropertyMetadata(null, OnPropertyChanged_GradientPalatteBrush));
        /// <summary>
        /// Color of the selected palette stop, wrapped in a SolidColorBrush; a change writes the
        /// color into that stop.
        /// </summary>
        public static readonly DependencyProperty PalatteStopBrushProperty =
            DependencyProperty.Register("PalatteStopBrush", typeof(Brush), typeof(MBrushDialog),
                new PropertyMetadata(null, OnPropertyChanged_PalatteStopBrush));
        /// <summary>
        /// Alpha of the selected palette stop, read back as A/255 and written as value*255.
        /// </summary>
        public static readonly DependencyProperty PalatteStopAlphaProperty =
            DependencyProperty.Register("PalatteStopAlpha", typeof(double), typeof(MBrushDialog),
                new PropertyMetadata(100.0, OnPropertyChanged_PalatteStopAlpha));
        
    //----<constructor>--------------------------------------------------

        public MBrushDialog()
        {
            pstop_views = new List<MGradientPalatteStopView>();
            pstop_index = -1;
            // InitializeComponent must run before BrushType and GradientPalatteBrush are set,
            // because their handlers touch named elements such as the panels and
            // CV_GradientPalatte. With the default list the first type is solid, and Brush is
            // already solid black, so no replacement brush is built here.
            InitializeComponent();
            BrushType = BrushTypeList.FirstOrDefault();
            // An empty palette gives PalatteReset no stops to sync, so no stop views are created.
            GradientPalatteBrush = new LinearGradientBrush();
        }
    //----<Brush>--------------------------------------------------

        public Brush Brush
        {
            get { return (Brush)GetValue(BrushProperty); }
            set { SetValue(BrushProperty, value); }
        }
        /// <summary>
        /// Set by OnAlphaChanged while it swaps in a new solid brush, so OnBrushChanged neither
        /// recomputes Alpha from the rounded byte nor rebuilds the palette.
        /// </summary>
        bool ignorebrushchanged;
        static void OnPropertyChanged_Brush(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Static callbacks forward to virtual instance handlers, so a subclass can override
            // the reaction to each property; the same pattern repeats for every property below.
            if (d is MBrushDialog)
            {
                ((MBrushDialog)d).OnBrushChanged(e);
            }
        }
        protected virtual void OnBrushChanged(DependencyPropertyChangedEventArgs e)
        {
            if (ignorebrushchanged) return;
            //--<BrushType>--
            ignorebrushtypechanged = true;
            // The guard keeps OnBrushTypeChanged from building yet another brush while BrushType
            // is only being brought in line with the new Brush. The first list entry of the
            // matching kind wins; if none matches, BrushType keeps its old value.
            foreach (var type in BrushTypeList)
            {
                if (Brush is SolidColorBrush && type.E == Enum_MBrushType.SolidColor)
                { BrushType = type; break; }
                if (Brush is LinearGradientBrush && type.E == Enum_MBrushType.LinearGradient)
                { BrushType = type; break; }
                if (Brush is RadialGradientBrush && type.E == Enum_MBrushType.RadialGradient)
                { BrushType = type; break; }
            }
            ignorebrushtypechanged = false;
            //--</BrushType>--
            //--<Alpha>--
            ignorealphachanged = true;
            // Only a solid brush has a single alpha: A=128 gives Alpha 128/255 ≈ 0.502. Gradient
            // brushes leave Alpha unchanged, and the guard stops OnAlphaChanged from building a
            // new brush in return.
            if (Brush is SolidColorBrush)
            {
                SolidColorBrush brush = (SolidColorBrush)Brush;
                Alpha = (brush.Color.A) / 255.0;
            }
            ignorealphachanged = false;
            //--</Alpha>--
            SP_SolidColor.Visibility = Brush is SolidColorBrush ? Visibility.Visible : Visibility.Collapsed;
            SP_LinearGradient.Visibility = Brush is LinearGradientBrush ? Visibility.Visible : Visibility.Collapsed;
            SP_RadialGradient.Visibility = Brush is RadialGradientBrush ? Visibility.Visible : Visibility.Collapsed;
            // The palette panel serves both gradient kinds; a null Brush collapses all four
            // panels.
            SP_GradientPalatte.Visibility = (Brush is LinearGradientBrush || Brush is RadialGradientBrush) ?
                Visibility.Visible : Visibility.Collapsed;
            //--model of palatte--
            if (Brush is GradientBrush)
            {
                GradientBrush brush = (GradientBrush)Brush;
                // The palette runs left to right from (0,0) to (1,0), so stop offsets map onto the
                // strip's width whatever direction the edited brush uses.
                LinearGradientBrush palatte = new LinearGradientBrush();
                palatte.StartPoint = new Point(0, 0);
                palatte.EndPoint = new Point(1, 0);
                foreach (var stop in brush.GradientStops)
                {
                    // Each clone is two-way bound to its source stop, so color or offset edits on
                    // the palette stop flow into the edited brush and back.
                    GradientStop copystop = stop.Clone();
                    BindingOperations.SetBinding(copystop, GradientStop.ColorProperty, new Binding("Color")
                        { Source = stop, Mode = BindingMode.TwoWay });
                    BindingOperations.SetBinding(copystop, GradientStop.OffsetProperty, new Binding("Offset")
                        { Source = stop, Mode = BindingMode.TwoWay });
                    palatte.GradientStops.Add(copystop);
                }
                // Assigning the palette makes PalatteReset sync the stop views; for a solid brush
                // the previous palette is left in place.
                GradientPalatteBrush = palatte;
            }
        }
        
    //----<BrushTypeList>--------------------------------------------------

        public IList<MBrushType> BrushTypeList
        {
            get { return (IList<MBrushType>)GetValue(BrushTypeListProperty); }
            set { SetValue(BrushTypeListProperty, value); }
        }
        static void OnPropertyChanged_BrushTypeList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MBrushDialog)
            {
                ((MBrushDialog)d).OnBrushTypeListChanged(e);
            }
        }
        /// <summary>
        /// A new list is not acted on; BrushType is not checked against it.
        /// </summary>
        protected virtual void OnBrushTypeListChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        
    //----<BrushType>--------------------------------------------------

        public MBrushType BrushType
        {
            get { return (MBrushType)GetValue(BrushTypeProperty); }
            set { SetValue(BrushTypeProperty, value); }
        }
        /// <summary>
        /// Set while OnBrushChanged aligns BrushType with a given Brush, where no new brush must be
        /// built.
        /// </summary>
        bool ignorebrushtypechanged;
        static void OnPropertyChanged_BrushType(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MBrushDialog)
            {
                ((MBrushDialog)d).OnBrushTypeChanged(e);
            }
        }
        protected virtual void OnBrushTypeChanged(DependencyPropertyChangedEventArgs e)
        {
            if (ignorebrushtypechanged) return;
            // color_from carries the current look into the new brush: a solid brush's color, or a
            // gradient's first stop, or black when there are no stops. White is the end color of a
            // freshly built two-stop gradient.
            Color color_from = System.Windows.Media.Colors.Black;
            Color color_to = System.Windows.Media.Colors.White;
            if (Brush is SolidColorBrush)
            {
                SolidColorBrush brush = (SolidColorBrush)Brush;
                color_from = brush.Color;
            }
            if (Brush is LinearGradientBrush)
            {
                LinearGradientBrush brush = (LinearGradientBrush)Brush;
                color_from = brush.GradientStops.FirstOrDefault()?.Color
                    ?? color_from;
            }
            if (Brush is RadialGradientBrush)
            {
                RadialGradientBrush brush = (RadialGradientBrush)Brush;
                color_from = brush.GradientStops.FirstOrDefault()?.Color
                    ?? color_from;
            }
            // A null BrushType matches no case and leaves Brush alone, as does a brush already of
            // the chosen kind. Each assignment to Brush runs OnBrushChanged, which refreshes
            // Alpha, the panels and the palette.
            switch (BrushType?.E)
            {
                case Enum_MBrushType.SolidColor:
                    {
                        if (Brush is SolidColorBrush) break;
                        Brush = new SolidColorBrush(color_from);
                    } break;
                case Enum_MBrushType.LinearGradient:
                    {
                        if (Brush is LinearGradientBrush) break;
                        else if (Brush is GradientBrush)
                        {
                            // Switching between gradient kinds keeps a clone of the existing
                            // stops, so the old and new brush share no stop objects; the linear
                            // axis runs top to bottom.
                            GradientBrush brush = (GradientBrush)Brush;
                            Brush = new LinearGradientBrush(brush.GradientStops.Clone())
                            {
                                StartPoint = new Point(0, 0), EndPoint = new Point(0, 1),
                            };
                        }
                        else
                        {
                            // From a solid color such as red, the gradient runs from red at offset
                            // 0 to white at offset 1.
                            var stops = new GradientStopCollection()
                            {
                                new GradientStop(color_from, 0),
                                new GradientStop(color_to, 1),
                            };
                            Brush = new LinearGradientBrush(stops)
                            {
                                StartPoint = new Point(0, 0), EndPoint = new Point(0, 1),
                            };
                        }
                    } break;
                case Enum_MBrushType.RadialGradient:
                    {
                        if (Brush is RadialGradientBrush) break;
                        else if (Brush is GradientBrush)
                        {
                            GradientBrush brush = (GradientBrush)Brush;
                            // The radial brush is centred in the area it fills, with its origin at
                            // the centre and a radius of half that area on each axis.
                            Brush = new RadialGradientBrush(brush.GradientStops.Clone())
                            {
                                Center = new Point(0.5, 0.5), GradientOrigin = new Point(0.5, 0.5),
                                RadiusX = 0.5, RadiusY = 0.5,
                            };
                        }
                        else
                        {
                            var stops = new GradientStopCollection();
                            stops.Add(new GradientStop(color_from, 0));
                            stops.Add(new GradientStop(color_to, 1));
                            Brush = new RadialGradientBrush(stops)
                            {
                                Center = new Point(0.5, 0.5), GradientOrigin = new Point(0.5, 0.5),
                                RadiusX = 0.5, RadiusY = 0.5,
                            };
                        }
                    } break;
            }
        }
    //----<Alpha>--------------------------------------------------

        public double Alpha
        {
            get { return (double)GetValue(AlphaProperty); }
            set { SetValue(AlphaProperty, value); }
        }
        /// <summary>
        /// Set by OnBrushChanged while it reads Alpha from a solid brush, so the read does not
        /// build a new brush.
        /// </summary>
        bool ignorealphachanged;
        static void OnPropertyChanged_Alpha(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MBrushDialog)
            {
                ((MBrushDialog)d).OnAlphaChanged(e);
            }
        }
        protected virtual void OnAlphaChanged(DependencyPropertyChangedEventArgs e)
        {
            if (ignorealphachanged) return;
            // Guards OnBrushChanged so the brush swap does not overwrite Alpha with the value read
            // back from the byte.
            ignorebrushchanged = true;
            if (Brush is SolidColorBrush)
            {
                SolidColorBrush brush = (SolidColorBrush)Brush;
                // Alpha is scaled and truncated to a byte: 0.5 gives 127.5, cast to 127. RGB is
                // kept, and a gradient brush is left unchanged.
                Brush = new SolidColorBrush(Color.FromArgb(
                    (byte)(Alpha * 255), brush.Color.R, brush.Color.G, brush.Color.B));
            }
            ignorebrushchanged = false;
        }
        
    //----<GradientPalatteBrush>--------------------------------------------------

        public LinearGradientBrush GradientPalatteBrush
        {
            get { return (LinearGradientBrush)GetValue(GradientPalatteBrushProperty); }
            set { SetValue(GradientPalatteBrushProperty, value); }
        }
        static void OnPropertyChanged_GradientPalatteBrush(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MBrushDialog)
            {
                ((MBrushDialog)d).OnGradientPalatteBrushChanged(e);
            }
        }
        protected virtual void OnGradientPalatteBrushChanged(DependencyPropertyChangedEventArgs e)
        {
            // Runs on every palette replacement, including a change to null.
            PalatteReset();
        }
        
    //----<PalatteStopBrush>--------------------------------------------------

        public Brush PalatteStopBrush
        {
            get { return (Brush)GetValue(PalatteStopBrushProperty); }
            set { SetValue(PalatteStopBrushProperty, value); }
        }
        /// <summary>
        /// Set by OnPalatteStopAlphaChanged so the brush it builds does not recompute
        /// PalatteStopAlpha.
        /// </summary>
        bool ignorepstopbrushchanged;
        static void OnPropertyChanged_PalatteStopBrush(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MBrushDialog)
            {
                ((MBrushDialog)d).OnPalatteStopBrushChanged(e);
            }
        }
        protected virtual void OnPalatteStopBrushChanged(DependencyPropertyChangedEventArgs e)
        {
            // Any binding on the outgoing brush's Color is cleared, so it stops feeding the
            // selected stop.
            if (e.OldValue is SolidColorBrush)
            {
                SolidColorBrush brush = (SolidColorBrush)e.OldValue;
                BindingOperations.ClearBinding(brush, SolidColorBrush.ColorProperty);
            }
            // This part runs even while ignorepstopbrushchanged is set, because the brush built by
            // OnPalatteStopAlphaChanged must still reach the stop. The palette stop is bound to
            // the Brush's stop, so the color lands in the edited brush too. Both indices are
            // range-checked because nothing may be selected (-1).
            if (e.NewValue is SolidColorBrush)
            {
                SolidColorBrush brush = (SolidColorBrush)e.NewValue;
                if (GradientPalatteBrush != null && pstop_index >= 0 &&
                    pstop_index < GradientPalatteBrush.GradientStops.Count)
                {
                    GradientPalatteBrush.GradientStops[pstop_index].Color = brush.Color;
                }
                if (pstop_index >= 0 && pstop_index < pstop_views.Count)
                {
                    pstop_views[pstop_index].Color = brush.Color;
                }
            }
            // Unless the change came from the alpha setter, PalatteStopAlpha is refreshed from the
            // new brush, under a guard so that no further brush is built.
            if (ignorepstopbrushchanged) return;
            ignorepstopalphachanged = true;
            if (PalatteStopBrush is SolidColorBrush)
            {
                SolidColorBrush brush = (SolidColorBrush)PalatteStopBrush;
                PalatteStopAlpha = (brush.Color.A) / 255.0;
            }
            ignorepstopalphachanged = false;
        }
        
    //----<PalatteStopAlpha>--------------------------------------------------

        public double PalatteStopAlpha
        {
            get { return (double)GetValue(PalatteStopAlphaProperty); }
            set { SetValue(PalatteStopAlphaProperty, value); }
        }
        /// <summary>
        /// Set while PalatteStopAlpha is read from a new stop brush, so the read does not build
        /// another brush.
        /// </summary>
        bool ignorepstopalphachanged;
        static void OnPropertyChanged_PalatteStopAlpha(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MBrushDialog)
            {
                ((MBrushDialog)d).OnPalatteStopAlphaChanged(e);
            }
        }
        protected virtual void OnPalatteStopAlphaChanged(DependencyPropertyChangedEventArgs e)
        {
            if (ignorepstopalphachanged) return;
            ignorepstopbrushchanged = true;
            if (PalatteStopBrush is SolidColorBrush)
            {
                SolidColorBrush brush = (SolidColorBrush)PalatteStopBrush;
                // Same scaling as Alpha: 1.0 gives 255, 0.25 gives 63. The resulting brush change
                // pushes the color into the selected stop.
                PalatteStopBrush = new SolidColorBrush(Color.FromArgb(
                    (byte)(PalatteStopAlpha * 255), brush.Color.R, brush.Color.G, brush.Color.B));
            }
            ignorepstopbrushchanged = false;
        }

    //-----<Iv>-------------------------------------------------


        public object Title
        {
            // Returns the App.LS entry under this key.
            get { return App.LS["Dialog.Brush"]; }
        }
        /// <summary>
        /// Stop views in palette-stop order: view i shows GradientStops[i], and pstop_index selects
        /// into both; -1 means no selection.
        /// </summary>
        List<MGradientPalatteStopView> pstop_views = new List<MGradientPalatteStopView>();
        int pstop_index = -1;
        
        protected void PalatteReset()
        {
            if (GradientPalatteBrush != null)
            {
                LinearGradientBrush palatte = GradientPalatteBrush;
                // A selection past the new stop count is dropped before views are removed, so no
                // stale index remains.
                if (pstop_index >= palatte.GradientStops.Count)
                {
                    PalatteSelectRelease();
                }
                // Views are removed from the end of both the canvas children and the list
                // together, which assumes the views are the last children of CV_GradientPalatte,
                // in list order.
                while (pstop_views.Count() > palatte.GradientStops.Count())
                {
                    var stop = pstop_views.LastOrDefault();
                    CV_GradientPalatte.Children.RemoveAt(CV_GradientPalatte.Children.Count - 1);
                    pstop_views.RemoveAt(pstop_views.Count() - 1);
                }
                while (pstop_views.Count() < palatte.GradientStops.Count())
                {
                    var stopview = new MGradientPalatteStopView();
                    CV_GradientPalatte.Children.Add(stopview);
                    pstop_views.Add(stopview);
                }
                // Views are reused by position and take the color and offset of the stop at the
                // same index.
                for (int index = 0; index < palatte.GradientStops.Count(); index++)
                {
                    var stop = palatte.GradientStops[index];
                    var stopview = pstop_views[index];
                    stopview.Color = stop.Color;
                    stopview.Offset = stop.Offset;
                }
            }
            else
            {
                PalatteSelectRelease();
                pstop_views.Clear();
                // With no palette, every canvas child after the first is removed; the first child
                // stays.
                while(CV_GradientPalatte.Children.Count > 1)
                {
                    CV_GradientPalatte.Children.RemoveAt(CV_GradientPalatte.Children.Count - 1);
                }
            }
        }
        protected void PalatteSelectRelease()
        {
            // Restores the unselected look, a black 1-px border, then clears the index and hides
            // the stop editor panel; with nothing selected, no view is touched.
            if (pstop_index >= 0 && pstop_index < pstop_views.Count())
            {
                MGradientPalatteStopView stopview = pstop_views[pstop_index];
                stopview.BorderBrush = Brushes.Black;
                stopview.BorderThickness = new Thickness(1);
            }
            pstop_index = -1;
            SP_PalatteStop.Visibility = Visibility.Collapsed;
        }
        internal void PalatteSelect(MGradientPalatteStopView view)
        {
            LinearGradientBrush palatte = GradientPalatteBrush;
            if (palatte == null) return;
            // Selecting the view that is already selected does nothing, so PalatteStopBrush is not
            // rebuilt.
            if (pstop_index >= 0 && pstop_index < pstop_views.Count()
                && view == pstop_views[pstop_index])
            { return; }
            PalatteSelectRelease();
            // A view that is not in the list, or null, leaves the selection cleared.
            pstop_index = pstop_views.IndexOf(view);
            if (pstop_index >= 0)
            {
                view.BorderBrush = Brushes.Red;
                view.BorderThickness = new Thickness(2);
                if (pstop_index < palatte.GradientStops.Count)
                {
                    GradientStop stop = palatte.GradientStops[pstop_index];
                    // A fresh brush is built from the stop's color; its change handler writes the
                    // same color back and sets PalatteStopAlpha from it.
                    PalatteStopBrush = new SolidColorBrush(stop.Color);
                    SP_PalatteStop.Visibility = Visibility.Visible;
                }
            }
        }
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // Both buttons raise the matching event with this control as sender and the click's
            // arguments passed on.
            Yes?.Invoke(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }

        private void BD_GradientBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Adding a stop needs a gradient under edit and a palette to sample colors from.
            GradientBrush brush = Brush as GradientBrush;
            if (brush == null) return;
            LinearGradientBrush palatte = GradientPalatteBrush;
            if (palatte == null) return;
            Point pos = e.GetPosition(BD_GradientBar);
            // The click position becomes an offset on the strip: x=50 on a 200-wide bar gives
            // 0.25. On a zero-width bar, x=0 yields NaN, which aborts, and any other x yields an
            // infinity, which the clamp maps to 0 or 1.
            double offset = pos.X / BD_GradientBar.ActualWidth;
            if (double.IsNaN(offset)) return;
            offset = Math.Max(offset, 0);
            offset = Math.Min(offset, 1);
            GradientStop stop_from = null;
            GradientStop stop_to = null;
            Color stop_color = System.Windows.Media.Colors.Transparent;
            // stop_from ends as the highest stop at or before the offset, and stop_to as the
            // lowest at or after it; on ties the first such stop is kept.
            foreach (var stop in palatte.GradientStops)
            {
                if (stop.Offset <= offset)
                {
                    if (stop_from == null || stop_from.Offset < stop.Offset) stop_from = stop;
                }
                if (stop.Offset >= offset)
                {
                    if (stop_to == null || stop_to.Offset > stop.Offset) stop_to = stop;
                }
            }
            if (stop_from != null && stop_to != null)
            {
                double span = stop_to.Offset - stop_from.Offset;
                // Each channel is interpolated linearly and truncated: stops of black at 0 and red
                // (R=255) at 1, clicked at 0.25, give R = 0 + 255*0.25 = 63.75, cast to 63. A
                // click on a stop finds it on both sides, span is 0 and its color is copied. Past
                // the last stop only one side exists and its color is used. An empty palette gives
                // Transparent.
                double rate = span > 0 ? (offset - stop_from.Offset) / span : 0;
                byte color_a = (byte)(stop_from.Color.A + (stop_to.Color.A - stop_from.Color.A) * rate);
                byte color_r = (byte)(stop_from.Color.R + (stop_to.Color.R - stop_from.Color.R) * rate);
                byte color_g = (byte)(stop_from.Color.G + (stop_to.Color.G - stop_from.Color.G) * rate);
                byte color_b = (byte)(stop_from.Color.B + (stop_to.Color.B - stop_from.Color.B) * rate);
                stop_color = Color.FromArgb(color_a, color_r, color_g, color_b);
            }
            else if (stop_from != null)
            {
                stop_color = stop_from.Color;
            }
            else if (stop_to != null)
            {
                stop_color = stop_to.Color;
            }
            // The variables are reused for two new stops: stop_from goes into the edited brush and
            // stop_to into the palette. stop_to is bound two-way to stop_from, so setting
            // stop_to's color and offset sets stop_from's as well.
            stop_from = new GradientStop();
            stop_to = new GradientStop();
            BindingOperations.SetBinding(stop_to, GradientStop.ColorProperty, new Binding(GradientStop.ColorProperty.Name)
                { Source = stop_from, Mode = BindingMode.TwoWay });
            BindingOperations.SetBinding(stop_to, GradientStop.OffsetProperty, new Binding(GradientStop.OffsetProperty.Name)
                { Source = stop_from, Mode = BindingMode.TwoWay });
            stop_to.Color = stop_color;
            stop_to.Offset = offset;
            brush.GradientStops.Add(stop_from);
            palatte.GradientStops.Add(stop_to);
            // Selects the last entry of pstop_views, which matches the new stop only once the
            // views have been synced to the palette; with no views it just releases the selection.
            PalatteSelect(pstop_views.LastOrDefault());
        }

        private void BN_RemovePalatteStop_Click(object sender, RoutedEventArgs e)
        {
            GradientBrush brush = Brush as GradientBrush;
            if (brush == null) return;
            LinearGradientBrush palatte = GradientPalatteBrush;
            if (palatte == null) return;
            // Removal needs a selection whose index is valid in the brush, the palette, the views
            // and the canvas, and it leaves at least one stop in both the brush and the palette.
            int index = pstop_index;
            if (index < 0) return;
            if (index >= brush.GradientStops.Count) return;
            if (index >= palatte.GradientStops.Count) return;
            if (index >= pstop_views.Count) return;
            if (index >= CV_GradientPalatte.Children.Count) return;
            if (brush.GradientStops.Count <= 1) return;
            if (palatte.GradientStops.Count <= 1) return;
            PalatteSelectRelease();
            // Only the edited brush's stop is removed here; the selection is released first so the
            // index does not outlive the stop.
            brush.GradientStops.RemoveAt(index);
        }
        internal void IvOffsetChanged(MGradientPalatteStopView ps)
        {
            LinearGradientBrush palatte = GradientPalatteBrush;
            if (palatte == null) return;
            // The view's list position gives the palette stop; the two-way binding carries the new
            // offset from that stop into the edited brush.
            int index = pstop_views.IndexOf(ps);
            if (index < 0) return;
            if (index >= palatte.GradientStops.Count) return;
            palatte.GradientStops[index].Offset = ps.Offset;
        }
    }
}
