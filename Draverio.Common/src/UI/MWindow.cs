/*
 * Implements an in-application window as a UserControl that positions itself through Canvas.Left
 * and Canvas.Top. Setting X or Y goes through the property-changed callbacks into virtual hooks
 * that move the control and raise LocationChanged with the old and new point. When Content changes
 * to a dialog, or the rendered size changes, AlignmentContainer places the window inside the
 * optional Container rectangle according to its alignments, and the dialog supplies the title and
 * size limits. A shared ScaleTransform drives a 200 ms fade-and-grow on becoming visible and a
 * fade-and-shrink in Close, after which Content is cleared and Closed is raised. The
 * IMResizeObject members expose size and cursor to the Resizer.
 */
using Draverio.Common.UI.Resizes;
using Draverio.Common.UI.Windows;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Draverio.Common.UI
{
    public class MWindow : UserControl, IMResizeObject
    {
        //-------------------
        //  static section
        //-------------------

        public static readonly DependencyProperty
            TitleProperty
            = DependencyProperty.Register(nameof(Title), typeof(string), typeof(MWindow), new PropertyMetadata(string.Empty, new PropertyChangedCallback(MWindow.OnPropertyChanged_Title)));

        /// <summary>
        /// Defaults to 0. Every change flows through OnPropertyChanged_X into OnXChanged, which
        /// copies the value to Canvas.Left and raises LocationChanged.
        /// </summary>
        public static readonly DependencyProperty
            XProperty
            = DependencyProperty.Register(nameof(X), typeof(double), typeof(MWindow), new PropertyMetadata(0.0, new PropertyChangedCallback(MWindow.OnPropertyChanged_X)));

        public static readonly DependencyProperty
            YProperty
            = DependencyProperty.Register(nameof(Y), typeof(double), typeof(MWindow), new PropertyMetadata(0.0, new PropertyChangedCallback(MWindow.OnPropertyChanged_Y)));

        /// <summary>
        /// Area that AlignmentContainer places the window in. While it is null, which is the
        /// default, alignment does nothing and X/Y stay wherever they were set.
        /// </summary>
        public static readonly DependencyProperty
            ContainerProperty
            = DependencyProperty.Register(nameof(Container), typeof(Rect?), typeof(MWindow), new PropertyMetadata(null, new PropertyChangedCallback(MWindow.OnPropertyChanged_Container)));

        /// <summary>
        /// Set to true by Close. The close animation's Completed handler checks it again, so
        /// setting it back to false before the 200 ms run out stops Content from being cleared and
        /// Closed from being raised.
        /// </summary>
        public static readonly DependencyProperty
            IsClosingProperty
            = DependencyProperty.Register(nameof(IsClosing), typeof(bool), typeof(MWindow), new PropertyMetadata(false, new PropertyChangedCallback(MWindow.OnPropertyChanged_IsClosing)));

        static MWindow()
        {
            // A null default style key means no theme style is looked up by type; the constructor
            // assigns the "Style_MWindow" resource directly instead.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MWindow), new FrameworkPropertyMetadata(null));
        }

        //-------------------
        //  The class
        //-------------------

        private Image icon = null;
        /// <summary>
        /// Filled only if the template contains a CloseButton named PART_Close. Without it,
        /// CloseClick is never raised.
        /// </summary>
        private CloseButton bn_close = null;
        /// <summary>
        /// The same instance is installed as RenderTransform. Null means animations are off: Close
        /// finishes at once, no fade-in runs on show, and OnRenderSizeChanged neither recenters nor
        /// realigns.
        /// </summary>
        private ScaleTransform scale;
        /// <summary>
        /// Owned by this window. The Resizer setter disposes the current instance before storing a
        /// replacement.
        /// </summary>
        private MResizer resizer;

        public MWindow()
        {
            resizer = new MWindowResizer(this);
            scale = new ScaleTransform();
            // FindResource throws if no resource with this key is reachable, so the key must be
            // defined in the application's resources.
            Style = (Style)FindResource("Style_MWindow");
            // Center on both axes is the default, so AlignmentContainer centers the window in
            // Container unless the caller changes the alignments.
            VerticalAlignment = VerticalAlignment.Center;
            HorizontalAlignment = HorizontalAlignment.Center;
            RenderTransform = scale;
        }

        //-------------------
        #region property
        //-------------------

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Each static callback only forwards to a virtual instance hook, so a subclass reacts to a
        /// property by overriding the hook.
        /// </summary>
        private static void OnPropertyChanged_Title(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MWindow)
            {
                ((MWindow)d).OnTitleChanged(e);
            }
        }

        protected virtual void OnTitleChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public double X
        {
            get
            {
                return (double)GetValue(XProperty);
            }
            set
            {
                SetValue(XProperty, value);
            }
        }

        private static void OnPropertyChanged_X(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MWindow)
            {
                ((MWindow)d).OnXChanged(e);
            }
        }

        /// <summary>
        /// An override must call this base version, or Canvas.Left will no longer follow X and
        /// LocationChanged will not fire for X moves.
        /// </summary>
        protected virtual void OnXChanged(DependencyPropertyChangedEventArgs e)
        {
            Canvas.SetLeft(this, X);
            IvLocX((double)e.OldValue, (double)e.NewValue);
        }

        public double Y
        {
            get
            {
                return (double)GetValue(YProperty);
            }
            set
            {
                SetValue(YProperty, value);
            }
        }

        private static void OnPropertyChanged_Y(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MWindow)
            {
                ((MWindow)d).OnYChanged(e);
            }
        }

        /// <summary>
        /// Same contract as OnXChanged, for Canvas.Top and the vertical coordinate.
        /// </summary>
        protected virtual void OnYChanged(DependencyPropertyChangedEventArgs e)
        {
            Canvas.SetTop(this, Y);
            IvLocY((double)e.OldValue, (double)e.NewValue);
        }

        public Rect? Container
        {
            get
            {
                return (Rect?)GetValue(ContainerProperty);
            }
            set
            {
                SetValue(ContainerProperty, value);
            }
        }

        private static void OnPropertyChanged_Container(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MWindow)
            {
                ((MWindow)d).OnContainerChanged(e);
            }
        }

        /// <summary>
        /// Empty, so a new Container does not move the window right away; it is applied on the next
        /// dialog content change or render size change.
        /// </summary>
        protected virtual void OnContainerChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public bool IsClosing
        {
            get
            {
                return (bool)GetValue(IsClosingProperty);
            }
            set
            {
                SetValue(IsClosingProperty, value);
            }
        }

        private static void OnPropertyChanged_IsClosing(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MWindow)
            {
                ((MWindow)d).OnIsClosingChanged(e);
            }
        }

        protected virtual void OnIsClosingChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Assigning null disposes the current resizer and leaves the window with none.
        /// </summary>
        public MResizer Resizer
        {
            get { return resizer; }
            set
            {
                resizer?.Dispose();
                resizer = value;
            }
        }

        /// <summary>
        /// One-way switch: only true is acted on, and it drops the ScaleTransform. Assigning false
        /// leaves the current state as it is.
        /// </summary>
        public bool IsNoAnimation
        {
            get
            {
                return scale == null;
            }
            set
            {
                if (value)
                {
                    scale = null;
                    RenderTransform = null;
                }
            }
        }

        #endregion
        //-------------------
        #region implement interface section
        //-------------------

        double IMResizeObject.ResizeThickness => 4;
        double IMResizeObject.ToplineHeight => 20;

        /// <summary>
        /// When Width is NaN (auto-size), the resizer gets the measured ActualWidth instead, e.g.
        /// NaN with ActualWidth 300 reports 300. Writing through the setter fixes an explicit Width
        /// from then on.
        /// </summary>
        double IMResizeObject.Width
        {
            get => double.IsNaN(Width) ? ActualWidth : Width;
            set => Width = value;
        }
        /// <summary>
        /// Same NaN-to-ActualHeight substitution as Width, so the resizer always starts from a
        /// concrete height.
        /// </summary>
        double IMResizeObject.Height
        {
            get => double.IsNaN(Height) ? ActualHeight : Height;
            set => Height = value;
        }

        double IMResizeObject.ActualWidth => ActualWidth;
        double IMResizeObject.ActualHeight => ActualHeight;
        Cursor IMResizeObject.Cursor { get { return Cursor; } set { Cursor = value; } }

        #endregion
        //-------------------
        #region method
        //-------------------

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            DependencyObject obj = null;
            // Both template parts are optional. Each field is overwritten only when a part of the
            // expected type is found.
            if ((obj = GetTemplateChild("PART_Close")) is CloseButton)
            {
                bn_close = (CloseButton)obj;
            }
            if ((obj = GetTemplateChild("PART_AppIcon")) is Image)
            {
                icon = (Image)obj;
            }
            if (bn_close != null)
            {
                bn_close.Click += OnCloseClick;
            }
        }

        /// <summary>
        /// Sets Y from VerticalAlignment and X from HorizontalAlignment, using the current rendered
        /// size. Stretch falls into the default branch and leaves that axis unchanged. Example: a
        /// container with Left 100 and Width 800 and an ActualWidth of 300, centered, gives X = 100
        /// + (800 - 300) * 0.5 = 350. Each assignment to X or Y raises its own LocationChanged.
        /// </summary>
        protected void AlignmentContainer()
        {
            Rect? containerN = Container;
            if (!containerN.HasValue)
            {
                return;
            }
            Rect container = containerN.Value;
            // ActualWidth and ActualHeight are 0 before the first layout, so an early call puts
            // the window's corner at the container's center. OnRenderSizeChanged realigns once the
            // real size is known.
            Size size = new Size(ActualWidth, ActualHeight);
            switch (VerticalAlignment)
            {
                case VerticalAlignment.Top:
                    Y = container.Top;
                    break;
                case VerticalAlignment.Bottom:
                    Y = container.Bottom - size.Height;
                    break;
                case VerticalAlignment.Center:
                    Y = container.Top + (container.Height - size.Height) * 0.5;
                    break;
                default:
                    break;
            }
            switch (HorizontalAlignment)
            {
                case HorizontalAlignment.Left:
                    X = container.Left;
                    break;
                case HorizontalAlignment.Right:
                    X = container.Right - size.Width;
                    break;
                case HorizontalAlignment.Center:
                    X = container.Left + (container.Width - size.Width) * 0.5;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Without a ScaleTransform, the window closes synchronously. Otherwise opacity runs from 1
        /// to 0 and scale from 1 to 0.8 over 200 ms, and the teardown waits for the opacity
        /// animation to complete. Clearing Content sends OnContentChanged down its null branch,
        /// which resets the size constraints.
        /// </summary>
        public void Close()
        {
            IsClosing = true;
            if (scale == null)
            {
                Content = null;
                Closed?.Invoke(this, new RoutedEventArgs());
            }
            else
            {
                int ms = 200;
                DoubleAnimation anim1 = new DoubleAnimation(1, 0, new Duration(TimeSpan.FromMilliseconds(ms)));
                DoubleAnimation anim2 = new DoubleAnimation(1, 0.8, new Duration(TimeSpan.FromMilliseconds(ms)));
                anim1.By = 1;
                anim2.By = 1;
                // Only the opacity animation is watched; the scale animations share its duration,
                // so they end together.
                anim1.Completed += (object sender, EventArgs e) =>
                {
                    if (!IsClosing)
                    {
                        return;
                    }
                    Content = null;
                    Closed?.Invoke(this, new RoutedEventArgs());
                };
                // The animations keep their final values after they end, so the window stays
                // transparent and shrunken until the next fade-in replaces them.
                BeginAnimation(OpacityProperty, anim1);
                scale.BeginAnimation(ScaleTransform.ScaleXProperty, anim2);
                scale.BeginAnimation(ScaleTransform.ScaleYProperty, anim2);
            }
        }

        /// <summary>
        /// Runs the mirror of the close animation when IsVisible turns from false to true: opacity
        /// goes from 0 to 1 and scale from 0.8 to 1 over 200 ms, both with FadeinEasingFunction.
        /// Nothing runs while animations are off.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == IsVisibleProperty && !(bool)e.OldValue && (bool)e.NewValue && scale != null)
            {
                int ms = 200;
                DoubleAnimation anim1 = new DoubleAnimation(0, 1, new Duration(TimeSpan.FromMilliseconds(ms)));
                DoubleAnimation anim2 = new DoubleAnimation(0.8, 1, new Duration(TimeSpan.FromMilliseconds(ms)));
                anim1.EasingFunction = new FadeinEasingFunction(anim1);
                anim2.EasingFunction = new FadeinEasingFunction(anim2);
                BeginAnimation(OpacityProperty, anim1);
                scale.BeginAnimation(ScaleTransform.ScaleXProperty, anim2);
                scale.BeginAnimation(ScaleTransform.ScaleYProperty, anim2);
            }
        }

        /// <summary>
        /// Content that is neither a dialog nor null leaves the title, position and size limits
        /// from the previous content in place.
        /// </summary>
        protected override void OnContentChanged(object c0, object c1)
        {
            base.OnContentChanged(c0, c1);
            if (c1 is Common.Dialogs.IDialog)
            {
                Common.Dialogs.IDialog dialog = (Common.Dialogs.IDialog)c1;
                // The Title the dialog returns must not be null, or the ToString call throws.
                Title = dialog.Title.ToString();
                // At this point ActualWidth and ActualHeight still describe the previous layout,
                // so this placement can be provisional. The render-size change that follows places
                // the window again.
                AlignmentContainer();
                if (dialog is Common.Dialogs.IDialogWithMaxSize)
                {
                    var nmd = (Common.Dialogs.IDialogWithMaxSize)dialog;
                    MaxWidth = nmd.MaxWidth;
                    MaxHeight = nmd.MaxHeight;
                }
                else
                {
                    // A dialog that does not declare limits gets the upper bounds lifted, instead
                    // of inheriting those of an earlier dialog.
                    MaxWidth = double.MaxValue;
                    MaxHeight = double.MaxValue;
                }
                if (dialog is Common.Dialogs.IDialogWithMinSize)
                {
                    var mmd = (Common.Dialogs.IDialogWithMinSize)dialog;
                    MinWidth = mmd.MinWidth;
                    MinHeight = mmd.MinHeight;
                }
                else
                {
                    MinWidth = 0;
                    MinHeight = 0;
                }
            }
            else if (c1 == null)
            {
                // Assigning NaN returns Width and Height to auto-sizing, which drops any explicit
                // size set earlier through the resizer.
                Width = double.NaN;
                Height = double.NaN;
                MaxWidth = double.MaxValue;
                MaxHeight = double.MaxValue;
                MinWidth = 0;
                MinHeight = 0;
            }
        }

        /// <summary>
        /// Keeps the scale origin at the middle of the new size, so the open and close animations
        /// grow and shrink around the center, e.g. a 400×300 window gets CenterX 200 and CenterY
        /// 150. Realigning here only happens while animations are on.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sz)
        {
            base.OnRenderSizeChanged(sz);
            if (scale != null)
            {
                scale.CenterX = sz.NewSize.Width * 0.5;
                scale.CenterY = sz.NewSize.Height * 0.5;
                AlignmentContainer();
            }
        }

        #endregion
        //-------------------
        #region event
        //-------------------

        public event MWindowLocationEventHandler LocationChanged;

        /// <summary>
        /// Raised when the template's close button is clicked. It does not close the window; a
        /// handler has to call Close.
        /// </summary>
        public event RoutedEventHandler CloseClick;

        /// <summary>
        /// Raised after Content has been set to null, either at once or when the close animation
        /// completes.
        /// </summary>
        public event RoutedEventHandler Closed;

        /// <summary>
        /// Called from OnXChanged after Canvas.Left has moved. The point pairs old and new X with
        /// the unchanged current Y.
        /// </summary>
        protected void IvLocX(double x0, double x1)
        {
            LocationChanged?.Invoke(this, new MWindowLocationEventArgs(new Point(x0, Y), new Point(x1, Y)));
        }

        protected void IvLocY(double y0, double y1)
        {
            LocationChanged?.Invoke(this, new MWindowLocationEventArgs(new Point(X, y0), new Point(X, y1)));
        }

        protected virtual void OnCloseClick(object sender, RoutedEventArgs e)
        {
            CloseClick?.Invoke(this, e);
        }

        #endregion

        /// <summary>
        /// Maps the normalized time t through 1 - (1 - t)², a quadratic ease-out, and then scales
        /// that into the span between the animation's From and To. Example: From 0, To 1, t = 0.5
        /// gives 1 - 0.25 = 0.75. The wrapped animation must have both From and To set, because
        /// .Value on an empty nullable throws.
        /// </summary>
        protected class FadeinEasingFunction : IEasingFunction
        {
            private DoubleAnimation anim;

            public FadeinEasingFunction(DoubleAnimation _anim)
            {
                anim = _anim;
            }

            public double Ease(double t)
            {
                double c0 = anim.From.Value;
                double c1 = anim.To.Value;
                return c0 + (c1 - c0) * (1 - Math.Pow(1 - t, 2));
            }
        }
    }
}
