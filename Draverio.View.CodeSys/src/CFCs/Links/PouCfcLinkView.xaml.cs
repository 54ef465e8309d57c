/*
 * Draws one link of a CFC diagram as a single grey line, one pixel thick, between two grid cells.
 * X0 and Y0 give the start cell and X1 and Y1 the end cell. Each change handler converts its cell
 * index to the pixel centre of that cell, using PouCfcViewObject.UnitWidth or UnitHeight, and
 * writes one endpoint of the line. The control starts collapsed and is shown only while IsActived
 * is true. Core is stored with the control, but changing it has no effect on the drawing.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Draverio.Common.Programs.CodeSys.CFCs;

namespace Draverio.View.CodeSys.CFCs.Links
{
    public class PouCfcLinkView : UserControl
    {
        /// <summary>
        /// Defaults to false, which matches the collapsed state set in the constructor, so a new
        /// link stays hidden until IsActived becomes true.
        /// </summary>
        public static readonly DependencyProperty IsActivedProperty =
            DependencyProperty.Register("IsActived", typeof(bool), typeof(PouCfcLinkView), new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsActived)));

        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IPouCfcArgument), typeof(PouCfcLinkView), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_Core)));

        /// <summary>
        /// Cell coordinates default to -1, but WPF runs no change callback for a default value, so
        /// each line endpoint stays at 0 until its property is actually set.
        /// </summary>
        public static readonly DependencyProperty X0Property =
            DependencyProperty.Register("X0", typeof(int), typeof(PouCfcLinkView), new PropertyMetadata(-1, new PropertyChangedCallback(OnPropertyChanged_X0)));

        public static readonly DependencyProperty Y0Property =
            DependencyProperty.Register("Y0", typeof(int), typeof(PouCfcLinkView), new PropertyMetadata(-1, new PropertyChangedCallback(OnPropertyChanged_Y0)));

        public static readonly DependencyProperty X1Property =
            DependencyProperty.Register("X1", typeof(int), typeof(PouCfcLinkView), new PropertyMetadata(-1, new PropertyChangedCallback(OnPropertyChanged_X1)));

        public static readonly DependencyProperty Y1Property =
            DependencyProperty.Register("Y1", typeof(int), typeof(PouCfcLinkView), new PropertyMetadata(-1, new PropertyChangedCallback(OnPropertyChanged_Y1)));

        /// <summary>
        /// This line is the control's only visual child; the four coordinate handlers write its
        /// endpoints, and its stroke is fixed at construction.
        /// </summary>
        System.Windows.Shapes.Line line;

        public PouCfcLinkView()
        {
            line = new System.Windows.Shapes.Line();
            line.Stroke = new SolidColorBrush(Color.FromArgb(0xFF, 0x80, 0x80, 0x80));
            // Freezing makes the brush unmodifiable, so WPF can skip change tracking for it; any
            // later colour change needs a new brush rather than editing this one.
            line.Stroke.Freeze();
            line.StrokeThickness = 1;
            Content = line;
            // The control stays hidden until OnIsActivedChanged sees true; Collapsed also keeps it
            // out of layout.
            Visibility = Visibility.Collapsed;
        }

        #region IsActived (bool)
        public bool IsActived
        {
            get { return (bool)GetValue(IsActivedProperty); }
            set { SetValue(IsActivedProperty, value); }
        }
        private static void OnPropertyChanged_IsActived(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PouCfcLinkView).OnIsActivedChanged(e);
        }
        protected virtual void OnIsActivedChanged(DependencyPropertyChangedEventArgs e)
        {
            Visibility = IsActived ? Visibility.Visible : Visibility.Collapsed;
        }
        #endregion
        #region Core (IPouCfcArgument)
        public IPouCfcArgument Core
        {
            get { return (IPouCfcArgument)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PouCfcLinkView).OnCoreChanged(e);
        }
        /// <summary>
        /// Empty and virtual: Core is only stored here, and a subclass can override this to react
        /// to it.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        #region X0 (int)
        public int X0
        {
            get { return (int)GetValue(X0Property); }
            set { SetValue(X0Property, value); }
        }
        private static void OnPropertyChanged_X0(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PouCfcLinkView).OnX0Changed(e);
        }
        protected virtual void OnX0Changed(DependencyPropertyChangedEventArgs e)
        {
            // X0 feeds the line's start X. Adding 0.5 centres the point in its cell: X0 = 3 gives
            // 3.5 × UnitWidth.
            line.X1 = PouCfcViewObject.UnitWidth * (X0 + 0.5);
        }
        #endregion
        #region Y0 (int)
        public int Y0
        {
            get { return (int)GetValue(Y0Property); }
            set { SetValue(Y0Property, value); }
        }
        private static void OnPropertyChanged_Y0(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PouCfcLinkView).OnY0Changed(e);
        }
        protected virtual void OnY0Changed(DependencyPropertyChangedEventArgs e)
        {
            // Y0 feeds the start Y and is centred the same way: Y0 = 0 gives half of UnitHeight.
            line.Y1 = PouCfcViewObject.UnitHeight * (Y0 + 0.5);
        }
        #endregion
        #region X1 (int)
        public int X1
        {
            get { return (int)GetValue(X1Property); }
            set { SetValue(X1Property, value); }
        }
        private static void OnPropertyChanged_X1(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PouCfcLinkView).OnX1Changed(e);
        }
        protected virtual void OnX1Changed(DependencyPropertyChangedEventArgs e)
        {
            // X1 feeds the end point X2, so in cell terms the line runs from (X0, Y0) to (X1, Y1).
            line.X2 = PouCfcViewObject.UnitWidth * (X1 + 0.5);
        }
        #endregion
        #region Y1 (int)
        public int Y1
        {
            get { return (int)GetValue(Y1Property); }
            set { SetValue(Y1Property, value); }
        }
        private static void OnPropertyChanged_Y1(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PouCfcLinkView).OnY1Changed(e);
        }
        protected virtual void OnY1Changed(DependencyPropertyChangedEventArgs e)
        {
            line.Y2 = PouCfcViewObject.UnitHeight * (Y1 + 0.5);
        }
        #endregion
    }
}
